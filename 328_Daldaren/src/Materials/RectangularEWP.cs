/*
 * Wraps an inventory engineered wood product as a placed material, passing its region, series,
 * weight, loading and reaction values straight through to the IInventoryRectangularEWP held in
 * ContainedMaterial. Most load properties have setters, and these write into that contained
 * inventory object rather than into fields of this instance. External and alternate IDs return
 * empty strings instead of null when nothing matches. Each access casts ContainedMaterial afresh,
 * so an object of another type fails with InvalidCastException at the first property used.
 */
using System;
using System.ComponentModel;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using Daldaren.Interfaces;
using Daldaren.Serialization;

namespace Daldaren.Materials
{
    [Serializable]
    class RectangularEWP : InstanceMaterial, IRectangularEWP
    {
        #region Constructors
        public RectangularEWP()
        {
        }

        internal RectangularEWP(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated)
        {
        }
        #endregion
        #region Overriden Methods
        /// <summary>
        /// Only MaterialManufacturers.bribeLioID gets an ID, which is AlternateID. Every other
        /// manufacturer gets an empty string, never null.
        /// </summary>
        public override string ExternalSystemID(Guid manufacturer)
        {
            if (manufacturer == MaterialManufacturers.bribeLioID)
            {
                return AlternateID;
            }
            else
            {
                return string.Empty;
            }
        }
        #endregion
        #region IRectangularEWP members
        /// <summary>
        /// Checks the contained AlternateIDMap for the category before indexing it, so a missing
        /// category returns an empty string instead of reaching the indexer.
        /// </summary>
        public string GetAlternateID(MaterialApplicationCategory cat)
        {
            if (((IInventoryRectangularEWP)ContainedMaterial).AlternateIDMap.Contains(cat))
            {
                return ((IInventoryRectangularEWP)ContainedMaterial).AlternateIDMap[cat];
            }

            return string.Empty;
        }
        #endregion
        public EWPRegion Region
        {
            get { return ((IInventoryRectangularEWP)ContainedMaterial).Region; }
        }

        /// <summary>
        /// ReadOnly(true) from System.ComponentModel only tells property grids and designers to
        /// show the value as read-only; the setter still works when called from code.
        /// </summary>
        [ReadOnly(true)]
        public string Series
        {
            get { return ((IInventoryRectangularEWP)ContainedMaterial).Series; }
            set { ((IInventoryRectangularEWP)ContainedMaterial).Series = value; }
        }

        #region Public load calc properties
        /// <summary>
        /// Tests ContainedMaterial against the instance-side IRectangularEWP interface, not
        /// IInventoryRectangularEWP. Only a contained object that implements IRectangularEWP gives
        /// IJoist; any other gives None.
        /// </summary>
        public GenericEWPType MaterialTypeAltEWP
        {
            get
            {
                if (ContainedMaterial is IRectangularEWP)
                {
                    return GenericEWPType.IJoist;
                }
                else
                {
                    return GenericEWPType.None;
                }
            }
        }

        /// <summary>
        /// This property and the loading and reaction properties below share one pattern: the
        /// getter and setter both cast ContainedMaterial to IInventoryRectangularEWP and pass the
        /// value through unchanged, with no unit conversion or range check here.
        /// </summary>
        [ReadOnly(true)]
        public float ProductWeight
        {
            get { return ((IInventoryRectangularEWP)ContainedMaterial).ProductWeight; }
            set { ((IInventoryRectangularEWP)ContainedMaterial).ProductWeight = value; }
        }

        [ReadOnly(true)]
        public float MaxLoading
        {
            get { return ((IInventoryRectangularEWP)ContainedMaterial).MaxLoading; }
            set { ((IInventoryRectangularEWP)ContainedMaterial).MaxLoading = value; }
        }

        [ReadOnly(true)]
        public float AccessoryLoading
        {
            get { return ((IInventoryRectangularEWP)ContainedMaterial).AccessoryLoading; }
            set { ((IInventoryRectangularEWP)ContainedMaterial).AccessoryLoading = value; }
        }

        /// <summary>
        /// Each LSD and ASD suffixed pair holds two independent values on the inventory object, so
        /// setting one does not update its partner.
        /// </summary>
        [ReadOnly(true)]
        public float IntermReacLongBearNoWebStiffLSD
        {
            get { return ((IInventoryRectangularEWP)ContainedMaterial).IntermReacLongBearNoWebStiffLSD; }
            set { ((IInventoryRectangularEWP)ContainedMaterial).IntermReacLongBearNoWebStiffLSD = value; }
        }

        [ReadOnly(true)]
        public float IntermReacLongBearNoWebStiffASD
        {
            get { return ((IInventoryRectangularEWP)ContainedMaterial).IntermReacLongBearNoWebStiffASD; }
            set { ((IInventoryRectangularEWP)ContainedMaterial).IntermReacLongBearNoWebStiffASD = value; }
        }

        [ReadOnly(true)]
        public float EndReacLongBearNoWebStiffLSD
        {
            get { return ((IInventoryRectangularEWP)ContainedMaterial).EndReacLongBearNoWebStiffLSD; }
            set { ((IInventoryRectangularEWP)ContainedMaterial).EndReacLongBearNoWebStiffLSD = value; }
        }

        [ReadOnly(true)]
        public float EndReacLongBearNoWebStiffASD
        {
            get { return ((IInventoryRectangularEWP)ContainedMaterial).EndReacLongBearNoWebStiffASD; }
            set { ((IInventoryRectangularEWP)ContainedMaterial).EndReacLongBearNoWebStiffASD = value; }
        }

        [ReadOnly(true)]
        public float EndReacShortBearNoWebStiffLSD
        {
            get { return ((IInventoryRectangularEWP)ContainedMaterial).EndReacShortBearNoWebStiffLSD; }
            set { ((IInventoryRectangularEWP)ContainedMaterial).EndReacShortBearNoWebStiffLSD = value; }
        }

        [ReadOnly(true)]
        public float EndReacShortBearNoWebStiffASD
        {
            get { return ((IInventoryRectangularEWP)ContainedMaterial).EndReacShortBearNoWebStiffASD; }
            set { ((IInventoryRectangularEWP)ContainedMaterial).EndReacShortBearNoWebStiffASD = value; }
        }

        [ReadOnly(true)]
        public float EndReactionShortBearing
        {
            get { return ((IInventoryRectangularEWP)ContainedMaterial).EndReactionShortBearing; }
            set { ((IInventoryRectangularEWP)ContainedMaterial).EndReactionShortBearing = value; }
        }

        [ReadOnly(true)]
        public float EndReactionLongBearing
        {
            get { return ((IInventoryRectangularEWP)ContainedMaterial).EndReactionLongBearing; }
            set { ((IInventoryRectangularEWP)ContainedMaterial).EndReactionLongBearing = value; }
        }

        [ReadOnly(true)]
        public float MaxLength
        {
            get { return ((IInventoryRectangularEWP)ContainedMaterial).MaxLength; }
            set { ((IInventoryRectangularEWP)ContainedMaterial).MaxLength = value; }
        }
        #endregion

        #region Serialization
        /// <summary>
        /// With no explicit base call, this constructor runs the base parameterless constructor,
        /// then lets SerializeHelper.DataIn restore fields from info. Because it is private,
        /// TrapezoidalEWP cannot chain to it and calls the same helper itself.
        /// </summary>
        RectangularEWP(System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion
    }
}
