using System;
using Daldaren.Materials;
using LormeNix.ModeledTruss.Details;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of a floor truss's strongback detail (part 006; the strongback input of part
    /// 324 starts from its defaults): where the verticals beside the strongback stand, whether the
    /// strongback breaks the truss's webbing into zones, the strongback it belongs to, its place
    /// along that strongback and how far it may shift, and the strongback's material. Interned:
    /// change it through the New_… methods.
    /// </summary>
    [Serializable]
    public class StrongbackDetailProperties : InternedDetailProperties<StrongbackDetailProperties>
    {
        /// <summary>
        /// A new strongback detail leaves the webbing whole unless the user makes it a break zone.
        /// </summary>
        public const bool BreakZoneDefault = false;

        private StrongbackVerticalsHorizontalPlacement placementOfVerticals;
        private bool breakZone;
        private Guid strongbackID;
        private float locationOnStrongback;
        private float strongbackAllowedLeftShift;
        private float strongbackAllowedRightShift;
        private NonDesignMaterialSelection strongbackMaterialSelection;

        protected override object[] Values => new object[] { placementOfVerticals, breakZone, strongbackID, locationOnStrongback, strongbackAllowedLeftShift, strongbackAllowedRightShift, strongbackMaterialSelection?.SelectedInventoryMaterial };

        public StrongbackVerticalsHorizontalPlacement PlacementOfVerticals => placementOfVerticals;

        public bool BreakZone => breakZone;

        /// <summary>The ID of the strongback the detail is made against.</summary>
        public Guid StrongbackID => strongbackID;

        /// <summary>The detail's distance along its strongback.</summary>
        public float LocationOnStrongback => locationOnStrongback;

        public float StrongbackAllowedLeftShift => strongbackAllowedLeftShift;

        public float StrongbackAllowedRightShift => strongbackAllowedRightShift;

        public NonDesignMaterialSelection StrongbackMaterialSelection => strongbackMaterialSelection;

        public override void InitializeDefaultValues()
        {
            placementOfVerticals = StrongbackVerticalsHorizontalPlacement.LeftSide;
            breakZone = BreakZoneDefault;
        }

        public static StrongbackDetailProperties New()
        {
            var properties = new StrongbackDetailProperties();
            properties.InitializeDefaultValues();
            return Intern(properties);
        }

        public static StrongbackDetailProperties New_PlacementOfVerticals(StrongbackDetailProperties src, StrongbackVerticalsHorizontalPlacement value)
        {
            StrongbackDetailProperties copy = (src ?? New()).Copy();
            copy.placementOfVerticals = value;
            return Intern(copy);
        }

        public static StrongbackDetailProperties New_BreakZone(StrongbackDetailProperties src, bool value)
        {
            StrongbackDetailProperties copy = (src ?? New()).Copy();
            copy.breakZone = value;
            return Intern(copy);
        }

        public static StrongbackDetailProperties New_StrongbackID(StrongbackDetailProperties src, Guid value)
        {
            StrongbackDetailProperties copy = (src ?? New()).Copy();
            copy.strongbackID = value;
            return Intern(copy);
        }

        public static StrongbackDetailProperties New_LocationOnStrongback(StrongbackDetailProperties src, float value)
        {
            StrongbackDetailProperties copy = (src ?? New()).Copy();
            copy.locationOnStrongback = value;
            return Intern(copy);
        }

        public static StrongbackDetailProperties New_StrongbackAllowedLeftShift(StrongbackDetailProperties src, float value)
        {
            StrongbackDetailProperties copy = (src ?? New()).Copy();
            copy.strongbackAllowedLeftShift = value;
            return Intern(copy);
        }

        public static StrongbackDetailProperties New_StrongbackAllowedRightShift(StrongbackDetailProperties src, float value)
        {
            StrongbackDetailProperties copy = (src ?? New()).Copy();
            copy.strongbackAllowedRightShift = value;
            return Intern(copy);
        }

        public static StrongbackDetailProperties New_StrongbackMaterialSelection(StrongbackDetailProperties src, NonDesignMaterialSelection value)
        {
            StrongbackDetailProperties copy = (src ?? New()).Copy();
            copy.strongbackMaterialSelection = value;
            return Intern(copy);
        }
    }
}
