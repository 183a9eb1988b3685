namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// The design loads of a moment frame, lateral and gravity, with wood and with steel members.
    /// </summary>
    public interface IMomentFrameProperties : IDesignValues
    {
        MomentFrameLoads WoodLateral { get; }

        MomentFrameGravityLoads WoodGravity { get; }

        MomentFrameLoads SteelLateral { get; }

        MomentFrameGravityLoads SteelGravity { get; }
    }
}
