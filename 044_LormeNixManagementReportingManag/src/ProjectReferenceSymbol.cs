using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataContext;
using System.Collections.Generic;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// Data Provider Symbol for Project Reference
    /// </summary>
    public sealed class ProjectReferenceSymbol : DataContextSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectReferenceSymbol"/> class.
        /// </summary>
        public ProjectReferenceSymbol()
            : base(
            ResourceHelper.GetResourceString("DataContextSymbolGroup_Project"),
            "ProjectReference",
            ResourceHelper.GetResourceString("DataContextSymbol_ProjectReference"),
            false,
            new List<DataContextType>() { DataContextType.HomeFacility, 
                DataContextType.Facility, 
                DataContextType.JobTypeProperty, 
                DataContextType.PropertyFolder, 
                DataContextType.Property, 
                DataContextType.Job, 
                DataContextType.Root,
                DataContextType.Structure })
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
            // Correct the selection before the lookup so all symbols see the same parts.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            value = string.Empty;
            EntityToken entityToken = null;
            // Uses the Project object type, so Reference is the project's reference, not a job or
            // order reference.
            entityToken = Infrastructure.ManagerBC.TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(Management.Reporting.DataAccess.DataProviderBC.CustomFunction.GetStructureDetails_ByPath, currentDataSelection, LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.Project);
            if (entityToken != null)
            {
                // The same Reference field serves several symbols; the object type above selects
                // the owning entity.
                value = entityToken.Reference;
            }
            // Null token or blank reference both give false with an empty value.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
