using System.Collections.ObjectModel;
using System.IO;

using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.DataContext
{
    /// <summary>
    /// Support for getting only the folder path of the report (%Path%)
    /// </summary>
    public class CommandLineFolderPathSymbol : DataContextSymbol
    {
        #region Constructor
        public CommandLineFolderPathSymbol()
            : base(Symbol, EngineResourceHelper.GetResourceString("CommandLineFolderPathSymbol_Description"), true, DataContextType.None)
        {
        }

        /// <summary>
        /// Returns %Path% when nothing is in the context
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
                        // For example, "C:\r\a.rdl" gives "C:\r"; a root path gives null.
                        value = Path.GetDirectoryName(part.ContextValue);        //  The path
                        return true;
                    }
                }
            }
            // The unresolved "%Path%" token is returned, still with true.
            value = "%" + Symbol + "%";
            return true;
        }
        #endregion

        #region Private data
        public const string Symbol = "Path";
        #endregion
    }
}
