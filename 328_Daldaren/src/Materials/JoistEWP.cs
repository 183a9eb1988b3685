/*
 * Adds I-joist properties and reinforcement-accessory lookup on top of RectangularEWP. Flange
 * depth, effective web thickness and maximum length are read from the contained
 * IInventoryJoistEWP. Each accessory method maps a category to an alternate ID through
 * GetAlternateID and searches the facility's reinforcement-accessories consider list for a
 * material with that ID. A hit is wrapped in a spacing-based DesignMaterialSelection. Guaranteed
 * lookups fall back to a generic accessory instead of returning null, the others may return null,
 * and two accessories are always generic and sized from the joist itself.
 */
using System;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.Shared;


namespace Daldaren.Materials
{
    [Serializable()]
    class JoistEWP : RectangularEWP, IJoistEWP
    {
        #region constructors
        public JoistEWP() { }

        internal JoistEWP(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated) { }
        #endregion
        #region IJoistEWP Interface
        /// <summary>
        /// Constant for this type: joists always report that design accessories should be created.
        /// </summary>
        public bool ShouldCreateDesignAccessories
        {
            get { return true; }
        }

        /// <summary>
        /// ReadOnlyAttribute only affects designers such as a property grid. Code can still call
        /// the setter, which writes through to the contained inventory joist.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public float FlangeDepth
        {
            get { return ((IInventoryJoistEWP) this.ContainedMaterial).FlangeDepth; }
            set { ((IInventoryJoistEWP) this.ContainedMaterial).FlangeDepth = value; }
        }

        [System.ComponentModel.ReadOnly(true)]
        public float WebThickness
        {
            // Maps to the inventory's EffectiveWebThickness in both directions.
            get { return ((IInventoryJoistEWP) this.ContainedMaterial).EffectiveWebThickness; }
            set { ((IInventoryJoistEWP) this.ContainedMaterial).EffectiveWebThickness = value; }
        }

        [System.ComponentModel.ReadOnly(true)]
        public float MaxMaterialLength
        {
            get { return ((IInventoryJoistEWP) this.ContainedMaterial).MaxMaterialLength; }
        }

        #region AccessoryMaterials
        /// <summary>
        /// Returns null when no material with this alternate ID exists in the
        /// reinforcement-accessories list. On a hit, builds a spacing selection from the arguments
        /// 1, DefaultConstants.Materials.DefaultSpacing, PlyFlag.One and {1f}, with the list's
        /// licensed materials and an empty second array.
        /// </summary>
        DesignMaterialSelection CreateAccessoryMaterialSelection(string id, LormeNix.Utilities.IFacilityAccessor facilityAccessor)
        {
            DesignMaterialSelection selection = null;

            ConsiderList cl;
            InventoryMaterial rfmat;
            FindReinforcementAccessoryMaterial(id, out cl, out rfmat, facilityAccessor);
            if (rfmat != null)
            {
                MaterialApplicationCategory mac = MaterialApplicationCategory.ReinforcementAccessories;
                IInventoryMaterial[] ma, ma2;
                ma = cl.InternalLicensedMaterials;
                // Copies the licensed materials into a fresh array, so the selection receives its
                // own array rather than the one returned by the list.
                IInventoryMaterial[] materials = new IInventoryMaterial[ma.Length];
                ma.CopyTo(materials, 0);
                ma2 = new IInventoryMaterial[0];
                var ds = new SpacingDesignSelection(mac, string.Empty, cl, rfmat,
                                                    1, DefaultConstants.Materials.DefaultSpacing, PlyFlag.One,
                                                    new float[] { 1f }, materials,
                                                    ma2, false);
                selection = DesignMaterialSelection.NewInstance(mac, ds);
            }

            return selection;
        }

