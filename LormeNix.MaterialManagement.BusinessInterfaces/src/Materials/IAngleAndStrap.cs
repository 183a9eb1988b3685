namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// An angle or strap.
    /// </summary>
    public interface IAngleAndStrap : IConnectorMaterial
    {
        float Width2 { get; }

        float Depth2 { get; }

        float Depth3 { get; }

        float Depth4 { get; }

        float Length1 { get; }

        float Length2 { get; }

        float OverStrapLength { get; }

        AngleAndStrapGroupEnum ConnectorGroup { get; }
    }
}
