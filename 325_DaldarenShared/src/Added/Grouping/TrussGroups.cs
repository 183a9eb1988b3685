using System;
using System.Collections.Generic;

namespace Daldaren.Shared.DisplayProperties.Grouping
{
    /// <summary>
    /// A group of a truss grouping (a delivery, production or variant group): its name, its grouped
    /// entities and its sub-groups, as the framing model export (part 185) walks them. Part 325's
    /// left-out option backings derive from it under the name <c>LormeNix.Material.Model.Group</c>.
    /// </summary>
    [Serializable]
    public class Group : List<GroupedEntityProperties>
    {
        public Group() : this(string.Empty)
        {
        }

        public Group(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        /// <summary>
        /// Every entity the group holds, those of earlier versions of the design among them.
        /// </summary>
        public GroupedEntityProperties[] AllEntities
        {
            get { return ToArray(); }
        }

        public List<Group> SubGroups { get; } = new List<Group>();
    }

    /// <summary>
    /// A named truss grouping: its groups, in order.
    /// </summary>
    [Serializable]
    public class Grouping : List<Group>
    {
        public Grouping() : this(string.Empty)
        {
        }

        public Grouping(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }
}
