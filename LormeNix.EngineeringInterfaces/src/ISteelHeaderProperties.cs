namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Design values of a steel header.
    /// </summary>
    public interface ISteelHeaderProperties : IDesignValues
    {
        bool IsMinorAxisBendingAllowed { get; }

        bool IsMajorAxisBendingAllowed { get; }

        float PositiveMomentCapacityResistanceM { get; }

        float NegativeMomentCapacityResistanceM { get; }

        float MinimumEndSupportLength { get; }

        float MinimumIntermediateSupportLength { get; }

        float ShearCapacityResistanceV { get; }

        float BendingStiffnessEI { get; }

        float EndReactionMinimum { get; }

        float EndReactionUplift { get; }

        float IntermediateReaction { get; }

        float ConcentratedLoadCapacityOverLongSupports { get; }

        float LinearLoadCapacityOverLongSupports { get; }
    }
}
