/*
 * Pushes a designed model to the project API in one pass. When a 3D object is present, it is
 * uploaded in chunks first, followed by an optional thumbnail and any labels and bookmarks. Then
 * the sales items, layouts, line items, summary and design properties are mapped into one sync
 * request. Steps run in order and an exception stops the rest, including the final sync. A 400 or
 * 404 from the API becomes SalesItemExportError and other API errors are rethrown.
 */
namespace BelvoDex.Gateways.Designer.Client.Export
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Common;
    using Interfaces;
    using Interfaces.CloudClient;
    using Newtonsoft.Json;

    internal sealed class BelvoDexSalesItemExporter
    {
        /// <summary>
        /// Records API error bodies and is handed to the model upload adapter.
        /// </summary>
        private readonly ILogger _logger;

        public BelvoDexSalesItemExporter(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Returns Updated once the sync request is accepted, whether or not a 3D object was sent;
        /// modelFileId becomes the request Id.
        /// </summary>
        internal async Task<BelvoDexExportResult> SyncModel(IBelvoDexClient cloudApi, IModelSyncInformation information, long modelFileId)
        {
            try
            {
                // Thumbnail, labels and bookmarks are sent only together with a 3D object; without
                // one they are ignored.
                if (information.Obj != null)
                {
                    // ExportFileInChunks hands API errors from the upload to the adapter instead
                    // of throwing them, so they do not reach the catch below; its bool result is
                    // not inspected here.
                    await ChunkedFileExporter.ExportFileInChunks<bool>(new Model3dFileApiAdapter(cloudApi, _logger, information.ProjectId, information.Obj));

                    if (information.Thumbnail != null)
                    {
                        var thumbnail = information.Thumbnail;
                        // Wraps the thumbnail's stream, name and content type as the uploaded file
                        // part.
                        var thumbnailFile = new FileParameter(thumbnail.ThumbnailStream, thumbnail.Name, thumbnail.ContentType);
                        await cloudApi.ProjectApi.UpdateModel3dThumbnailAsync(information.ProjectId, thumbnailFile);
                    }

                    // Any throws on a null sequence, so ModelLabels and ModelBookmarks must be
                    // non-null whenever Obj is set.
                    if (information.ModelLabels.Any())
                    {
                        var modelUpdateLabel3dDto = new UpdateModel3dModelLabelsDto
                        {
                            ProjectId = information.ProjectId,
                            Labels = information.ModelLabels.Select(l => l.ToDto()).ToList()
                        };

                        await cloudApi.ProjectApi.UpdateModelLabelsAsync(modelUpdateLabel3dDto);
                    }

                    if (information.ModelBookmarks.Any())
                    {
                        var modelUpdateBookmarksDto = new UpdateModel3dModelBookmarksDto
                        {
                            ProjectId = information.ProjectId,
                            Bookmarks = information.ModelBookmarks.Select(l => l.ToDto()).ToList()
                        };

                        await cloudApi.ProjectApi.UpdateModelBookmarksAsync(modelUpdateBookmarksDto);
                    }
                }
                
                // SalesItems, Layouts and LineItems are enumerated unconditionally, so each must
                // be non-null, though an empty one just yields an empty list.
                var requestDto = new ModelSyncRequestDto
                {
                    Id = modelFileId,
                    SalesItems =
                        information.SalesItems.Select(
                            salesItemDto =>
                                new ModelSyncSalesItemRequestDto
                                {
                                    ClientId = salesItemDto.ClientId,
                                    Id = salesItemDto.SalesItemId,
                                    PreviewTrussMark = salesItemDto.PreviewTrussMark,
                                    TotalPrice = salesItemDto.TotalPrice
                                })
                            .ToList(),
                    Layouts = information.Layouts.Select(layoutDto => new LayoutDto
                    {
                        ImageSvg = layoutDto.ImageSvg,
                        Name = layoutDto.Name
                    })
                    .ToList(),
                    ProjectId = information.ProjectId,
                    LineItems = information.LineItems
                        .Select(x => new ModelLineItemDto
                        {
                            LineItem = LineItemDtoFactory.Create(x.LineItemAdapter),
                            Materials = x.MaterialAdapters.Select(m => MaterialDtoFactory.Create(m)).ToList(),
                            ProductType = x.ItemProductType,
                            Grouping = x.Grouping,
                        })
                        .ToList(),
                    ModelSummary = GetModelSummaryDto(information.ModelSummary),
                    ModelDesignProperties = ModelDesignPropertyFactory.Create(information.ModelDesignProperties)
                };

                // The sync call goes out only after every earlier upload has completed.
                await cloudApi.ProjectApi.SyncModelAsync(requestDto);

                return BelvoDexExportResult.Updated;
            }
            catch (BelvoDexApiException apiException)
            {
                // The response body is logged for 400 and 404 before reporting
                // SalesItemExportError; any other status is rethrown.
                if (apiException.StatusCode == 400 || apiException.StatusCode == 404)
                {
                    _logger.LogApiExceptionResult(apiException);

                    return BelvoDexExportResult.SalesItemExportError;
                }

                throw;
            }
        }

        /// <summary>
        /// Copies each listed summary field one to one; a null summary throws a
        /// NullReferenceException, which the catch above does not handle.
        /// </summary>
        private static ModelSummaryDto GetModelSummaryDto(IModelSummary modelSummary)
        {
            return new ModelSummaryDto
            {
                TcDeadLoad = modelSummary.TcDeadLoad,
                BcDeadLoad = modelSummary.BcDeadLoad,
                WindLoad = modelSummary.WindLoad,
                Pitch = modelSummary.Pitch,
                OverhangLength = modelSummary.OverhangLength,
                TrussSpacing = modelSummary.TrussSpacing,
                RoofDeadLoad = modelSummary.RoofDeadLoad,
                CeilingDeadLoad = modelSummary.CeilingDeadLoad,
                WallDeadLoad = modelSummary.WallDeadLoad,
                FloorDeadLoad = modelSummary.FloorDeadLoad,
                AtticRoomVerticalDeadLoad = modelSummary.AtticRoomVerticalDeadLoad,
                AtticCeilingDeadLoad = modelSummary.AtticCeilingDeadLoad,
                AtticSlopingCeilingDeadLoad = modelSummary.AtticSlopingCeilingDeadLoad,
                BcLiveLoad = modelSummary.BcLiveLoad,
                OutsideRoomLiveLoad = modelSummary.OutsideRoomLiveLoad,
                InsideRoomLiveLoad = modelSummary.InsideRoomLiveLoad,
                PartitionLiveLoad = modelSummary.PartitionLiveLoad,
                StaircaseLiveLoad = modelSummary.StaircaseLiveLoad,
                CollarBeamLiveLoad = modelSummary.CollarBeamLiveLoad,
                SnowZone = modelSummary.SnowZone,
                SnowLoad = modelSummary.SnowLoad,
                ThermalCoefficient = modelSummary.ThermalCoefficient,
                AltitudeAboveSeaLevel = modelSummary.AltitudeAboveSeaLevel,
                BasicWindSpeed = modelSummary.BasicWindSpeed,
                DesignCode = modelSummary.DesignCode,
                DesignCodeNationalAnnex = modelSummary.DesignCodeNationalAnnex,
                DesignCodeShort = modelSummary.DesignCodeShort,
                SoftwareVersion = modelSummary.SoftwareVersion,
            };
        }
    }
}
