/*
 * Wraps a grid column context menu and exposes its column and, through a cast to DXSubMenuItem,
 * its item list. Each read builds a new wrapper.
 */
using DevExpress.XtraGrid.Menu;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExGridViewColumnMenu
	{
		private GridViewColumnMenu _wrappedGridViewColumnMenu;
		public LormeNixDevExGridViewColumnMenu(GridViewColumnMenu menu)
		{
			_wrappedGridViewColumnMenu = menu;
		}
		public LormeNixDevExGridColumn Column => _wrappedGridViewColumnMenu.Column.ToLormeNix();
		public LormeNixDevExDXMenuItemCollection Items => new LormeNixDevExDXMenuItemCollection(((DevExpress.Utils.Menu.DXSubMenuItem)_wrappedGridViewColumnMenu).Items);
	}
}
