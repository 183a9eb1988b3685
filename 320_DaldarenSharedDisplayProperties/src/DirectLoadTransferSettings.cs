using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How studs are placed under a load carried straight down through a wall (part 204's
    /// critical studs): critical studs under the load, or fractional studs collated by rows.
    /// </summary>
    public enum StudPlacementMethod
    {
        PlaceCriticalStudsUnder,
        FractionalStudsCollated
    }

    /// <summary>
    /// A library scheme's rules for carrying a load straight down through a wood wall (the wall's
    /// AutoStudProps.DirectLoadTransferSettingsScheme names it): the downward and upward load
    /// magnitudes above which studs are placed, the ply rule under the load, the plies added for
    /// a match-plus rule, and how the studs are placed.
    /// </summary>
    [Serializable]
    public class EntityTypesWallDirectLoadTransferSettings
    {
        public float DownwardMagnitudeThreshold { get; set; }

        public float UpwardMagnitudeThreshold { get; set; }

        public CriticalStudProperties.CriticalStudPlies LoadMagnitudePlyUnder { get; set; }

        public int AdditionalPliesForMatchPlus { get; set; }

        public StudPlacementMethod StudPlacementMethod { get; set; }

        /// <summary>
        /// Whether cripples are made with the critical studs where the studs are placed as
        /// fractional studs collated by rows (they are unless the scheme says not).
        /// </summary>
        public bool CreateCriticalCripple { get; set; } = true;
    }
}
