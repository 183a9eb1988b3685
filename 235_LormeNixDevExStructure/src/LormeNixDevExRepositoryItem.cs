/*
 * Base wrapper around a DevExpress repository item that lets DevExpress-side code reach the owning
 * wrapper. The public constructor gets its item from the virtual CreateInternalRepository, and
 * subclasses return nested item types that carry a back-reference through IInternalRepositoryItem,
 * which the ToLormeNix extension follows.
 */
using DevExpress.XtraEditors.Repository;
using System.ComponentModel;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExRepositoryItem
	{
		#region Fields

		/// <summary>
		/// The wrapped DevExpress repository item.
		/// </summary>
		private RepositoryItem _wrappedRepositoryItem;

		internal RepositoryItem WrappedRepositoryItem
		{
			get { return _wrappedRepositoryItem; }
		}

		#endregion

		#region Constructor

		public LormeNixDevExRepositoryItem()
		{
			// CreateInternalRepository is virtual and runs here, before any subclass constructor
			// body, so overrides must not depend on subclass fields being set.
			_wrappedRepositoryItem = CreateInternalRepository();
		}

		/// <summary>
		/// Items wrapped this way are not internal items, so ToLormeNix on them returns null.
		/// </summary>
		internal LormeNixDevExRepositoryItem(RepositoryItem toWrap)
		{
			_wrappedRepositoryItem = toWrap;
		}

		/// <summary>
		/// Internal Item -- Provides a reference to the parent LormeNix Item
		/// </summary>
		private class InternalRepositoryItem : RepositoryItem, IInternalRepositoryItem
		{
			public LormeNixDevExRepositoryItem LormeNixParent { get; private set; }
			public InternalRepositoryItem(LormeNixDevExRepositoryItem lormenixParent)
			{
				LormeNixParent = lormenixParent;
			}
		}

		protected virtual RepositoryItem CreateInternalRepository()
		{
			return new InternalRepositoryItem(this);
		}

		#endregion

		#region Properties and Methods

		public bool ReadOnly
		{
			get
			{
				return _wrappedRepositoryItem.ReadOnly;
			}

			set
			{
				_wrappedRepositoryItem.ReadOnly = value;
			}
		}

		public string Name
		{
			get
			{
				return _wrappedRepositoryItem.Name;
			}

			set
			{
				_wrappedRepositoryItem.Name = value;
			}
		}

		public Component Component
		{
			get
			{
				return _wrappedRepositoryItem;
			}
		}

		public object Tag
		{
			get
			{
				return _wrappedRepositoryItem.Tag;
			}

			set
			{
				_wrappedRepositoryItem.Tag = value;
			}
		}

		public bool IsTextEdit()
		{
			return (_wrappedRepositoryItem is RepositoryItemTextEdit);
		}

		/// <summary>
		/// Swaps the wrapped item for the one held by a text edit, picture edit or combo box
		/// wrapper and returns true. Any other object leaves the item unchanged and returns false.
		/// After a swap, ReadOnly, Name and Tag act on the new item.
		/// </summary>
		public bool AddToItemAs(object obj)
		{
			if (obj is LormeNixDevExRepositoryItemTextEdit)
			{
				_wrappedRepositoryItem = ((LormeNixDevExRepositoryItemTextEdit)obj).WrappedRepositoryItemTextEdit;
				return true;
			}
			else if (obj is LormeNixDevExRepositoryItemPictureEdit)
			{
				_wrappedRepositoryItem = ((LormeNixDevExRepositoryItemPictureEdit)obj).WrappedRepositoryItemPictureEdit;
				return true;
			}
			else if (obj is LormeNixDevExRepositoryItemComboBox)
			{
				_wrappedRepositoryItem = ((LormeNixDevExRepositoryItemComboBox)obj).WrappedRepositoryItemComboBox;
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// The base version ignores the event and returns false.
		/// </summary>
		public virtual bool MouseDown(LormeNixDevExGridView view, LormeNixDevExDXMouseEventArgs args)
		{
			return false;
		}
		#endregion
	}


	internal static class InternalRepositoryItemExtensions
	{
		/// <summary>
		/// Returns the owning wrapper for items made by a wrapper's CreateInternalRepository, and
		/// null for any other item or for null input.
		/// </summary>
		public static LormeNixDevExRepositoryItem ToLormeNix(this RepositoryItem item)
		{
			var retVal = item as IInternalRepositoryItem;
			return retVal?.LormeNixParent;
		}
	}
}
