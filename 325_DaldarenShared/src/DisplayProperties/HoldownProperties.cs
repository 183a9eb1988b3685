using System;
using System.Runtime.Serialization;
using Daldaren.Materials;
using Daldaren.Serialization;
using Daldaren.SuiteHelpers;
using LormeNix.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of a holdown in a wood wall: its material, whether it hangs from the top plate
    /// (inverted), how far it sits from its plate, and whether it is attached in the shop or applied
    /// in the field.
    /// </summary>
    [Serializable]
    public class HoldownProperties : LormeNix.DisplayProperties.PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable
    {
        /// <summary>
        /// The assembly settings that files written before the holdown assembly kept its own
        /// settings stored on each holdown; null once they are handed to the assembly.
        /// </summary>
        private HoldownComponentProperties componentProperties;

        public HoldownProperties(bool inverted)
        {
            InitializeDefaultValues();
            Inverted = inverted;
        }

        public HoldownProperties(HoldownProperties source)
        {
            HoldownMaterialList = NonDesignMaterialSelection.NewInstance(source.HoldownMaterialList);
            Inverted = source.Inverted;
            VerticalOffset = source.VerticalOffset;
            Attached = source.Attached;
        }

        private HoldownProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>A holdown material of the root organization, on its plate, attached.</summary>
        public override void InitializeDefaultValues()
        {
            HoldownMaterialList = NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.FramingConnectors_Holdown, Facilities.RootOrganization.Id);
            Attached = true;
        }

        public NonDesignMaterialSelection HoldownMaterialList { get; set; }

        /// <summary>True when the holdown hangs from the top plate rather than sitting on the bottom plate.</summary>
        public bool Inverted { get; set; }

        /// <summary>The distance between the holdown and its plate.</summary>
        public float VerticalOffset { get; set; }

        /// <summary>True when the holdown is attached to the panel; false when it is applied in the field.</summary>
        public bool Attached { get; set; }

        /// <summary>
        /// The cost and price of the holdown's material, from the organization's default cost
        /// category.
        /// </summary>
        public IProductCosting GetHoldownCosting(IFacilityAccessor facilityAccessor)
        {
            LormeNix.Materials.ModelAccess.MaterialHandle suiteMaterial = HoldownMaterialList.SelectedInventoryMaterial.SuiteMaterial;
            var settings = new SuiteMaterialSettings
            {
                MaterialCategoryID = suiteMaterial.MaterialCategoryID,
                CostingWastageSchemeID = Guid.Empty,
                ProductType = Costing.MaterialProductType.Item
            };
            return Costing.GetCosting(suiteMaterial, facilityAccessor, settings);
        }

        /// <summary>
        /// Hands the assembly settings that an older file stored on this holdown to its assembly;
        /// a holdown that holds none leaves the assembly's settings as they are.
        /// </summary>
        public void RestoreComponentPropertiesDataFromPreviousVersion(ref HoldownComponentProperties holdownComponentProperties)
        {
            if (componentProperties == null)
                return;
            holdownComponentProperties = new HoldownComponentProperties(componentProperties);
            componentProperties = null;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
    }
}
