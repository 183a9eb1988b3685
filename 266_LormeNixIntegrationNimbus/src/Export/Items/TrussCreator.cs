/*
 * Builds one priced line item per truss entity, together with the materials that go into it.
 * TryAdd keeps truss entities by name. CreateModelLineItems then takes each stored entity and uses
 * the truss already loaded on it, or else reads a .tre file named after it from the root model
 * path; it skips the entity if neither yields a truss. For each truss, one MaterialAggregator
 * collects sheathing on both faces, members and plates. GetFrameLineItem then fills the frame
 * record from the truss geometry, weights, costs and an SVG elevation image.
 */
using BelvoDex.Gateways.Designer.Client;
using BelvoDex.Gateways.Designer.Client.Export;
using BelvoDex.Gateways.Designer.Client.Interfaces;
using BelvoDex.Gateways.Designer.Client.Items;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using LormeNix.Defaults;
using LormeNix.DisplayProperties.ExportConversions;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.FabricatedItems;
using LormeNix.Integration.FramingModel;
using LormeNix.Integration.Nimbus.Export.DesignProperty;
using LormeNix.Integration.Nimbus.Export.Materials;
using LormeNix.Integration.Nimbus.Export.Utilities;
using LormeNix.Integration.Nimbus.PamirModels;
using LormeNix.Integration.Nimbus.Resources;
using LormeNix.Integration.Nimbus.Services;
using LormeNix.Integration.Nimbus.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Pieces;
using LormeNix.TrussBase;
using LormeNix.TrussHelper;
using Utilities.Logger.Interfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared;
using Daldaren.RegData;

namespace LormeNix.Integration.Nimbus.Export.Items
{
    internal class TrussCreator : IModelLineItemCreator
    {
        /// <summary>
        /// Keyed by truss name, so a later entity with a name already seen replaces the earlier
        /// one; entries are enumerated by CreateModelLineItems and never removed.
        /// </summary>
        private readonly Dictionary<string, IModelTruss> _trussModelItems = new Dictionary<string, IModelTruss>();
        /// <summary>
        /// Folder holding the .tre files read for entities that carry no loaded truss.
        /// </summary>
        private readonly string _rootModelPath;
        private readonly ICostingService _costingService;
        private readonly ModelFileReader _modelFileReader = new ModelFileReader();

        /// <summary>
        /// Created for the facility id given to the constructor; it picks the stock length each
        /// member is cut from.
        /// </summary>
        private readonly StockLengthProvider _stockLengthProvider;
        private readonly ElevationImageCreator _trussImageCreator;
        private readonly IExportLengthConverter _lengthConverter = new ExportLengthConverter();
        private readonly ExportVolumeConverter _volumeConverter = new ExportVolumeConverter();
        private readonly NominalVolumeCalculator _nominalVolumeCalculator = new NominalVolumeCalculator();

        public TrussCreator(Guid facilityId, string rootModelPath, ICostingService costingService)
        {
            _trussImageCreator = new ElevationImageCreator();
            _stockLengthProvider = new StockLengthProvider(facilityId);
            _rootModelPath = rootModelPath;
            _costingService = costingService;
        }
        /// <summary>
        /// Accepts only IModelTruss entities; anything else returns false so another creator can
        /// take it.
        /// </summary>
        public bool TryAdd(IModelEntityItem modelEntityItem)
        {
            var truss = modelEntityItem as IModelTruss;
            if (truss == null)
            {
                return false;
            }
            _trussModelItems[truss.Name] = truss;
            return true;
        }

