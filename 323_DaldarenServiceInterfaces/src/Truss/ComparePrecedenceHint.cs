namespace Daldaren.ServiceInterfaces.Truss
{
    /// <summary>
    /// Hint for the precedence of a comparison
    /// </summary>
    public enum ComparePrecedenceHint
    {
        /// <summary>
        /// The values are spaced apart (20, 50 and 90) rather than running 0, 1, 2, which leaves
        /// room to add a new precedence level between existing ones without renumbering.
        /// </summary>
        Low = 20,
        Middle = 50,
        High = 90,
        // Part 324's hoist zone labelling comparer (its number is not given by the code).
        HoistZone = 55,
    }
}
