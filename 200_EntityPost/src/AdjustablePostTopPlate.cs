/*
 * Models a post's adjustable top plate as an entity built from its parent post. The constructor
 * takes the post's secondary solid design material and wraps that material's selected inventory
 * material in a fixing-material product specification. Material data describes the plate as one
 * fixing member with straight ends. Model data is offered only under the adjustable post top plate
 * group, whose update classifies the plate's material row as a post.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Entity;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.MemberClassifications;

namespace EntityPost
{
    [Serializable]
    internal class AdjustablePostTopPlate : EntityBase, IMaterialEntity, IModelDataProvider, IAdditionalProductEntity
    {
        private DesignMaterialSelection _material;
        private ILabel label;
        private ProductSpecification _product;

        /// <summary>
        /// Uses the localized top plate text while no label is assigned; once a label exists, its
        /// entity name takes over.
        /// </summary>
        public override string EntityName { get { return Label == null ? Strings.Text(Strings.ID.PROPERTIES_POST_ADJUSTABLE_POST_TOP_PLATE) : Label.EntityName; } }
        public override string EntityTypeName
        {
            get { return Strings.Text(Strings.ID.VALNOLIX_ADJUSTABLE_POST_TOP_PLATE); }
        }

        public DesignMaterialSelection Material
        {
            get { return _material; }
            set { _material = value; }
        }

        public ILabel Label
        {
            get { return label; }
            set { label = value; }
        }

        public MemberMaterialData GetMaterialData(IPropertiesContainer<LormeNix.Settings.ICommonJobSettings> e)
        {
            // Primary and secondary selections are the same material, and a missing label gives
            // empty label text.
            var data = new SingleMemberMaterialData
            {
                memberCategory = MaterialMemberCategory.SolidMaterialSelection,
                materialListType = MaterialEntityType.AdjustablePostTopPlate,
                labelText = Label != null ? Label.Text : "",
                skewedEnds = false,
                memberType = Daldaren.Member.MemberType.Fixing,
                materialSelection = Material,
                SecondaryMaterialSelection = Material
            };

            return data;
        }

        public IEnumerable<ModelDataGroup> GetSupportedGroups(ViewType viewType, Guid viewedEntityID)
        {
            yield return ModelDataGroup.AdjustablePostTopPlates;
        }

        public void UpdateData(ModelDataGroup groupType, IEnumerable<ModelData> data)
        {
            // Updates for any other group are ignored.
            if (groupType == ModelDataGroup.AdjustablePostTopPlates)
                data.Cast<ModelDataMaterial>().Single().MbrClassification = new PostClassification(PostMemberTypes.Posts);
        }

        public override bool RegisterLocalMaskEnums()
        {
            return true;
        }
        public ProductSpecification Product
        {
            get { return _product; }
            set { _product = value; }
        }

        public AdjustablePostTopPlate(Daldaren.Entity.Post postParent)
        {
            // Material must be assigned before Product, because the product is built from
            // Material's selected inventory material.
            Material = postParent.SecondarySolidDesignMaterial;
            this.Parent = postParent;
            this.Product = new Daldaren.Shared.DisplayProperties.ProductSpecification(new Daldaren.Materials.FixingMaterialProduct(Material.SelectedInventoryMaterial, (byte)Shared.FixingMaterialType.FixingMaterial, Material.SelectedInventoryMaterial.ID));
        }
    }
}
