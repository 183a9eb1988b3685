using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of a wood wall's rough opening (part 204's RoughOpening): what it is for, its
    /// size and the height of its top above the wall's bottom. Written from its callers so far
    /// (the wall estimate formulas, the opening members); its shape, template and door swing
    /// settings come with their types.
    /// </summary>
    [Serializable]
    public class RoughOpeningProperties
    {
        /// <summary>What the opening is for; the names are read by Enum.GetName.</summary>
        public enum OpeningType
        {
            None,
            Door,
            Window,
            Combination,
            NoRoughOpening
        }

        public RoughOpeningProperties()
        {
        }

        public RoughOpeningProperties(RoughOpeningProperties source)
        {
            Type = source.Type;
            RoughOpeningWidth = source.RoughOpeningWidth;
            RoughOpeningHeight = source.RoughOpeningHeight;
            RoughOpeningTopHeight = source.RoughOpeningTopHeight;
            MemberProductionScheme = source.MemberProductionScheme;
        }

        public OpeningType Type { get; set; }

        public float RoughOpeningWidth { get; set; }

        public float RoughOpeningHeight { get; set; }

        /// <summary>The height of the opening's top above the wall's bottom.</summary>
        public float RoughOpeningTopHeight { get; set; }

        /// <summary>How the opening's members are produced, by member type (null: as its wall's).</summary>
        public WallMemberProductionScheme MemberProductionScheme { get; set; }
    }
}
