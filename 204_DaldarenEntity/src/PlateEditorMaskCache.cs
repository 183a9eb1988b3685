/*
 * Holds static Mask fields for the wood-wall family's plate editor lines. Each one is built once,
 * when the type is initialized, by Types.MaskDetail with FamilyType.WoodWall and its own
 * PlateEditorLineID.
 */
using LormeNix.Settings;

using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

using Daldaren.ServiceInterfaces;
using Daldaren.Entity;

namespace Daldaren.Entity
{
	public class PlateEditorMaskCache
	{
		/// <summary>
		/// The constructor does nothing; every mask is static, so callers read them without an
		/// instance.
		/// </summary>
		public PlateEditorMaskCache()
		{
		}

		#region Color Masks

		// normal member masks
		public static Mask VeryTopPlate_Attached	= Daldaren.ServiceInterfaces.Types.MaskDetail( FamilyType.WoodWall, PlateEditorLineID.VeryTopPlate_Attached );
		public static Mask VeryTopPlate_Loose		= Daldaren.ServiceInterfaces.Types.MaskDetail( FamilyType.WoodWall, PlateEditorLineID.VeryTopPlate_Loose );
		public static Mask TopPlate			= Daldaren.ServiceInterfaces.Types.MaskDetail( FamilyType.WoodWall, PlateEditorLineID.TopPlate );
		public static Mask TiePlate			= Daldaren.ServiceInterfaces.Types.MaskDetail( FamilyType.WoodWall, PlateEditorLineID.TiePlate );
		public static Mask Studs			= Daldaren.ServiceInterfaces.Types.MaskDetail( FamilyType.WoodWall, PlateEditorLineID.Studs );
		#endregion Color Masks
	}
}
