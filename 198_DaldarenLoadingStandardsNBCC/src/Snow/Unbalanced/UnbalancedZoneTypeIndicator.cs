namespace Daldaren.LoadingStandards.NBCC.Snow.Unbalanced
{
    /// <summary>
    /// These byte values are independent of NBCCUnbalancedSnowZoneLineID. For example, Windward is
    /// 2 here but 1 there, so do not cast between the two enums.
    /// </summary>
    public enum UnbalancedZoneTypeIndicator : byte
    {
        RoofLeeward = 0,
        RoofParallel = 1,
        RoofWindward = 2,
        // The 2025 edition's cases (part 209): unbalanced snow over overlapping zones, balanced
        // snow with its downdrift.
        Overlapping = 3,
        Downdrift = 4
    }
}
