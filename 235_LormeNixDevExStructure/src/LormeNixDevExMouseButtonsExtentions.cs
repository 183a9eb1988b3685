/*
 * Forwards six MouseButtons checks to DevExpress.Utils extension methods. These are plain static
 * methods rather than extensions, so they are called as
 * LormeNixDevExMouseButtonsExtentions.IsLeft(buttons).
 */
using System.Windows.Forms;
using DevExpress.Utils;

namespace LormeNix.DevEx.Structure
{
	public static class LormeNixDevExMouseButtonsExtentions
	{
		public static bool HasLeft(MouseButtons buttons) => buttons.HasLeft();

		public static bool HasRight(MouseButtons buttons) => buttons.HasRight();

		public static bool IsLeft(MouseButtons buttons) => buttons.IsLeft();

		public static bool IsMiddle(MouseButtons buttons) => buttons.IsMiddle();

		public static bool IsNone(MouseButtons buttons) => buttons.IsNone();

		public static bool IsRight(MouseButtons buttons) => buttons.IsRight();
	}
}
