/*
 * Bit-flag categories of material, one bit per member, so a mask such as DimensionLumber | EWP = 3
 * names several categories at once. The CostGroupMaterialCategory attribute marks the categories
 * that take part in cost groups.
 */
using System;
using System.Resources;
using LormeNix.Materials.ModelAccess;
using Daldaren.LocalizedStrings;
using Strings = Daldaren.LocalizedStrings.Strings;

namespace Daldaren.Materials
{
	[Flags]
	public enum MaterialCategory
	{
		/// <summary>
		/// Zero is the empty mask; Enum.HasFlag(Unknown) returns true for every value, so test for
		/// it with equality.
		/// </summary>
		Unknown = 0,
		[CostGroupMaterialCategory]
		DimensionLumber = 1,
		[CostGroupMaterialCategory]
		EWP = 2,
		/// <summary>
		/// Hangers is the only nonzero category without CostGroupMaterialCategory.
		/// </summary>
		Hangers = 4,
		[CostGroupMaterialCategory]
		HybridLumber = 8,
		[CostGroupMaterialCategory]
		MetalPlate = 16,
		[CostGroupMaterialCategory]
		MetalWeb = 32,
		[CostGroupMaterialCategory]
		Miscellaneous = 64,
		[CostGroupMaterialCategory]
		OddSizeMaterial = 128,
		[CostGroupMaterialCategory]
		ShearPanel = 256,
		[CostGroupMaterialCategory]
		SheetMaterial = 512,
		[CostGroupMaterialCategory]
		SteelBracing = 1024,
		[CostGroupMaterialCategory]
		UserDefinedMaterial = 2048,
		[CostGroupMaterialCategory]
		Fastener = 4096,
		[CostGroupMaterialCategory]
		AngleAndStrap = 8192,
		[CostGroupMaterialCategory]
		ColumnCapBase = 16384,
		[CostGroupMaterialCategory]
		ConcreteAndMasonry = 32768,
		[CostGroupMaterialCategory]
		Holdown = 65536,
		[CostGroupMaterialCategory]
		Tiedown = 131072,
		[CostGroupMaterialCategory]
		JoistBox = 262144,
		[CostGroupMaterialCategory]
		EndCap = 524288,
		[CostGroupMaterialCategory]
		Eliminator = 1048576,
		[CostGroupMaterialCategory]
		SteelMaterial = 2097152,
		[CostGroupMaterialCategory]
		BottomPlatePacker = 4194304,
		[CostGroupMaterialCategory]
		Insulation = 8388608,
		[CostGroupMaterialCategory]
		TrussSpacer = 16777216,
		[CostGroupMaterialCategory]
		GeneralHardware = 33554432,
		[CostGroupMaterialCategory]
		CapAndPost = 67108864,
		[CostGroupMaterialCategory]
		GangBox = 134217728,
		[CostGroupMaterialCategory]
		NailPlate = 268435456,
		[CostGroupMaterialCategory]
		DiaphragmAssembly = 536870912,
		/// <summary>
		/// 1024 * 1024 * 1024 is 2^30 = 1073741824, which is bit 30.
		/// </summary>
		[CostGroupMaterialCategory]
		MomentFrame = 1024 * 1024 * 1024,
		/// <summary>
		/// int.MinValue sets bit 31, the sign bit, so this member and any mask that holds it are
		/// negative; with it, all 32 bits of int are taken.
		/// </summary>
		[CostGroupMaterialCategory]
		ShearWallWood = int.MinValue
	}
}
