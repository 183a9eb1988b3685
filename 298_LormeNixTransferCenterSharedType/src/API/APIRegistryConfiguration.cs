/*
 * Supplies the file and class names of the API assembly to load. It finds the install folder by
 * reading the Location value under TransferCenterRootKey in the 64-bit LocalMachine view.
 */
using Microsoft.Win32;
using System.Diagnostics.CodeAnalysis;

namespace LormeNix.TransferCenter.SharedTypes.API
{
	[ExcludeFromCodeCoverage]
	public class APIRegistryConfiguration : IAPIConfiguration
	{
		public string ApiDllName => "LormeNix.TransferCenter.Logic.dll";
		public string ApiClassName => "LormeNix.TransferCenter.Logic.API.TransferCenterAPI";

		public string GetTransferCenterLocation()
		{
			// This information is located in the 64-bit / native hive of the registry.
			using (var registry = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
			{
				using (var transferCenter = registry.OpenSubKey($@"{Constants.TransferCenterRootKey}"))
				{
					// A missing key returns null, and a missing or non-string value also yields
					// null through the as cast.
					if (transferCenter != null)
						return transferCenter.GetValue("Location") as string;
				}
			}

			return null;
		}
	}
}
