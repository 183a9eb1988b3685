/*
 * Gives the export folder of the structure behind the current selection as a full path, under the
 * key "ExportPath". Evaluate corrects the selection and builds a StructurePathProvider from its
 * first part. It calls CreateExportDirectory and then reads ExportPath and its FullPath. Apart
 * from that extra call it mirrors the attachment-path symbol step for step, so evaluating this
 * symbol does more on the provider than read a value.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessEntity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Management.Reporting.DataAccess;
using Management.Common.BusinessEntities;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// Structure ExportPath symbol
    /// </summary>
    public sealed class StructureExportPathSymbol : DataContextSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StructureExportPathSymbol"/> class.
        /// </summary>
        public StructureExportPathSymbol()
            : base(
                "ExportPath",
                ResourceHelper.GetResourceString("DataContextSymbol_StructureExportPath"),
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
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            value = string.Empty;
            // Only the first corrected part counts; if there is none, no provider is built and
            // CreateExportDirectory is never called.
            DataContextPart dataContextPart = currentDataSelection.FirstOrDefault();           
            if (dataContextPart != null)
            {
                StructurePathProvider structureDetails = new StructurePathProvider(dataContextPart);
                // This call runs before ExportPath is read, so keep it ahead of the read when
                // changing the method.
                structureDetails.CreateExportDirectory();
                DirectoryPath exportPath = structureDetails.ExportPath;
                // A null ExportPath leaves value empty and makes the result false, even though
                // CreateExportDirectory has already run.
                if(exportPath !=null)
                {
                    value = exportPath.FullPath;
                }
            }
            // A blank or whitespace-only FullPath also gives false.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
