namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The snow loading case: the whole roof loaded alike, or the wind-driven unbalanced case.
    /// The other names are those the snow calculators read.
    /// </summary>
    public enum LoadingCaseType
    {
        Balanced,
        Unbalanced,
    }
}
