using System.Collections.Generic;
using System.Windows;
using System.Collections.ObjectModel;

using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.DataProvider {
    /// <summary>
    /// This implements the ability to allow for a user to select more than one independent DataContextPart in the current
    /// context. It does not address whether multiple types are allowed,those coming in as the 2nd input should be
    /// checked by the caller against the individual context manager being called to determine if multiple types
    /// are allowed.
    /// </summary>
    public interface ISupportMultiPrimaryContexts {
        /// <summary>
        /// Returns the full new selection. Whether several types are allowed together is checked by
        /// the caller, not here.
        /// </summary>
        ReadOnlyCollection<DataContextPart> SelectMultiplePrimaryContexts (Window ownerWindow, IList<DataContextType> allowedPrimaryTypes,
            DataContextType defaultPrimaryType, ReadOnlyCollection<DataContextPart> currentPrimaryContexts );
    }
}
