using System.Collections.Generic;
using System.Linq;
using Wizard.Plc.Function;

namespace Wizard.Plc
{
    /// <summary>
    /// All the PLC definitions, and which of them are on a line.
    /// </summary>
    public class Definitions
    {
        public List<Definition> All { get; set; }

        /// <summary>
        /// The definitions not yet on a line, which the input definitions page lists.
        /// </summary>
        public IEnumerable<Definition> Available
        {
            get
            {
                return All.Where(x => !x.IsSelected);
            }
        }

        /// <summary>
        /// The given inputs are the ones on lines now. Every other input is released from its
        /// line; outputs are left as they are.
        /// </summary>
        public void UpdateSelectedInputs(List<Definition> selectedInputs)
        {
            foreach (Definition definition in All.Where(x => x.Function is Input))
            {
                definition.IsSelected = selectedInputs.Contains(definition);
                if (!definition.IsSelected)
                    definition.IONumber = 0;
            }
        }
    }
}
