using System;

namespace LormeNix.Administration.BusinessEntities.TrackingPoints
{
    /// <summary>
    /// The late message triggers for Custom Tracking
    /// </summary>
    [FlagsAttribute]
	public enum ProductionCustomTrackingOptions
	{
        /// <summary>
        /// Combinable bits, e.g. TaskComplete1 | TextEntry is 17; no member stands for zero.
        /// </summary>
        TaskComplete1 = 0x01,
        TaskComplete2 = 0x01 << 1,
        Selection1 = 0x01 << 2,
        Selection2 = 0x01 << 3,
        TextEntry = 0x01 << 4,
        // No custom option, below every real one, as the tracking point facility business controller (part 137) reads it; appended.
        Unknown = 0
	}
}
