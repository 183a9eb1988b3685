namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Design values of a rectangular engineered wood product.
    /// </summary>
    public interface IRectangularShapeEWPProperties : IDesignValues
    {
        bool AllowHoles { get; }

        float MinimumEndSupportLength { get; }

        float MinimumIntermediateSupportLength { get; }

        float BendingDesignValueFb { get; }

        float BendingDesignValueFbx { get; }

        float BendingDesignValueFby { get; }

        float TensionParallelToGrain { get; }

        float CompressionParallelToGrain { get; }

        float CompressionPerpendicularToGrainFcperp { get; }

        float CompressionPerpendicularToGrainFcperpx { get; }

        float CompressionPerpendicularToGrainFcperpy { get; }

        float ModulusOfElasticityEx { get; }

        float ModulusOfElasticityEy { get; }

        float ShearModulusG { get; }

        float ShearParallelToGrainFv { get; }

        float ShearParallelToGrainFvy { get; }

        float ConcentratedLoadCapacityOverLongSupports { get; }

        float LinearLoadCapacityOverLongSupports { get; }

        int MaxPlies { get; }

        OrientationTypeEnum Orientation { get; }
    }
}
