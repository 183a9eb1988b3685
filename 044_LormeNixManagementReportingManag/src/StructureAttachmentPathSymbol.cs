/*
 * Gives the attachment folder of the structure behind the current selection as a full directory
 * path. Evaluate corrects the selection and builds a StructurePathProvider from its first part
 * only. It reads AttachmentPath, a DirectoryPath, and that path's FullPath becomes the value.
 * Unlike the token-based symbols, it makes no transaction manager call. The base's context list
 * has six types and leaves out Structure.
 */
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
using System.Collections.Generic;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// Structure AttachmentPath symbol.
    /// </summary>
    public sealed class StructureAttachmentPathSymbol : DataContextSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StructureAttachmentPathSymbol"/> class.
        /// </summary>
        public StructureAttachmentPathSymbol()
            : base(
                "StructureAttachmentPath",
                ResourceHelper.GetResourceString("DataContextSymbol_StructureAttachmentPath"),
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
            // The first part is taken from this corrected collection, not from the caller's.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            value = string.Empty;
            // Only the first part is used and any further parts are ignored; an empty selection
            // yields null here.
            DataContextPart dataContextPart = currentDataSelection.FirstOrDefault();
            if (dataContextPart != null)
            {
                // A new provider is built on every evaluation from that single part.
                StructurePathProvider structureDetails = new StructurePathProvider(dataContextPart);              
                DirectoryPath attachmentPath = structureDetails.AttachmentPath;
                // AttachmentPath can be null, in which case value stays empty and the method
                // returns false.
                if (attachmentPath != null)
                {
                    value = attachmentPath.FullPath;
                }
            }
            // Returns false for a missing part, a null path, or a blank FullPath.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
