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

        protected override object[] Values => new object[] { webbingMethod, includeGableVerticals, disableWebbingDesignCycling };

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
    }
}
