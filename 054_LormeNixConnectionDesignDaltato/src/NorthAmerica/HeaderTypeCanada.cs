/*
 * Exposes Canada-specific members of the platform's "HeaderType" enum as static properties, each
 * resolved through EnumPlatformHelper.GetEnumValue on every read rather than cached.
 */
using System;
using Daldaren.Foundation.Utilities;

namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
	internal static class HeaderTypeCanada
	{
		#region Publics

		public static Enum GlulamSPF
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "GlulamSPF"); }
		}

		public static Enum LVL_SPF
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "LVL_SPF"); }
		}

		public static Enum LedgerLVL_SPF
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "LedgerLVL_SPF"); }
		}

		#endregion Publics
	}
}
