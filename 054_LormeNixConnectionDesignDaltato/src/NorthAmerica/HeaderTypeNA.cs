/*
 * Gives typed access to the shared North American members of the "HeaderType" enum, which is
 * defined outside this code and looked up by name at run time. Every property calls
 * EnumPlatformHelper.GetEnumValue with the enum name "HeaderType" and a member-name string, so
 * nothing is cached and each read repeats the lookup. InputDataValuesFactoryCanada returns these
 * values when it classifies a supporting rectangular member, and it falls back to SawnSPF as its
 * default.
 */
using System;
using Daldaren.Foundation.Utilities;

namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
	/// <summary>
	/// Values come back typed as System.Enum, so callers store and compare them without referring
	/// to the concrete enum type at compile time.
	/// </summary>
	internal static class HeaderTypeNA
	{
		#region Publics

		public static Enum None
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "None"); }
		}

		public static Enum SawnDF
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "SawnDF"); }
		}

		/// <summary>
		/// The Canadian factory uses this as DefaultRectangularHeaderType, so a supporting member
		/// that matches no species test and is not RectEwp ends up here.
		/// </summary>
		public static Enum SawnSPF
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "SawnSPF"); }
		}

		public static Enum TrussDF
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "TrussDF"); }
		}

		public static Enum TrussSPF
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "TrussSPF"); }
		}

		/// <summary>
		/// The Canadian factory returns this for glulam species and, under RectEwp classification,
		/// for material names recognised as glulam.
		/// </summary>
		public static Enum GlulamDFSP
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "GlulamDFSP"); }
		}

		public static Enum LSL
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "LSL"); }
		}

		/// <summary>
		/// This is also the Canadian factory's fallback for RectEwp supporting members whose name
		/// is not recognised as glulam.
		/// </summary>
		public static Enum LVL_DFSP
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "LVL_DFSP"); }
		}

		public static Enum PSL
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "PSL"); }
		}

		public static Enum Masonry
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "Masonry"); }
		}

		public static Enum TrussLVL_DF
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "TrussLVL_DF"); }
		}

		public static Enum TrussLVL_SF
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "TrussLVL_SF"); }
		}

		public static Enum Concrete
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", ""); }
		}

		public static Enum FloorTrussDF1
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "FloorTrussDF1"); }
		}

		public static Enum FloorTrussSPF1
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "FloorTrussSPF1"); }
		}

		public static Enum IJoistDF1125
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "IJoistDF1125"); }
		}

		public static Enum IJoistDF1250
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "IJoistDF1250"); }
		}

		public static Enum IJoistDF1313
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "IJoistDF1313"); }
		}

		public static Enum IJoistDF1375
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "IJoistDF1375"); }
		}

		public static Enum IJoistDF1500
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "IJoistDF1500"); }
		}

		public static Enum IJoistSPF1500
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "IJoistSPF1500"); }
		}

		public static Enum LedgerDF
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "LedgerDF"); }
		}

		public static Enum LedgerSPF
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "LedgerSPF"); }
		}

		public static Enum LedgerLSL
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "LedgerLSL"); }
		}

		public static Enum LedgerLVL_DFSP
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "LedgerLVL_DFSP"); }
		}

		public static Enum LedgerPSL
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "LedgerPSL"); }
		}

		public static Enum FloorTrussDF2
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "FloorTrussDF2"); }
		}

		public static Enum FloorTrussSPF2
		{
			get { return EnumPlatformHelper.GetEnumValue("HeaderType", "FloorTrussSPF2"); }
		}
		#endregion Publics
	}
}
