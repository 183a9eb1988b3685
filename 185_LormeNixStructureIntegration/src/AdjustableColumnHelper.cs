/*
 * Provides helpers for adjustable column top-plate caps. One checks whether the cap material
 * selected for a post is a cap-and-post inventory material whose top shape is a column. The other
 * builds an extra web member piece for the additional top plate. It takes its material from a
 * fixed material ID, and takes ply count and flat orientation from the design material selection
 * passed in.
 */
namespace LormeNix.Structure.Integration
{
    using Daldaren.Entity;
    using Daldaren.Interfaces;
    using Daldaren.Materials;
    using Daldaren.Materials.Services;
    using Daldaren.Member;
    using Daldaren.Optiview.Interface;
    using Daldaren.ServiceInterfaces;
    using Daldaren.SuiteHelpers;
    using System;
    using LormeNix.FabricatedItems;
    using LormeNix.Integration.FramingModel;
    using MaterialApplicationCategory = LormeNix.Integration.FramingModel.MaterialApplicationCategory;
    using Materials = Daldaren.SuiteHelpers.Materials;

    internal sealed class AdjustableColumnHelper
    {
        public static bool IsColumnCapSeries(IAddinPost post)
        {
            var isOneOfCapSeries = false;

            // The pattern match fails when the selected inventory material is null or is not an
            // IInventoryCapAndPost, so either case leaves the result false.
            if (post.Properties.AdjustableColumnTopPlateCapMaterialList.SelectedInstanceMaterial.InventoryMaterial is IInventoryCapAndPost invenMatcap)
            {
                isOneOfCapSeries = invenMatcap.TopShape == CapAndPostShape.Column;
            }

            return isOneOfCapSeries;
        }

        public static IMemberPiece CreateAdditionalCapPiece(DesignMaterialSelection capMaterialSelection, string label, Guid id)
        {
            // The material always comes from the fixed additional top-plate ID, not from
            // capMaterialSelection, which only supplies plies and flat orientation below.
            var materialId = AdjustableColumnDesignHelper.AdditionalTopPlateMaterialID;
            var capPiece = ItemFactory.Create(MaterialApplicationCategory.Web);
            capPiece.Label = label;
            capPiece.ID = id;
            capPiece.Material = Materials.GetMaterialByID(materialId);
            capPiece.EntityMemberType = EntityTypes.EntityTypeMember.ANNEAL9;  // set the member to a jetcap

            // Plies and flat orientation are copied only when the factory returns an EntityPiece;
            // otherwise the piece keeps whatever the factory set.
            if (capPiece is EntityPiece edcapPiece)
            {
                edcapPiece.Plies = capMaterialSelection.SelectedMaterialPly;
                edcapPiece.IsOnFlat = capMaterialSelection.SelectedMaterialIsFlat;
            }

            return capPiece;
        }
    }
}
