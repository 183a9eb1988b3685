using LormeNix.EntityTypes;
using Lormenix.Design;
using System;
using System.Collections.Generic;

namespace LormeNix.ModeledWall
{
    /// <summary>
    /// Represents a grouping of members that must be designed together as a unit.
    /// </summary>
    public interface IWallDesignGrouping
    {
        /// <summary>
        /// Gets the members in the group.
        /// </summary>
        IEnumerable<IModeledWallMember> Members { get; }

        /// <summary>
        /// Describes the grouping type.
        /// </summary>
        DesignGroupingType GroupingType { get; }

        /// <summary>
        /// Gets the ID of the grouping. This ID will allow selection of IWallDesignSolutionGrouping objects from the IWallDesignSolution interface.
        /// </summary>
        Guid ID { get; }

        /// <summary>
        /// Dictionary that maps EntityTypeMember to a list of products that can be used for the design
        /// </summary>
        Dictionary<EntityTypeMember, IEnumerable<IProduct>> DesignConsiderListDictionary { get; }
    }
}
