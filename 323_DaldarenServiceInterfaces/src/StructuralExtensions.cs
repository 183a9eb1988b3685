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

        // The kinds of supporter part 202's roof truss tells apart when it struts and spans.
        public static bool IsWall(this IStructural structural)
        {
            return structural.StructureType == StructuralType.Wall || structural.StructureType == StructuralType.Studwall || structural.StructureType == StructuralType.CommonWall;
        }

        public static bool IsBeam(this IStructural structural)
        {
            return structural.StructureType == StructuralType.Beam || structural.StructureType == StructuralType.Girder || structural.StructureType == StructuralType.RoofBeam;
        }

        /// <summary>
        /// A post or column (the structure integration takes their reference edges as it does walls' and beams').
        /// </summary>
        public static bool IsPost(this IStructural structural)
        {
            return structural.StructureType == StructuralType.Column || structural.StructureType == StructuralType.ColumnStructural || structural.StructureType == StructuralType.BehindWallPostStructural;
        }

        public static bool IsRoofTruss(this IStructural structural)
        {
            return structural.StructureType == StructuralType.RoofTruss;
        }

        public static bool IsFascia(this IStructural structural)
        {
            return structural.StructureType == StructuralType.Fascia;
        }

        /// <summary>
        /// A roof truss that is a rafter (a roof or valley rafter).
        /// </summary>
        public static bool IsRafter(this IStructural structural)
        {
            return structural is Truss.IRoofTrussBase truss && truss.IsRoofRafter();
        }
    }
}
