namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// A record that can stand for "no data": a provider's default profile.
    /// </summary>
    public interface INullable
    {
        bool IsNull { get; }
    }
}
