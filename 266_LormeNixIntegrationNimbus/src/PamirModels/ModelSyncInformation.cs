/*
 * Collects what one sales item's model sync sends. Create runs a FramingModelProcessor on the job
 * to get line items and design properties, and zips the job's model into bytes along with its
 * revision. It renders one plan-view SVG that serves as both the thumbnail and the single layout,
 * and it records the sales item's ids, the first line item's label and the summed price. List
 * properties start empty; ModelBookmarks has no default, though Create sets it to an empty list.
 */
using System.Collections.Generic;
using Daldaren.ServiceInterfaces;
using BelvoDex.Gateways.Designer.Client.Export;
using BelvoDex.Gateways.Designer.Client.Interfaces;
using LormeNix.Integration.Nimbus.DisplayProperties;
using LormeNix.Integration.Nimbus.Export;
using LormeNix.Integration.Nimbus.Export.Utilities;
using LormeNix.Integration.Nimbus.Models;
using LormeNix.Integration.Nimbus.Utilities;
using LormeNix.Integration.Nimbus.Utilities.FileSystem;
using System.Linq;

namespace LormeNix.Integration.Nimbus.PamirModels
{
    internal class ModelSyncInformation : IModelSyncInformation
    {
        public long ProjectId { get; internal set; }
        public IModelFileExportInformation ModelFileExportInformation { get; internal set; }
        public IObjAdapter Obj { get; internal set; }

        public IList<ILayoutAdapter> Layouts { get; internal set; } = new List<ILayoutAdapter>();

        public IThumbnailAdapter Thumbnail { get; internal set; }
        public IList<IModelLineItemSyncAdapter> LineItems { get; internal set; } = new List<IModelLineItemSyncAdapter>();
        public IModelSummary ModelSummary { get; internal set; }
        public IModelDesignPropertyAdapter ModelDesignProperties { get; internal set; }
        public IList<IBookmarkAdapter> ModelBookmarks { get; internal set; }
        public IList<ISalesItemSyncInformation> SalesItems { get; internal set; } = new List<ISalesItemSyncInformation>();
        public IList<ILabel3dAdapter> ModelLabels { get; internal set; } = new List<ILabel3dAdapter>();

        /// <summary>
        /// salesItem and jobPortal are dereferenced without checks, so neither may be null.
        /// </summary>
        internal static ModelSyncInformation Create(SalesItem salesItem, IJobPortalEx jobPortal, string modelFileName)
        {
            var path = new PathWrapper();
            var processor = new FramingModelProcessor(jobPortal);
            var lineItems = processor.CreateModelLineItems(salesItem.Reference);
            // For example, project 42 and job file a.job give ProjectDirectory, 42 and a.job
            // joined; this becomes the export's external path.
            string projectPath = path.Combine(FileUtilities.ProjectDirectory, salesItem.ProjectId.ToString(), path.GetFileName(jobPortal.Job.FullPath));
            // The reference names the zip, and a blank reference falls back to the job file name.
            // Stream is read once below, which zips the job anew.
            var modelAdapter = new ModelFileAdapter(jobPortal.Job.FullPath, salesItem.Reference);
            // Empty when there are no line items, or when the first item lacks an adapter or a
            // label.
            string trussMark = lineItems.FirstOrDefault()?.LineItemAdapter?.Label ?? string.Empty;
            // Rendered once and shared by Thumbnail and the layout, so both always show the same
            // plan.
            var layoutSvg = new LayoutImageCreator().GeneratePlanViewSvg(jobPortal);
            return new ModelSyncInformation
            {
                ProjectId = salesItem.ProjectId,
                SalesItems = new List<ISalesItemSyncInformation>
                {
                    new SalesItemSyncInformation
                    {
                        // TotalPrice sums each line item's Price and gives 0 when there are no
                        // items. Each item needs a non-null LineItemAdapter, because the sum has
                        // no null guard.
                        ClientId = salesItem.ClientId,
                        SalesItemId = salesItem.Id,
                        PreviewTrussMark = trussMark,
                        TotalPrice = lineItems.Sum(x => x.LineItemAdapter.Price)
                    }
                },
                Obj = new ProjectionViewAdapter(jobPortal, salesItem.Id.ToString()),
                ModelSummary = new ModelSummary(),
                ModelDesignProperties = processor.CreateDesignPropertyAdapter(),
                ModelFileExportInformation = new ModelFileExportInformation(modelFileName, modelAdapter.Stream.ToArray(), projectPath, GetRevision(jobPortal)),
                LineItems = lineItems,
                Thumbnail = new ThumbnailAdapter(layoutSvg),
                Layouts = new List<ILayoutAdapter>
                {
                    new LayoutAdapter
                    {
                        Name = jobPortal.Name,
                        ImageSvg = layoutSvg
                    }
                },
                ModelBookmarks = new List<IBookmarkAdapter>()
            };
        }

        /// <summary>
        /// The revision from the job's DisplayNimbusJobInfoProperties becomes the export
        /// information's Revision.
        /// </summary>
        private static long GetRevision(IJobPortalEx jobPortal)
        {
            var properties = jobPortal.Job.CreatePropertiesType<DisplayNimbusJobInfoProperties>();
            var revision = properties.Revision;
            return revision;
        }
    }
}
