/*
 * Shows a library popup menu at a point on a control, with a given look and feel, through
 * DevExpress's MenuManagerHelper. ShowMenu is static and unwraps each argument; the constructor
 * only creates a helper exposed inside this assembly.
 */
using DevExpress.Utils.Menu;
using System.Windows.Forms;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExMenuManagerHelper
	{
		private MenuManagerHelper _wrappedMenuManagerHelper;
		internal MenuManagerHelper WrappedMenuManagerHelper => _wrappedMenuManagerHelper;

		public LormeNixDevExMenuManagerHelper()
		{
			_wrappedMenuManagerHelper = new MenuManagerHelper();
		}

		public static void ShowMenu(LormeNixDevExDXPopupMenu menu, LormeNixDevExUserLookAndFeel lookAndFeel, Control control, System.Drawing.Point pos)
		{
			MenuManagerHelper.ShowMenu(menu.WrappedDXPopupMenu, lookAndFeel.WrappedLookAndFeel, (IDXMenuManager)null, control, pos);
		}
	}
}
