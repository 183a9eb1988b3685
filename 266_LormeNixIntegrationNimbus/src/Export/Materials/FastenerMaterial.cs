/*
 * Collects fastener pieces during export and reports one costed adapter per distinct fastener.
 * TryAddMaterial is called for each piece and claims only pieces whose material is an IFastener,
 * storing each with its quantity. GetMaterialAdapters then groups the stored entries by fastener
 * Id and sums their quantities. It also looks up a unit cost from the costing service and converts
 * diameter and length to export units. The result is a deferred query over the shared set, so it
 * reflects whatever has been added by the time it is enumerated.
 */
using Daldaren.ServiceInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.API;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.EntityType.BusinessEntities;
using BelvoDex.Gateways.Designer.Client;
using BelvoDex.Gateways.Designer.Client.Export;
using LormeNix.Integration.Nimbus.Services;
using Daldaren.Products;
using LormeNix.Integration.Nimbus.Utilities;
using LormeNix.FabricatedItems;
using LormeNix.FabricatedItems.Interfaces;

namespace LormeNix.Integration.Nimbus.Export.Materials
{
    class FastenerMaterial : IMaterialAdder
    {
        private readonly IExportLengthConverter _lengthConverter;
        private readonly ICostingService _costingService;
        /// <summary>
        /// FastenerPiece does not override equality, so every added entry is kept even when
        /// fastener and quantity repeat; merging happens only in GetMaterialAdapters.
        /// </summary>
        HashSet<FastenerPiece> _pieces = new HashSet<FastenerPiece>();

        public FastenerMaterial(IExportLengthConverter lengthConverter, ICostingService costingService)
        {
            _lengthConverter = lengthConverter;
            _costingService = costingService;
        }

        public bool TryAddMaterial(IPiece piece, int quantity, decimal stockLength, decimal overallLength)
        {
            if (piece is LormeNix.FabricatedItems.Interfaces.IFastenerMemberPiece fastenerMemberPiece)
            {
                // Fastener member pieces carry their own count, which replaces the quantity passed
                // in.
                quantity = fastenerMemberPiece.Quantity;
            }

            if (piece.Material is IFastener fastener)
            {
                _pieces.Add(new FastenerPiece(fastener,quantity));
                return true;
            }
            return false;
        }

        public IEnumerable<IMaterialAdapter> GetMaterialAdapters()
        {
            return _pieces.GroupBy(x => x.Fastener.Id).Select(x => GetFastener(x));
        }

        private PamirModels.FastenerAdapter GetFastener(IGrouping<Guid, FastenerPiece> fastenerPieces)
        {
            var fastener = fastenerPieces.First().Fastener;
            // Totals every entry of the group, e.g. entries of 4 and 6 for one fastener give 10,
            // and TotalCost becomes 10 times the unit cost.
            var quantity = fastenerPieces.Sum(f => f.Quantity);

            var unitCost = _costingService.GetMaterialCost((Daldaren.Materials.MaterialCategory)MaterialCategoryID.Fastener, fastener.MaterialKey);
            return new PamirModels.FastenerAdapter
            {
                MaterialId = fastener.MaterialKey.EntityID,
                Name = fastener.Name,
                Quantity = quantity,
                UnitCost = unitCost,
                TotalCost = unitCost * quantity,
                Manufacturer = fastener.Manufacturer.Name ?? string.Empty,
                Type = fastener.FastenerTypeName,
                Diameter = _lengthConverter.ConvertToExportLength(fastener.Diameter),
                Length = _lengthConverter.ConvertToExportLength(fastener.Length)
            };
        }

        private class FastenerPiece
        {
            public FastenerPiece(IFastener fastener, int quantity)
            {
                Quantity = quantity;
                Fastener = fastener;
            }

            public int Quantity { get; }

            public IFastener Fastener { get; }
        }
    }
}