        public IEnumerable<IModelLineItemSyncAdapter> CreateModelLineItems(string grouping)
        {
            var modelLineItemSyncAdapters = new List<IModelLineItemSyncAdapter>();
            foreach (var model in _trussModelItems.Values)
            {
                // A new aggregator per truss keeps each line item's materials separate from the
                // others.
                var materialAggregator = new MaterialAggregator(model, _lengthConverter, _costingService);
                var truss = model.Truss ?? _modelFileReader.ReadTruss(GetTrussFileName(_rootModelPath, model));
                if (truss == null)
                {
                    continue;
                }
                var frameLineItemAdapter = PopulateTruss(truss, materialAggregator);
                // The material list is read from the aggregator only after PopulateTruss has fed
                // it, so this order must be kept. Wall trusses become the Wall product type and
                // every other type becomes Truss.
                modelLineItemSyncAdapters.Add(new ModelLineItemSyncAdapter
                {
                    Grouping = grouping,
                    ItemProductType = truss.Defaults.TrussApplicationType == TrussApplicationType.Wall ? ProductType.Wall : ProductType.Truss,
                    LineItemAdapter = frameLineItemAdapter,
                    MaterialAdapters = materialAggregator.GetMaterialAdapters().ToList()
                });
            }
            return modelLineItemSyncAdapters;
        }

        /// <summary>
        /// Feeds the aggregator in a fixed order: front sheathing, back sheathing, members, then
        /// plates. The frame record it returns is computed from the truss itself, not from the
        /// aggregator.
        /// </summary>
        private FrameLineItemAdapter PopulateTruss(ITruss truss, IMaterialAggregator materialAggregator)
        {
            var trussHelper = TrussHelperFactory.CreateTrussHelper(truss);
            ProcessSheathing(truss, trussHelper, materialAggregator, true);
            ProcessSheathing(truss, trussHelper, materialAggregator, false);
            ProcessMembers(truss, trussHelper, materialAggregator);
            ProcessPlates(truss.Pieces.Plates, truss, materialAggregator);

            return GetFrameLineItem(truss, trussHelper);
        }

        /// <summary>
        /// onFront selects the face. A face whose sheathing material is missing, or is not an
        /// ISheet, adds nothing.
        /// </summary>
        private void ProcessSheathing(ITruss truss, ITrussHelper trussHelper, IMaterialAggregator materialAggregator, bool onFront)
        {
            var sheet = trussHelper.GetSheathingMaterial(truss, onFront) as ISheet;
            if (sheet == null)
            {
                return;
            }
            var count = trussHelper.GetSheathingQuantity(truss, onFront);
            // Fractional sheet counts round up, so 2.3 sheets becomes 3; sheets are passed zero
            // stock length and zero overall length.
            materialAggregator.TryAddMaterial(new SheathingPiece(sheet), (int)Math.Ceiling(count), decimal.Zero, decimal.Zero);
        }

        private void ProcessMembers(ITruss truss, ITrussHelper trussHelper, IMaterialAggregator materialAggregator)
        {
            // Every member is added with quantity equal to plies times truss quantity, so a 2-ply
            // truss needed 5 times gives 10 of each member. Each member uses the stock length
            // chosen for its computed overall length.
            foreach (var member in truss.Pieces.Members.AllPieces())
            {
                var length = Convert.ToDecimal(trussHelper.GetMemberOverallLength(member));
                var materialLength = _stockLengthProvider.GetStockLengthForPiece(member.Material, length);
                materialAggregator.TryAddMaterial(member, truss.Plies * truss.Quantity, materialLength, length);
            }
        }

        private void ProcessPlates(IPlatedConnections plates, ITruss truss, IMaterialAggregator materialAggregator)
        {
            // Walks the plated connections by index, skipping fictitious connections and any
            // connection that lacks a plate or a material.
            for (var index = 0; index < plates.Count; index++)
            {
                var connection = plates[index];
                if (!connection.IsFictitious && connection.Plate != null && connection.Material != null)
                {
                    // The plate count scales by both truss quantity and plies, so 2 plates at a
                    // joint on a 2-ply truss needed 4 times gives 16.
                    materialAggregator.TryAddMaterial(connection, connection.NumberOfPlates * truss.Quantity * truss.Plies, decimal.Zero, decimal.Zero);
                }
            }
        }

