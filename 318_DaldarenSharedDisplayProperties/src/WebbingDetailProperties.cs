using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>How a truss's webbing is laid out.</summary>
    public enum WebbingMethodEnum
    {
        C0,
        MasterUnit,
        VerticalOnEdge,
        VerticalBottomEdge,
        SpecifyWebbing,
    }

    /// <summary>
    /// The shared settings of a webbing detail: how the webbing is laid out. Interned: change it
    /// through the New_… methods.
    /// </summary>
    [Serializable]
    public class WebbingDetailProperties : InternedDetailProperties<WebbingDetailProperties>
    {
        private WebbingMethodEnum webbingMethod;
        private bool includeGableVerticals;
        private bool disableWebbingDesignCycling;

        // The webbing of a wall truss detail (part 204's WallTrussDetail): its pattern, where its
        // webs start and end, their direction, the longest horizontal web, and its strongbacks.
        private WoodWebPatternEnum webPatternType;
        private LormeNix.ModeledTruss.WebStartLocationEnum webStartLocation;
        private LormeNix.ModeledTruss.WebStartLocationEnum oppositeWebEndLocation;
        private WebbingDirectionEnum webbingDirection;
        private float maximumHorizontalWebLength;
        private LormeNix.ModeledTruss.IncludeStrongbackEnum includeStrongbacks;
        private LormeNix.ModeledTruss.IncludeStrongbackEnum includeStrongbackAtChase;
        private int strongbackVerticals;

        protected override object[] Values => new object[] { webbingMethod, includeGableVerticals, disableWebbingDesignCycling,
            webPatternType, webStartLocation, oppositeWebEndLocation, webbingDirection, maximumHorizontalWebLength,
            includeStrongbacks, includeStrongbackAtChase, strongbackVerticals };

        public WoodWebPatternEnum WebPatternType => webPatternType;

        public LormeNix.ModeledTruss.WebStartLocationEnum WebStartLocation => webStartLocation;

        public LormeNix.ModeledTruss.WebStartLocationEnum OppositeWebEndLocation => oppositeWebEndLocation;

        public WebbingDirectionEnum WebbingDirection => webbingDirection;

        public float MaximumHorizontalWebLength => maximumHorizontalWebLength;

        public LormeNix.ModeledTruss.IncludeStrongbackEnum IncludeStrongbacks => includeStrongbacks;

        public LormeNix.ModeledTruss.IncludeStrongbackEnum IncludeStrongbackAtChase => includeStrongbackAtChase;

        /// <summary>How many verticals a strongback is fastened to (none: no strongback verticals).</summary>
        public int StrongbackVerticals => strongbackVerticals;

        public WebbingMethodEnum WebbingMethod => webbingMethod;

        /// <summary>Whether a continually supported stretch gets gable verticals (part 006 keeps them only there).</summary>
        public bool IncludeGableVerticals => includeGableVerticals;

        /// <summary>Whether the design keeps this webbing instead of cycling through others.</summary>
        public bool DisableWebbingDesignCycling => disableWebbingDesignCycling;

        public override void InitializeDefaultValues()
        {
            webbingMethod = WebbingMethodEnum.C0;
        }

        public static WebbingDetailProperties New()
        {
            var properties = new WebbingDetailProperties();
            properties.InitializeDefaultValues();
            return Intern(properties);
        }

        /// <summary>The same settings (interned: the instance itself, or the defaults for none).</summary>
        public static WebbingDetailProperties New(WebbingDetailProperties src)
        {
            return src == null ? New() : Intern(src);
        }

        public static WebbingDetailProperties New_WebbingMethod(WebbingDetailProperties src, WebbingMethodEnum value)
        {
            WebbingDetailProperties copy = (src ?? New()).Copy();
            copy.webbingMethod = value;
            return Intern(copy);
        }

        public static WebbingDetailProperties New_IncludeGableVerticals(WebbingDetailProperties src, bool value)
        {
            WebbingDetailProperties copy = (src ?? New()).Copy();
            copy.includeGableVerticals = value;
            return Intern(copy);
        }

        public static WebbingDetailProperties New_DisableWebbingDesignCycling(WebbingDetailProperties src, bool value)
        {
            WebbingDetailProperties copy = (src ?? New()).Copy();
            copy.disableWebbingDesignCycling = value;
            return Intern(copy);
        }

        public static WebbingDetailProperties New_WebPatternType(WebbingDetailProperties src, WoodWebPatternEnum value)
        {
            WebbingDetailProperties copy = (src ?? New()).Copy();
            copy.webPatternType = value;
            return Intern(copy);
        }

        public static WebbingDetailProperties New_WebStartLocation(WebbingDetailProperties src, LormeNix.ModeledTruss.WebStartLocationEnum value)
        {
            WebbingDetailProperties copy = (src ?? New()).Copy();
            copy.webStartLocation = value;
            return Intern(copy);
        }

        public static WebbingDetailProperties New_OppositeWebEndLocation(WebbingDetailProperties src, LormeNix.ModeledTruss.WebStartLocationEnum value)
        {
            WebbingDetailProperties copy = (src ?? New()).Copy();
            copy.oppositeWebEndLocation = value;
            return Intern(copy);
        }

        public static WebbingDetailProperties New_WebbingDirection(WebbingDetailProperties src, WebbingDirectionEnum value)
        {
            WebbingDetailProperties copy = (src ?? New()).Copy();
            copy.webbingDirection = value;
            return Intern(copy);
        }

        public static WebbingDetailProperties New_MaximumHorizontalWebLength(WebbingDetailProperties src, float value)
        {
            WebbingDetailProperties copy = (src ?? New()).Copy();
            copy.maximumHorizontalWebLength = value;
            return Intern(copy);
        }

        public static WebbingDetailProperties New_IncludeStrongbacks(WebbingDetailProperties src, LormeNix.ModeledTruss.IncludeStrongbackEnum value)
        {
            WebbingDetailProperties copy = (src ?? New()).Copy();
            copy.includeStrongbacks = value;
            return Intern(copy);
        }

        public static WebbingDetailProperties New_IncludeStrongbackAtChase(WebbingDetailProperties src, LormeNix.ModeledTruss.IncludeStrongbackEnum value)
        {
            WebbingDetailProperties copy = (src ?? New()).Copy();
            copy.includeStrongbackAtChase = value;
            return Intern(copy);
        }

        public static WebbingDetailProperties New_StrongbackVerticals(WebbingDetailProperties src, int value)
        {
            WebbingDetailProperties copy = (src ?? New()).Copy();
            copy.strongbackVerticals = value;
            return Intern(copy);
        }
    }
}
