/*
 * Reads the operating system's name through the WMI Win32_OperatingSystem class, taking the first
 * instance and keeping only the text before any "|". Any failure is traced and answered with
 * "Windows", and the WMI objects are disposed in finally whether or not the query succeeded.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Management;

namespace LormeNix.Foundation.Utilities
{
	/// <summary>Contains utility functions for getting information about the operating system.</summary>
	public static class OperatingSystemInfo
	{
		/// <summary>
		/// Gets the name of the operating system (e.g. Microsoft Windows 7 Professional).
		/// </summary>
		public static string Name
		{
			get
			{
				ManagementClass managementClass = null;
				ManagementObject managementObject = null;

				try
				{
					managementClass = new ManagementClass("Win32_OperatingSystem");
					// First throws when no instance exists, which falls through to the fallback
					// below.
					using (var instances = managementClass.GetInstances())
						managementObject = instances.Cast<ManagementObject>().First();
					var name = managementObject["Name"].ToString();
					var pipeIndex = name.IndexOf("|");
					// A value such as "A|B" becomes "A"; with no pipe IndexOf gives -1, and a pipe
					// at position 0 is also ignored, so the name is kept whole.
					if (pipeIndex > 0)
					{
						name = name.Substring(0, pipeIndex);
					}
					return name;
				}
				catch(Exception exception)
				{
					Trace.WriteLine("An exception occurred while attempting to get the operating system name.");
					Trace.WriteLine(exception.ToString());

					return "Windows";
				}
				finally
				{
					// Either object stays null if the failure came before its assignment.
					if (managementObject != null)
						managementObject.Dispose();
					
					if (managementClass != null)
						managementClass.Dispose();
				}
			}
		}
	}
}
