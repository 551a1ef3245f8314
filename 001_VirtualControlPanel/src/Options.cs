/*
 * Reads the panel options once, when the object is constructed. Import deserializes a list of
 * VcpOption entries and shows a message box and ends the process if the file or its folder is
 * missing or the XML does not match. Load then keys the entries by name into OptionCollection, and
 * the typed getters convert the stored text on every read. Save first copies the DisableSnap value
 * into the current user's Windows snap settings in the registry, then Export writes every entry
 * back to the same path.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace VirtualControlPanel
{
    /// <summary>
    /// Holds the panel's display settings, read from an XML list of name/value pairs at
    /// construction and written back by Save. Values stay as strings and are converted only when a
    /// typed property is read; numbers are kept with a dot, whatever the culture.
    /// </summary>
    public class Options
    {
        /// <summary>
        /// This is a relative path, so it resolves against the process's current directory; Import
        /// and Export both use it.
        /// </summary>
        const string _optionsFile = @"resources\vcp\options.xml";

        public Options()
        {
            OptionCollection = new Dictionary<Option, VcpOption>();
            // The dictionary must exist before Load, because Load adds entries into it.
            Load();
        }

        /// <summary>
        /// XmlSerializer writes these member names as the Name text in the file, so renaming a
        /// member stops existing files from loading.
        /// </summary>
        public enum Option
        {
            Skin,
            KeepOnTop,
            DisableSnap,
            AdjustTransparency,
            Transparency,
            AutoSize,
            Height,
            Width,
            Left,
            Top
        };

        public Dictionary<Option, VcpOption> OptionCollection { get; set; }

        public void Load()
        {
            var vcpOptions = Import(_optionsFile);
            foreach (VcpOption vcpOption in vcpOptions)
            {
                // Dictionary.Add throws ArgumentException if the file names the same option twice.
                // An option missing from the file only fails later, when a getter asks for it.
                OptionCollection.Add(vcpOption.Name, vcpOption);
            }
        }

        public void Save()
        {
            // Convert.ToBoolean accepts "True" or "False" in any case and throws FormatException
            // for other text. The indexer throws KeyNotFoundException if the file had no
            // DisableSnap entry.
            var optionState = Convert.ToBoolean(OptionCollection[Option.DisableSnap].Value);

            if (optionState)
            {
                // Snapping no
                RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Advanced");
                // CreateSubKey opens the key if it already exists. Each value is written as the
                // string "0" or "1", not as a number.
                rk.SetValue("JointResize", "0");
                rk.SetValue("SnapFill", "0");
                rk.SetValue("SnapAssist", "0");
                rk.Close();

                RegistryKey rk4 = Registry.CurrentUser.CreateSubKey(@"Control Panel\Desktop");
                rk4.SetValue("WindowArrangementActive", "0");
                rk4.Close();
            }
            else
            {
                // Snapping YES

                RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Advanced");
                rk.SetValue("JointResize", "1");
                rk.SetValue("SnapFill", "1");
                rk.SetValue("SnapAssist", "1");
                rk.Close();

                RegistryKey rk2 = Registry.CurrentUser.CreateSubKey(@"Control Panel\Desktop");
                rk2.SetValue("WindowArrangementActive", "1");
                rk2.Close();
            }

            Export(OptionCollection.Values.ToList());
        }

        private void Export(List<VcpOption> vcpOptions)
        {
            // The StreamWriter truncates and overwrites the existing file.
            StreamWriter writer = new StreamWriter(_optionsFile);

            // The list is rebuilt from OptionCollection, so the written order follows the
            // dictionary's enumeration order.
            vcpOptions = new List<VcpOption>(OptionCollection.Count);
            foreach (Option key in OptionCollection.Keys)
            {
                vcpOptions.Add(new VcpOption(key, OptionCollection[key].Value));
            }

            XmlSerializer serializer = new XmlSerializer(typeof(List<VcpOption>));
            serializer.Serialize(writer, vcpOptions);
            writer.Close();
        }

        private string GetOption(Option option)
        {
            VcpOption vcpOption;
            // If the option was not loaded, vcpOption stays null and the next line throws
            // NullReferenceException.
            OptionCollection.TryGetValue(option, out vcpOption);
            return vcpOption.Value;
        }

        private List<VcpOption> Import(string optionsFile)
        {
            var vcpOptions = new List<VcpOption>();
            XmlSerializer deserializer = new XmlSerializer(typeof(List<VcpOption>));

            try
            {
                using (StreamReader textReader = new StreamReader(optionsFile))
                {
                    try
                    {
                        // XmlSerializer reports malformed XML, or a Name that is not an Option
                        // member, as InvalidOperationException.
                        vcpOptions = (List<VcpOption>)deserializer.Deserialize(textReader);
                        textReader.Close();
                    }
                    catch (InvalidOperationException err)
                    {
                        MessageBox.Show(err.Message + "  Not All Options is in the options.xml");
                        // Exit(0) ends the process with a success code before any window can use
                        // partial options.
                        Environment.Exit(0);
                    }
                }
            }
            catch (FileNotFoundException err)
            {
                MessageBox.Show(err.Message);
                Environment.Exit(0);
            }
            catch (DirectoryNotFoundException err)
            {
                MessageBox.Show(err.Message);
                Environment.Exit(0);
            }

            return vcpOptions;
        }



        public class VcpOption
        {
            /// <summary>
            /// XmlSerializer needs this public parameterless constructor to create entries while
            /// reading.
            /// </summary>
            public VcpOption() { }

            public VcpOption(Option key, string value)
            {
                Name = key;
                Value = value;
            }

            public Option Name { get; set; }
            public String Value { get; set; }

            public void Load(Dictionary<Option, VcpOption> vcpOptions)
            {

            }

            public void Save(Dictionary<Option, VcpOption> vcpOptions)
            {

            }
        }
        public string SkinFile
        {
            get
            {
                return GetOption(Option.Skin);
            }
        }

        public bool KeepOnTop
        {
            get
            {
                // Convert.ToBoolean returns false for a null Value.
                return Convert.ToBoolean(GetOption(Option.KeepOnTop));
            }
        }

        public bool DisableSnap
        {
            get
            {
                return Convert.ToBoolean(GetOption(Option.DisableSnap));
            }
        }

        public bool AdjustTransparency
        {
            get
            {
                return Convert.ToBoolean(GetOption(Option.AdjustTransparency));
            }
        }

        public double Transparency
        {
            get
            {
                // Parsing with the invariant culture means "0.8" gives 0.8 even where the comma is
                // the decimal separator; a null Value gives 0.
                return Convert.ToDouble(GetOption(Option.Transparency), CultureInfo.InvariantCulture);
            }
        }

        public bool AutoSize
        {
            get
            {
                return Convert.ToBoolean(GetOption(Option.AutoSize));
            }
        }

        public double Height
        {
            get
            {
                return Convert.ToDouble(GetOption(Option.Height), CultureInfo.InvariantCulture);
            }
        }

        public double Width
        {
            get
            {
                return Convert.ToDouble(GetOption(Option.Width), CultureInfo.InvariantCulture);
            }
        }

        public double Left
        {
            get
            {
                return Convert.ToDouble(GetOption(Option.Left), CultureInfo.InvariantCulture);
            }
        }

        public double Top
        {
            get
            {
                return Convert.ToDouble(GetOption(Option.Top), CultureInfo.InvariantCulture);
            }
        }
    }
}
