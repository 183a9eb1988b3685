using System.Collections.Generic;
using System.Linq;

// ReSharper disable TooManyChainedReferences

namespace LormeNix.Projects.UI.Shared.Tracking
{
	using LormeNix.Administration.BusinessEntities.TrackingPoints;
	using LormeNix.Foundation.Utilities;

	/// <summary>
	/// Represents a heading within a Tracking Definition that contains other TrackingPointItems or TrackingPointGroups.
	/// </summary>
	public class TrackingPointGroup
		: ObservableObject, ITrackingDisplayWrapper
	{
		private readonly TrackingPointDefinitionGroup _groupDefinition;

		private bool _isExpanded;

		/// <summary>
		/// Initializes a new instance of the <see cref="TrackingPointGroup"/> class.
		/// </summary>
		/// <param name="groupDefinition">The group definition.</param>
		public TrackingPointGroup(TrackingPointDefinitionGroup groupDefinition)
		{
			this._groupDefinition = groupDefinition;
		}

		/// <summary>
		/// Gets the name as it should be displayed on screen.
		/// </summary>
		public string Name
		{
			// Name and ListOrder are read from the definition on every call rather than copied at
			// construction.
			get { return this._groupDefinition.Name; }
		}

		/// <summary>
		/// Gets a value indicating the list order of the group within its parent (i.e. a <see cref="TrackingPointGroup"/> or <see cref="TrackingPointDefinition"/>).
		/// </summary>
		public byte ListOrder
		{
			get { return this._groupDefinition.ListOrder; }
		}

		/// <summary>
		/// Gets a value indicating whether this group and all of its child groups + tracking points may be displayed on screen.
		/// </summary>
		public bool IsActive
		{
			get { return true; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this group of tracking points is
		/// expanded or collapsed within the TreeView.
		/// </summary>
		public bool IsExpanded
		{
			get { return this._isExpanded; }
			// Set raises a property-changed notification under the literal name "IsExpanded", so
			// the TreeView binding stays in sync; renaming the property without changing this
			// string breaks that.
			set { this.Set(ref this._isExpanded, value, "IsExpanded"); }
		}

		/// <summary>
		/// Gets a list of all children (<see cref="TrackingPointItem"/> and <see cref="TrackingPointGroup"/> objects) under this group.
		/// </summary>
		public IEnumerable<ITrackingDisplayWrapper> Children
		{
			get
			{
				// Tracking points always come before sub-groups, whatever their ListOrder values;
				// each set is sorted only against itself. OrderBy is stable, so equal ListOrder
				// values keep insertion order. The sequence is rebuilt lazily on every read and
				// raises no change notification when the lists change.
				return this._trackingPoints.OfType<ITrackingDisplayWrapper>().OrderBy(x => x.ListOrder).Concat(this._subGroups.OrderBy(x => x.ListOrder));
			}
		}

		private readonly List<TrackingPointGroup> _subGroups = new List<TrackingPointGroup>();

		/// <summary>
		/// Gets subgroups contained by this group.
		/// </summary>
		public IList<TrackingPointGroup> SubGroups
		{
			get
			{
				// The live backing list is returned, so callers add sub-groups here directly.
				return this._subGroups;
			}
		}

		private readonly List<TrackingPointItem> _trackingPoints = new List<TrackingPointItem>();

		/// <summary>
		/// Gets a collection of non-template tracking points contained by this group.
		/// </summary>
		public IList<TrackingPointItem> TrackingPoints
		{
			get
			{
				return this._trackingPoints;
			}
		}
	}
}
