/*
 * Collects plated connection pieces and exports one nail plate adapter per plate material.
 * TryAddMaterial keeps each plated connection with its quantity and ignores stock and overall
 * length. GetMaterialAdapters groups them by material id, prices each group once through the
 * costing service and takes plate type and size from the group's first piece.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.FabricatedItems;
using LormeNix.Integration.Nimbus.Export.Catalogues;
using LormeNix.Integration.Nimbus.PamirModels;
using LormeNix.Integration.Nimbus.Services;
using LormeNix.Integration.Nimbus.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;
using LormeNix.Pieces;
using Daldaren.Materials;
using BelvoDex.Gateways.Designer.Client.Export;

namespace LormeNix.Integration.Nimbus.Export.Materials
{
    /// <summary>
    /// Provides handling for plate materials.
    /// </summary>
    internal class PlateMaterial : IMaterialAdder
    {
        private readonly IExportLengthConverter _lengthConverter;
        private readonly ICostingService _costingService;
        /// <summary>
        /// Entries are compared by reference, so each added connection is kept and counted.
        /// </summary>
        private HashSet<PlatePiece> _plates = new HashSet<PlatePiece>();

        public PlateMaterial(IExportLengthConverter lengthConverter, ICostingService costingService)
        {
            _lengthConverter = lengthConverter;
            _costingService = costingService;
        }

        public bool TryAddMaterial(IPiece piece, int quantity, decimal stockLength, decimal overallLength)
        {
            // Acceptance depends on the piece type, not the material, so a plated connection is
            // claimed here whatever its material.
            if (piece is IPlatedConnection)
            {
                _plates.Add(new PlatePiece(piece as IPlatedConnection, quantity));
                return true;
            }

            return false;
        }

        public IEnumerable<IMaterialAdapter> GetMaterialAdapters()
        {
            return _plates.GroupBy(x => x.PlateKey)
                .Select(x => GetPlate(x));
        }

        private PlateAdapter GetPlate(IEnumerable<PlatePiece> platePieces)
        {
            // Every piece in a group shares one material id, so the dimensions read from the first
            // one stand for the group.
            var platePiece = platePieces.First().Plate;
            var length = _lengthConverter.ConvertToExportLength(platePiece.Plate.Length);
            // The cost lookup passes zero dimensions, so the price depends only on the material
            // key.
            var unitPrice = _costingService.GetMaterialCost(MaterialCategory.MetalPlate, platePiece.MaterialKey, 0, 0, 0, CostConsumptionProductType.Unit);
            var quantity = platePieces.Sum(x => x.Quantity);

            // StockLength and TotalCutLength both hold a single plate's length rather than a sum
            // over the group. Quantities 4 and 6 at a unit price of 1.5 give a Quantity of 10 and
            // a TotalCost of 15.
            return new PlateAdapter
            {
                MaterialId = platePiece.MaterialKey.EntityID,
                Name = platePiece.Material.Name,
                Quantity = quantity,
                UnitCost = unitPrice,
                TotalCost = quantity * unitPrice,
                Type = platePiece.Plate.PlateType,
                Width = _lengthConverter.ConvertToExportLength(platePiece.Plate.Width),
                Length = length,
                Manufacturer = (platePiece.Material as IProprietaryMaterial)?.Manufacturer.Name ?? string.Empty,
                Kind = "NailPlate",
                StockLength = length,
                TotalCutLength = length
            };
        }

        private class PlatePiece
        {
            public PlatePiece(IPlatedConnection plate, int quantity)
            {
                Quantity = quantity;
                Plate = plate;
                PlateKey = PlateKey.GetKey(plate);
            }

            public int Quantity { get; }

            public IPlatedConnection Plate { get; }

            // Group by this key
            public PlateKey PlateKey { get; }
        }

        /// <summary>
        /// Two plated connections group together exactly when their material ids match.
        /// </summary>
        private struct PlateKey
        {
            private System.Guid MaterialId { get; set; }

            public static PlateKey GetKey(IPiece piece)
            {
                return new PlateKey
                {
                    MaterialId = piece.Material.Id
                };
            }
        }
    }
}
