namespace Daldaren.Geometry
{
    /// <summary>The indices of a segment's two ends, as part 204's walls pass them to its indexer and
    /// FindPointDistFromEnd.</summary>
    public static class StartVertex
    {
        public const int Start = 0;
        public const int End = 1;
    }

    /// <summary>A segment's ends under the names part 204's walls and sheet zones read them by.</summary>
    public partial class LineSeg
    {
        public FPoint Start
        {
            get { return StartPoint; }
        }

        public FPoint End
        {
            get { return EndPoint; }
        }
    }
}
