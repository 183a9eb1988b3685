using System;

using LormeNix.Foundation.Utilities;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
	/// <summary>
	/// A class that stores Id, Name and selected state for an Report Group.
	/// </summary>
	public class DisplayReportGroup : ObservableObject
	{
		private readonly Guid											_id;
		private readonly String											_name;
		/// <summary>
		/// Plain bool since a report group has no children and cannot be partly selected.
		/// </summary>
		private bool													_isSelected;

		/// <summary>
		/// Report Group Id
		/// </summary>
		public Guid Id
		{
			get { return _id; }
		}
		/// <summary>
		/// Report Group Name
		/// </summary>
		public String Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Returns true if the node is selected and false if unselected.
		/// </summary>
		public bool IsSelected 
		{
			get { return _isSelected; }
			// The string has to match the property name for change notification to reach bindings.
			set { Set(ref _isSelected, value, "IsSelected"); }
		}

		/// <summary>
		/// Standard ctor.
		/// </summary>
		/// <param name="id">Report Group id.</param>
		/// <param name="name">Report Group name.</param>
		public DisplayReportGroup(Guid id, String name)
		{
			_id = id;
			_name = name;
			// Every group starts unselected until the caller applies a saved selection.
			_isSelected = false;
		}
	}
}
