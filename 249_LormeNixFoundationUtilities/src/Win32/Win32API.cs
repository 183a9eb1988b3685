using System;
using System.Runtime.InteropServices;
using System.Text;

namespace LormeNix.Foundation.Utilities.Win32
{
	/// <summary>Windows API functions the helpers call.</summary>
	public static class Win32API
	{
		[DllImport("user32.dll")]
		public static extern int GetSystemMetrics(SystemMetric metric);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern uint GetWindowsDirectory(StringBuilder buffer, uint size);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern uint GetPrivateProfileString(string section, string key, string defaultValue, StringBuilder returnedString, uint size, string fileName);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool WritePrivateProfileString(string section, string key, string value, string fileName);

		/// <summary>The error code of the last of these functions to fail on this thread.</summary>
		public static uint GetLastError()
		{
			return (uint) Marshal.GetLastWin32Error();
		}

		[DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool LogonUser(string userName, string domain, string password, int logonType, int logonProvider, out IntPtr token);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool CloseHandle(IntPtr handle);

		[DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
		public static extern int NetGetJoinInformation(string server, out IntPtr nameBuffer, out NetJoinStatus bufferType);

		[DllImport("netapi32.dll")]
		public static extern int NetApiBufferFree(IntPtr buffer);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SetForegroundWindow(IntPtr windowHandle);

		/// <summary>The tick count of the last keyboard or mouse input of this session.</summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct LASTINPUTINFO
		{
			public uint cbSize;
			public uint dwTime;
		}

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetLastInputInfo(ref LASTINPUTINFO lastInputInfo);
	}

	/// <summary>System metrics that can be asked of GetSystemMetrics.</summary>
	public enum SystemMetric
	{
		/// <summary>Nonzero when the process runs in a remote (terminal server) session.</summary>
		SM_REMOTESESSION = 0x1000
	}
}
