/*
 * Computes a per-user trace folder path under the Personal (Documents) folder, building it again
 * on each read.
 */
using System;
using Daldaren.RegData;
using System.IO;

namespace Daldaren.Utilities
{
    public class TraceFileHelper
    {
        public static string GetTraceFilePath
        {
            get
            {
                // Yields Personal, then the text of Branding.GetBrandInfo(), then Trace; no
                // directory is created.
                return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    Branding.GetBrandInfo().ToString()), "Trace");
            }
        }
    }
}
