/*
 * Wraps a DevExpress spin-edit repository item. It exposes the float setting and relays edit-value
 * changes to one stored handler. CreateInternalRepository supplies a spin-edit subclass that keeps
 * a back-reference to this wrapper. WrappedRepositoryItemSpinEdit casts the base wrapped item to a
 * spin edit.
 */
using System;
using DevExpress.XtraEditors.Repository;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExRepositoryItemSpinEdit : LormeNixDevExRepositoryItem
	{
		private EventHandler _valueChanged;

		internal RepositoryItemSpinEdit WrappedRepositoryItemSpinEdit => (RepositoryItemSpinEdit)WrappedRepositoryItem;

		public LormeNixDevExRepositoryItemSpinEdit()
		{
		}

		protected override RepositoryItem CreateInternalRepository()
		{
			return new InternalRepositoryItemSpinEdit(this);
		}

		public bool IsFloatValue
		{
			get { return WrappedRepositoryItemSpinEdit.IsFloatValue; }
			set { WrappedRepositoryItemSpinEdit.IsFloatValue = value; }
		}

		public EventHandler EditValueChanged
		{
			get { return _valueChanged; }
			// Only the first assignment is stored; while a handler is held, later sets are
			// ignored. Removing the internal relay before adding it keeps it attached no more than
			// once.
			set
			{
				if (_valueChanged == null)
				{
					WrappedRepositoryItemSpinEdit.EditValueChanged -= InternalLormeNixEditValueChanged;
					WrappedRepositoryItemSpinEdit.EditValueChanged += InternalLormeNixEditValueChanged;
					_valueChanged = value;
				}
			}
		}
		private void InternalLormeNixEditValueChanged(object sender, System.EventArgs e)
		{
			// Reads the stored handler through the property, so nothing is raised until a handler
			// has been assigned.
			EditValueChanged?.Invoke(sender, e);
		}

		private class InternalRepositoryItemSpinEdit : RepositoryItemSpinEdit, IInternalRepositoryItem
		{
			public LormeNixDevExRepositoryItem LormeNixParent { get; private set; }

			public InternalRepositoryItemSpinEdit(LormeNixDevExRepositoryItemSpinEdit lormenixParent)
			{
				LormeNixParent = lormenixParent;
			}
		}
	}
}
