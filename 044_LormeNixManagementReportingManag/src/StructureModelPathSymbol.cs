/*
 * Supplies the structure's model path under the key "ModelPath", using a StructurePathProvider
 * built on the first part of the corrected selection. Unlike the attachment and export symbols,
 * ModelPath is assigned straight to value as a string. There is no DirectoryPath to unwrap, so no
 * null check sits between the provider and the result.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessEntity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Management.Reporting.DataAccess;
using Management.Common.BusinessEntities;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataContext;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// Structure ModelPath symbol.
    /// </summary>
    public sealed class StructureModelPathSymbol : DataContextSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StructureModelPathSymbol"/> class.
        /// </summary>
        public StructureModelPathSymbol()
            : base(
            "ModelPath",
            ResourceHelper.GetResourceString("DataContextSymbol_StructureModelPath"),
            true,
            new List<DataContextType>
            {
                DataContextType.HomeFacility,
                DataContextType.Facility,
                DataContextType.JobTypeProperty,
                DataContextType.PropertyFolder,
                DataContextType.Property,
                DataContextType.Job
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
            // The first part is taken from the corrected collection.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            value = string.Empty;
            // An empty selection gives null here, skips the provider, and leaves value empty.
            DataContextPart dataContextPart = currentDataSelection.FirstOrDefault();
            if (dataContextPart != null)
            {
                StructurePathProvider structureDetails = new StructurePathProvider(dataContextPart);
                // If ModelPath is null, value becomes null, and the blank check below still
                // returns false for it.
                value = structureDetails.ModelPath;

            }
            // IsNullOrWhiteSpace treats null, empty and whitespace alike, so any of them makes the
            // symbol report no value.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
