using System;
using System.IO;

namespace Daldaren
{
    public partial class ServicesFactory
    {
        /// <summary>
        /// The folder of the jobs' autosave copies: LormeNix\AutoSave under the user's local
        /// application data (beside the program's window layouts, ConfigPathInfo.UISettingsPath). It
        /// is made when the first copy is written.
        /// </summary>
        internal static string AutoSaveFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LormeNix", "AutoSave"); }
        }
    }
}
