namespace Daldaren.ServiceInterfaces.Truss
{
    /// <summary>
    /// How a truss's profile matches another's when the two may be consolidated under one label
    /// (part 204's wall truss header): the same way round, or reversed end for end.
    /// </summary>
    public enum ProfileComparisonResult
    {
        Same,
        Reversed
    }
}
