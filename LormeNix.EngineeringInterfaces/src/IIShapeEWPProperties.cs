namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Design values of an I-shaped engineered wood product.
    /// </summary>
    public interface IIShapeEWPProperties : IDesignValues
    {
        bool AllowHoles { get; }

        float MinimumEndSupportLength { get; }

        float MinimumIntermediateSupportLength { get; }

        float MomentCapacityResistanceM { get; }

        float BendingStiffnessEI { get; }

        float ShearModulusG { get; }

        float ShearCapacityResistanceV { get; }

        float ConcentratedLoadCapacityOverLongSupports { get; }

        float LinearLoadCapacityOverLongSupports { get; }

        float EndSupportLengthConsiderationMinimum { get; }

        float EndReactionWithOUTWebStiffenersMinimum { get; }

        float EndReactionWithWebStiffenersMinimum { get; }

        float EndSupportLengthConsiderationIntermediateValue { get; }

        float EndReactionWithOUTWebStiffenersIntermediateValue { get; }

        float EndReactionWithWebStiffenersIntermediateValue { get; }

        float EndSupportLengthConsiderationMaximum { get; }

        float EndReactionWithOUTWebStiffenersMaximum { get; }

        float EndReactionWithWebStiffenersMaximum { get; }

        float IntermediateSupportLengthConsiderationMinimum { get; }

        float IntermediateReactionWithOUTWebStiffenersMinimum { get; }

        float IntermediateReactionWithWebStiffenersMinimum { get; }

        float IntermediateSupportLengthConsiderationMaximum { get; }

        float IntermediateReactionWithOUTWebStiffenersMaximum { get; }

        float IntermediateReactionWithWebStiffenersMaximum { get; }

        float ShearStiffnessCoeffK { get; }

        float AxialStiffnessOfJoist { get; }

        int MaxPlies { get; }

        /// <summary>The side load a ply may take (0: none given), read by the ply check of part 184.</summary>
        float MaxSideLoad { get; }
    }
}
