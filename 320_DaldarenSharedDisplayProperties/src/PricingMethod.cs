namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How a wall's labour is priced (the wall cost reports of part 186 read it): per foot of the
    /// wall's length (" per L.F."), or per board foot of its members (" per B.F.").
    /// </summary>
    public enum PricingMethod
    {
        LinealFootage,
        BoardFootage
    }
}
