namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The member that carries a connector (part 324's ConnectorGeom).
    /// </summary>
    public class SupporterStructure
    {
        public SupporterStructure(IStructural structure)
        {
            Structure = structure;
            label = LabelOf(structure);
        }

        public IStructural Structure { get; }

        /// <summary>
        /// The carrying member's name in the connector's attachment details (part 185): its label's text,
        /// else its entity name, as the connector's maker found it.
        /// </summary>
        public string label { get; set; }

        /// <summary>
        /// The face of the carrying member that the connector is fastened to (undefined until the
        /// connector's maker sets it).
        /// </summary>
        public LormeNix.Pieces.ConnectionFace ConnectionFace { get; set; }

        private static string LabelOf(IStructural structure)
        {
            if (structure is IEntityLabel labelled && labelled.Label != null && !string.IsNullOrEmpty(labelled.Label.Text))
                return labelled.Label.Text;
            return (structure as IEntity)?.EntityName;
        }
    }

    /// <summary>
    /// A member that a connector carries (part 324's ConnectorGeom).
    /// </summary>
    public class SupportedStructure
    {
        public SupportedStructure(IStructural structure)
        {
            Structure = structure;
            label = LabelOf(structure);
        }

        public IStructural Structure { get; }

        /// <summary>
        /// The carried member's name in the connector's attachment details (part 185): its label's text,
        /// else its entity name, as the connector's maker found it.
        /// </summary>
        public string label { get; set; }

        /// <summary>
        /// The face of the carried member that the connector is fastened to (undefined until the
        /// connector's maker sets it).
        /// </summary>
        public LormeNix.Pieces.ConnectionFace ConnectionFace { get; set; }

        private static string LabelOf(IStructural structure)
        {
            if (structure is IEntityLabel labelled && labelled.Label != null && !string.IsNullOrEmpty(labelled.Label.Text))
                return labelled.Label.Text;
            return (structure as IEntity)?.EntityName;
        }
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A building code of the EC5 family: the usage category of the floor areas, which picks the
    /// combination factor of the accompanying loads (part 054's connector load combinations).
    /// </summary>
    public interface IBuildingCodeCommonEC5 : LormeNix.Engineering.BuildingCode.IBuildingCode
    {
        Daldaren.Shared.DisplayProperties.AreaUsageCategory FloorAreaUsageCategory { get; }
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The connector's view of a bearing: the slopes, skew and plies of the members it joins, and its
    /// factored load combinations (part 054's hanger engines).
    /// </summary>
    public partial interface IBearing
    {
        float SupporterSlope { get; }

        float SupportedSlope { get; }

        string SupportedSlopeDir { get; }

        float SkewAngle { get; }

        string SkewAngleDir { get; }

        int SupporterPlyCount { get; }

        int SupportedPlyCount { get; }

        /// <summary>
        /// The bearing's factored load combinations for the design method, downward (direction 1)
        /// or upward (-1).
        /// </summary>
        float[] CalcHSELoadCombination(ILoadingStandard loadingStandard, ConnectorDesignMethod designMethod, int direction, bool ignoreReactions);
    }

    /// <summary>
    /// A common wall as a connector's supporter: masonry or wood, and its top plates' materials;
    /// as the framers and exporters see it (parts 058, 088, 103, 185, 283): on the building's
    /// outside or inside, load bearing or not.
    /// </summary>
    public partial interface ICommonWallStructural : IStructural
    {
        bool IsMasonry { get; }

        bool IsExterior { get; }

        bool IsLoadBearing { get; }

        Daldaren.Materials.IInventoryMaterial TopPlateMaterial { get; }

        Daldaren.Materials.IInventoryMaterial VeryTopPlateMaterial { get; }
    }

    /// <summary>
    /// A supporter that gives a hanger the bearing stress it allows (a masonry common wall).
    /// </summary>
    public interface IProvideExtraHangerInfo
    {
        float BearingStressOfSupportingStructure { get; }
    }
}
