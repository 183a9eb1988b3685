using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.DesignData
{
    /// <summary>
    /// The plate kinds a plated joint's selected plate is tested against (its Kind, a set of
    /// PlateKindsEnum flags): T is the T plate (part 189's IsTPlatedJoint).
    /// </summary>
    public static class PlateKind
    {
        public const PlateKindsEnum T = PlateKindsEnum.TPlate;
    }
}
