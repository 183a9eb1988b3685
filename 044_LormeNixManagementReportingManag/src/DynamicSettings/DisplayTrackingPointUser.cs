using System;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
	/// <summary>
	/// A class that stores Id and selected state for a tracking point definition.
	/// </summary>
	public class DisplayTrackingPointUser : ObservableObject
	{
		private readonly Guid											_definitionId;
		private readonly String											_name;
		/// <summary>
		/// Kept so code holding only the tracking point can find the group or level it belongs to.
		/// </summary>
		private readonly IDisplayTrackingPointGrouping					_parentNode;
		private bool													_isSelected;

		/// <summary>
		/// TrackingPointDefinition Id
		/// </summary>
		public Guid DefinitionId
		{
			get { return _definitionId; }
		}

		/// <summary>
		/// The display text for tracking point
		/// </summary>
		public String Name
		{
			get { return _name; }
		}

		/// <summary>
		/// The tracking point group above this tracking point
		/// </summary>
		public IDisplayTrackingPointGrouping ParentNode
		{
			get { return _parentNode; }
		}

		/// <summary>
		/// Returns true if the node is selected and false if unselected.
		/// </summary>
		public bool IsSelected 
		{
			get { return _isSelected; }
			// The name string must match the property so bound check boxes update.
			set { Set(ref _isSelected, value, "IsSelected"); }
		}

		public DisplayTrackingPointUser (Guid definitionId, String name, IDisplayTrackingPointGrouping parentNode)
		{
			_definitionId = definitionId;
			_name = name;
			_parentNode = parentNode;
			// Every tracking point starts unselected.
			_isSelected = false;
		}
	}
}
