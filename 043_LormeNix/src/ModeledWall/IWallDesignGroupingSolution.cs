using LormeNix.Defaults;
using Lormenix.Design;
using System.Collections.Generic;

namespace LormeNix.ModeledWall
{
    /// <summary>
    /// The results for the wall grouping design.
    /// </summary>
    public interface IWallDesignGroupingSolution
    {
        /// <summary>
        /// Gets the critical stress index
        /// </summary>
        float CriticalStressIndex { get; }

        /// <summary>
        /// Gets the dead load deflection.
        /// </summary>
        float DeadLoadDeflection { get; }

        /// <summary>
        /// Contains warning messages.
        /// </summary>
        IEnumerable<string> WarningMessages { get; }

        /// <summary>
        /// Contains design or analysis failures.
        /// </summary>
        IEnumerable<string> FailureMessages { get; }

        /// <summary>
        /// Gets the result designability of the grouping.
        /// </summary>
        DesignStatus DesignStatus { get; }

        /// <summary>
        /// Gets an opaque representation of the results that can be used to cache and store the results.
        /// </summary>
        byte[] Tag { get; }

        /// <summary>
        /// Gets the list of products that are used in the design
        /// </summary>
        IEnumerable<IProductDesignSolution> ProductDesignSolutions { get; }

        /// <summary>
        /// Gets whether the grouping has any analysis failures.
        /// </summary>
        bool HasAnalysisFailure { get; }
    }
}
