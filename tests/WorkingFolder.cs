/*
 * Tests that read files wrap themselves in a WorkingFolder. Parallel runs are turned off for the
 * whole assembly because the current directory is shared by the process and each WorkingFolder
 * changes it.
 */
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ControlPanel.Tests
{
    /// <summary>
    /// A fresh working folder, made the current one, that holds copies of the files the programs
    /// ship, as they run from one.
    /// </summary>
    public sealed class WorkingFolder : IDisposable
    {
        private readonly string previous = Directory.GetCurrentDirectory();

        /// <summary>
        /// A GUID without hyphens gives each instance its own folder name.
        /// </summary>
        public string FolderPath { get; } = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public WorkingFolder()
        {
            string shipped = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
            {
                // The path below the output folder is kept, so each copy keeps the same layout,
                // such as resources/vcp/skins.
                string relative = file.Substring(shipped.Length).TrimStart(Path.DirectorySeparatorChar);
                if (relative.EndsWith(".xml") || relative.EndsWith(".vcp") || relative.EndsWith(".mac"))
                {
                    string copy = Path.Combine(FolderPath, relative);
                    Directory.CreateDirectory(Path.GetDirectoryName(copy));
                    File.Copy(file, copy);
                }
            }
            Directory.SetCurrentDirectory(FolderPath);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(previous);
            // The previous directory is restored first, so the folder is no longer the current one
            // when it is deleted.
            Directory.Delete(FolderPath, true);
        }
    }
}
