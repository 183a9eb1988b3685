namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Allowable compression and tension forces of a metal web for one wood group.
    /// </summary>
    public interface IPosiAllowableForces
    {
    }
}
