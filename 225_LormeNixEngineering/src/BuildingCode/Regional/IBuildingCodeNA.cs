namespace LormeNix.Engineering.BuildingCode.Regional
{
    /// <inheritdoc cref="IBuildingCode"/>
    public interface IBuildingCodeNA : IBuildingCode
    {
        /// <summary>
        /// Defines how the multiplied width of built-up members is considered for the beam stability factor.
        /// </summary>
        ConsiderMultiplyWidthForBeamStabilityFactor ConsiderMultiplyWidthForBeamStabilityFactor { get; }

        /// <summary>
        /// Updates the <see cref="ConsiderMultiplyWidthForBeamStabilityFactor"/>.
        /// </summary>
        /// <param name="considerMultiplyWidth">True/false for Yes/No</param>
        void UpdateConsiderMultiplyWidthForBeamStabilityFactor(bool considerMultiplyWidth);
    }
}
