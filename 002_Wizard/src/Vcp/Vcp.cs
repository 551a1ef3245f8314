/*
 * Vcp rewrites the panel's XML files when the wizard saves. Load lists which numbered mfunc macro
 * files exist, for a combo box. Save first rewrites options.xml so that its VcpOption entries name
 * a default or legacy skin, chosen by machine type and the custom-PLC setting. Without custom PLC
 * it then loads the mill, lathe or router skin into one shared XmlDocument, edits button elements
 * found by row and column, and saves the skin back. Static flags carry state between these edit
 * passes within one Save, so the order of the passes matters. On lathes, each changed axis button
 * also has its own definition XML updated with an event number.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Windows;

using Wizard.Utility;

namespace Wizard.Vcp
{
    /// <summary>
    /// All members are static, and every edit helper works on the single xml field. A helper
    /// therefore changes whichever document Save loaded last, and none of them can be called on its
    /// own against a different file.
    /// </summary>
    class Vcp
    {
        /// <summary>
        /// The skin paths are relative to the working directory. Save loads one of them and writes
        /// back to the same path, picking it by IsMill, IsLathe and IsRouter in that order.
        /// </summary>
        private static string skin_lathe_dir = ".\\resources\\vcp\\skins\\acorn_lathe_vcp_skin.vcp";
        private static string skin_mill_dir = ".\\resources\\vcp\\skins\\acorn_mill_vcp_skin.vcp";
        private static string skin_router_dir = ".\\resources\\vcp\\skins\\acorn_router_vcp_skin.vcp";
        /// <summary>
        /// options.xml is loaded, edited and saved on every Save, in both the default and the
        /// custom-PLC branch.
        /// </summary>
        private static string options = ".\\resources\\vcp\\options.xml";
        /// <summary>
        /// These names become the Value of the Skin option. The legacy names are used when
        /// CustomPLC is on, and a router in that case gets mill_legacy_skin.
        /// </summary>
        private static string mill_default_skin = "acorn_mill_vcp_skin";
        private static string mill_legacy_skin = "acorn_mill_vcp_legacy_skin";
        private static string router_default_skin = "acorn_router_vcp_skin";

        /// <summary>
        /// The lathe pair works like the mill pair: the default name is used without custom PLC,
        /// the legacy name with it.
        /// </summary>
        private static string lathe_default_skin = "acorn_lathe_vcp_skin";
        private static string lathe_legacy_skin = "acorn_lathe_vcp_legacy_skin";
        /// <summary>
        /// Set only on lathes, when ParseButton puts a Y+ button at row 7, column 2. The insertion
        /// test in ParseButton reads it.
        /// </summary>
        private static bool lathe_4th_axis = false;
        /// <summary>
        /// Load puts "None" first and then appends each macro name it finds. It never clears this
        /// list.
        /// </summary>
        public static List<string> MFuncComboBoxItems = new List<string>();
        // Change this number if the user will ever have more than 100 macros.
        private static int macro_num = 100;

        /// <summary>
        /// Save creates a new document on each call. It loads options.xml into it first and then
        /// the skin file, and every Parse and Swap helper reads DocumentElement from it.
        /// </summary>
        private static XmlDocument xml;
        // Use these booleans so that we don't duplicate the Y and Z axis messages
        private static bool plus_done = false;
        /// <summary>
        /// minus_done guards the row-9 insertion in ParseButton in the same way that plus_done
        /// guards the row-7 insertion.
        /// </summary>
        private static bool minus_done = false;

        /// <summary>
        /// Starts true on each Save and turns false once ParseButton replaces a Y+ button at row 7,
        /// column 2. While it is still true, ParseButton adds extra 4th-axis buttons next to
        /// positions (7,4) and (8,5).
        /// </summary>
        private static bool removed = true;

        /// <summary>
        /// Bit 0 stands for position (7,4), bit 1 for (8,3), bit 2 for (8,5) and bit 3 for (9,4).
        /// SwapLathe sets a bit when it rewrites that position.
        /// </summary>
        private static int lathe_axes = 0; //A bit array that determines whether or not a lathe axes has been swapped
        
        /// <summary>
        /// Each candidate name is passed to FileOps.TryReadFile, and only a non-null result adds
        /// the name. A missing file is skipped and the scan goes on to the next number.
        /// </summary>
        public static void Load()
        {
            // "None" always sits at index 0, ahead of any macro name.
            MFuncComboBoxItems.Add("None");
            for (int i = 0; i <= macro_num; i++)
            {
                List<string> lines = FileOps.TryReadFile(string.Format("mfunc{0}.mac", i), true);
                if(lines != null)
                    MFuncComboBoxItems.Add(string.Format("mfunc{0}.mac", i));
            }
        }

        /// <summary>
        /// With the default PLC, Save edits both options.xml and the machine's skin. With a custom
        /// PLC it rewrites options.xml alone, using the legacy skin names.
        /// </summary>
        public static void Save()
        {
            // A fresh document keeps nodes from an earlier load out of this Save.
            xml = new XmlDocument();
            // Each Save starts over, so a later one in the same process rewrites the skin again.
            lathe_axes = 0;
            removed = true;
            lathe_4th_axis = false;
            plus_done = false;
            minus_done = false;
            if (!MainWindow.wizardSettings.CustomPLC)
            {
                // Only a missing directory is caught; the message is shown and the code goes on.
                // Other load errors, such as a FileNotFoundException or malformed XML, propagate
                // out of Save.
                try
                {
                    xml.Load(options);
                }
                catch (DirectoryNotFoundException e)
                {
                    MessageBox.Show(e.Message);
                }
                // The options are rewritten and saved before the skin is opened, so options.xml is
                // written even if a later skin step throws.
                SwapSkins(false);
                xml.Save(options);
                try
                {
                    // The same mill, lathe, router order is used again below for saving, so the
                    // file that is loaded is the one that gets overwritten.
                    if (MainWindow.mainWindow.IsMill)
                    {
                        xml.Load(skin_mill_dir);
                    }
                    else if (MainWindow.mainWindow.IsLathe)
                    {
                        xml.Load(skin_lathe_dir);
                    }
                    else if(MainWindow.mainWindow.IsRouter)
                    {
                        xml.Load(skin_router_dir);
                    }
                }
                catch (DirectoryNotFoundException e)
                {
                    MessageBox.Show(e.Message);
                }
                // The passes run in a fixed order. Axis buttons come first. The M55 and pairing
                // pass comes next, and with pairing on it deletes the buttons at (7,2) and (9,2),
                // including any the axis pass just wrote. The lathe orientation pass runs last and
                // rewrites the buttons at (7,4), (8,3), (8,5) and (9,4).
                SaveAxis();
                SwapM55andAxesPair();
                if (MainWindow.mainWindow.IsLathe)
                    SwapLatheOrientation();
                
                // Each save writes the edited document back over the skin file it was loaded from.
                if (MainWindow.mainWindow.IsMill)
                {
                    xml.Save(skin_mill_dir);
                }
                else if (MainWindow.mainWindow.IsLathe)
                {
                    xml.Save(skin_lathe_dir);
                }
                else if(MainWindow.mainWindow.IsRouter)
                {
                    xml.Save(skin_router_dir);
                }
            }
            else
            {
                // In the custom-PLC branch the skin file is left as it is, and only the Skin
                // option in options.xml changes.
                try
                {
                    xml.Load(options);
                }
                catch (DirectoryNotFoundException e)
                {
                    MessageBox.Show(e.Message);
                }
                SwapSkins(true);
                xml.Save(options);
            }
        }

        /// <summary>
        /// The orientation value chooses the xor and zor flags. 9 gives true/true, 8 gives
        /// false/true, 1 gives true/false and 0 gives false/false; any other value leaves the lathe
        /// buttons unchanged. Once SwapLathe writes a position, its bit stays set and later calls
        /// in the same Save skip it, so the order of the four calls in each branch is part of the
        /// mapping.
        /// </summary>
        private static void SwapLatheOrientation()
        {
            // The parameter is read again for each comparison, and the cast to int truncates any
            // fraction.
            if ((int)GeneralUtils.GetParameterValue(CNC12Parameters.X_ORIENTATION_PARM) == 9)//pos x backward lathe VFD goes +
            {
                ParseLatheAxes(true, true, 'Z', '+');
                ParseLatheAxes(true, true, 'X', '+');
                ParseLatheAxes(true, true, 'X', '-');
                ParseLatheAxes(true, true, 'Z', '-');
            }
            else if ((int)GeneralUtils.GetParameterValue(CNC12Parameters.X_ORIENTATION_PARM) == 8)
            {
                ParseLatheAxes(false, true, 'Z', '+');
                ParseLatheAxes(false, true, 'X', '-');
                ParseLatheAxes(false, true, 'X', '+');
                ParseLatheAxes(false, true, 'Z', '-');
            }
            else if ((int)GeneralUtils.GetParameterValue(CNC12Parameters.X_ORIENTATION_PARM) == 1)//pos x backward lathe VFD goes -
            {
                ParseLatheAxes(true, false, 'X', '-');
                ParseLatheAxes(true, false, 'Z', '-');
                ParseLatheAxes(true, false, 'Z', '+');
                ParseLatheAxes(true, false, 'X', '+');
            }
            else if ((int)GeneralUtils.GetParameterValue(CNC12Parameters.X_ORIENTATION_PARM) == 0)
            {
                ParseLatheAxes(false, false, 'X', '+');
                ParseLatheAxes(false, false, 'Z', '-');
                ParseLatheAxes(false, false, 'Z', '+');
                ParseLatheAxes(false, false, 'X', '-');
            }
        }

        /// <summary>
        /// Only forwards to ParseSkin. When custom is true, the legacy skin names are chosen.
        /// </summary>
        private static void SwapSkins(bool custom)
        {
            ParseSkin(custom);
        }

        /// <summary>
        /// With pairing enabled, the (3,4) button gets axes_paired and both column-2 4th-axis
        /// buttons are removed, the plus one first and then the minus one. Without pairing, the
        /// (3,4) button gets m55 and nothing is removed.
        /// </summary>
        private static void SwapM55andAxesPair()
        {
            if (MainWindow.data.PairedAxes.IsPairingEnabled)
            {
                ParseM55(true);
                Parse4thaxis(true);
                Parse4thaxis(false);
            }
            else
            {
                ParseM55(false);
            }
        }

        /// <summary>
        /// On lathes the Axis3 jog buttons are handled as well as Axis4; on other machines only
        /// Axis4 is. A label of 'N' skips that axis. Each axis gets a '+' pass and then a '-' pass,
        /// and each pass walks the whole skin.
        /// </summary>
        private static void SaveAxis()
        {
            char axisLabel = ' ';
            if (MainWindow.mainWindow.IsLathe) // 3rd axis if latheMode
            {
                axisLabel = MainWindow.data.Axis3.Label;
                if (axisLabel != 'N')
                {
                    ParseAxis(axisLabel, MainWindow.data.Axis3.AxisNumber, '+');
                    ParseAxis(axisLabel, MainWindow.data.Axis3.AxisNumber, '-');
                }
            }
            axisLabel = MainWindow.data.Axis4.Label;
            if (axisLabel != 'N')
            {
                ParseAxis(axisLabel, MainWindow.data.Axis4.AxisNumber, '+');
                ParseAxis(axisLabel, MainWindow.data.Axis4.AxisNumber, '-');
            }
        }

        /// <summary>
        /// Walks the root's children and lets SwapLathe decide, for each one, whether it is a lathe
        /// jog position to rewrite.
        /// </summary>
        private static void ParseLatheAxes(bool xor, bool zor, char label, char sign)
        {
            XmlNode root = xml.DocumentElement;
            foreach (XmlNode node in root.ChildNodes)
            {
                SwapLathe(node, root, xor, zor, label, sign);
            }
        }
        /// <summary>
        /// Nodes that are not buttons are ignored. For labels X and Z with signs + and -, all 16
        /// flag combinations give a name. Z names depend only on zor: true gives
        /// z_positive_vertical or z_negative_vertical, and false gives lathe_z_positive or
        /// lathe_z_negative. For example, xor true, zor false, 'X', '-' gives
        /// x_negative_front_mount.
        /// </summary>
        public static void SwapLathe(XmlNode button_node, XmlNode root_node, bool xor, bool zor, char label, char sign)
        {
            if (button_node.Name == "button")
            {
                String directory = "";
                //+ = + - = +
                if ((xor && zor) && label == 'Z' && sign == '+') directory = "z_positive_vertical";
                else if ((!xor && zor) && label == 'Z' && sign == '+') directory = "z_positive_vertical";

                else if (xor && !zor && label == 'X' && sign == '-') directory = "x_negative_front_mount";
                else if (!xor && !zor && label == 'X' && sign == '+') directory = "x_positive_rear_mount";

                else if ((xor && zor) && label == 'Z' && sign == '-') directory = "z_negative_vertical";
                else if ((!xor && zor) && label == 'Z' && sign == '-') directory = "z_negative_vertical";

                else if (xor && !zor && label == 'X' && sign == '+') directory = "x_positive_front_mount";
                else if (!xor && !zor && label == 'X' && sign == '-') directory = "x_negative_rear_mount";

                else if ((xor && zor) && label == 'X' && sign == '-') directory = "x_negative_left_vertical";

                else if ((!xor && zor) && label == 'X' && sign == '+') directory = "x_positive";

                else if (xor && !zor && label == 'Z' && sign == '+') directory = "lathe_z_positive";
                else if (!xor && !zor && label == 'Z' && sign == '+') directory = "lathe_z_positive";

                else if ((xor && zor) && label == 'X' && sign == '+') directory = "x_positive_left_vertical";

                else if ((!xor && zor) && label == 'X' && sign == '-') directory = "x_negative";

                else if (xor && !zor && label == 'Z' && sign == '-') directory = "lathe_z_negative";
                else if (!xor && !zor && label == 'Z' && sign == '-') directory = "lathe_z_negative";

                //get the axis according to the row and column
                int row = 1;
                // A missing row or column attribute counts as 1, which matches no position here. A
                // value that is not a number makes Convert.ToInt32 throw a FormatException.
                XmlAttribute xml_row = button_node.Attributes["row"];
                if (xml_row != null)
                    row = System.Convert.ToInt32(xml_row.Value);

                int column = 1;
                XmlAttribute xml_column = button_node.Attributes["column"];
                if (xml_column != null)
                    column = System.Convert.ToInt32(xml_column.Value);

                // Only these optional attributes are copied to the replacement, so it keeps its
                // span and its hover and click styling. Any other attribute is dropped, and the
                // inner text becomes the new name.
                XmlAttribute rowspan = button_node.Attributes["row_span"];
                XmlAttribute columnspan = button_node.Attributes["column_span"];
                XmlAttribute hoveropacity = button_node.Attributes["hover_opacity"];
                XmlAttribute hovercolor = button_node.Attributes["hover_color"];
                XmlAttribute clickopacity = button_node.Attributes["click_opacity"];
                XmlAttribute clickcolor = button_node.Attributes["click_color"];
                
                // Save clears these bits, so each position is replaced at most once per Save.
                if (row == 7 && column == 4 && !GeneralUtils.IsBitSet(lathe_axes, 0)) //X +
                {
                    XmlElement temp = xml.CreateElement("button");

                    // The row and column attributes are present here, because the default of 1
                    // never equals the rows 7 to 9 tested above.
                    temp.SetAttribute("row", button_node.Attributes["row"].Value);
                    temp.SetAttribute("column", button_node.Attributes["column"].Value);
                    if (hoveropacity != null)
                        temp.SetAttribute("hover_opacity", button_node.Attributes["hover_opacity"].Value);
                    if (hovercolor != null)
                        temp.SetAttribute("hover_color", button_node.Attributes["hover_color"].Value);
                    if (clickopacity != null)
                        temp.SetAttribute("click_opacity", button_node.Attributes["click_opacity"].Value);
                    if (clickcolor != null)
                        temp.SetAttribute("click_color", button_node.Attributes["click_color"].Value);
                    if (rowspan != null)
                        temp.SetAttribute("row_span", button_node.Attributes["row_span"].Value);
                    if (columnspan != null)
                        temp.SetAttribute("column_span", button_node.Attributes["column_span"].Value);
                    temp.InnerText = directory;
                    // The bit is set as (7,4) is rewritten, so later ParseLatheAxes calls in this
                    // Save leave this position alone.
                    lathe_axes = GeneralUtils.ModifyBit(lathe_axes, 0, true);
                    // ReplaceChild puts the new element where the old one was, so the button's
                    // place in document order does not change.
                    root_node.ReplaceChild(temp, button_node);
                }
                else if (row == 8 && column == 3 && !GeneralUtils.IsBitSet(lathe_axes, 1)) //X -
                {
                    // Same rebuild for position (8,3), tracked by bit 1.
                    XmlElement temp = xml.CreateElement("button");

                    temp.SetAttribute("row", button_node.Attributes["row"].Value);
                    temp.SetAttribute("column", button_node.Attributes["column"].Value);
                    if (hoveropacity != null)
                        temp.SetAttribute("hover_opacity", button_node.Attributes["hover_opacity"].Value);
                    if (hovercolor != null)
                        temp.SetAttribute("hover_color", button_node.Attributes["hover_color"].Value);
                    if (clickopacity != null)
                        temp.SetAttribute("click_opacity", button_node.Attributes["click_opacity"].Value);
                    if (clickcolor != null)
                        temp.SetAttribute("click_color", button_node.Attributes["click_color"].Value);
                    if (rowspan != null)
                        temp.SetAttribute("row_span", button_node.Attributes["row_span"].Value);
                    if (columnspan != null)
                        temp.SetAttribute("column_span", button_node.Attributes["column_span"].Value);
                    temp.InnerText = directory;
                    lathe_axes = GeneralUtils.ModifyBit(lathe_axes, 1, true);
                    root_node.ReplaceChild(temp, button_node);
                }
                else if (row == 8 && column == 5 && !GeneralUtils.IsBitSet(lathe_axes, 2)) //Z -
                {
                    // Same rebuild for position (8,5), tracked by bit 2.
                    XmlElement temp = xml.CreateElement("button");

                    temp.SetAttribute("row", button_node.Attributes["row"].Value);
                    temp.SetAttribute("column", button_node.Attributes["column"].Value);
                    if (hoveropacity != null)
                        temp.SetAttribute("hover_opacity", button_node.Attributes["hover_opacity"].Value);
                    if (hovercolor != null)
                        temp.SetAttribute("hover_color", button_node.Attributes["hover_color"].Value);
                    if (clickopacity != null)
                        temp.SetAttribute("click_opacity", button_node.Attributes["click_opacity"].Value);
                    if (clickcolor != null)
                        temp.SetAttribute("click_color", button_node.Attributes["click_color"].Value);
                    if (rowspan != null)
                        temp.SetAttribute("row_span", button_node.Attributes["row_span"].Value);
                    if (columnspan != null)
                        temp.SetAttribute("column_span", button_node.Attributes["column_span"].Value);
                    temp.InnerText = directory;
                    lathe_axes = GeneralUtils.ModifyBit(lathe_axes, 2, true);
                    root_node.ReplaceChild(temp, button_node);
                }
                else if (row == 9 && column == 4 && !GeneralUtils.IsBitSet(lathe_axes, 3)) //Z +
                {
                    // Same rebuild for position (9,4), tracked by bit 3.
                    XmlElement temp = xml.CreateElement("button");

                    temp.SetAttribute("row", button_node.Attributes["row"].Value);
                    temp.SetAttribute("column", button_node.Attributes["column"].Value);
                    if (hoveropacity != null)
                        temp.SetAttribute("hover_opacity", button_node.Attributes["hover_opacity"].Value);
                    if (hovercolor != null)
                        temp.SetAttribute("hover_color", button_node.Attributes["hover_color"].Value);
                    if (clickopacity != null)
                        temp.SetAttribute("click_opacity", button_node.Attributes["click_opacity"].Value);
                    if (clickcolor != null)
                        temp.SetAttribute("click_color", button_node.Attributes["click_color"].Value);
                    if (rowspan != null)
                        temp.SetAttribute("row_span", button_node.Attributes["row_span"].Value);
                    if (columnspan != null)
                        temp.SetAttribute("column_span", button_node.Attributes["column_span"].Value);
                    temp.InnerText = directory;
                    lathe_axes = GeneralUtils.ModifyBit(lathe_axes, 3, true);
                    root_node.ReplaceChild(temp, button_node);
                }
            }
        }
        /// <summary>
        /// Walks the root's children and hands each one to ParseButton with the axis label, axis
        /// number and direction.
        /// </summary>
        private static void ParseAxis(char label, int axis, char dir)
        {
            XmlNode root = xml.DocumentElement;
            foreach (XmlNode node in root.ChildNodes)
            {
                ParseButton(node, root, label, axis, dir);
            }
        }

        /// <summary>
        /// Walks the children of the options document's root; ParseOptions ignores everything that
        /// is not a VcpOption.
        /// </summary>
        private static void ParseSkin(bool custom)
        {
            XmlNode root = xml.DocumentElement;
            foreach (XmlNode node in root.ChildNodes)
            {
                ParseOptions(node, root, custom);
            }
        }

        /// <summary>
        /// Every VcpOption child is replaced by a new one named Skin, whatever name it held before.
        /// For example, a lathe with custom true gets lathe_legacy_skin. If none of the machine
        /// flags is set, Value is left empty.
        /// </summary>
        public static void ParseOptions(XmlNode option_node, XmlNode root_node, bool custom)
        {
            if (option_node.Name == "VcpOption")
            {
                XmlElement option = xml.CreateElement("VcpOption");
                XmlElement name = xml.CreateElement("Name");
                XmlElement value = xml.CreateElement("Value");
                name.InnerText = "Skin";
                if (MainWindow.mainWindow.IsMill)
                {
                    if (custom)
                        value.InnerText = mill_legacy_skin;
                    else
                        value.InnerText = mill_default_skin;
                }
                else if (MainWindow.mainWindow.IsLathe)
                {
                    if (custom)
                        value.InnerText = lathe_legacy_skin;
                    else
                        value.InnerText = lathe_default_skin;
                }
                else if(MainWindow.mainWindow.IsRouter)
                {
                    if (custom)
                        value.InnerText = mill_legacy_skin;
                    else
                        value.InnerText = router_default_skin;
                }
                option.AppendChild(name);
                option.AppendChild(value);

                // The replacement holds only Name and Value, so any other children of the old
                // option are dropped.
                root_node.ReplaceChild(option, option_node);
            }
        }
        /// <summary>
        /// Walks the root's children so that ParseButtonM55 can rewrite the button at (3,4).
        /// </summary>
        private static void ParseM55(bool paired)
        {
            XmlNode root = xml.DocumentElement;
            foreach (XmlNode node in root.ChildNodes)
            {
                ParseButtonM55(node, root, paired);
            }
        }
        /// <summary>
        /// SwapM55andAxesPair calls this twice, with plus true and then plus false, and each call
        /// walks the whole root.
        /// </summary>
        private static void Parse4thaxis(bool plus)
        {
            XmlNode root = xml.DocumentElement;
            foreach (XmlNode node in root.ChildNodes)
            {
                Remove4thaxes(node, root, plus);
            }
        }

        /// <summary>
        /// plus true removes the button at (7,2), and false removes the one at (9,2). A button with
        /// no row or column attribute counts as (1,1), so it is never removed.
        /// </summary>
        public static void Remove4thaxes(XmlNode button_node, XmlNode root_node, bool plus)
        {
            if (button_node.Name == "button")
            {
                //get the axis according to the row and column
                int row = 1;
                XmlAttribute xml_row = button_node.Attributes["row"];
                if (xml_row != null)
                    row = System.Convert.ToInt32(xml_row.Value);

                int column = 1;
                XmlAttribute xml_column = button_node.Attributes["column"];
                if (xml_column != null)
                    column = System.Convert.ToInt32(xml_column.Value);

                if (row == 7 && column == 2 && plus)
                {
                    root_node.RemoveChild(button_node);
                }
                if (row == 9 && column == 2 && !plus)
                {
                    root_node.RemoveChild(button_node);
                }
            }
        }
        /// <summary>
        /// Only the button at row 3, column 4 is rebuilt, with text axes_paired when paired is true
        /// and m55 otherwise. It copies the same optional attributes as SwapLathe.
        /// </summary>
        public static void ParseButtonM55(XmlNode button_node, XmlNode root_node, bool paired)
        {
            if (button_node.Name == "button")
            {
                String directory = "";
                if (paired)
                {
                    directory += "axes_paired";
                }
                else
                {
                    directory += "m55";
                }
               
                int row = 1;
                XmlAttribute xml_row = button_node.Attributes["row"];
                if (xml_row != null)
                    row = System.Convert.ToInt32(xml_row.Value);

                int column = 1;
                XmlAttribute xml_column = button_node.Attributes["column"];
                if (xml_column != null)
                    column = System.Convert.ToInt32(xml_column.Value);

                XmlAttribute rowspan = button_node.Attributes["row_span"];
                XmlAttribute columnspan = button_node.Attributes["column_span"];
                XmlAttribute hoveropacity = button_node.Attributes["hover_opacity"];
                XmlAttribute hovercolor = button_node.Attributes["hover_color"];
                XmlAttribute clickopacity = button_node.Attributes["click_opacity"];
                XmlAttribute clickcolor = button_node.Attributes["click_color"];

                if (row == 3 && column == 4)
                {
                    XmlElement temp = xml.CreateElement("button");

                    temp.SetAttribute("row", button_node.Attributes["row"].Value);
                    temp.SetAttribute("column", button_node.Attributes["column"].Value);
                    if (hoveropacity != null)
                        temp.SetAttribute("hover_opacity", button_node.Attributes["hover_opacity"].Value);
                    if (hovercolor != null)
                        temp.SetAttribute("hover_color", button_node.Attributes["hover_color"].Value);
                    if (clickopacity != null)
                        temp.SetAttribute("click_opacity", button_node.Attributes["click_opacity"].Value);
                    if (clickcolor != null)
                        temp.SetAttribute("click_color", button_node.Attributes["click_color"].Value);
                    if (rowspan != null)
                        temp.SetAttribute("row_span", button_node.Attributes["row_span"].Value);
                    if (columnspan != null)
                        temp.SetAttribute("column_span", button_node.Attributes["column_span"].Value);
                    temp.InnerText = directory;
                    root_node.ReplaceChild(temp, button_node);
                }
            }
        }

        /// <summary>
        /// The new button text is the lowercase label plus a direction suffix, so label 'A' with
        /// '+' gives a_positive. That text goes into every replaced or inserted button below, and
        /// on lathes it also names the definition file.
        /// </summary>
        public static void ParseButton(XmlNode button_node, XmlNode root_node, char label, int axis, char dir)
        {
            if (button_node.Name == "button")
            {
                // Records whether this node led to a replace or an insert; on lathes that triggers
                // the definition-file update at the end.
                bool valueChanged = false;
                String directory = "";
                directory += Char.ToLower(label);

                if (dir == '-')
                    directory += "_negative";
                else if (dir == '+')
                    directory += "_positive";

                //get the axis according to the row and column
                int row = 1;
                XmlAttribute xml_row = button_node.Attributes["row"];
                if (xml_row != null)
                    row = System.Convert.ToInt32(xml_row.Value);

                int column = 1;
                XmlAttribute xml_column = button_node.Attributes["column"];
                if (xml_column != null)
                    column = System.Convert.ToInt32(xml_column.Value);

                XmlAttribute hoveropacity = button_node.Attributes["hover_opacity"];
                XmlAttribute hovercolor = button_node.Attributes["hover_color"];
                XmlAttribute clickopacity = button_node.Attributes["click_opacity"];
                XmlAttribute clickcolor = button_node.Attributes["click_color"];
                XmlAttribute rowspan = button_node.Attributes["row_span"];
                XmlAttribute columnspan = button_node.Attributes["column_span"];



                // The Axis3 number is compared first. Its buttons sit in column 6, with '+' at row
                // 7 and '-' at row 9.
                if (axis == MainWindow.data.Axis3.AxisNumber)
                {

                    if (row == 7 && column == 6 && dir == '+') //Z+
                    {

                        // Same attribute copy as in SwapLathe, with the new axis text.
                        XmlElement temp = xml.CreateElement("button");

                        temp.SetAttribute("row", button_node.Attributes["row"].Value);
                        temp.SetAttribute("column", button_node.Attributes["column"].Value);
                        if (hoveropacity != null)
                            temp.SetAttribute("hover_opacity", button_node.Attributes["hover_opacity"].Value);
                        if (hovercolor != null)
                            temp.SetAttribute("hover_color", button_node.Attributes["hover_color"].Value);
                        if (clickopacity != null)
                            temp.SetAttribute("click_opacity", button_node.Attributes["click_opacity"].Value);
                        if (clickcolor != null)
                            temp.SetAttribute("click_color", button_node.Attributes["click_color"].Value);
                        if (rowspan != null)
                            temp.SetAttribute("row_span", button_node.Attributes["row_span"].Value);
                        if (columnspan != null)
                            temp.SetAttribute("column_span", button_node.Attributes["column_span"].Value);
                        temp.InnerText = directory;
                        root_node.ReplaceChild(temp, button_node);

                        valueChanged = true;

                    }
                    else if (row == 9 && column == 6 && dir == '-') //Z-
                    {
                        XmlElement temp = xml.CreateElement("button");

                        temp.SetAttribute("row", button_node.Attributes["row"].Value);
                        temp.SetAttribute("column", button_node.Attributes["column"].Value);
                        if (hoveropacity != null)
                            temp.SetAttribute("hover_opacity", button_node.Attributes["hover_opacity"].Value);
                        if (hovercolor != null)
                            temp.SetAttribute("hover_color", button_node.Attributes["hover_color"].Value);
                        if (clickopacity != null)
                            temp.SetAttribute("click_opacity", button_node.Attributes["click_opacity"].Value);
                        if (clickcolor != null)
                            temp.SetAttribute("click_color", button_node.Attributes["click_color"].Value);
                        if (rowspan != null)
                            temp.SetAttribute("row_span", button_node.Attributes["row_span"].Value);
                        if (columnspan != null)
                            temp.SetAttribute("column_span", button_node.Attributes["column_span"].Value);
                        temp.InnerText = directory;
                        root_node.ReplaceChild(temp, button_node);
                        valueChanged = true;
                    }

                }


                else if (axis == MainWindow.data.Axis4.AxisNumber)
                {
                    // Axis4 buttons sit in column 2, with '+' at row 7 and '-' at row 9.
                    if (row == 7 && column == 2 && dir == '+') //Y+
                    {
                        XmlElement temp = xml.CreateElement("button");

                        temp.SetAttribute("row", button_node.Attributes["row"].Value);
                        temp.SetAttribute("column", button_node.Attributes["column"].Value);
                        if (hoveropacity != null)
                            temp.SetAttribute("hover_opacity", button_node.Attributes["hover_opacity"].Value);
                        if (hovercolor != null)
                            temp.SetAttribute("hover_color", button_node.Attributes["hover_color"].Value);
                        if (clickopacity != null)
                            temp.SetAttribute("click_opacity", button_node.Attributes["click_opacity"].Value);
                        if (clickcolor != null)
                            temp.SetAttribute("click_color", button_node.Attributes["click_color"].Value);
                        if (rowspan != null)
                            temp.SetAttribute("row_span", button_node.Attributes["row_span"].Value);
                        if (columnspan != null)
                            temp.SetAttribute("column_span", button_node.Attributes["column_span"].Value);
                        temp.InnerText = directory;
                        root_node.ReplaceChild(temp, button_node);
                        valueChanged = true;
                        // removed, lathe_4th_axis, plus_done and minus_done are reset at the start
                        // of each Save.
                        removed = false;
                        // Only lathes set this flag, and that turns off the insertion test that
                        // follows.
                        if (MainWindow.mainWindow.IsLathe)
                            lathe_4th_axis = true;
                    }
                    else if (row == 9 && column == 2 && dir == '-') //Y-
                    {
                        // Replacing the Y- button does not touch removed or lathe_4th_axis; only
                        // the Y+ replacement does.
                        XmlElement temp = xml.CreateElement("button");

                        temp.SetAttribute("row", button_node.Attributes["row"].Value);
                        temp.SetAttribute("column", button_node.Attributes["column"].Value);
                        if (hoveropacity != null)
                            temp.SetAttribute("hover_opacity", button_node.Attributes["hover_opacity"].Value);
                        if (hovercolor != null)
                            temp.SetAttribute("hover_color", button_node.Attributes["hover_color"].Value);
                        if (clickopacity != null)
                            temp.SetAttribute("click_opacity", button_node.Attributes["click_opacity"].Value);
                        if (clickcolor != null)
                            temp.SetAttribute("click_color", button_node.Attributes["click_color"].Value);
                        if (rowspan != null)
                            temp.SetAttribute("row_span", button_node.Attributes["row_span"].Value);
                        if (columnspan != null)
                            temp.SetAttribute("column_span", button_node.Attributes["column_span"].Value);
                        temp.InnerText = directory;
                        root_node.ReplaceChild(temp, button_node);
                        valueChanged = true;
                    }

                    // Equality with IsMill plus the negation make this true only when IsMill is
                    // false and lathe_4th_axis is false. That means a lathe or router on which no
                    // Y+ button has yet been placed at (7,2) in this Save.
                    if ((lathe_4th_axis == MainWindow.mainWindow.IsMill) && !lathe_4th_axis) //if one axes mill put in missing Y
                    {
                        // This inserts a new (7,2) button ahead of the first row-8 button, once
                        // per Save because plus_done guards it.
                        if (row == 8 && dir == '+' && !plus_done) //Y+
                        {
                            // The inserted button carries only row, column and text, with no span
                            // or styling attributes.
                            XmlElement temp = xml.CreateElement("button");

                            temp.SetAttribute("row", "7");
                            temp.SetAttribute("column", "2");
                            temp.InnerText = directory;
                            root_node.InsertBefore(temp, button_node);
                            valueChanged = true;
                            plus_done = true;
                        }
                        // This should pretty unlikely to ever happen.
                        // It's only plausible if the <row_span> and <column_span>
                        // tags both aren't found in the original skin.
                        else if (row == 10 && dir == '-' && !minus_done) //Y-
                        {
                            // Inserts a (9,2) button ahead of the first row-10 button, at most
                            // once per Save because of minus_done.
                            XmlElement temp = xml.CreateElement("button");

                            temp.SetAttribute("row", "9");
                            temp.SetAttribute("column", "2");
                            temp.InnerText = directory;
                            valueChanged = true;
                            root_node.InsertBefore(temp, button_node);
                            minus_done = true;
                        }
                    }
                }

                // removed is still true only while no Y+ button has been replaced at (7,2) in this
                // Save.
                if ((axis == MainWindow.data.Axis4.AxisNumber) && removed)//put at TOP+BOTTOM if paired full
                {
                    if (row == 7 && column == 4 && dir == '+') //Y+ 
                    {
                        // The new (7,2) button goes before the (7,4) button in document order and
                        // carries no styling attributes.
                        XmlElement temp = xml.CreateElement("button");

                        temp.SetAttribute("row", "7");
                        temp.SetAttribute("column", "2");
                        temp.InnerText = directory;
                        root_node.InsertBefore(temp, button_node);
                        valueChanged = true;
                        if (MainWindow.mainWindow.IsLathe)
                            lathe_4th_axis = true;
                    }
                    else if (row == 8 && column == 5 && dir == '-') //Y-
                    {
                        // The Y- copy goes after the (8,5) button, using InsertAfter rather than
                        // InsertBefore.
                        XmlElement temp = xml.CreateElement("button");

                        temp.SetAttribute("row", "9");
                        temp.SetAttribute("column", "2");
                        temp.InnerText = directory;
                        root_node.InsertAfter(temp, button_node);
                        valueChanged = true;
                    }
                }
                // The single & on two bools evaluates both sides, with the same result as &&. Only
                // lathes with a changed button go on to the definition-file step.
                if (MainWindow.mainWindow.IsLathe & valueChanged)
                {
                    // The folder is resources\vcp\Buttons\<new button text>. GetFiles throws
                    // DirectoryNotFoundException if it does not exist.
                    DirectoryInfo dirInfo = new DirectoryInfo(@"resources\vcp\Buttons\" + directory);
                    FileInfo[] files = dirInfo.GetFiles("*");
                    foreach (FileInfo file in files)
                    {
                        if (Path.GetFileNameWithoutExtension(file.Name) == directory)
                        {
                            if (file.Extension == ".xml")
                                continue;
                        }

                    }

                    // The new button text becomes the name of the folder and file of the
                    // definition to update.
                    ParsePlcInfo(directory, axis, dir);
                }
            }
        }

        /// <summary>
        /// Opens the button's definition file and makes its skin_event_num match the axis and
        /// direction. Axis3 gets 35 for '+' and 45 for '-'; Axis4 gets 31 for '+' and 41 for '-'.
        /// For example, an Axis4 '-' file holding 31 fails the 41 test, so its node is replaced
        /// with 41.
        /// </summary>
        private static void ParsePlcInfo(string button_name, int axis, char dir)
        {
            XmlDocument doc = new XmlDocument();
            // 0 is used when the node is missing or not a number. It matches none of the target
            // values, so such a file always gets a number written.
            int skin_event_num = 0;

            // For example, the name "a_positive" gives
            // .\resources\vcp\Buttons\a_positive\a_positive.xml.
            string docPath = ".\\resources\\vcp\\Buttons\\" + button_name + "\\" + button_name + ".xml";

            try
            {
                // Any load failure, such as a missing folder, a missing file or bad XML, returns
                // before anything is written.
                doc.Load(docPath);
            }
            catch(Exception)
            {
                return;
            }
            
            XmlNode root = doc.DocumentElement;
            // A plain name in SelectSingleNode matches only direct children of the root, so a
            // deeper node with the same name is not found.
            XmlNode skin_event = doc.DocumentElement.SelectSingleNode("skin_event_num");

            if (skin_event != null)
                try { skin_event_num = System.Convert.ToInt32(skin_event.InnerText); }
                catch (Exception) { }
            // A definition without the node gets an empty one, which the number then replaces.
            if (skin_event == null)
                skin_event = root.AppendChild(doc.CreateElement("skin_event_num"));

            // Axis3 is checked before Axis4, in the same order as in ParseButton.
            if (axis == MainWindow.data.Axis3.AxisNumber)
            {
                if (skin_event_num != 35 && dir == '+')
                {
                    XmlElement label = doc.CreateElement("skin_event_num");
                    label.InnerText = "35";

                    // ReplaceChild needs skin_event to be a child of root. It is one, whether it
                    // was selected above or just appended.
                    root.ReplaceChild(label, skin_event);
                }
                else if (skin_event_num != 45 && dir == '-')
                {
                    XmlElement label = doc.CreateElement("skin_event_num");
                    label.InnerText = "45";

                    root.ReplaceChild(label, skin_event);
                }
            }

            else if (axis == MainWindow.data.Axis4.AxisNumber)
            {
                // The same replacement is done for Axis4, with its own pair of numbers.
                if (skin_event_num != 31 && dir == '+')
                {
                    XmlElement label = doc.CreateElement("skin_event_num");
                    label.InnerText = "31";

                    root.ReplaceChild(label, skin_event);
                }
                else if (skin_event_num != 41 && dir == '-')
                {
                    XmlElement label = doc.CreateElement("skin_event_num");
                    label.InnerText = "41";

                    root.ReplaceChild(label, skin_event);
                }
            }


            // The file is saved even when no number changed, for example when the axis matches
            // neither Axis3 nor Axis4.
            doc.Save(docPath);
        }
    }
}
