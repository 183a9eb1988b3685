/*
 * Exposes US-specific members of the "HeaderType" enum, each looked up by name through
 * EnumPlatformHelper.GetEnumValue on every read. The Canadian factory's supporting-member
 * classification returns none of these.
 */
using System;
using Daldaren.Foundation.Utilities;

namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
	internal static class HeaderTypeUS
	{
		#region Publics

		public static Enum SawnHF
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "SawnHF"); }
		}

		public static Enum SawnSP
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "SawnSP"); }
		}

		public static Enum TrussHF
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "TrussHF"); }
		}

		public static Enum TrussSP
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "TrussSP"); }
		}

		public static Enum StructuralSteel
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "StructuralSteel"); }
		}

		public static Enum LedgerSP
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "LedgerSP"); }
		}

		#endregion Publics
	}
}
