using System;
using System.IO;

namespace Daldaren.Configuration
{
    public static partial class ConfigPathInfo
    {
        /// <summary>
        /// The user's folder of the program's window layouts (part 020's window manager writes its
        /// docked window layout files there): LormeNix\UISettings under the user's local
        /// application data, made when missing.
        /// </summary>
        public static string UISettingsPath
        {
            get
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LormeNix", "UISettings");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }
    }
}
