using System.Collections.Generic;
using System.Linq;
using Wizard.Plc.Function;

namespace Wizard.Plc.Configuration
{
    /// <summary>
    /// The PLC's line configuration, as it follows from the definitions.
    /// </summary>
    public class Manager
    {
        private readonly Definitions definitions;

        public Manager(Definitions definitions)
        {
            this.definitions = definitions;
        }

        /// <summary>
        /// The inputs that are on lines.
        /// </summary>
        public IEnumerable<Definition> Inputs
        {
            get
            {
                return definitions.All.Where(x => x.IsSelected && x.Function is Input);
            }
        }
    }
}
