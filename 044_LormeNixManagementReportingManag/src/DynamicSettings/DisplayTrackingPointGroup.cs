using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Foundation.Utilities;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
	/// <summary>
	/// A class that stores the group's name, id and its sub-groups and tracking points
	/// </summary>
	public class DisplayTrackingPointGroup : ObservableObject, IDisplayTrackingPointGrouping
	{
		private readonly Guid												_groupDefinitionId;
		private readonly String												_name;
		/// <summary>
		/// Either a level or another group, so a node can walk back up through mixed node types.
		/// </summary>
		private readonly IDisplayTrackingPointGrouping						_parentNode;
		private readonly List<DisplayTrackingPointGroup>					_subGroups = new List<DisplayTrackingPointGroup>();
		private readonly List<DisplayTrackingPointUser>						_trackingPoints = new List<DisplayTrackingPointUser>();

		/// <summary>The group definition id</summary>
		public Guid GroupDefinitionId
		{
			get { return _groupDefinitionId; }
		}

		/// <summary>The group's name</summary>
		public String Name
		{
			get { return _name; }
		}

		/// <summary>
		/// The level/group above this tracking point group
		/// </summary>
		public IDisplayTrackingPointGrouping ParentNode
		{
			get { return _parentNode; }
		}

		/// <summary>The group's sub-groups and tracking points</summary>
		public IEnumerable<ObservableObject> Children
		{
			// Built fresh on each read, tracking points first and then sub-groups, so the tree
			// shows a group's own points above its nested groups. Adding to the lists shows up on
			// the next read.
			get { return ((IEnumerable<ObservableObject>)_trackingPoints).Concat(_subGroups); }
		}

		/// <summary>The group's sub-groups</summary>
		public IList<DisplayTrackingPointGroup> SubGroups
		{
			get { return _subGroups; }
		}

		/// <summary>The tracking points for this level</summary>
		public IList<DisplayTrackingPointUser> TrackingPoints
		{
			get { return _trackingPoints; }
		}

		/// <summary>
		/// Standard ctor
		/// </summary>
		/// <param name="groupDefinitionId">The definition id of the group</param>
		/// <param name="name">The display name for the group</param>
		/// <param name="parentNode">the node above this group</param>
		public DisplayTrackingPointGroup(Guid groupDefinitionId, String name, IDisplayTrackingPointGrouping parentNode)
		{
			_groupDefinitionId = groupDefinitionId;
			_name = name;
			// The parent is fixed at construction; moving a group means building a new node.
			_parentNode = parentNode;
		}
	}
}
