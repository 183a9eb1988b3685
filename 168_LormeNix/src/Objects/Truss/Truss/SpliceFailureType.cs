using LormeNix.Objects.Information.Analysis;
using LormeNix.Information;

namespace LormeNix.Objects.Truss.Truss
{
    /// <summary>
    /// Indicates the type of failure during a TPIC splice.
    /// </summary>
    public enum SpliceFailureType
    {
        /// <summary>
        /// General splice failure.
        /// </summary>
        GENERAL,
        /// <summary>
        /// Splice failure associated with a TPIC connection.
        /// </summary>
        TPIC,
        /// <summary>
        /// Failure caused by truss fabrication tolerances.
        /// </summary>
        FabricationSettings
    };
}
