/*
 * Collects pieces whose material is a sheet and exports one sheathing adapter per material and
 * board type. TryAddMaterial tags wall area member pieces as wall panel sheeting and all other
 * sheet pieces as plain sheeting, storing each with its quantity. GetMaterialAdapters groups by
 * material and board type, prices each group once and reports the sheet's length and width. Stock
 * and overall lengths passed in are ignored, and the exported stock and cut lengths are always
 * zero.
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
using BelvoDex.Gateways.Designer.Client.Export;
using LormeNix.Materials.Common;
using Daldaren.Materials;

namespace LormeNix.Integration.Nimbus.Export.Materials
{
    /// <summary>
    /// SheathingMaterial Adder
    /// </summary>
    internal class SheathingMaterial : IMaterialAdder
    {
        private readonly IExportLengthConverter _lengthConverter;
        private readonly ICostingService _costingService;
        /// <summary>
        /// Entries are compared by reference, so every added piece counts toward its group's
        /// quantity.
        /// </summary>
        private readonly HashSet<SheetMaterial> _sheet = new HashSet<SheetMaterial>();

        public SheathingMaterial(IExportLengthConverter lengthConverter, ICostingService costingService)
        {
            _lengthConverter = lengthConverter;
            _costingService = costingService;
        }

        public bool TryAddMaterial(IPiece piece, int quantity = 1, decimal stockLength = 0.0m, decimal overallLength = 0m)
        {
            // The material, not the piece type, decides acceptance; the piece type only picks the
            // board type.
            if (piece.Material is ISheet)
            {
                var boardType = BoardType.Sheeting;

                // Wall Sheet
                if (piece is IWoodWallAreaMemberPiece)
                {
                    boardType = BoardType.WallPanelSheeting;
                }

                _sheet.Add(new SheetMaterial(piece, boardType, quantity));
                return true;
            }

            return false;
        }

        public IEnumerable<IMaterialAdapter> GetMaterialAdapters()
        {
            var sheetMaterials = new List<IMaterialAdapter>();

            // A sheet material used both on walls and elsewhere yields two adapters, one per board
            // type.
            foreach (var sheet in _sheet.GroupBy(x => x.SheetKey))
            {
                var piece = sheet.First().Piece;
                var material = piece.Material as ISheet;
                var quantity = sheet.Sum(s => s.Quantity);

                // The lookup uses the sheet material's key and zero dimensions; quantities 3 and 2
                // at a cost of 25 give a TotalCost of 125.
                var cost = _costingService.GetMaterialCost(
                                    MaterialCategory.SteelMaterial,
                                    material.Key,
                                    0.0f,
                                    0.0f,
                                    0.0f,
                                    CostConsumptionProductType.Unit);

                // Length and width describe one sheet, not the group's total.
                sheetMaterials.Add(new SheathingAdapter(sheet.Key.BoardType)
                {
                    MaterialId = piece.MaterialKey.EntityID,
                    Name = piece.Material.Name,
                    Quantity = quantity,
                    UnitCost = cost,
                    TotalCost = cost * quantity,
                    Length = _lengthConverter.ConvertToExportLength(material.Length),
                    Width = _lengthConverter.ConvertToExportLength(material.Width),
                    StockLength = 0.0M,
                    TotalCutLength = 0.0M
                });
            }

            return sheetMaterials;
        }

        private class SheetMaterial
        {
            public SheetMaterial(IPiece piece, BoardType boardType, int quantity)
            {
                Quantity = quantity;
                Piece = piece;
                SheetKey = SheetKey.GetKey(piece, boardType);
            }

            public int Quantity { get; }

            public IPiece Piece { get; }

            public SheetKey SheetKey { get; }
        }

        /// <summary>
        /// Struct equality over material id and board type defines each group.
        /// </summary>
        private struct SheetKey
        {
            public Guid MaterialId { get; set; }

            public BoardType BoardType { get; set; }

            public static SheetKey GetKey(IPiece piece, BoardType boardType)
            {
                return new SheetKey
                {
                    MaterialId = piece.Material.Id,
                    BoardType = boardType
                };
            }
        }
    }
}
