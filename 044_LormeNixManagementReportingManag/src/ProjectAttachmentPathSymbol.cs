using LormeNix.Common.BusinessEntities;
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataContext;
using System.Collections.Generic;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// Project Attachment symbol.
    /// </summary>
    public sealed class ProjectAttachmentPathSymbol : DataContextSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectAttachmentPathSymbol"/> class.
        /// </summary>
        public ProjectAttachmentPathSymbol()
            : base(
                "ProjectAttachmentPath",
                ResourceHelper.GetResourceString("DataContextSymbol_ProjectAttachmentPath"),
                true,
                  new List<DataContextType>()
                  {
                      DataContextType.HomeFacility,
                      DataContextType.Facility,
                      DataContextType.JobTypeProperty,
                      DataContextType.PropertyFolder,
                      DataContextType.Property,
                      DataContextType.Job,
                      DataContextType.Root,
                      DataContextType.Structure,
                  })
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
            // Correct the selection before the lookup so the same parts are used as elsewhere.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            value = string.Empty;
            // The Project object type makes the token describe the project, so AttachmentPath is
            // the project's attachment folder.
            EntityToken entityToken = Infrastructure.ManagerBC.TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(Management.Reporting.DataAccess.DataProviderBC.CustomFunction.GetStructureDetails_ByPath, currentDataSelection,  LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.Project);
            if (entityToken != null)
            {
                // The path is returned as stored; nothing here creates or checks the folder.
                value = entityToken.AttachmentPath;
            }
            // A null token or a blank path yields false and an empty value.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