        /// <summary>
        /// Takes the first consider list whose category is ReinforcementAccessories. If none
        /// exists, it substitutes an empty temporary list for the facility, so cl is never null
        /// afterwards and the search just finds nothing. The first material whose AlternateID
        /// equals id wins and is both assigned to rfmat and returned.
        /// </summary>
        InventoryMaterial FindReinforcementAccessoryMaterial(string id, out ConsiderList cl, out InventoryMaterial rfmat, LormeNix.Utilities.IFacilityAccessor facilityAccessor)
        {
            cl = null;
            foreach (ConsiderList cl2 in DataMap.GetConsiderLists(facilityAccessor))
            {
                if (cl2.ApplicationCategory == MaterialApplicationCategory.ReinforcementAccessories)
                {
                    cl = cl2;
                    break;
                }
            }
            if (cl == null)
            {
                cl = new ConsiderList(Guid.NewGuid(), "TemporaryReinforcementAccessoriesBad", MaterialApplicationCategory.ReinforcementAccessories, 
                    false, MaterialCategory.Unknown, new InventoryMaterials(), false, facilityAccessor.FacilityID);
            }

            rfmat = null;
            foreach (InventoryMaterial im in cl.AllMaterials)
            {
                if (im.AlternateID == id)
                {
                    rfmat = im;
                    break;
                }
            }
            return rfmat;
        }

        /// <summary>
        /// Web stiffeners, beveled web stiffeners, backer blocks and filler blocks use guaranteed
        /// lookups. The long, short and joist cantilever reinforcements may return null when
        /// nothing matches.
        /// </summary>
        public DesignMaterialSelection WebStiffenerMaterial(LormeNix.Utilities.IFacilityAccessor facilityAccessor)
        {
            return this.FindAccessoryMaterialGuaranteed(
                MaterialApplicationCategory.ReinforcementAccessories_WebStiffeners, facilityAccessor);
        }

        public DesignMaterialSelection BeveledWebStiffenerMaterial(LormeNix.Utilities.IFacilityAccessor facilityAccessor)
        {
            return this.FindAccessoryMaterialGuaranteed(
                MaterialApplicationCategory.ReinforcementAccessories_BeveledWebStiffeners, facilityAccessor);
        }

        public DesignMaterialSelection LongCDXCantileverReinforcementMaterial(LormeNix.Utilities.IFacilityAccessor facilityAccessor)
        {
            return this.FindAccessoryMaterial(
                MaterialApplicationCategory.ReinforcementAccessories_LongCDXCantileverReinforcementMaterial, facilityAccessor);
        }

        public DesignMaterialSelection ShortCDXCantileverReinforcementMaterial(LormeNix.Utilities.IFacilityAccessor facilityAccessor)
        {
            return this.FindAccessoryMaterial(
                MaterialApplicationCategory.ReinforcementAccessories_ShortCDXCantileverReinforcementMaterial, facilityAccessor);
        }

        public DesignMaterialSelection SpecifiedLengthCantileverReinforcementMaterial
        {
            get
            {
                // Fixed reinforcement length of three times Units.TolQuarterInchToInternal. Only
                // the depth comes from this joist.
                float length = Units.TolQuarterInchToInternal * 3;
                // Label is length, then "\" x ", then depth, then "\" " and localized text, with
                // both values in fractional inches. It is rebuilt on every read, as is the
                // selection.
                string lenstring = UnitsFactory.DefaultInstance.InternalDistanceToDisplayString(length,
                                                                           Units.LengthUnits.Inches,
                                                                           Units.Display.Fractional) + "\" x " +
                                   UnitsFactory.DefaultInstance.InternalDistanceToDisplayString(this.ActualDepth,
                                                                           Units.LengthUnits.Inches,
                                                                           Units.Display.Fractional) + "\" " + Strings.Text(Strings.ID.MM_Text_SpecifiedLengthCantileverReinforcementMaterial);

                return DesignMaterialSelection.NewGenericInstance(MaterialApplicationCategory.ReinforcementAccessories_SpecifiedLengthCantileverReinforcementMaterial, 
                    lenstring, length, this.ActualDepth, 0, 1);
            }
        }

