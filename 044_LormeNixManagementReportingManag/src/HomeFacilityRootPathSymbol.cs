using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataContext;
using System;
using LormeNix.Infrastructure.LogonComponent;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    ///  Data Provider Symbol for Home Facility Root Path
    /// </summary>
    public sealed class HomeFacilityRootPathSymbol : DataContextSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HomeFacilityRootPathSymbol"/> class.
        /// </summary>
        public HomeFacilityRootPathSymbol()
            : base("RootJobPath", ResourceHelper.GetResourceString("DataContextSymbol_HomeFacilityRootPath"), true, DataContextType.Global)
        {
        }

        /// <summary>
        /// Evaluates with the specified current data selection.
        /// </summary>
        /// <param name="currentDataSelection">The current data selection.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public override bool Evaluate(System.Collections.ObjectModel.ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            // Ignores the selection: the home facility is looked up for the logged-in user only,
            // so the value is the same for any context.
            var result = Infrastructure.ManagerBC.TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<Tuple<Guid, string>, DataProviderBC>(Management.Reporting.DataAccess.DataProviderBC.CustomFunction.GetHomeFacilityDetails, ((ISimpleLogonAPI)LogonAPI.Instance).CurrentlyLoggedInUserId);
            // Item2 is taken as the root path; the Guid in Item1 is not used. The result is read
            // without a null check.
            value =  result.Item2;
            // False when the user's home facility has no root path set.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
