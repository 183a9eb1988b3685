/*
 * Collects panelized wood walls and turns each one into a wall line item paired with its
 * aggregated materials for export. TryAdd keeps the walls in a dictionary keyed by name.
 * CreateModelLineItems gives each wall a fresh MaterialAggregator, fills it through ProcessMembers
 * and builds a FrameLineItemAdapter from the wall's own data. Lengths, areas and volumes pass
 * through the export converters, while every cost and price field is written as zero. Stock
 * lengths come from a provider set up with the facility id given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.FabricatedItems;
using LormeNix.Integration.FramingModel;
using TrussType = LormeNix.Integration.FramingModel.TrussType;
using LormeNix.Integration.Nimbus.Export.DesignProperty;
using LormeNix.Integration.Nimbus.Export.Materials;
using LormeNix.Integration.Nimbus.Export.Utilities;
using LormeNix.Integration.Nimbus.PamirModels;
using LormeNix.Integration.Nimbus.Services;
using LormeNix.Integration.Nimbus.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using BelvoDex.Gateways.Designer.Client;
using BelvoDex.Gateways.Designer.Client.Export;
using BelvoDex.Gateways.Designer.Client.Interfaces;

namespace LormeNix.Integration.Nimbus.Export.Items
{
    internal class WallPanelCreator : IModelLineItemCreator
    {
        /// <summary>
        /// Keyed by wall name, so a later wall with the same name replaces the earlier one and only
        /// the last is exported.
        /// </summary>
        private readonly Dictionary<string, IWoodWall> _woodWalls = new Dictionary<string, IWoodWall>();
        private readonly ElevationImageCreator _elevationImageCreator;
        private readonly NominalVolumeCalculator _nominalVolumeCalculator = new NominalVolumeCalculator();
        private readonly IExportLengthConverter _lengthConverter = new ExportLengthConverter();
        private readonly ExportAreaConverter _areaConverter = new ExportAreaConverter();
        private readonly ExportVolumeConverter _volumeConverter = new ExportVolumeConverter();
        private readonly StockLengthProvider _stockLengthProvider;
        private readonly ICostingService _costingService;

        /// <summary>
        /// The facility id only configures stock-length lookup; the costing service is passed to
        /// every MaterialAggregator this creator builds.
        /// </summary>
        public WallPanelCreator(Guid facilityId, ICostingService costingService)
        {
            _elevationImageCreator = new ElevationImageCreator();
            _stockLengthProvider = new StockLengthProvider(facilityId);
            _costingService = costingService;
        }

        public bool TryAdd(IModelEntityItem modelEntityItem)
        {
            // Non-wall items and walls that are not panelized return false and are not stored.
            if (modelEntityItem is IWoodWall woodWall && woodWall.IsPanelized)
            {
                _woodWalls[woodWall.Name] = woodWall;
                return true;
            }

            return false;
        }

        public IEnumerable<IModelLineItemSyncAdapter> CreateModelLineItems(string grouping)
        {
            var modelLineItemSyncAdapters = new List<IModelLineItemSyncAdapter>();

            foreach (var woodWall in _woodWalls.Values)
            {
                // A new aggregator for each wall keeps that wall's materials apart from every
                // other wall's.
                var materialAggregator = new MaterialAggregator(woodWall, _lengthConverter, _costingService);

                // This call fills the aggregator, so it has to run before GetMaterialAdapters is
                // read below.
                var frameLineItemAdapter = PopulateWoodWall(woodWall, materialAggregator);

                var modelLineItemSyncAdapter = new ModelLineItemSyncAdapter()
                {
                    Grouping = grouping,
                    ItemProductType = ProductType.Wall,

                    LineItemAdapter = frameLineItemAdapter,
                    MaterialAdapters = materialAggregator.GetMaterialAdapters().ToList()
                };

                modelLineItemSyncAdapters.Add(modelLineItemSyncAdapter);
            }

            return modelLineItemSyncAdapters;
        }

        public ILineItemAdapter PopulateWoodWall(IWoodWall woodWall, IMaterialAggregator materialAggregator)
        {
            // Fills the aggregator as a side effect; the returned frame item is built from wall
            // data alone and does not read the aggregator.
            ProcessMembers(woodWall, materialAggregator);
            var frameLineItem = GetFrameLineItem(woodWall);
            return frameLineItem;
        }
        private FrameLineItemAdapter GetFrameLineItem(IWoodWall woodWall)
        {
            // Total opening area over every hole in the wall's components, subtracted from the
            // wall area below. Example: a wall area of 10 with holes of 1 by 2 and 0.5 by 2 leaves
            // 10 - 3 = 7 before conversion.
            var area = woodWall.Parts.OfType<IWoodWallComponent>()
                .SelectMany(x => x.Holes)
                .Sum(x => x.Height * x.Width);

            // Shipping dimensions repeat the wall's height and length. QuantityMembers counts
            // every piece, including those ProcessMembers skips. TimberVolume is the nominal
            // volume of the wall's factory-fitted pieces, converted for export.
            return new FrameLineItemAdapter
            {
                Cost = 0,
                LabourCost = 0,
                MaterialCost = 0,
                MiscellaneousCost = 0,
                Price = 0,
                Type = woodWall.WallTypeName,
                ImageSvg = _elevationImageCreator.GenerateSvg(woodWall),
                PlyCount =  1,
                Quantity = 1,
                Description = woodWall.ProductionNotes,
                Family = GetFamilyLabelType(woodWall),
                Label = woodWall.Name,
                FrameOverallHeight = _lengthConverter.ConvertToExportLength(woodWall.Height),
                Length = _lengthConverter.ConvertToExportLength(woodWall.Length),
                FrameId = woodWall.ID.ToString(),
                QuantityMembers = woodWall.GetAllPieces().Count(),
                Area = _areaConverter.ConvertToExportArea(woodWall.Area - area),
                TimberVolume = _volumeConverter.ConvertToExportVolume(_nominalVolumeCalculator.CalculateNominalVolume(woodWall)),
                ShippingHeight = _lengthConverter.ConvertToExportLength(woodWall.Height),
                ShippingLength = _lengthConverter.ConvertToExportLength(woodWall.Length),
            };
            
        }

        private void ProcessMembers(IWoodWall woodWall, IMaterialAggregator materialAggregator)
        {
            foreach (var piece in woodWall.GetAllPieces())
            {
                // Pieces without a material are skipped and never reach the aggregator.
                if (piece.Material == null)
                    continue;

                // Area members are added with the aggregator's default quantity and lengths. This
                // check runs first, so a piece that also matches a later type takes this path.
                if (piece is IWoodWallAreaMemberPiece areaMemberPiece)
                {
                    materialAggregator.TryAddMaterial(areaMemberPiece);
                    continue;
                }

                // Metal members are left out of the material list.
                if (piece is IWoodWallMetalMemberPiece)
                {
                    continue;
                }

                // Remaining entity pieces are added by length with quantity 1, using a stock
                // length picked for their decimal length. Pieces of any other type fall through
                // and are ignored.
                if (piece is IEntityPiece entityPiece)
                {
                    var overallLength = Convert.ToDecimal(entityPiece.Length);
                    var stockLength = _stockLengthProvider.GetStockLengthForPiece(entityPiece.Material, overallLength);
                    materialAggregator.TryAddMaterial(entityPiece, 1, stockLength, overallLength);
                    continue;
                }
            }
        }

        private static string GetFamilyLabelType(IWoodWall woodWall)
        {
            // Any fabricated type other than the two listed falls back to the plain "Wall" label.
            switch (woodWall.FabricatedType)
            {
                case TrussType.FabricatedType.Manufactured:
                    return "Wall Panel";
                case TrussType.FabricatedType.FieldFramed:
                    return "Field Framed Wall";
                default:
                    return "Wall";
            }
        }
    }
}
