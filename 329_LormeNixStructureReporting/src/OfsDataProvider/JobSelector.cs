/*
 * Asks the user for a Structure job file through a modal open-file dialog that lists only .ofs and
 * .mmdl files, and returns the chosen path or null.
 */
using System.Windows;
using Microsoft.Win32;

namespace LormeNix.Structure.Reporting.OfsDataProvider
{
    [System.Diagnostics.DebuggerNonUserCode]
    class JobSelector : IJobSelector
    {
        public string Select(Window owner, string defaultFile)
        {
            OpenFileDialog dlg = new OpenFileDialog { Title = "Select Structure job" };
            dlg.Filter = "Job files (*.ofs *.mmdl)|*.ofs;*.mmdl";
            dlg.RestoreDirectory = true;
            string result = null;
            // ShowDialog returns a nullable bool, and a null result is treated the same as Cancel.
            if (dlg.ShowDialog(owner) ?? false)
            {
                result = dlg.FileName;
            }
            return result;
        }
    }
}
