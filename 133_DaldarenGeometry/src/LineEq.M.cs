namespace Daldaren.Geometry
{
    public partial class LineEq
    {
        /// <summary>Parallel to the segment's line (part 204's notching compares a member's side with a notch's elevation line).</summary>
        public bool IsParallel(LineSeg segment)
        {
            return IsParallel(new LineEq(segment));
        }
    }
}
