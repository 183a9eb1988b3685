/*
 * Describes a diaphragm assembly in inventory: its sheathing, nailing pattern, joist width and
 * case values, all settable except ManufacturerID.
 */
using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for IInventoryDiaphragmAssembly.
	/// </summary>
	public interface IInventoryDiaphragmAssembly : IInventoryMaterial
	{
		/// <summary>
		/// Read-only, unlike every other member of this interface.
		/// </summary>
		Guid ManufacturerID{	get;	}
		int SdpwsOrder{	get; set;	}
		SheetMaterialType SheathingType{	get; set;	}
		bool StructuralSheathing{	get;	set;	}
		float SheathingThickness{	get; set;	}
		/// <summary>
		/// Nailing is described by size, line count, boundary spacings and maximum joist spacing.
		/// </summary>
		NailSizeType NailSize{	get; set;	}
		float JoistWidth{	get; set;	}
		int NailLines{	get; set;	}
		float DiaphragmBoundaryNailing{	get; set;	}
		float OtherBoundaryNailing{	get; set;	}
		float FieldNailMaxJoistSpacing{	get; set;	}
		bool Blocked{	get; set;	}
		float MinFastenerPenetration{	get; set;	}
		/// <summary>
		/// Case1 and Case2_6 each pair a Vn value with a Ga value.
		/// </summary>
		float Case1Vn{	get; set;	}
		float Case1Ga{	get; set;	}
		float Case2_6Vn{	get; set;	}
		float Case2_6Ga{	get; set;	}
	}
}
