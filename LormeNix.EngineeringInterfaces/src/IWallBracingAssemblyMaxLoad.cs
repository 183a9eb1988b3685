namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Maximum load of a wall bracing assembly.
    /// </summary>
    public interface IWallBracingAssemblyMaxLoad : IDesignValues
    {
        float WallHeight { get; }

        float MaximumLoad { get; }

        float InstallationAngle { get; }
    }
}
