using System;
using System.Collections.Generic;

using LormeNix.Foundation.Utilities;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
	/// <summary>
	/// A class that stores Id, Name, Category and selected state for an Standard Note.
	/// </summary>
	public class DisplayStandardNote : ObservableObject
	{
		private readonly Guid											_id;
		private readonly String											_name;
		private readonly String											_categoryName;
		private readonly String											_content;
		private readonly bool											_isCategory;
		/// <summary>
		/// Nullable so a category node can show mixed when only some notes below it are selected.
		/// </summary>
		private Nullable<bool>											_isSelected;
		private readonly List<DisplayStandardNote>						_children = new List<DisplayStandardNote>();

		/// <summary>
		/// Standard Note Id
		/// </summary>
		public Guid Id
		{
			get { return _id; }
		}
		/// <summary>
		/// Standard Note Name
		/// </summary>
		public String Name
		{
			get { return _name; }
		}
		/// <summary>
		/// Standard Note Category Name
		/// </summary>
		public String CategoryName
		{
			get { return _categoryName; }
		}
		/// <summary>
		/// Standard Note Content
		/// </summary>
		public String Content
		{
			get { return _content; }
		}
		/// <summary>
		/// True if this node represents a category and False if this node represents an actual standard note.
		/// </summary>
		public bool IsCategory
		{
			get { return _isCategory; }
		}

		/// <summary>
		/// Returns true if the node is selected, false if unselected and null if indeterminate or mixed.
		/// </summary>
		public Nullable<bool> IsSelected
		{
			get { return _isSelected; }
			// The name given must match the property exactly, or bound check boxes will not
			// update.
			set { Set(ref _isSelected, value, "IsSelected"); }
		}

		/// <summary>
		/// Holds notes only when this node is a category; a note leaf keeps an empty list.
		/// </summary>
		public IList<DisplayStandardNote> Children
		{
			get { return _children; }
		}

		/// <summary>
		/// Standard ctor.
		/// </summary>
		/// <param name="id">Standard Note id.</param>
		/// <param name="name">Standard Note name.</param>
		/// <param name="categoryName">Standard Note Category name.</param>
		/// <param name="content">Standard Note content.</param>
		/// <param name="isCategory">True if the node represents a category and False if the node represents an actual standard note</param>
		public DisplayStandardNote(Guid id, String name, String categoryName, String content, bool isCategory)
		{
			_id = id;
			_name = name;
			_categoryName = categoryName;
			_content = content;
			_isCategory = isCategory;
			// Starts unselected whether category or note; any parent state is worked out by the
			// code that fills the tree.
			_isSelected = false;
		}
	}
}
