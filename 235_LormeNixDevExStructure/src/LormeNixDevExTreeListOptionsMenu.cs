/*
 * Forwards the TreeList menu option EnableColumnMenu to the wrapped options object on every get
 * and set.
 */
using DevExpress.XtraTreeList;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExTreeListOptionsMenu
	{
		private TreeListOptionsMenu _wrappedTreeListOptionsMenu;

		public LormeNixDevExTreeListOptionsMenu(TreeListOptionsMenu menu)
		{
			_wrappedTreeListOptionsMenu = menu;
		}

		public bool EnableColumnMenu
		{
			get
			{
				return _wrappedTreeListOptionsMenu.EnableColumnMenu;
			}
			set
			{
				_wrappedTreeListOptionsMenu.EnableColumnMenu = value;
			}
		}
	}
}
