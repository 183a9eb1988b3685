namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Limits and capacity of a wall strip bracing assembly.
    /// </summary>
    public interface IWallStripBracingAssemblyProperties : IDesignValues
    {
        float MinBraceAngle { get; }

        float MaxBraceAngle { get; }

        int MinWidthBay { get; }

        int MaxWidthBay { get; }

        float Capactiy { get; }

        int MaxHeightbeforeReduction { get; }

        ReductionMethod ReductionMethod { get; }
    }
}
