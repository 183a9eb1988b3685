using System.Collections.Generic;
using System.Windows;

using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// An interface which allows a subset of DataContextTypes to be passed to the SelectPrimaryContext call.
    /// </summary>
    public interface IContextManagerAdvanced : IContextManager {
        /// <summary>
        /// Identical to the 4 parameter version of SelectPrimaryContext except allows for a subset of DataContextTypes to be passed.
        /// </summary>
        /// <param name="ownerWindow"></param>
        /// <param name="currentPrimaryContext"></param>
        /// <param name="defaultPrimaryType"></param>
        /// <param name="allowedPrimaryTypes"></param>
        /// <returns>The DataContextPart selected by the user.</returns>
        DataContextPart SelectPrimaryContext(Window ownerWindow, DataContextPart currentPrimaryContext, DataContextType defaultPrimaryType,
            IList<DataContextType> allowedPrimaryTypes);
    }
}
