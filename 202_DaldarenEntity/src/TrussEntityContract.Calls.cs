namespace Daldaren.Entity
{
    // The truss's valley test and span as part 088's fill-gap calls them (methods; the member problem's
    // truss contract gives them as properties).
    public partial interface ITruss
    {
        /// <summary>
        /// Whether the truss is a valley truss.
        /// </summary>
        new bool IsValley();

        /// <summary>
        /// The truss's span along its top chord or its bottom chord.
        /// </summary>
        new float Span(bool topChord);
    }
}
