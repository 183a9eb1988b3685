namespace Daldaren.ServiceInterfaces.Truss
{
    public partial interface IRoofTrussBase
    {
        /// <summary>The width of the truss's material as its labels give it (its bottom chord's).</summary>
        float MaterialWidthForLabelling { get; }
    }
}
