/*
 * Tells the DevExpress tree list what lies under each node: a level yields its groups, a group
 * yields its Children, and anything else, such as a user entry, yields null and is a leaf.
 */
using System.Collections.Generic;
using System.Collections;
using DevExpress.Xpf.Grid;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
    public class TrackingPointUserNodeChildSelector : IChildNodesSelector
    {
        public IEnumerable SelectChildren(object item)
        {
            DisplayTrackingPointLevel level = item as DisplayTrackingPointLevel;
            if (level != null)
            {
                return level.Groups;
            }

            DisplayTrackingPointGroup group = item as DisplayTrackingPointGroup;
            if (group != null)
            {
                return group.Children;
            }

            return null;
        }
    }
}
