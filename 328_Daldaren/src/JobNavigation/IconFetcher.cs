using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;

namespace Daldaren.JobNavigation
{
    public class IconFetcher
    {
        //Choose Enum for Small or Large Icon
        private enum SHGFI
        {
            /// <summary>
            /// The large-icon flag is zero, so the large icon is the default when SmallIcon is
            /// absent.
            /// </summary>
            SmallIcon = 0x000000001,
            LargeIcon = 0x000000000,

            //Various other options
            Icon = 0x000000100,
            DisplayName = 0x000000200,
            Typename = 0x000000400,
            SysIconIndex = 0x000004000,
            UseFileAttributes = 0x000000010
        }

        //Struct for SHGetFileInfo
        private struct SHFILEINFO
        {
            public SHFILEINFO(bool b)
            {
                hIcon = IntPtr.Zero;
                iIcon = 0;
                dwAttributes = 0;
                szDisplayName = "";
                szTypeName = "";
            }
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
           /// <summary>
           /// Strings are marshalled as ANSI pointers; this call only reads hIcon.
           /// </summary>
           [MarshalAs(UnmanagedType.LPStr)]
            public string szDisplayName;
           [MarshalAs(UnmanagedType.LPStr)]
            public string szTypeName;
        };

        [DllImport("Shell32.dll")]
        private static extern int SHGetFileInfo(string pszPath, uint dwFileAttributes, out SHFILEINFO psfi, uint cbfileInfo, SHGFI uFlags);
        //Declare DestroyIcon as an exeternal (coming from a DLL
        [DllImport("User32.dll")]
        private static extern int DestroyIcon(IntPtr hIcon);

        public static Icon GetIcon(string strPath, bool bSmall)
        {
            SHFILEINFO info = new SHFILEINFO(true);
            int cbFileInfo = Marshal.SizeOf(info);
            SHGFI flags;
            if (bSmall)
                flags = SHGFI.Icon | SHGFI.SmallIcon | SHGFI.UseFileAttributes;
            else
                flags = SHGFI.Icon | SHGFI.LargeIcon | SHGFI.UseFileAttributes;

            // With UseFileAttributes the path need not exist; the icon comes from the name and
            // extension only. The return value is not checked.
            SHGetFileInfo(strPath, (uint)FileAttributes.Temporary, out info, (uint)cbFileInfo,flags);

            // Copy (clone) the returned icon to a new object, thus allowing us to free the hIcon 
            //    M$ says do this to avoid a memory leak
            Icon icon = (Icon)Icon.FromHandle(info.hIcon).Clone();

            // The shell handle must be destroyed by the caller or it leaks on every call.
            DestroyIcon(info.hIcon);
           
            return icon;
        }
    }
}
