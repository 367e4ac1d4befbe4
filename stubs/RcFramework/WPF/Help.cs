// Stands in for the host application's framework, which is not available.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace Valletra.WPF.Utils
{
    /// <summary>
    /// Opens help and tutorial pages that ship in the application folder.
    /// </summary>
    public static class Help
    {
        /// <summary>
        /// Opens a help topic given as "File.chm::/page.html". Returns false when the file is not
        /// in the application folder.
        /// </summary>
        public static bool LaunchHelp(string topic)
        {
            string file = topic;
            string page = string.Empty;
            int split = topic.IndexOf("::", StringComparison.Ordinal);
            if (split >= 0)
            {
                file = topic.Substring(0, split);
                page = topic.Substring(split);
            }

            string fullPath = Path.Combine(AppContext.BaseDirectory, file);
            if (!File.Exists(fullPath))
            {
                return false;
            }

            if (page.Length > 0)
            {
                return Open("hh.exe", fullPath + page);
            }
            return Open(fullPath, string.Empty);
        }

        /// <summary>
        /// Opens a tutorial page given as "Page.htm". Returns false when the file is not in the
        /// application folder.
        /// </summary>
        public static bool LaunchTutorial(string page)
        {
            string fullPath = Path.Combine(AppContext.BaseDirectory, page);
            if (!File.Exists(fullPath))
            {
                return false;
            }
            return Open(fullPath, string.Empty);
        }

        private static bool Open(string fileName, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(fileName, arguments);
            info.UseShellExecute = true;
            try
            {
                Process.Start(info);
            }
            catch (Win32Exception)
            {
                // Nothing could open it.
                return false;
            }
            return true;
        }
    }
}
