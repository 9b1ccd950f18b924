/*
 * Builds a per-test working folder: each call makes a uniquely named folder under the system temp
 * path and copies the data files found beside the test binaries into it.
 */
using System;
using System.IO;

namespace AttachmentSave.Tests
{
    internal static class Fixtures
    {
        /// <summary>
        /// A new temporary folder holding a copy of tests/data.
        /// </summary>
        internal static string CopyToTemp()
        {
            string strDir = Path.Combine(Path.GetTempPath(), "attachmentsave-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strDir);
            // Only the top-level files are copied; any subfolders of data are left out.
            foreach (string strFile in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data")))
                File.Copy(strFile, Path.Combine(strDir, Path.GetFileName(strFile)));
            return strDir;
        }
    }
}
