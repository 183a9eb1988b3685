namespace LormeNix.ModeledWall
{
    /// <summary>
    /// Represents a grouping of all members maximum deflection
    /// </summary>
    public interface IWallDesignMaximumDeflection
    {
        
        /// <summary>
        /// Gets the grouping maximum deflection
        /// </summary>
        float MaximumDeflection { get; }

        /// <summary>
        /// Gets the allowable grouping maximum deflection
        /// </summary>
        float MaximumDeflectionAllowable { get; }

        /// <summary>
        /// Gets the grouping maximum deflection index
        /// </summary>
        float MaximumDeflectionIndex { get; }

        /// <summary>
        /// Gets the grouping maximum deflection Load Case Title
        /// </summary>
        string MaximumDeflectionLoadCaseTitle { get; }

        /// <summary>
        /// Gets the grouping maximum deflection Load Case index
        /// </summary>
        int MaximumDeflectionLoadCaseIndex { get; }
    }
}
