using System.Collections.ObjectModel;
using System.IO;

using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.DataContext
{
    public class CommandLineFullPathSymbol : DataContextSymbol
    {
        #region Constructor
        public CommandLineFullPathSymbol()
            : base(Symbol, EngineResourceHelper.GetResourceString("CommandLineFullPathSymbol_Description"), true, DataContextType.None)
        {
        }

        /// <summary>
        /// Retrieves the input string for the reporting engine command line (%FilePath%)
        /// </summary>
        /// <param name="currentDataSelection"></param>
        /// <param name="value"></param>
        public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            value = null;
            if (currentDataSelection != null)
            {
                foreach (DataContextPart part in currentDataSelection)
                {
                    if (part.ContextType == DataContextType.None)
                    {
                        // A relative path is resolved against the process's current directory.
                        value = Path.GetFullPath(part.ContextValue);            //  The filepath
                        return true;
                    }
                }
            }
            // No command line file name is in the info - ignoring 
            value = "%" + Symbol + "%";
            return true;
        }
        #endregion

        #region Private data
        public const string Symbol = "FilePath";
        #endregion
    }
}
