/*
 * Sets the image shown in one cell of a list view row by sending LVM_SETITEM to the native
 * control, bypassing the managed sub-item properties. The wrapper keeps the row it was built for
 * and reads that row's current index and cell text on every call.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Daldaren.UI
{
	public class ListViewItemIcon
	{
		private EntityListViewItem listViewItem;

		public ListViewItemIcon( EntityListViewItem item )
		{
			listViewItem = item;
		}

		#region Win32 Stuff
		[DllImport( "user32.dll" )]
		private static extern IntPtr SendMessage( IntPtr hWnd, uint uMsg, IntPtr wParam, ref LVITEM lParam );
		[DllImport( "user32.dll", SetLastError = false )]
		private static extern IntPtr SendMessage( IntPtr hWnd, uint uMsg, IntPtr wParam, IntPtr lParam );

		/// <summary>
		/// Laid out to match the native LVITEM so it can be passed by reference; only mask, iItem,
		/// iSubItem, pszText and iImage are filled here.
		/// </summary>
		public struct LVITEM
		{
			public uint mask; 
			public int iItem; 
			public int iSubItem; 
			public uint state; 
			public uint stateMask; 
			public IntPtr pszText;
			public int cchTextMax; 
			public int iImage; 
			public int lParam; 
			public int iIndent;
		};

		private const uint LVM_FIRST = 0x1000;
		public const int LVS_EX_SUBITEMIMAGES = 0x00000002;

		private const uint LVIF_TEXT = 0x0001;
		private const uint LVIF_IMAGE = 0x0002;

		private const uint LVM_GETITEM = LVM_FIRST + 75;
		private const uint LVM_SETITEM = LVM_FIRST + 76;

		private const uint LVM_GETCOLUMNW = LVM_FIRST + 95;
		private const uint LVM_SETCOLUMNW = LVM_FIRST + 96;

		private const int LVCF_ORDER = 0x0020;
		#endregion

		public void SetItemImage( int columnIndex, int imageIndex )
		{
			LVITEM lvitem = new LVITEM();
			lvitem.iItem = listViewItem.Index;
			lvitem.iSubItem = columnIndex;
			// Because LVIF_TEXT is included, the cell's current text is written back together with
			// the image index.
			lvitem.mask = LVIF_TEXT | LVIF_IMAGE;
			lvitem.iImage = imageIndex;
			// A BSTR is a UTF-16 pointer, matching the wide-character LVM_SETITEM this constant
			// selects.
			lvitem.pszText = Marshal.StringToBSTR( listViewItem.SubItems[columnIndex].Text );

			// The message goes out only when the row belongs to a list view; the string is freed
			// either way.
			if( listViewItem != null && listViewItem.ListView != null )
			{
				SendMessage( listViewItem.ListView.Handle, LVM_SETITEM, IntPtr.Zero, ref lvitem );
			}
			Marshal.FreeBSTR( lvitem.pszText );
		}
	}
}
