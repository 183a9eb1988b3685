namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// What part 107 asks of a structural, read from its structural type and sub-type flags (the
    /// structurals, such as part 195's concrete and part 204's wall pieces, give only those).
    /// </summary>
    public static class StructuralExtensions
    {
        public static bool IsBlocking(this IStructural structural)
        {
            return structural.StructureType == StructuralType.TrussBlock || structural.StructureType == StructuralType.BlockingBand;
        }

        public static bool IsOutlooker(this IStructural structural)
        {
            return structural.StructureType == StructuralType.Outlooker;
        }

        public static bool IsHangingFramingClosure(this IStructural structural)
        {
            return structural.StructureType == StructuralType.HangingFramingClosure;
        }

        /// <summary>
        /// Whether the structural is a fascia that acts as a support.
        /// </summary>
        public static bool StructureFasciaAsSupporting(this IStructural structural)
        {
            return (structural.StructureSubTypeFlags & StructuralSubTypeFlag.SupportingFascia) != 0;
        }
    }
}
