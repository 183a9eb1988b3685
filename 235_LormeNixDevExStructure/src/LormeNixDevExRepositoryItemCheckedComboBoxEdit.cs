/*
 * Wraps a DevExpress checked combo box repository item and exposes its item list through a wrapper
 * collection.
 */
using DevExpress.XtraEditors.Repository;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExRepositoryItemCheckedComboBoxEdit : LormeNixDevExRepositoryItem
	{
		internal RepositoryItemCheckedComboBoxEdit WrappedRepositoryItemCheckedComboBoxEdit
		{
			get { return (RepositoryItemCheckedComboBoxEdit)WrappedRepositoryItem; }
		}

		#region Constructor and Init
		/// <summary>
		/// The empty body is enough: the base constructor calls the override below, so the wrapped
		/// item starts as the internal checked combo type that the cast in the wrapped-item
		/// property expects.
		/// </summary>
		public LormeNixDevExRepositoryItemCheckedComboBoxEdit()
		{ }

		private class InternalRepositoryItemCheckedComboBoxEdit : RepositoryItemCheckedComboBoxEdit, IInternalRepositoryItem
		{
			public LormeNixDevExRepositoryItem LormeNixParent { get; private set; }
			public InternalRepositoryItemCheckedComboBoxEdit(LormeNixDevExRepositoryItemCheckedComboBoxEdit lormenixParent)
			{
				LormeNixParent = lormenixParent;
			}
		}

		protected override RepositoryItem CreateInternalRepository()
		{
			return new InternalRepositoryItemCheckedComboBoxEdit(this);
		}


		#endregion

		public LormeNixDevExCheckedListBoxItemCollection Items
		{
			get
			{
				// A new collection wrapper is built on every read.
				return new LormeNixDevExCheckedListBoxItemCollection(WrappedRepositoryItemCheckedComboBoxEdit.Items);
			}
		}
	}
}
