using System;

using LormeNix.Foundation.Utilities;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
	/// <summary>
	/// A class that stores Id, Name and selected state for an Production Workstations.
	/// </summary>
	public class DisplayProductionWorkstation : ObservableObject
	{
		private readonly Guid											_id;
		private readonly String											_name;
		/// <summary>
		/// Plain bool because a workstation is a flat item with no children, so there is no mixed
		/// state.
		/// </summary>
		private bool													_isSelected;

		/// <summary>
		/// Production Workstation Id
		/// </summary>
		public Guid Id
		{
			get { return _id; }
		}
		/// <summary>
		/// Production Workstation Name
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
			// The name passed must match the property name so bound views refresh.
			set { Set(ref _isSelected, value, "IsSelected"); }
		}

		/// <summary>
		/// Standard ctor.
		/// </summary>
		/// <param name="id">Production Workstation id.</param>
		/// <param name="name">Production Workstation name.</param>
		public DisplayProductionWorkstation(Guid id, String name)
		{
			_id = id;
			_name = name;
			// Starts unselected; the caller marks saved choices after construction.
			_isSelected = false;
		}
	}
}
