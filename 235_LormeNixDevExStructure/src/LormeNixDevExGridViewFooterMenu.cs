/*
 * Wraps a grid footer menu and exposes its column and, through a cast to DXSubMenuItem, its item
 * list. Every read builds a new wrapper.
 */
using DevExpress.XtraGrid.Menu;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExGridViewFooterMenu
	{
		private GridViewFooterMenu _wrappedGridViewColumnMenu;
		public LormeNixDevExGridViewFooterMenu(GridViewFooterMenu menu)
		{
			_wrappedGridViewColumnMenu = menu;
		}
		public LormeNixDevExGridColumn Column => _wrappedGridViewColumnMenu.Column.ToLormeNix();
		public LormeNixDevExDXMenuItemCollection Items => new LormeNixDevExDXMenuItemCollection(((DevExpress.Utils.Menu.DXSubMenuItem)_wrappedGridViewColumnMenu).Items);
	}
}
