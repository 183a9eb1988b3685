namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// The strength adjustment multipliers of one lumber treatment.
    /// </summary>
    public interface ILumberTreatmentFactors
    {
        float Fb { get; }

        float Fv { get; }

        float Ft { get; }

        float Fc { get; }

        float Fcp { get; }

        float E50 { get; }

        float E05 { get; }

        float G { get; }
    }
}
