/*
 * A ListView that treats zero-width columns as hidden: the user can neither drag their header
 * divider wider nor double-click it. OnCreateControl runs once the native handle exists. It
 * attaches a HeaderControl to the native header window and sets the extended styles. The WndProc
 * override handles header WM_NOTIFY messages: it refuses begin-track on zero-width columns and
 * raises RightClickColumnHeader. HeaderControl swallows cursor and double-click messages over such
 * dividers before the header sees them.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace Daldaren.UI
{
	public class EntityList_ListView : System.Windows.Forms.ListView
	{

		private HeaderControl hdrCtrl;
	
		public delegate void RightClickColumnHeaderHandler( object sender );
		public event RightClickColumnHeaderHandler RightClickColumnHeader;

		/// <summary>
		/// Reads as true and ignores assignments, including the one in OnCreateControl.
		/// </summary>
		protected override bool DoubleBuffered
		{
			get { return true; }
			set { }
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			// HeaderControl asks the list view's native handle for its header window, so this must
			// run after the handle exists.
			hdrCtrl = new HeaderControl( this );
			InitializeIconDisplay();

			DoubleBuffered = true;
		}

        /// <summary>
        /// WParam 0 as the mask means the LParam value replaces the whole extended style set, so
        /// any extended style set before this is cleared; only sub-item images, hot tracking and
        /// full-row select remain.
        /// </summary>
        private void InitializeIconDisplay()
        {
            Message message = new Message();

            message.HWnd = Handle;
            message.Msg = LVM_SETEXTENDEDLISTVIEWSTYLE;
            message.LParam = (IntPtr)( LVS_EX_SUBITEMIMAGES | LVS_EX_TRACKSELECT | LVS_EX_FULLROWSELECT );
            message.WParam = (IntPtr) 0;
			
            this.WndProc( ref message );
        }

		protected override void WndProc( ref System.Windows.Forms.Message m )
		{
			if( m.Msg == WM_NOTIFY )
			{
				// Every WM_NOTIFY LParam starts with an NMHDR, whose code tells which notification
				// this is.
				NMHDR  nm = (NMHDR)m.GetLParam( typeof(NMHDR) );
				switch( nm.code )
				{
					// The ANSI and Unicode forms of begin-track are handled alike.
					case HDN_BEGINTRACKW:
					case HDN_BEGINTRACKA:
						NMHEADER header = (NMHEADER)m.GetLParam( typeof( NMHEADER ) );
						ColumnHeader col = Columns[header.iItem];
						// A nonzero Result cancels the drag, and returning skips base processing,
						// so a zero-width column cannot be widened by dragging.
						if( col.Width == 0 )
						{
							m.Result = (IntPtr)Convert.ToInt32( true );
							return;
						}
						break;
					// Raised for every NM_RCLICK reaching this handler, without checking hwndFrom;
					// base.WndProc still runs afterwards.
					case NM_RCLICK:
						if( RightClickColumnHeader != null )
							RightClickColumnHeader( this );
						m.Result = (IntPtr)Convert.ToInt32( true );
						break;

				}
				
			}
			base.WndProc( ref m );
		}

		/// <summary>
		/// Subclasses the native header window so its messages pass through the WndProc below
		/// before default handling.
		/// </summary>
		private class HeaderControl : NativeWindow
		{
			private ListView parentControl;

			public HeaderControl( ListView listView )
			{
				IntPtr hHeader = (IntPtr)SendMessage( listView.Handle, LVM_GETHEADER, (IntPtr)0, (IntPtr)0 );
				AssignHandle( hHeader );
				this.parentControl = listView;
			}

			protected override void WndProc(ref System.Windows.Forms.Message m)
			{
				switch (m.Msg)
				{
					// Swallowing this over a hidden column's divider keeps the sizing cursor from
					// appearing; swallowing the double-click below stops the header auto-sizing
					// that column.
					case WM_SETCURSOR :
						
						if( OnColumnDividerOfHiddenColumn( m ) )
							return;

						break;

					case WM_LBUTTONDBLCLK :

						if( OnColumnDividerOfHiddenColumn( m ) )
							return;

						break;

				}
				base.WndProc(ref m);
			}

			/// <summary>
			/// Copies an HDHITTESTINFO with the cursor point to unmanaged memory, lets HDM_HITTEST
			/// fill in flags and item index, then copies it back and frees the memory. Returns true
			/// only when the point is on a divider, or on the divider of a zero-width item
			/// (HHT_ONDIVOPEN), and that column's Width is 0.
			/// </summary>
			private bool OnColumnDividerOfHiddenColumn( System.Windows.Forms.Message m )
			{
				bool result = false;
				
				Point pt = parentControl.PointToClient( Cursor.Position );
				
				HDHITTESTINFO hti = new HDHITTESTINFO();
				hti.pt = pt;					
						
				IntPtr pHTI = Marshal.AllocHGlobal( Marshal.SizeOf( hti ) );	
				Marshal.StructureToPtr( hti, pHTI, true );
						
				SendMessage( m.HWnd, HDM_HITTEST, (IntPtr)0, pHTI );
							
				hti = (HDHITTESTINFO)Marshal.PtrToStructure( pHTI, typeof( HDHITTESTINFO ) );
				Marshal.FreeHGlobal( pHTI );
				
				if( hti.flags == HHT_ONDIVIDER || hti.flags == HHT_ONDIVOPEN )
				{
					int index = hti.iItem;
					if( parentControl.Columns[index].Width == 0 )
						result = true;
				}
				
				return result;
			}
		}

        #region Win32 Stuff

        /// <summary>Sends the specified message to a window or windows</summary>
        [DllImport("User32.dll")]
        private static extern int SendMessage(IntPtr hWnd, int uMsg, IntPtr wParam, IntPtr lParam);

        private const int WM_NOTIFY = 0x004E;
		private const int WM_SETCURSOR = 0x0020;
		private const int WM_LBUTTONDBLCLK = 0x0203;

		private const int LVM_FIRST = 0x1000;
		private const int LVM_GETHEADER = (LVM_FIRST + 31);

        private const int LVW_FIRST = 0x1000;
        private const int LVM_GETEXTENDEDLISTVIEWSTYLE = (LVW_FIRST + 55);
        private const int LVM_SETEXTENDEDLISTVIEWSTYLE = (LVW_FIRST + 54);

        private const int LVS_EX_GRIDLINES = 0x00000001;
        private const int LVS_EX_SUBITEMIMAGES = 0x00000002;
        private const int LVS_EX_CHECKBOXES = 0x00000004;
        private const int LVS_EX_TRACKSELECT = 0x00000008;
        private const int LVS_EX_HEADERDRAGDROP = 0x00000010;
        private const int LVS_EX_FULLROWSELECT = 0x00000020;
        private const int LVS_EX_ONECLICKACTIVATE = 0x00000040;

        private const int NM_RCLICK = -5;
		private const int HDN_FIRST = 0 - 300;
		private const int HDN_BEGINTRACKA = (HDN_FIRST - 6);
		private const int HDN_BEGINTRACKW = (HDN_FIRST - 26);
		
		private const int HDM_FIRST = 0x1200;
		private const int HDM_HITTEST = (HDM_FIRST + 6);
	
		private const int HHT_ONDIVIDER = 0x0004;
		private const int HHT_ONDIVOPEN = 0x0008;
	
		private struct HDHITTESTINFO
		{
			public Point pt;
			public int flags;
			public int iItem;
		}
		
		private struct NMHDR
		{
			public IntPtr hwndFrom;
			public IntPtr idFrom;
			public int code;
		}
		
		private struct NMHEADER
		{
			public NMHDR hdr;
			public int iItem;
			public int iButton;
			public IntPtr pItem;
        }
        #endregion
    }
}
