using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Daldaren.UI
{
	/// <summary>
	/// Sets images on the column headers of a list view.
	/// </summary>
	public class ListViewHeaderIcon
	{
		/// <summary>
		/// The header handle is fetched once in the constructor, so a handle recreated later is not
		/// followed.
		/// </summary>
		private IntPtr hWndHeader;
		private ListView listView;

		#region Win32 Stuff
		[DllImport("user32.dll")]
		private static extern IntPtr SendMessage(IntPtr hWnd, uint uMsg, IntPtr wParam, ref HDITEM lParam);
		[DllImport("user32.dll", SetLastError = false)]
		private static extern IntPtr SendMessage(IntPtr hWnd, uint uMsg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Field order must match the native HDITEM, because the struct is passed by reference to
		/// SendMessage.
		/// </summary>
		private struct HDITEM
		{
            public uint mask;
            public int cxy;
            public IntPtr pszText;
            public IntPtr hbm;
            public int cchTextMax;
            public int fmt;
            public IntPtr lParam;
            public int iImage;
            public int iOrder;
            public uint type;
            public IntPtr pvFilter;
		};

		private const uint HDM_FIRST = 0x1200;
		private const uint HDM_SETITEM = (HDM_FIRST + 12);

		private const uint HDI_FORMAT = 0x0004;
		private const uint HDI_TEXT = 0x0002;
		private const uint HDI_BITMAP = 0x0010;
		private const uint HDI_IMAGE = 0x0020;

		private const int HDF_STRING = 0x4000;
		private const int HDF_BITMAP = 0x2000;
		private const int HDF_IMAGE = 0x0800;
		private const int HDF_BITMAP_ON_RIGHT = 0x1000;

		private const uint LVM_FIRST = 0x1000;
		private const uint LVM_GETHEADER = LVM_FIRST + 31;
		#endregion

		public ListViewHeaderIcon (ListView listView)
		{
			this.listView = listView;
			// Reading listView.Handle creates the list view's window if it does not exist yet.
			this.hWndHeader = SendMessage (listView.Handle, LVM_GETHEADER, IntPtr.Zero, IntPtr.Zero);
		}

		/// <summary>
		/// Adds an image to the given column's header
		/// </summary>
		/// <param name="columnIndex"></param>
		/// <param name="imageIndex"></param>
		/// <param name="placeOnRight"></param>
		public void SetHeaderImage (int columnIndex, int imageIndex, bool placeOnRight)
		{
			// Zero means the constructor got no header window.
			if (hWndHeader == IntPtr.Zero)
			{
				throw new Exception ("Handle of header does not exist.");
			}
			HDITEM hdi = new HDITEM ();
			// these masks specify that we want to set the text, the image and the format
			hdi.mask = HDI_FORMAT | HDI_TEXT | HDI_IMAGE;
			// get the image and text format flags
			hdi.fmt = HDF_IMAGE | HDF_STRING | (placeOnRight ? HDF_BITMAP_ON_RIGHT : 0);

			// set the image index
			hdi.iImage = imageIndex;
			// The text is sent again because HDI_TEXT is in the mask. A BSTR points at UTF-16
			// text, which matches the wide-character message (HDM_FIRST + 12).
			hdi.pszText = Marshal.StringToBSTR (listView.Columns[columnIndex].Text);

			// send the message to the ListView Header
			SendMessage (hWndHeader, HDM_SETITEM, (IntPtr)columnIndex, ref hdi);
			// The send is synchronous, so the string can be freed as soon as it returns.
			Marshal.FreeBSTR (hdi.pszText);
		}
	}
}
