namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Design values of a connector plate series.
    /// </summary>
    public interface IPlateProperties : IDesignValues
    {
        string PlateType { get; }

        string GaugeDescription { get; }

        float Gauge { get; }

        short ShearStep { get; }

        short TensionStep { get; }

        float XNailSpacing { get; }

        float YNailSpacing { get; }

        float NailsPerArea { get; }

        float NailLen { get; }

        long Options { get; }

        float MaxSpan { get; }

        string ApprovalNumber { get; }

        float IncreaseGrip { get; }

        float ActualThickness { get; }

        float EdgeDistanceTension { get; }

        float EdgeDistanceCompression { get; }

        float EndDistanceTension { get; }

        float EndDistanceCompression { get; }

        float MinLumberWidth { get; }

        float MaxLumberWidth { get; }

        IPlateGripProperties[] GripValues { get; }

        IPlateSteelProperties[] SteelValues { get; }
    }
}