        public DesignMaterialSelection JoistCantileverReinforcementMaterial(LormeNix.Utilities.IFacilityAccessor facilityAccessor)
        {
            return this.FindAccessoryMaterial(
                MaterialApplicationCategory.ReinforcementAccessories_CantileverReinforcement, facilityAccessor);
        }

        public DesignMaterialSelection CantileverFillerMaterial
        {
            get
            {
                string name = Strings.Text(Strings.ID.MM_Text_CantileverFillerBlocks);
                // Generic filler block sized to the joist's actual width and depth. It involves no
                // inventory lookup, so it needs no facility accessor.
                return DesignMaterialSelection.NewGenericInstance(MaterialApplicationCategory.ReinforcementAccessories_CantileverFillerBlocks, name, this.ActualWidth, this.ActualDepth, 0, 1);
            }
        }

        public DesignMaterialSelection BackerBlockMaterial(LormeNix.Utilities.IFacilityAccessor facilityAccessor)
        {
            return this.FindAccessoryMaterialGuaranteed(
                MaterialApplicationCategory.ReinforcementAccessories_BackerBlocks, facilityAccessor);
        }

        public DesignMaterialSelection FillerBlockMaterial(LormeNix.Utilities.IFacilityAccessor facilityAccessor)
        {
            return this.FindAccessoryMaterialGuaranteed(
                MaterialApplicationCategory.ReinforcementAccessories_FillerBlocks, facilityAccessor);
        }

        DesignMaterialSelection FindAccessoryMaterialGuaranteed(MaterialApplicationCategory matCat
            , LormeNix.Utilities.IFacilityAccessor facilityAccessor)
        {
            return this.FindAccessoryMaterialHelper(matCat, true, facilityAccessor);
        }

        DesignMaterialSelection FindAccessoryMaterial(MaterialApplicationCategory matCat
            , LormeNix.Utilities.IFacilityAccessor facilityAccessor)
        {
            return this.FindAccessoryMaterialHelper(matCat, false, facilityAccessor);
        }

        /// <summary>
        /// Attempts are made in a fixed order: the category's alternate ID, then the joist's own
        /// AlternateID, then, for guaranteed lookups only, a generic accessory. Example: if neither
        /// ID matches any list material, WebStiffenerMaterial returns the generic stiffener while
        /// LongCDXCantileverReinforcementMaterial returns null.
        /// </summary>
        DesignMaterialSelection FindAccessoryMaterialHelper(MaterialApplicationCategory matCat, bool guaranteeValidMaterial
            , LormeNix.Utilities.IFacilityAccessor facilityAccessor)
        {
            string id;

            id = this.GetAlternateID(matCat);
            // Guaranteed lookups skip the search entirely when GetAlternateID gives an empty ID
            // and go straight to the generic accessory.
            if (guaranteeValidMaterial && id == string.Empty)
            {
                return DesignMaterialSelection.NewGenericDesignAccessoryInstance(matCat, this);
            }

            DesignMaterialSelection selection = this.CreateAccessoryMaterialSelection(id, facilityAccessor);

            if (selection == null)
            {
                // Second attempt with the joist's own alternate ID. An accessory catalogued under
                // the joist's ID still resolves when the category ID finds nothing.
                selection = this.CreateAccessoryMaterialSelection(this.AlternateID, facilityAccessor);
            }
            if (guaranteeValidMaterial && selection == null)
            {
                selection = DesignMaterialSelection.NewGenericDesignAccessoryInstance(matCat, this);
            }
            return selection;
        }
        #endregion
        #endregion
        #region serialization
        /// <summary>
        /// Deserialization constructor that delegates restoring state to SerializeHelper.DataIn.
        /// </summary>
        private JoistEWP(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        #endregion serialization
    }



}
