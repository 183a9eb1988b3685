using Microsoft.Win32;
using System.IO;

namespace LormeNix.Reporting.SystemHelper
{
    public static partial class ShellHelper
    {
        /// <summary>
        /// The program that the shell opens the file with (the open command of the class that its
        /// extension names); empty when the extension has none.
        /// </summary>
        public static string GetAssociationCommand(string fileName)
        {
            string extension = Path.GetExtension(fileName);
            if (string.IsNullOrEmpty(extension))
                return string.Empty;
            using (RegistryKey extensionKey = Registry.ClassesRoot.OpenSubKey(extension))
            {
                string progId = extensionKey?.GetValue(null) as string;
                if (string.IsNullOrEmpty(progId))
                    return string.Empty;
                using (RegistryKey commandKey = Registry.ClassesRoot.OpenSubKey(progId + @"\shell\open\command"))
                {
                    string command = (commandKey?.GetValue(null) as string ?? string.Empty).Trim();
                    if (command.StartsWith("\""))
                    {
                        int end = command.IndexOf('"', 1);
                        return end > 0 ? command.Substring(1, end - 1) : command.Trim('"');
                    }
                    int space = command.IndexOf(' ');
                    return space > 0 ? command.Substring(0, space) : command;
                }
            }
        }

        /// <summary>
        /// The name of the program that opens files of the extension (".csv"): its file
        /// description, else its file name; empty when the extension has none.
        /// </summary>
        public static string GetAssociationAppName(string extension)
        {
            string program = GetAssociationCommand("file" + extension);
            if (string.IsNullOrEmpty(program))
                return string.Empty;
            string description = File.Exists(program) ? System.Diagnostics.FileVersionInfo.GetVersionInfo(program).FileDescription : null;
            return string.IsNullOrEmpty(description) ? Path.GetFileNameWithoutExtension(program) : description;
        }
    }
}
