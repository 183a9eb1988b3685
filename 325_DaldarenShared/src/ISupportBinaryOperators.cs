namespace Daldaren.Shared
{
    /// <summary>
    /// A model data value that can be summed with another of its kind (a quantity, a length): the
    /// search-and-view grids total such values for a column's custom group summary.
    /// </summary>
    public interface ISupportBinaryOperators
    {
        /// <summary>The sum of this value and the other (a new value; neither is changed).</summary>
        ISupportBinaryOperators Add(ISupportBinaryOperators other);
    }
}
