/*
 * Converts one management item and its pieces into an ancillary item DTO whose concrete subtype
 * follows the group product type. Transform first fills the header fields from the item. It then
 * walks each piece, looks up its material, and emits either wood member DTOs, repeated once per
 * unit of quantity, or a single hanger ancillary member that carries the quantity.
 * Material-derived properties come from the component populator, which is the only state the class
 * keeps. Pieces whose material is neither wood nor hanger add nothing to the result.
 */
using LormeNix.Geometry.Objects;
using LormeNix.Geometry.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.ProductionIntegration.JobConversionAPI.Interfaces;
using LormeNix.TrussBase.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using LormeNix.Integration.FramingModel;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.Materials.API;
using LormeNix.ProductionIntegration.Common;
using ComponentPopulator = LormeNix.ProductionIntegration.JobConversionAPI.Utilities.ComponentPopulator;
using IComponentPopulator = LormeNix.ProductionIntegration.JobConversionAPI.Utilities.IComponentPopulator;

namespace LormeNix.ProductionIntegration.JobConversionAPI
{
    public class IndividualItemTransformer : IIndividualItemTransformer
    {
        #region Fields

        /// <summary>
        /// Fills material-specific properties on member DTOs after Transform has set its own
        /// fields; it is called once for each wood or hanger piece.
        /// </summary>
        private readonly IComponentPopulator _componentPopulator;

        #endregion

        #region Constructor & Initialization

        /// <summary>
        /// Creates a new instance of the IndividualItemTransformer class.
        /// </summary>
        public IndividualItemTransformer()
        {
            _componentPopulator = new ComponentPopulator();
        }

