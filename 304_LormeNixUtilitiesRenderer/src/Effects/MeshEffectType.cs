namespace LormeNix.Utilities.Renderer.Effects
{
    /// <summary>
    /// Static is 0, the default for this enum.
    /// </summary>
    public enum MeshEffectType
    {
        /// <summary>
        /// The effect state is static - it does not change per rendering round.
        /// </summary>
        Static = 0,
        /// <summary>
        /// The effect has a state which changes per rendering round.
        /// </summary>
        Dynamic = 1,
    }
}
