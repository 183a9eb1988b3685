namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Capacities of a hinge plate.
    /// </summary>
    public interface IHingePlateProperties : IDesignValues
    {
        float Shear { get; }

        float Tension { get; }

        float Compression { get; }

        float SheathedCompression { get; }
    }
}
