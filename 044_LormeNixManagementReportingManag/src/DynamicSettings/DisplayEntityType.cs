using System;
using System.Collections.Generic;

using LormeNix.Foundation.Utilities;
using LormeNix.EntityTypes;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
	/// <summary>
	/// A class that stores Id, Name and selected state for an Entity Type.
	/// </summary>
	public class DisplayEntityType : ObservableObject
	{
		private readonly Guid											_id;
		private readonly String											_name;
		private readonly EntityTypeUsageCategory						_usageCategory;
		private readonly bool											_isUsageCategory;
		/// <summary>
		/// Nullable so a category node can show a mixed state when only some of its children are
		/// selected; an entity type leaf only ever takes true or false here.
		/// </summary>
		private Nullable<bool>											_isSelected;
		private readonly List<DisplayEntityType>						_children = new List<DisplayEntityType>();

		/// <summary>
		/// Entity Type Id
		/// </summary>
		public Guid Id
		{
			get { return _id; }
		}
		/// <summary>
		/// Entity Type Name
		/// </summary>
		public String Name
		{
			get { return _name; }
		}
		/// <summary>
		/// The usage category for the entity type.
		/// </summary>
		public EntityTypeUsageCategory UsageCategory
		{
			get { return _usageCategory; }
		}

		/// <summary>
		/// True if this node represents a usage category and False if this node represents an actual entity type.
		/// </summary>
		public bool IsUsageCategory
		{
			get { return _isUsageCategory; }
		}

		/// <summary>
		/// Returns true if the node is selected, false if unselected and null if indeterminate or mixed.
		/// </summary>
		public Nullable<bool> IsSelected 
		{
			get { return _isSelected; }
			// The property name string must match exactly, or bindings such as the tree check box
			// will not refresh.
			set { Set(ref _isSelected, value, "IsSelected"); }
		}

		/// <summary>
		/// Filled only for usage category nodes; an entity type leaf keeps an empty list, never
		/// null.
		/// </summary>
		public IList<DisplayEntityType> Children
		{
			get { return _children; }
		}

		/// <summary>
		/// Standard ctor.
		/// </summary>
		/// <param name="id">Entity Type id.</param>
		/// <param name="name">Entity Type name.</param>
		/// <param name="usageCategory">The usage category of the entity type.</param>
		/// <param name="isUsageCategory">True if the node represents a usage category and False if the node represents an actual entity type.</param>
		public DisplayEntityType(Guid id, String name, EntityTypeUsageCategory usageCategory, bool isUsageCategory)
		{
			_id = id;
			_name = name;
			_usageCategory = usageCategory;
			_isUsageCategory = isUsageCategory;
			// Every node starts unselected; the owning list applies the saved selection and
			// recomputes category states afterwards.
			_isSelected = false;
		}
	}
}
