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
        private bool isNonModeled;

        protected override object[] Values => new object[] { location, width, isNonModeled };

        /// <summary>Whether the detail only describes a chase (NewDescriptive), and is not modeled in the truss.</summary>
        public bool IsNonModeled => isNonModeled;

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
            ChaseDetailProperties copy = (src ?? New()).Copy();
            copy.isNonModeled = true;
            return Intern(copy);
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