        /// <summary>
        /// The name is the entity name plus '.tre', so an entity named T01 reads T01.tre inside the
        /// given folder.
        /// </summary>
        private string GetTrussFileName(string path, IModelEntityItem modelItem)
        {
            return Path.Combine(path, $"{modelItem.Name}.tre");
        }

        /// <summary>
        /// Floor and roof trusses share one family string and walls get another; any other
        /// application type yields an empty family.
        /// </summary>
        private string GetFamily(ITruss truss)
        {
            switch (truss.Defaults.TrussApplicationType)
            {
                case TrussApplicationType.Floor:
                case TrussApplicationType.Roof:
                    return NimbusStrings.NimbusTrussFamily_Floor.Text();
                case TrussApplicationType.Wall:
                    return NimbusStrings.NimbusTrussFamily_Roof.Text();
                default:
                    return string.Empty;
            }
        }

        private FrameLineItemAdapter GetFrameLineItem(ITruss truss, ITrussHelper trussHelper)
        {
            // members is enumerated several times below: to find the chords, to list timber grades
            // and to count members.
            var members = truss.Pieces.Members.AllPieces();
            // Chords are found by the spacer top and bottom chord member types. When a chord is
            // absent, its depth and thickness come out as zero, and FrameThickness does too when
            // the bottom chord is missing.
            var topChord = members.FirstOrDefault(p => p.MemberType == MemberType.SpacerTopChord);
            var botChord = members.FirstOrDefault(p => p.MemberType == MemberType.SpacerBottomChord);
            var topChordMaterial = topChord?.Material as IMemberMaterial;
            var botChordMaterial = botChord?.Material as IMemberMaterial;
            var trussWeight = trussHelper.GetTrussWeight(truss);
            var cost = trussHelper.GetCostInformation(truss);
            // A null cost record gives zero labour, material and sell price, so Cost is zero as
            // well.
            var labour = Convert.ToDecimal(cost?.LaborCost ?? 0);
            var material = Convert.ToDecimal(cost?.MaterialCost ?? 0);
            // FrameThickness is the converted bottom chord width times plies, so a width of 38 on
            // a 2-ply truss gives twice the converted 38. HandlingWeightSinglePly divides total
            // weight by plies. ShippingHeight uses the folded height only for foldable hinge-plate
            // trusses. ShippingLength is span plus both overhangs, e.g. 8000 + 600 + 600 = 9200
            // before conversion. Length and OverallSpan use MaxSpan while BaseSpan uses Span.
            // TimberGrades lists each distinct member material name once, separated by commas.
            return new FrameLineItemAdapter
            {
                Cost = labour + material,
                LabourCost = labour,
                MaterialCost = material,
                MiscellaneousCost = decimal.Zero,
                Price = Convert.ToDecimal(cost?.SellPrice ?? 0),
                Type = EntityTypingUtility.GetEntityTypeName(truss.EntityTypeId),
                ImageSvg = _trussImageCreator.GenerateSvg(truss),
                PlyCount = (short)truss.Defaults.Basics.Plies,
                Quantity = (short)truss.Quantity,
                Description = truss.Description,
                Family = GetFamily(truss),
                Label = truss.Name,
                Length = _lengthConverter.ConvertToExportLength(truss.MaxSpan),
                FrameId = truss.ID.ToString(),
                TrussRef = truss.Name,
                TcPitches = new Slope(truss.TopChordPitch).ToString(),
                BcPitches = new Slope(truss.BottomChordPitch).ToString(),
                BaseSpan = _lengthConverter.ConvertToExportLength(truss.Span),
                OverallSpan = _lengthConverter.ConvertToExportLength(truss.MaxSpan),
                LeftHeelHeight = _lengthConverter.ConvertToExportLength(truss.LeftEnd.HeelHeight),
                RightHeelHeight = _lengthConverter.ConvertToExportLength(truss.RightEnd.HeelHeight),
                OverhangDimensionLeft = _lengthConverter.ConvertToExportLength(truss.LeftEnd.Overhang.OverhangLength),
                OverhangDimensionRight = _lengthConverter.ConvertToExportLength(truss.RightEnd.Overhang.OverhangLength),
                CantileverDimensionLeft = _lengthConverter.ConvertToExportLength(truss.LeftEnd.Cantilever),
                CantileverDimensionRight = _lengthConverter.ConvertToExportLength(truss.RightEnd.Cantilever),
                StubDimensionLeft = _lengthConverter.ConvertToExportLength(truss.CuttingInformation.StubData.StubLeft),
                StubDimensionRight = _lengthConverter.ConvertToExportLength(truss.CuttingInformation.StubData.StubRight),
                AtticRoomWidth = _lengthConverter.ConvertToExportLength(truss.CuttingInformation.AtticRoomWidth),
                AtticRoomHeight = _lengthConverter.ConvertToExportLength(truss.CuttingInformation.AtticRoomHeight),
                QuantityJoints = truss.NumberOfJoints,
                FrameBodyHeight = _lengthConverter.ConvertToExportLength(trussHelper.GetTrussHeight(truss)),
                FrameOverallHeight = _lengthConverter.ConvertToExportLength(trussHelper.GetOverallTrussHeight(truss)),
                FrameThickness = _lengthConverter.ConvertToExportLength(botChordMaterial?.Width ?? 0d) * truss.Defaults.Basics.Plies,
                TcDepth = _lengthConverter.ConvertToExportLength(topChordMaterial?.Depth ?? 0d),
                TcThickness = _lengthConverter.ConvertToExportLength(topChordMaterial?.Width ?? 0d),
                BcDepth = _lengthConverter.ConvertToExportLength(botChordMaterial?.Depth ?? 0d),
                BcThickness = _lengthConverter.ConvertToExportLength(botChordMaterial?.Width ?? 0d),
                HandlingWeight = Convert.ToDecimal(trussWeight),
                HandlingWeightSinglePly = Convert.ToDecimal(trussWeight / truss.Defaults.Basics.Plies),
                CladdingAndPackingWeight = Convert.ToDecimal(trussWeight),
                TimberGrades = string.Join(",", members.Select(p => p.Material.Name).Distinct()),
                SoftwareVersion = new BuildInfo().VersionNumber,
                BasisOfStructuralDesign = string.Empty,
                DesignOfTimberStructures = string.Empty,
                TimberVolume = _volumeConverter.ConvertToExportVolume(_nominalVolumeCalculator.CalculateNominalVolume(truss, trussHelper)),
                QuantityMembers = members.Count(),
                ShippingHeight = _lengthConverter.ConvertToExportLength(trussHelper.IsFoldableHingePlateTruss(truss) ? trussHelper.GetFoldedShippingHeight(truss) : trussHelper.GetOverallTrussHeight(truss)),
                ShippingLength = _lengthConverter.ConvertToExportLength(truss.Span + truss.LeftEnd.Overhang.OverhangLength + truss.RightEnd.Overhang.OverhangLength),
                Area = decimal.Zero,
            };
        }

        /// <summary>
        /// Wraps a sheet so sheathing can go through the aggregator like any other piece. Each
        /// instance gets a new random ID, and MaterialProduct is null when no material model
        /// matches the sheet's key.
        /// </summary>
        private class SheathingPiece : IPiece
        {
            public Guid ID { get; } = Guid.NewGuid();

            public SheathingPiece(ISheet sheet)
            {
                Material = sheet;
                Label = sheet.Name;
                MaterialKey = sheet.MaterialKey;
                MaterialProduct = LormeNix.Materials.API.MaterialApi.Definitions.FindMaterialModel(sheet.MaterialKey)?.MaterialHandle;
            }

            public string Label { get; }

            public IMaterial Material { get; }

            public LormeNix.Materials.ModelAccess.Interface.IMaterialProduct MaterialProduct { get; }
            public LormeNix.Materials.Common.MaterialKey MaterialKey { get; }
        }
    }
}
