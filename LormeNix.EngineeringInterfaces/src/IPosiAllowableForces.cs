namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Allowable compression and tension forces of a metal web for one wood group.
    /// </summary>
    public interface IPosiAllowableForces
    {
        float CX { get; }

        float CXN { get; }

        float CD { get; }

        float CDN { get; }

        float TX { get; }

        float TXN { get; }

        float TD { get; }

        float TDN { get; }

        int WoodGroup { get; }

        int DesignDataVersion { get; }
    }
}
