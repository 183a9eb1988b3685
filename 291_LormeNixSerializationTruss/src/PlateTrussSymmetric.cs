namespace LormeNix.Serialization.Truss
{
    public enum PlateTrussSymmetric
    {
        /// <summary>
        /// Truss Symmetric is not applyed.
        /// </summary>
        None,

        TrussSymmetric,

        ExcludeOverhangsExtensions,

        IgnoreSplices,

        IgnoreSplicesOverhangsExtensions,
    }
}
