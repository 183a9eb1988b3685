namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A hanger.
    /// </summary>
    public interface IHanger : IConnectorMaterial
    {
        float FlangeWidth { get; }

        float GirderGauge { get; }

        float TrussGauge { get; }

        HangerGroupEnum HangerGroup { get; }
    }
}
