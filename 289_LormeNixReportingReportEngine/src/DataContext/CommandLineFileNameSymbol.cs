using System.Collections.ObjectModel;
using System.IO;

using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.DataContext
{
    /// <summary>
    /// Support for the command line (%FileName%).  The file name is in the first context unit
    /// </summary>
    public class CommandLineFileNameSymbol : DataContextSymbol
    {
        #region Constructors
        public CommandLineFileNameSymbol()
            : base(Symbol, EngineResourceHelper.GetResourceString("CommandLineFileNameSymbol_Description"), true, DataContextType.None)
        {
        }

        /// <summary>
        /// Sets value to %Filename% if there is nothing in the context
        /// </summary>
        /// <param name="currentDataSelection"></param>
        /// <param name="value"></param>
        public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            // Only the first part with context type None is used, since it holds the command-line
            // file.
            value = null;
            if (currentDataSelection != null)
            {
                foreach (DataContextPart part in currentDataSelection)
                {
                    if (part.ContextType == DataContextType.None)
                    {
                        // For example, "C:\r\a.rdl" gives "a.rdl".
                        value = Path.GetFileName(part.ContextValue);
                        return true;
                    }
                }
            }
            // Don't have the value - let someone else kick in
            value = "%" + Symbol + "%";
            return true;
        }
        #endregion

        #region Private data
        public const string Symbol = "FileName";
        #endregion
    }
}
