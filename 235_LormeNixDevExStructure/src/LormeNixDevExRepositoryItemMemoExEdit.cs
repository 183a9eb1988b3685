/*
 * Wraps a DevExpress memo-ex repository item and exposes ShowIcon and a settable OK-button
 * delegate. The constructor hooks the wrapped item's Popup event through SetInternalEvents.
 */
using System;
using DevExpress.XtraEditors.Repository;

namespace LormeNix.DevEx.Structure
{
	public partial class LormeNixDevExRepositoryItemMemoExEdit : LormeNixDevExRepositoryItem
	{
		/// <summary>
		/// Delegate type used by OKButtonEventHandler, with the standard sender and EventArgs
		/// signature.
		/// </summary>
		public delegate void LormeNixDevExRepostoryItemOKButtonClickEventHandler(Object sender, System.EventArgs e);

		internal RepositoryItemMemoExEdit WrappedRepositoryItemMemoExEdit
		{
			get { return (RepositoryItemMemoExEdit)WrappedRepositoryItem; }
		}

		#region Constructor and Init

		public LormeNixDevExRepositoryItemMemoExEdit()
		{
			// The wrapped item already exists here, because the base constructor created it
			// through the override below. The Popup hook therefore attaches to the internal
			// memo-ex item.
			SetInternalEvents();
		}

		private class InternalRepositoryItemMemoExEdit : RepositoryItemMemoExEdit, IInternalRepositoryItem
		{
			public LormeNixDevExRepositoryItem LormeNixParent { get; private set; }
			public InternalRepositoryItemMemoExEdit(LormeNixDevExRepositoryItemMemoExEdit lormenixParent)
			{
				LormeNixParent = lormenixParent;
			}
		}

		protected override RepositoryItem CreateInternalRepository()
		{
			return new InternalRepositoryItemMemoExEdit(this);
		}

		#endregion

		public Boolean ShowIcon
		{
			get
			{
				return this.WrappedRepositoryItemMemoExEdit.ShowIcon;
			}

			set
			{
				this.WrappedRepositoryItemMemoExEdit.ShowIcon = value;
			}
		}

		private void SetInternalEvents()
		{
			this.WrappedRepositoryItemMemoExEdit.Popup += PopupOKButtonEventHandler;
		}

		public LormeNixDevExRepostoryItemOKButtonClickEventHandler OKButtonEventHandler
		{
			get;
			set;
		}

		/// <summary>
		/// Relays to OKButtonEventHandler with this wrapper as the sender when a delegate is set,
		/// and does nothing otherwise.
		/// </summary>
		private void InternalOKButtonClickEventHandler(object sender, System.EventArgs args)
		{
			if (OKButtonEventHandler != null)
			{
				OKButtonEventHandler(this, args);
			}
		}
	}
}
