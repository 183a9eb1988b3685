using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How a wood wall's plates are trenched (notched) for the members that run into them: the
    /// depth into the top and bottom plates and which kinds of stud get a trench.
    /// </summary>
    [Serializable]
    public sealed class PlateTrenchingProperties
    {
        public bool EnableTrenching { get; set; }

        public float TopPlateTrenchDepth { get; set; }

        public float BotPlateTrenchDepth { get; set; }

        public bool TrenchStuds { get; set; }

        public bool TrenchCriticalStuds { get; set; }

        public bool TrenchKingStuds { get; set; }

        public bool TrenchTrimmerStuds { get; set; }

        public bool TrenchHeaderCripples { get; set; }

        public bool TrenchSillCripples { get; set; }
    }

    /// <summary>
    /// How the members of an opening are trenched: the members trenched for the header and its
    /// sill, the sill and the bottom nailer (at TrenchDepth), and the trenches cut into those
    /// members themselves (each at its own depth).
    /// </summary>
    [Serializable]
    public sealed class OpeningTrenchingProperties
    {
        /// <summary>A copy of the settings (new settings when there are none).</summary>
        public static OpeningTrenchingProperties New(OpeningTrenchingProperties source)
        {
            return source == null ? new OpeningTrenchingProperties() : (OpeningTrenchingProperties)source.MemberwiseClone();
        }

        public bool EnableTrenching { get; set; }

        /// <summary>The depth of the trenches for the header, the sill and the bottom nailer.</summary>
        public float TrenchDepth { get; set; }

        public bool TrenchHeaderAndHeaderSill { get; set; }

        public bool TrenchSill { get; set; }

        public bool TrenchForBottomNailer { get; set; }

        public bool TrenchIntoHeaderAndHeaderSill { get; set; }

        public float TrenchHeaderAndHeaderSillDepth { get; set; }

        public bool TrenchIntoSill { get; set; }

        public float TrenchSillDepth { get; set; }

        public bool TrenchIntoBottomNailer { get; set; }

        public float TrenchBottomNailerDepth { get; set; }
    }
}
