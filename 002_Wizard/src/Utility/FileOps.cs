using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Wizard.Utility
{
    /// <summary>
    /// File reading and writing for the wizard. Relative paths resolve against the working folder.
    /// </summary>
    public static class FileOps
    {
        /// <summary>
        /// Returns the file's lines, or null when it can't be read. Unless silent, the user is told
        /// why.
        /// </summary>
        public static List<string> TryReadFile(string path, bool silent)
        {
            try
            {
                return new List<string>(File.ReadAllLines(path));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                if (!silent)
                    MessageUtils.ShowErrorMessage(e.Message);
                return null;
            }
        }

        public static T ReadXml<T>(string path)
        {
            using (StreamReader reader = new StreamReader(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        public static void WriteXml<T>(string path, T value)
        {
            using (StreamWriter writer = new StreamWriter(path))
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
            }
        }
    }
}
