namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// The design loads of a moment frame, lateral and gravity, with wood and with steel members.
    /// </summary>
    public interface IMomentFrameProperties : IDesignValues
    {
    }
}
