namespace Daldaren.Shared.DisplayProperties
{
    // The plane labels' tokens (part 313): the plane's sequence, pitch, heel, overhang,
    // cantilever, butt and seat cuts and member depth.
    public static partial class InternalLabelingConstants
    {
        public const string Sequence = "%Sequence%";
        public const string Pitch = "%Pitch%";
        public const string Heel = "%Heel%";
        public const string Overhang = "%Overhang%";
        public const string Cantilever = "%Cantilever%";
        public const string ButtCutt = "%ButtCutt%";
        public const string SeatCut = "%SeatCut%";
        public const string MemberDepth = "%MemberDepth%";
    }

    public static partial class ExternalLabelingConstants
    {
        public const string Pitch = "<Pitch>";
        public const string Heel = "<Heel>";
        public const string Overhang = "<Overhang>";
        public const string Cantilever = "<Cantilever>";
        public const string ButtCutt = "<ButtCutt>";
        public const string SeatCut = "<SeatCut>";
        public const string MemberDepth = "<MemberDepth>";
    }
}
