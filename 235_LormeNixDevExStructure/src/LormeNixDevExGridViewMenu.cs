/*
 * Wraps a grid view popup menu and relays its BeforePopup event to a settable handler, raising it
 * with the wrapper as sender. Init passes hit info and Show opens the menu at a point, both
 * straight to the DevExpress menu.
 */
using System;
using DevExpress.XtraGrid.Menu;
using System.Drawing;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExGridViewMenu
	{
		private GridViewMenu _wrappedGridViewMenu;
		private EventHandler _customBeforePopUp;

		internal LormeNixDevExGridViewMenu(GridViewMenu menu)
		{
			_wrappedGridViewMenu = menu;
			// Both constructors subscribe before any handler exists. The handler is read at popup
			// time, so it can be assigned or replaced later.
			_wrappedGridViewMenu.BeforePopup += this.InternalCustomBeforePopUp;

		}

		public LormeNixDevExGridViewMenu(LormeNixDevExGridView grid)
		{
			_wrappedGridViewMenu = new GridViewMenu(grid.WrappedGridView);
			_wrappedGridViewMenu.BeforePopup += this.InternalCustomBeforePopUp;
		}

		public EventHandler CustomBeforePopUp
		{
			get => _customBeforePopUp;
			set => _customBeforePopUp = value;
		}

		private void InternalCustomBeforePopUp(object sender, System.EventArgs e)
		{
			// With no handler set, the popup goes ahead with nothing called. The sender passed on
			// is this wrapper, not the DevExpress menu.
			if (CustomBeforePopUp != null)
				CustomBeforePopUp.Invoke(this, e);
		}

		public LormeNixDevExDXMenuItemCollection Items => new LormeNixDevExDXMenuItemCollection(_wrappedGridViewMenu.Items);
		/// <summary>
		/// Returns a column-menu wrapper only when the wrapped menu really is a GridViewColumnMenu;
		/// otherwise it returns null.
		/// </summary>
		public LormeNixDevExGridViewColumnMenu IsGridViewColumnMenu()
		{
			if (_wrappedGridViewMenu is GridViewColumnMenu menu)
				return new LormeNixDevExGridViewColumnMenu(menu);
			return null;
		}

		public void Init(LormeNixDevExGridHitInfo hi)
		{
			_wrappedGridViewMenu.Init(hi.WrappedHitInfo);
		}

		public void Show(Point pos)
		{
			_wrappedGridViewMenu.Show(pos);
		}
	}
}
