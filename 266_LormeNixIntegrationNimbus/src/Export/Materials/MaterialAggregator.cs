/*
 * Routes pieces to a fixed list of per-category handlers and merges their adapters into one
 * sequence. The constructor builds the handlers and then adds the factory-fitted pieces of the
 * given entity item, so the handlers hold those before any caller adds more. GetMaterialAdapters
 * concatenates the handlers' output in list order.
 */
using LormeNix.Integration.FramingModel;
using LormeNix.Integration.Nimbus.Services;
using LormeNix.Integration.Nimbus.Utilities;
using BelvoDex.Gateways.Designer.Client.Export;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Integration.Nimbus.Export.Materials
{
    internal class MaterialAggregator : IMaterialAggregator
    {
        private readonly IExportLengthConverter _lengthConverter;
        private readonly IList<IMaterialAdder> _materialHandles;

        public MaterialAggregator(IModelEntityItem entityItem, IExportLengthConverter lengthConverter, ICostingService costingService)
        {
            _lengthConverter = lengthConverter;

            // Order matters: TryAddMaterial stops at the first handler that accepts a piece, so a
            // piece that two handlers would accept is counted only by the earlier one.
            _materialHandles = new List<IMaterialAdder>
            {
                new LumberMaterial(_lengthConverter, costingService),
                new PlateMaterial(_lengthConverter, costingService),
                new EwpMaterial(_lengthConverter, costingService),
                new HangerMaterial(costingService),
                new FastenerMaterial(_lengthConverter, costingService),
                new PosiWebMaterial(costingService),
                new SheathingMaterial(_lengthConverter, costingService),
            };

            AddFactoryFittedMaterials(entityItem);
        }

        public bool TryAddMaterial(LormeNix.FabricatedItems.IPiece piece, int quantity = 1, decimal stockLength = 0.0m, decimal overallLength = 0m)
        {
            // Any stops and returns true at the first handler that accepts, and returns false when
            // no handler takes the piece.
            return _materialHandles.Any(x => x.TryAddMaterial(piece, quantity, stockLength, overallLength));
        }

        public IEnumerable<IMaterialAdapter> GetMaterialAdapters()
        {
            return _materialHandles.SelectMany(x => x.GetMaterialAdapters());
        }

        private void AddFactoryFittedMaterials(IModelEntityItem modelEntityItem)
        {
            // Takes only factory-fitted attached objects with exactly one member piece, and skips
            // null pieces and pieces without a material.
            var materialFittedPieces = modelEntityItem.AttachedObjects.Where(a => a.IsFactoryFitted && a.MemberPieces.Count() == 1).SelectMany(a => a.MemberPieces).Where(a => a?.Material != null);

            foreach (var piece in materialFittedPieces)
            {
                // We don't yet know stock or overall length. It is the responsibility of the caller to ensure there
                // is a subsequent call to TryAddMaterial such that stock and overall length can be set correctly
                this.TryAddMaterial(piece);
            }
        }
    }
}
