/*
 * Collects pieces whose material is an I-shape or rectangular EWP type and turns them into one
 * export adapter per material and stock length. TryAddMaterial records each accepted piece as an
 * EwpPiece in a set. GetMaterialAdapters then groups the recorded pieces by EwpKey. For each group
 * it asks the costing service for a unit cost and converts lengths through the export length
 * converter. The grouping is deferred, so it reads the set as it stands when the result is
 * enumerated, and every piece should be added before that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.FabricatedItems;
using LormeNix.Integration.FramingModel;
using LormeNix.Integration.Nimbus.Export.Catalogues;
using LormeNix.Integration.Nimbus.PamirModels;
using LormeNix.Integration.Nimbus.Services;
using LormeNix.Integration.Nimbus.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.Common;
using Daldaren.Materials;
using IRectangularEWP = LormeNix.MaterialManagement.BusinessInterfaces.IRectangularEWP;
using BelvoDex.Gateways.Designer.Client.Export;

namespace LormeNix.Integration.Nimbus.Export.Materials
{
    /// <summary>
    /// Provides handling for EWP materials.
    /// </summary>
    internal class EwpMaterial : IMaterialAdder
    {
        private readonly IExportLengthConverter _lengthConverter;
        private readonly ICostingService _costingService;
        /// <summary>
        /// EwpPiece does not override equality, so the set compares entries by reference. Every
        /// added piece is kept, even two built from the same piece.
        /// </summary>
        private HashSet<EwpPiece> _ewpPieces = new HashSet<EwpPiece>();

        /// <summary>
        /// Initialises a new instance of the <see cref="EwpMaterial"/> class.
        /// </summary>
        /// <param name="lengthConverter">The length converter</param>
        /// <param name="costingService">Costing Service</param>
        public EwpMaterial(IExportLengthConverter lengthConverter, ICostingService costingService)
        {
            _lengthConverter = lengthConverter;
            _costingService = costingService;
        }

        /// <summary>
        /// Try mark piece passed as EWP
        /// </summary>
        /// <param name="piece">Fabricated item that we are attempting to add</param>
        /// <param name="stockLength"></param>
        /// <returns>True if piece has valid material, otherwise false</returns>
        public bool TryAddMaterial(IPiece piece, int quantity, decimal stockLength, decimal overallLength)
        {
            // Only entity pieces qualify, because EwpPiece reads Plies from IEntityPiece. Other
            // pieces return false so the aggregator can offer them to the next handler.
            if (piece is IEntityPiece)
            {
                if (piece.Material is IIShapeEWP || piece.Material is IRectangularEWP)
                {
                    // The quantity argument is not used here; the piece count comes from the
                    // piece's plies instead.
                    _ewpPieces.Add(new EwpPiece((IEntityPiece)piece, stockLength, overallLength));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Get materials associated with this object
        /// </summary>
        /// <returns>Materials associated with this object</returns>
        public IEnumerable<IMaterialAdapter> GetMaterialAdapters()
        {
            // Groups pieces with equal material id and stock length. For example, three pieces of
            // one material at stock length 6 and one at 4.8 give two adapters.
            return _ewpPieces.GroupBy(x => x.EWPKey).Select(x => GetEWP(x));
        }

        /// <summary>
        /// Builds one adapter from a non-empty group. Name, manufacturer, type and section sizes
        /// come from the group's first piece, which holds because every piece in a group shares one
        /// material id.
        /// </summary>
        private EwpAdapter GetEWP(IEnumerable<EwpPiece> ewpPieces)
        {
            var ewpPiece = ewpPieces.First();
            var quantity = ewpPieces.Sum(e => e.Quantity);
            // Cost is looked up once per group at the shared stock length, so groups of 2 and 3
            // plies at a unit cost of 40 give a TotalCost of 200.
            var cost = _costingService.GetMaterialCost(MaterialCategory.EWP, ewpPiece.Piece.MaterialKey, (float)ewpPiece.EWPKey.Length, 0f, 0, CostConsumptionProductType.Unit, StockLengthUsageTypes.Regular);

            // TotalCutLength weighs each piece's overall length by its plies: plies 2 at length 3
            // and plies 1 at length 4 give 10 before conversion. A material without width or depth
            // exports zero for it, and a non-proprietary material gets an empty manufacturer.
            return new EwpAdapter
            {
                MaterialId = ewpPiece.Piece.MaterialKey.EntityID,
                Name = ewpPiece.Piece.Material.Name,
                Quantity = quantity,
                UnitCost = cost,
                TotalCost = cost * quantity,
                Manufacturer = (ewpPiece.Piece.Material as IProprietaryMaterial)?.Manufacturer.Name ?? string.Empty,
                StockLength = _lengthConverter.ConvertToExportLength(ewpPiece.EWPKey.Length),
                TotalCutLength = _lengthConverter.ConvertToExportLength(ewpPieces.Sum(x => x.Quantity * x.OverallLength)),
                EwpType = DataModel.Instance.MaterialCategoryCache[ewpPiece.Piece.MaterialKey.MaterialCategoryKey].Name,
                Description = ewpPiece.Piece.Material?.Description ?? string.Empty,
                Thickness = _lengthConverter.ConvertToExportLength((ewpPiece.Piece.Material as IHasWidth)?.Width ?? 0f),
                Depth = _lengthConverter.ConvertToExportLength((ewpPiece.Piece.Material as IHasDepth)?.Depth ?? 0f),
            };
        }

        /// <summary>
        /// Records one accepted piece with its plies, the stock length it is cut from and its
        /// overall length.
        /// </summary>
        private class EwpPiece
        {
            public EwpPiece(IEntityPiece piece, decimal stockLength, decimal overallLength)
            {
                Quantity = piece.Plies;
                Piece = piece;
                EWPKey = EwpKey.GetKey(piece, stockLength);
                OverallLength = overallLength;
            }

            public int Quantity { get; }

            public IEntityPiece Piece { get; }

            // Group by this key
            public EwpKey EWPKey { get; }

            public decimal OverallLength { get; }
        }

        /// <summary>
        /// Grouping key. As a struct it uses value equality over both properties, so the private
        /// MaterialId still takes part in grouping even though nothing reads it.
        /// </summary>
        private struct EwpKey
        {
            public decimal Length { get; private set; }
            private Guid MaterialId { get; set; }

            public static EwpKey GetKey(IEntityPiece piece, decimal stockLength)
            {
                return new EwpKey
                {
                    MaterialId = piece.Material.Id,
                    Length = stockLength
                };
            }
        }
    }
}
