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
        }

        public IStructural Structure { get; }
    }

    /// <summary>
    /// A member that a connector carries (part 324's ConnectorGeom).
    /// </summary>
    public class SupportedStructure
    {
        public SupportedStructure(IStructural structure)
        {
            Structure = structure;
        }

        public IStructural Structure { get; }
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
