namespace LormeNix.ModeledWall
{
    /// <summary>
    /// Represents a grouping of all maximum uplift reaction
    /// </summary>
    public interface IWallDesignUplift
    {

        /// <summary>
        /// Gets the grouping maximum uplift reaction
        /// </summary>
        float MaxUpliftReaction { get; }

        /// <summary>
        /// Gets the grouping maximum uplift reaction Load Case Title
        /// </summary>
        string MaxUpliftReactionLoadCaseTitle { get; }

        /// <summary>
        /// Gets the grouping maximum uplift reaction Load Case index
        /// </summary>
        int MaxUpliftReactionLoadCaseIndex { get; }
    }
}
