using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The shared settings of a duct chase opening in a floor truss: its place and width (unset: the
    /// support's). Lengths are in display units. Interned: change it through the New_… methods.
    /// </summary>
    [Serializable]
    public class ChaseDetailProperties : InternedDetailProperties<ChaseDetailProperties>
    {
        private float? location;
        private float? width;

        protected override object[] Values => new object[] { location, width };

        public float? Location => location;

        public float? Width => width;

        public override void InitializeDefaultValues()
        {
        }

        public static ChaseDetailProperties New()
        {
            var properties = new ChaseDetailProperties();
            properties.InitializeDefaultValues();
            return Intern(properties);
        }

        /// <summary>The framing's settings for a described detail (interned: the instance itself, or the defaults for none).</summary>
        public static ChaseDetailProperties NewDescriptive(ChaseDetailProperties src)
        {
            return src == null ? New() : Intern(src);
        }

        public static ChaseDetailProperties New_Location(ChaseDetailProperties src, float? value)
        {
            ChaseDetailProperties copy = (src ?? New()).Copy();
            copy.location = value;
            return Intern(copy);
        }

        public static ChaseDetailProperties New_Width(ChaseDetailProperties src, float? value)
        {
            ChaseDetailProperties copy = (src ?? New()).Copy();
            copy.width = value;
            return Intern(copy);
        }
    }
}
