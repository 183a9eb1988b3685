using System;
using System.ComponentModel;

using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View
{
	/// <summary>
	/// Represents an application category node as a possible parent category,
	/// keeping its name in step with the node it was created from.
	/// </summary>
	public class ApplicationCategoryParent : HandleBase
	{
		#region Fields
		private readonly Guid _id;
		private string _name;
		private readonly bool _isUserDefined;
		#endregion Fields

		#region Proeprties

		public Guid Id => _id;
		public string Name => _name;
		public bool IsUserDefined => _isUserDefined;
		#endregion Properties

		#region Constructors
		public ApplicationCategoryParent(ApplicationCategoryNode node)
		{
			_id = node.Id;
			_name = node.Name;
			_isUserDefined = node.IsUserDefined;
			// The node's PropertyChanged keeps a reference to this object as long as the node
			// lives, since it is never unsubscribed.
			node.PropertyChanged += OnNodePropertyChanged;
		}
		#endregion Constructors

		#region Methods
		private void OnNodePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName != "Name")
			{
				// Don't actually need to track changes if name hasn't changed.
				return;
			}

			var node = sender as ApplicationCategoryNode;
			if (node != null)
			{
				_name = node.Name;
				OnPropertyChanged("Name");
			}
		}

		/// <summary>
		/// Equality and hashing use only the id, so a renamed parent still matches its node in
		/// lists and combo boxes.
		/// </summary>
		public override bool Equals(object obj)
		{
			var item = obj as ApplicationCategoryParent;
			if (item == null)
			{
				return false;
			}
			return _id.Equals(item._id);
		}

		public override int GetHashCode()
		{
			return _id.GetHashCode();
		}

		public override string ToString()
		{
			return Name;
		}
		#endregion Methods
	}
}
