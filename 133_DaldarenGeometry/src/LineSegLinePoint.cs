namespace Daldaren.Geometry
{
    public partial class LineSeg
    {
        /// <summary>
        /// The indices of a segment's two points (part 066 reads them as this[(int)LinePoint.Start]).
        /// </summary>
        public enum LinePoint
        {
            Start = 0,
            End = 1
        }
    }
}
