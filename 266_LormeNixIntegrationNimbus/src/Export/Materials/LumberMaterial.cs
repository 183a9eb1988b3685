/*
 * Gathers pieces whose material is lumber and exports them as rectangular timber adapters, one per
 * distinct combination of material, nominal depth and width, and stock length. TryAddMaterial
 * stores each accepted piece with its quantity and lengths. GetMaterialAdapters groups them by
 * LumberKey and prices each group through the costing service at its stock length. The defaulted
 * parameters let the aggregator's factory-fitted pass add a piece with quantity 1 and zero
 * lengths.
 */
using LormeNix.FabricatedItems;
using LormeNix.Integration.Nimbus.Export.Catalogues;
using LormeNix.Integration.Nimbus.PamirModels;
using LormeNix.Integration.Nimbus.Services;
using LormeNix.Integration.Nimbus.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;
using Daldaren.Materials;
using BelvoDex.Gateways.Designer.Client.Export;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Integration.Nimbus.Export.Materials
{
    /// <summary>
    /// Provides handling for Lumber materials.
    /// </summary>
    internal class LumberMaterial : IMaterialAdder
    {
        private readonly IExportLengthConverter _lengthConverter;
        private readonly ICostingService _costingService;
        /// <summary>
        /// Each LumberPiece is compared by reference, so repeated additions of the same piece are
        /// all kept and counted.
        /// </summary>
        private HashSet<LumberPiece> _lumber = new HashSet<LumberPiece>();

        public LumberMaterial(IExportLengthConverter lengthConverter, ICostingService costingService)
        {
            _lengthConverter = lengthConverter;
            _costingService = costingService;
        }

        public bool TryAddMaterial(IPiece piece, int quantity = 1, decimal stockLength = 0.0m, decimal overallLength = 0m)
        {
            // Only the material type is checked, so any piece type whose material is lumber is
            // accepted.
            if (piece.Material is ILumber)
            {
                _lumber.Add(new LumberPiece(piece, quantity, stockLength, overallLength));
                return true;
            }

            return false;
        }

        public IEnumerable<IMaterialAdapter> GetMaterialAdapters()
        {
            // The group key is passed along so the stock length and nominal sizes come from the
            // key rather than from the first piece.
            return _lumber.GroupBy(x => x.LumberKey)
                .Select(x => ToRectangularDTO(x, x.Key));
        }

        private RectangularTimberAdapter ToRectangularDTO(IEnumerable<LumberPiece> lumberPieces, LumberKey lumberKey)
        {
            var piece = lumberPieces.First().Piece;
            var material = piece.Material as ILumber;
            var quantity = lumberPieces.Sum(l => l.Quantity);
            // One cost is fetched per group at the key's stock length; quantities 2 and 5 at a
            // cost of 12 give a TotalCost of 84.
            var cost = _costingService.GetMaterialCost(MaterialCategory.DimensionLumber, piece.MaterialKey, (float)lumberKey.StockLength, 0f, 0, 
                                                       CostConsumptionProductType.Unit, StockLengthUsageTypes.Regular);

            // Actual section sizes come from the manufacture width and depth, and nominal ones
            // from the key. TotalCutLength adds overall lengths without multiplying by quantity,
            // so entries of length 3 and 4 give 7 whatever their quantities.
            return new RectangularTimberAdapter
            {
                MaterialId = piece.MaterialKey.EntityID,
                Name = piece.Material.Name,
                Quantity = quantity,
                UnitCost = cost,
                TotalCost = cost * quantity,
                Thickness = _lengthConverter.ConvertToExportLength(material.ManufactureWidth),
                Depth = _lengthConverter.ConvertToExportLength(material.ManufactureDepth),
                NominalOversizeThickness = _lengthConverter.ConvertToExportLength(lumberKey.NominalOversizeThickness),
                NominalOversizeDepth = _lengthConverter.ConvertToExportLength(lumberKey.NominalOversizeDepth),
                WoodType = "Wood",
                Grade = material.Grade,
                Species = material.Species,
                Treatment = TreatmentAdapter.GetTreatment(material),
                StockLength = _lengthConverter.ConvertToExportLength(lumberKey.StockLength),
                TotalCutLength = _lengthConverter.ConvertToExportLength(lumberPieces.Sum(x => x.OverallLength))
            };
        }

        private class LumberPiece
        {
            public LumberPiece(IPiece piece, int quantity, decimal stockLength, decimal overallLength)
            {
                Quantity = quantity;
                Piece = piece;
                OverallLength = overallLength;
                LumberKey = LumberKey.GetKey(piece, stockLength);
            }

            public int Quantity { get; }

            public IPiece Piece { get; }

            // Group by this key
            public LumberKey LumberKey { get; }

            public decimal OverallLength { get; }
        }

        /// <summary>
        /// Default struct equality compares all four properties, so two pieces of one material with
        /// different stock lengths form separate groups.
        /// </summary>
        private struct LumberKey
        {
            public Guid MaterialId { get; set; }
            public decimal NominalOversizeDepth { get; set; }
            public decimal NominalOversizeThickness { get; set; }
            public decimal StockLength { get; set; }

            public static LumberKey GetKey(IPiece piece, decimal stockLength)
            {
                // The cast holds because TryAddMaterial only creates a LumberPiece after checking
                // that the material is ILumber.
                var lumber = (ILumber)piece.Material;

                return new LumberKey()
                {
                    MaterialId = piece.Material.Id,
                    NominalOversizeDepth = Convert.ToDecimal(lumber.NominalDepth),
                    NominalOversizeThickness = Convert.ToDecimal(lumber.NominalWidth),
                    StockLength = stockLength
                };
            }
        }
    }
}
