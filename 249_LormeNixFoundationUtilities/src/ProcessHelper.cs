using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace LormeNix.Foundation.Utilities
{
	/// <summary>
	/// Resolves a process's executable path, falling back to native calls when the managed module
	/// lookup throws.
	/// </summary>
	public static class ProcessHelper
	{
		#region WinAPI

		[Flags]
		private enum ProcessAccessFlags : uint
		{
			QueryInformation = 0x00000400,
			Read = 0x00000010
		}

		[DllImport("kernel32.dll")]
		static extern IntPtr OpenProcess(ProcessAccessFlags dwDesiredAccess, bool bInheritHandle, uint dwProcessId);

		[DllImport("kernel32.dll")]
		static extern bool QueryFullProcessImageName(IntPtr hProcess, uint dwFlags, StringBuilder lpExeName, ref uint lpdwSize);

		[DllImport("psapi.dll")]
		static extern uint GetProcessImageFileName(IntPtr hProcess, StringBuilder lpImageFileName, uint nSize);

		[DllImport("kernel32.dll")]
		static extern uint QueryDosDevice(string lpDeviceName, StringBuilder lpTargetPath, uint uuchMax);

		[DllImport("kernel32.dll")]
		static extern bool CloseHandle(IntPtr hObject);

		#endregion

		/// <summary>
		/// This function can retrieve the file path to the executable file of both 32-bit and 64-bit processes
		/// from a 32 bit process.
		/// </summary>
		public static string GetExecutableFilePath(Process process)
		{
			try
			{
				// MainModule throws for some processes, which is the trigger for the native
				// fallback.
				return process.MainModule.FileName;
			}
			catch
			{
				return GetExecutableFilePathFor64BitProcess(process);
			}
		}

		/// <summary>This function can retrieve the file path to the executable file of both 32-bit and 64-bit processes.</summary>
		/// <remarks>
		/// This function was taken and modified from a stackoverflow.com post:
		/// http://stackoverflow.com/questions/7689033/path-to-executable-file-of-a-running-process-on-windows
		/// </remarks>
		private static string GetExecutableFilePathFor64BitProcess(Process process)
		{
			// Paths longer than 512 characters make both native queries fail, leading to the
			// exception below.
			uint bufferCapacity = 512;
			var buffer = new StringBuilder((int) bufferCapacity);
			// Only query rights are requested, which is what both image-name functions need.
			var result = OpenProcess(ProcessAccessFlags.QueryInformation, false, (uint) process.Id);

			// Failure to open the process yields null rather than an exception.
			if (result == IntPtr.Zero)
				return null;

			try
			{
				// The size is passed by reference and overwritten with the written length, so a
				// separate copy keeps the capacity intact.
				uint capacityIn = bufferCapacity;
				var osVersion = Environment.OSVersion.Version;

				// Major version 6 or later allows the full Win32 path directly; older systems skip
				// straight to the device-path route.
				if ((osVersion.Major >= 6) && QueryFullProcessImageName(result, 0, buffer, ref capacityIn))
				{
					if (capacityIn > 0)
					{
						// For any Windows version Vista or higher, use this answer.
						return buffer.ToString();
					}
				}

				// For Windows XP, the following will get the executable file name,
				// but not the fully qualified path to it.
				if (GetProcessImageFileName(result, buffer, bufferCapacity) > 0)
				{
					// Copied out because the same buffer is reused below for each drive's device
					// name.
					string result1 = buffer.ToString();
					var logicalDrives = Environment.GetLogicalDrives();

					// Now find each logical drive in the buffer to find the drive from which the process is being executed.
					foreach (var drive in logicalDrives)
					{
						string driveWithoutSuffix = drive.TrimEnd('\\');
						// QueryDosDevice takes the drive without its trailing backslash, for
						// example C: rather than C:\.
						if (QueryDosDevice(driveWithoutSuffix, buffer, bufferCapacity) > 0)
						{
							if (result1.StartsWith(buffer.ToString() + "\\"))
							{
								// Now replace the device prefix of the process's path with the drive designator.
								var constructedPath = driveWithoutSuffix + result1.Remove(0, buffer.Length);
								return constructedPath;
							}
						}
					}
				}

				// Reached when no method produced a path; the handle is still closed by the
				// finally block.
				throw new Exception(string.Format("Unable to determine the file path for a process.  Process name:  '{0}'.  ID:  '{1}'.", process.ProcessName, process.Id));
			}
			finally
			{
				CloseHandle(result);
			}
		}
	}
}