        /// <summary>
        /// Creates a new instance of the IndividualItemTransformer class.
        /// </summary>
        public IndividualItemTransformer(IComponentPopulator componentPopulator)
        {
            // The argument is stored as given, so passing null only fails, with a
            // NullReferenceException, once Transform reaches a wood or hanger piece.
            _componentPopulator = componentPopulator;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Transforms the specified itemData and all items into an ItemDTO.
        /// </summary>
        /// <param name="itemData">The itemData for the item to extract from.</param>
        /// <param name="groupProductType">The type of product this item is for.</param>
        /// <param name="allItems">All items on the plan.</param>
        /// <param name="senderApplication">The sender of the data.</param>
        /// <param name="materialCostCategoryModel">Used to specify which category cost should be extracted for the item.</param>
        /// <returns>An item DTO that represents an individual unit of the item information.</returns>
        public ProductionShared.DataTransferObjects.ItemDTO Transform(ItemData itemData, ProductionShared.DataTransferObjects.ProductType groupProductType, IEnumerable<IModelEntityItem> allItems, ProductionShared.DataTransferObjects.SenderApplication senderApplication, MaterialCostCategoryModel materialCostCategoryModel = null)
        {
            // Starting from the base type means product types other than roof truss, floor truss
            // or wall still return a usable DTO; the switch swaps in the matching subtype.
            ProductionShared.DataTransferObjects.AncillaryItemDTO ancillaryItemDto = new ProductionShared.DataTransferObjects.AncillaryItemDTO();
            
            switch (groupProductType)
            {
                case ProductionShared.DataTransferObjects.ProductType.RoofTruss:
                    ancillaryItemDto = new ProductionShared.DataTransferObjects.RoofTrussAncillaryItemDTO();
                    break;
                case ProductionShared.DataTransferObjects.ProductType.FloorTruss:
                    ancillaryItemDto = new ProductionShared.DataTransferObjects.FloorTrussAncillaryItemDTO();
                    break;
                case ProductionShared.DataTransferObjects.ProductType.Wall:
                    ancillaryItemDto = new ProductionShared.DataTransferObjects.WallAncillaryItemDTO();
                    break;
            }
            
            // Quantities below one, including zero and negatives, are raised to one so the item
            // counts as at least a single unit.
            int itemQty = itemData.Quantity;
            if (itemQty < 1) itemQty = 1;

            ancillaryItemDto.ManagementItemId = itemData.Id;
            ancillaryItemDto.Label = itemData.Name;

            ancillaryItemDto.FloorLevel = itemData.FloorLevel;
            ancillaryItemDto.NominalVolume = Helper.ConvertVolume((float)itemData.NominalVolume);
            ancillaryItemDto.Weight = Helper.ConvertWeight((float)itemData.Weight);
            ancillaryItemDto.ExternalLabel = itemData.Description;
            ancillaryItemDto.ModelItemId = null;
            ancillaryItemDto.ProductType = groupProductType;

            foreach (PieceData piece in itemData.Pieces)
            {
                int pieceQty = piece.Quantity;
                if (pieceQty < 1) pieceQty = 1;

                // Total copies of this piece for the whole item, e.g. item quantity 3 and piece
                // quantity 2 give 6; item quantity 0 and piece quantity 2 give 1 × 2 = 2 after
                // clamping.
                int quantity = itemQty * pieceQty;

                string category = "LooseMembers";
                string categoryMemberType = "LooseMember";

                IMaterial baseMat = MaterialApi.Definitions.FindIMaterial(piece.MaterialId);

                // Set on every piece, so after the loop the item holds the material id of the last
                // piece processed.
                ancillaryItemDto.UniqueShapeDescriptor = piece.MaterialId.ToString();

                // If the lookup returns null, the piece matches neither type test and is skipped.
                if (baseMat is IWoodMaterial)
                {
                    //These are special case items identified by inspecting the Item name
                    if (groupProductType == ProductionShared.DataTransferObjects.ProductType.Wall && !string.IsNullOrWhiteSpace(itemData.Name) && itemData.Name.Contains("Plate"))
                    {
                        // Only wall items whose name contains "Plate" (an ordinal, case-sensitive
                        // match) take this category; every other wood piece stays a loose member.
                        category = "WallPlate";
                        categoryMemberType = "WallPlate";
                    }

                    // Category is likewise written per piece, so the item ends with the category
                    // of the last wood or hanger piece.
                    ancillaryItemDto.Category = category;

                    float pieceLength = piece.Length;
                    // A zero cut length falls back to the stock length before unit conversion,
                    // e.g. length 0 with stock length 144 converts 144.
                    if (pieceLength == 0) pieceLength = (float)piece.StockLength;

                    pieceLength = Helper.ConvertLength(pieceLength);

                    var woodMemberDto = new ProductionShared.DataTransferObjects.WoodMemberDTO
                    {
                        ManagementPieceId = piece.Id,
                        Label = piece.Name,
                        Length = pieceLength,
                        StockLength = Helper.ConvertLength((float)piece.StockLength),
                        ModelEntityPieceId = piece.ModelEntityPieceId,
                        Alias = piece.Name, 
                        IsLooseMember = true,
                        Angle = 0,
                        EntityMemberType = categoryMemberType,
                        UniqueShapeDescriptor = piece.MaterialId.ToString(),
                        NumberOfCuts = 2,
                    };

                    ProductionShared.DataTransferObjects.MemberDTO memberDto = woodMemberDto;
                    
                    // Runs after the initializer so the populator can set Width and NominalWidth,
                    // which the elevation outline below depends on.
                    _componentPopulator.PopulateWoodMemberWithMaterialProperties(baseMat, woodMemberDto, piece);

                    var width = memberDto.Width;
                    // When the populator leaves Width at zero, the nominal width is used so the
                    // outline still has height.
                    if (width == 0) width = woodMemberDto.NominalWidth;
                    
                    // Rectangle of converted length by width, with corners listed from the origin
                    // up, across and back down.
                    memberDto.ElevationViewPoints = new List<PointF>
                    {
                        new PointF(0,0),
                        new PointF(0, width),
                        new PointF(pieceLength, width),
                        new PointF(pieceLength, 0),
                    };

                    // The same DTO instance is added quantity times, so every entry refers to one
                    // object; quantity 6 adds six references, and a change to one shows in all of
                    // them.
                    for (int j = 0; j < quantity; j++)
                    {
                        ancillaryItemDto.Members.Add(memberDto);
                    }
                }
                else if (baseMat is IHanger)
                {
                    category = "Metalwork";
                    categoryMemberType = "Metalwork_Hanger";

                    ancillaryItemDto.Category = category;

                    string materialName = piece.MaterialName;
                    // The piece's own material name wins; the catalog name is only used when the
                    // piece's name is blank.
                    if (string.IsNullOrWhiteSpace(materialName) && baseMat != null)
                    {
                        materialName = baseMat.Name;
                    }

                    // Unlike wood pieces, a hanger is added once, with its total count carried in
                    // Quantity rather than as repeated entries.
                    var member = new ProductionShared.DataTransferObjects.AncillaryMemberDTO()
                    {
                        ManagementPieceId = piece.Id,
                        Label = piece.Name,
                        Thickness = Helper.ConvertLength((float)piece.Depth),
                        Width = Helper.ConvertLength((float)piece.Width),
                        Length = Helper.ConvertLength(piece.Length),
                        MaterialName = materialName,
                        MaterialId = piece.MaterialId,
                        ModelEntityPieceId = piece.ModelEntityPieceId,
                        Alias = piece.Name, 
                        IsLooseMember = true,
                        Angle = 0,
                        Quantity = quantity,
                        AncillaryType = categoryMemberType,
                        UniqueShapeDescriptor = piece.MaterialId.ToString(),
                    };

                    ProductionShared.DataTransferObjects.MemberDTO memberDto = member;
                    
                    // Uses the general member populator, since hangers lack the wood-specific
                    // properties.
                    _componentPopulator.PopulateMemberWithMaterialProperties(baseMat, memberDto);
                    
                    ancillaryItemDto.Members.Add(memberDto);
                }
            }

            // An item with no pieces still returns the header fields with an empty member list.
            return ancillaryItemDto;
        }
        #endregion
    }
}
