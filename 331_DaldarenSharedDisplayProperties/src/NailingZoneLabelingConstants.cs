namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The nailing zone labels' token (part 331): the label of the framing zone the nailing zone
    /// lies in.
    /// </summary>
    public static class NailingZoneInternalLabelingConstants
    {
        public const string FramingZoneLabel = "%FramingZoneLabel%";
    }
}
