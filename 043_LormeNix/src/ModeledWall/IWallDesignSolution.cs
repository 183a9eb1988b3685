using System;
using System.Collections.Generic;
using LormeNix.Loading;
using LormeNix.ModeledTruss;

namespace LormeNix.ModeledWall
{
    /// <summary>
    /// Represents the result of a wall design. May contain multiple grouping solutions.
    /// </summary>
    public interface IWallDesignSolution
    {
        /// <summary>
        /// Gets if all parts of the design engineering have results.
        /// </summary>
        bool DoDesignResultsExist();

        /// <summary>
        /// Gets the wall grouping solution from its ID.
        /// </summary>
        /// <param name="id">The grouping ID to get the solution of. This is based off the IWallDesignGrouping ID.</param>
        IWallDesignGroupingSolution DesignGroupingSolution(Guid id);

        /// <summary>
        /// Gets all a list of ID's and their corresponding grouping solutions.
        /// </summary>
        IEnumerable<KeyValuePair<Guid, IWallDesignGroupingSolution>> DesignGroupingSolutions();

        /// <summary>
        /// List of support reaction - bearing combination 
        /// </summary>
        IEnumerable<KeyValuePair<IModeledReaction, IMemberBearing>> WallReactions { get; }
        /// <summary>
        /// Gets the list of missing supports in the wall.
        /// </summary>
        List<IWallDesignMissingSupport> GetMissingSupports();

        /// <summary>
        /// Contains information on wall design warning information.
        /// </summary>
        IEnumerable<string> WarningMessages { get; }

        /// <summary>
        /// Contains information on wall design failure information.
        /// </summary>
        IEnumerable<string> FailureMessages { get; }

    }
}
