/*
 * Collects hanger pieces during export and reports one costed adapter per distinct hanger.
 * TryAddMaterial claims a piece only when its material is an IHanger and stores it with the given
 * quantity. GetMaterialAdapters groups entries by a key built from the hanger Id, sums quantities
 * and prices the total with the unit cost from the costing service. The returned query is
 * deferred, so it reflects whatever has been added by the time it is enumerated.
 */
using LormeNix.FabricatedItems;
using LormeNix.Integration.Nimbus.Services;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.EntityType.BusinessEntities;
using BelvoDex.Gateways.Designer.Client;
using BelvoDex.Gateways.Designer.Client.Export;
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Products;

namespace LormeNix.Integration.Nimbus.Export.Materials
{
    class HangerMaterial : IMaterialAdder
    {
        private readonly ICostingService _costingService;
        HashSet<HangerPiece> _pieces = new HashSet<HangerPiece>();

        public HangerMaterial(ICostingService costingService)
        {
            _costingService = costingService;
        }

        public bool TryAddMaterial(IPiece piece, int quantity, decimal stockLength, decimal overallLength)
        {
            if (piece.Material is IHanger hanger)
            {
                _pieces.Add(new HangerPiece(hanger, quantity));
                return true;
            }
            return false;
        }

        public IEnumerable<IMaterialAdapter> GetMaterialAdapters()
        {
            // Grouping relies on HangerKey's default struct equality, which compares its single
            // Guid field, so entries for the same hanger Id merge into one adapter.
            return _pieces.GroupBy(x => x.HangerKey).Select(x => GetHanger(x));
        }

        private PamirModels.HangerAdapter GetHanger(IGrouping<HangerKey, HangerPiece> hangerPieces)
        {
            var hanger = hangerPieces.First().Hanger;
            var quantity = hangerPieces.Sum(h => h.Quantity);

            var unitCost = _costingService.GetMaterialCost((Daldaren.Materials.MaterialCategory)MaterialCategoryID.Hanger, hanger.MaterialKey);
            return new PamirModels.HangerAdapter
            {
                MaterialId = hanger.MaterialKey.EntityID,
                Name = hanger.Name,
                Quantity = quantity,
                UnitCost = unitCost,
                TotalCost = unitCost * quantity,
                Manufacturer = hanger.Manufacturer.Name ?? string.Empty,
            };
        }

        private class HangerPiece
        {
            public HangerPiece(IHanger hanger, int quantity)
            {
                Quantity = quantity;
                Hanger = hanger;
                HangerKey = HangerKey.GetKey(hanger);
            }

            public int Quantity { get; }

            public IHanger Hanger { get; }

            public HangerKey HangerKey { get; }
        }

        /// <summary>
        /// Holds only the hanger Id; as a value type, two keys built from the same hanger compare
        /// equal without any equality override.
        /// </summary>
        private struct HangerKey
        {
            private Guid MaterialId { get; set; }

            public static HangerKey GetKey(IHanger piece)
            {
                return new HangerKey { MaterialId = piece.Id };
            }
        }
    }
}
