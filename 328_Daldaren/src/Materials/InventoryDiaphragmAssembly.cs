/*
 * Holds one inventory diaphragm assembly: its sheathing, nailing and joist values, plus the Case 1
 * and Case 2-6 Vn and Ga figures. The handle constructor maps the LormeNix enums and converts
 * distances and line loads from suite units. It fills the Case values only when the material cache
 * and the engineering API supply them. The copy constructor, Update and IsSame each handle the
 * same sixteen assembly values, so a new field must be added to all three to be copied and
 * compared. Every setter calls Modified() before it stores the value.
 */
using System;
using System.Runtime.Serialization;

using Daldaren.Records;

namespace Daldaren.Materials
{
	[Serializable]
	class InventoryDiaphragmAssembly : InventoryMaterial, IInventoryDiaphragmAssembly
	{
		/// <summary>
		/// Starts as Other, which is also what the handle constructor uses for any sheet product
		/// type other than OSB or plywood.
		/// </summary>
		private SheetMaterialType _sheathingType = SheetMaterialType.Other;
		private int _sdpwsOrder;
		private bool _structuralSheathing;
		private float _sheathingThickness;
		private NailSizeType _nailSize;
		private float _joistWidth;
		private int _nailLines;
		private float _diaphragmBoundaryNailing;
		private float _otherBoundaryNailing;
		private float _fieldNailMaxJoistSpacing;
		private bool _blocked;
		private float _minFastenerPenetration;
		/// <summary>
		/// Gets a fresh Guid whenever an instance is built; of the shown constructors, only the
		/// handle constructor overwrites it, with the handle's ManufacturerId.
		/// </summary>
		private Guid _manufacturerID = Guid.NewGuid();
		private float _case1Vn;
		private float _case1Ga;
		private float _case2_6Vn;
		private float _case2_6Ga;
		/// <summary>
		/// SDPWS table order: (4.2A='31', 4.2B='30', 4.2C='21', 4.2D='20', 4.2E='10') (see SDPWS Table 4.2A for more info)
		/// </summary>
		public int SdpwsOrder { get { return _sdpwsOrder; } set { Modified(); _sdpwsOrder = value; } }
		/// <summary>
		/// Modified() is called on every assignment, even when the new value equals the old one.
		/// </summary>
		public SheetMaterialType SheathingType { get { return _sheathingType; } set { Modified(); _sheathingType = value; } }
		public bool StructuralSheathing { get { return _structuralSheathing; } set { Modified(); _structuralSheathing = value; } }
		public float SheathingThickness { get { return _sheathingThickness; } set { Modified(); _sheathingThickness = value; } }
		/// <summary>
		/// Must be a6d, 8d or 10d
		/// </summary>
		public NailSizeType NailSize { get { return _nailSize; } set { Modified(); _nailSize = value; } }
		public float JoistWidth { get { return _joistWidth; } set { Modified(); _joistWidth = value; } }
		/// <summary>
		/// There are 1 to 4 nail lines
		/// </summary>
		public int NailLines { get { return _nailLines; } set { Modified(); _nailLines = value; } }
		public float DiaphragmBoundaryNailing { get { return _diaphragmBoundaryNailing; } set { Modified(); _diaphragmBoundaryNailing = value; } } 
		public float OtherBoundaryNailing { get { return _otherBoundaryNailing; } set { Modified(); _otherBoundaryNailing = value; } }
		public float FieldNailMaxJoistSpacing { get { return _fieldNailMaxJoistSpacing; } set { Modified(); _fieldNailMaxJoistSpacing = value; } }
		/// <summary>
		/// Adds 25% to the stiffness (=true) or not (=false )
		/// </summary>
		public bool Blocked { get { return _blocked; } set { Modified(); _blocked = value; } }
		/// <summary>
		/// Internal: 
		/// fasteners penetration &lt; 1 is specified as vn=ga=0, but if fetching
		/// from the database it does not set it but returns false
		/// </summary>
		public float MinFastenerPenetration { get { return _minFastenerPenetration; } set { Modified(); _minFastenerPenetration = value; } }

		/// <summary>
		/// Read-only: the only writes are the field initializer and the handle constructor.
		/// </summary>
		public Guid ManufacturerID { get { return _manufacturerID; } }
		
		/// <summary>
		/// Case 1 global Vn
		/// </summary>
		public float Case1Vn { get { return _case1Vn; } set { Modified(); _case1Vn = value; } }
		/// <summary>
		/// Case 1 global Ga
		/// </summary>
		public float Case1Ga { get { return _case1Ga; } set { Modified(); _case1Ga = value; } } // SPWSZ 
		/// <summary>
		/// Case 2 - 6 global Vn
		/// </summary>
		public float Case2_6Vn { get { return _case2_6Vn; } set { Modified(); _case2_6Vn = value; } }
		/// <summary>
		/// Cases 2 - 6 global Ga
		/// </summary>
		public float Case2_6Ga { get { return _case2_6Ga; } set { Modified(); _case2_6Ga = value; } } //SPWSZ 

		/// <summary>
		/// Field initializers run before this body, so SheathingType is already Other and a new
		/// Guid exists before DataIn fills the fields.
		/// </summary>
		private InventoryDiaphragmAssembly(SerializationInfo info, StreamingContext context)
		{
			Serialization.SerializeHelper.DataIn(this, info, context);
		}

		/// <summary>
		/// base(mat) copies the shared material data first; the sixteen assignments below go
		/// through the setters, so each one calls Modified().
		/// </summary>
		public InventoryDiaphragmAssembly(InventoryDiaphragmAssembly mat)
			: base(mat)
		{
			// copy member variables

			// Diaphragm Assembly specific
			this.SdpwsOrder = mat.SdpwsOrder;
			this.SheathingType = mat.SheathingType;
			this.StructuralSheathing = mat.StructuralSheathing;
			this.SheathingThickness = mat.SheathingThickness;
			this.NailSize = mat.NailSize;
			this.JoistWidth = mat.JoistWidth;
			this.NailLines = mat.NailLines;
			this.DiaphragmBoundaryNailing = mat.DiaphragmBoundaryNailing;
			this.OtherBoundaryNailing = mat.OtherBoundaryNailing;
			this.FieldNailMaxJoistSpacing = mat.FieldNailMaxJoistSpacing;
			this.Blocked = mat.Blocked;
			this.MinFastenerPenetration = mat.MinFastenerPenetration;
			this.Case1Ga = mat.Case1Ga;
			this.Case1Vn = mat.Case1Vn;
			this.Case2_6Ga = mat.Case2_6Ga;
			this.Case2_6Vn = mat.Case2_6Vn;
		}

		/// <summary>
		/// The handle's values pass through the setters, so this constructor also calls Modified()
		/// once per assigned property.
		/// </summary>
		public InventoryDiaphragmAssembly(LormeNix.Materials.ModelAccess.DiaphragmAssemblyHandle mat, Manufacturers manufacturers)
			: base(mat)
		{
			SdpwsOrder = mat.SdpwsOrder;
			// Example: SheetProductType.OrientedStrandBoard becomes SheetMaterialType.OSB and
			// Plywood becomes Plywood; any other product type becomes Other.
			switch (mat.SheathingType)
			{
				case LormeNix.Materials.Common.SheetProductType.OrientedStrandBoard:
					SheathingType = SheetMaterialType.OSB;
					break;
				case LormeNix.Materials.Common.SheetProductType.Plywood:
					SheathingType = SheetMaterialType.Plywood;
					break;
				default:
					SheathingType = SheetMaterialType.Other;
					break;
			}
			StructuralSheathing = mat.StructuralSheathing;
			// Lengths are converted with DistanceFromSuite, while SdpwsOrder, StructuralSheathing,
			// NailLines and Blocked are copied unchanged.
			SheathingThickness = unitConverter.DistanceFromSuite(mat.SheathingThickness);
			// Nail6d, Nail8d and Nail10d map one-to-one; any other size becomes Undefined rather
			// than throwing.
			switch (mat.NailSize)
			{
				case LormeNix.Materials.Common.NailSizeType.Nail6d:
					NailSize = NailSizeType.Nail6d;
					break;
				case LormeNix.Materials.Common.NailSizeType.Nail8d:
					NailSize = NailSizeType.Nail8d;
					break;
				case LormeNix.Materials.Common.NailSizeType.Nail10d:
					NailSize = NailSizeType.Nail10d;
					break;
				default:
					NailSize = NailSizeType.Undefined;
					break;
			}
			JoistWidth = unitConverter.DistanceFromSuite(mat.JoistWidth);
			NailLines = mat.NailLines;
			DiaphragmBoundaryNailing = unitConverter.DistanceFromSuite(mat.DiaphragmBoundaryNailing);
			OtherBoundaryNailing = unitConverter.DistanceFromSuite(mat.OtherBoundaryNailing);
			FieldNailMaxJoistSpacing = unitConverter.DistanceFromSuite(mat.FieldNailMaxJoistSpacing);
			Blocked = mat.Blocked;
			MinFastenerPenetration = unitConverter.DistanceFromSuite(mat.MinFastenerPenetration);



			// Replaces the Guid generated by the field initializer with the handle's own
			// manufacturer id.
			_manufacturerID = mat.ManufacturerId;

			// Get engineering properties from engineering API
			var diaphragmAssembly = LormeNix.MaterialManagement.BusinessModel.DataModel.Instance.MaterialCache.Find(mat).Entity as LormeNix.MaterialManagement.BusinessInterfaces.IDiaphragmAssembly;

			// When the cache has no matching assembly, or the engineering API is not the LormeNix
			// implementation, or it returns no properties, the Case values stay 0.
			if (diaphragmAssembly != null)
			{
				// The as-cast yields null when _engPropAPI is some other implementation, which
				// leaves the Case values at 0.
				var lormeNixEngineeringProperties = _engPropAPI as LormeNix.EngineeringInterfaces.ILormeNixEngineeringProperties;
				if (lormeNixEngineeringProperties != null)
				{
					var props = lormeNixEngineeringProperties.GetDiaphragmAssemblyProperties(diaphragmAssembly);
					if (props != null)
					{
						// Case values are line loads, so they use LineLoadFromSuiteMassPerLength
						// instead of the distance conversion used above.
						Case1Ga = unitConverter.LineLoadFromSuiteMassPerLength(props.Case1Ga);
						Case1Vn = unitConverter.LineLoadFromSuiteMassPerLength(props.Case1Vn);
						Case2_6Ga = unitConverter.LineLoadFromSuiteMassPerLength(props.Case2_6Ga);
						Case2_6Vn = unitConverter.LineLoadFromSuiteMassPerLength(props.Case2_6Vn);
					}
				}
			}

			// Manufacturer is looked up last, by the same ManufacturerId that was stored in
			// _manufacturerID.
			Manufacturer = FindMatchingManufacturer(manufacturers, mat.ManufacturerId);
		}

		public override MaterialCategory MaterialCategory
		{
			get { return MaterialCategory.DiaphragmAssembly; }
		}

		public override MaterialType MaterialType
		{
			get { return Daldaren.Materials.MaterialType.DiaphragmAssembly; }
		}

		/// <summary>
		/// src must be an InventoryDiaphragmAssembly; the direct cast throws InvalidCastException
		/// otherwise, and base.Update has already run by then.
		/// </summary>
		public override void Update(InventoryMaterial src)
		{
			base.Update(src);

			InventoryDiaphragmAssembly srcMat = (InventoryDiaphragmAssembly)src;

			// Diaphragm Assembly specific
			this.SdpwsOrder = srcMat.SdpwsOrder;
			this.SheathingType = srcMat.SheathingType;
			this.StructuralSheathing = srcMat.StructuralSheathing;
			this.SheathingThickness = srcMat.SheathingThickness;
			this.NailSize = srcMat.NailSize;
			this.JoistWidth = srcMat.JoistWidth;
			this.NailLines = srcMat.NailLines;
			this.DiaphragmBoundaryNailing = srcMat.DiaphragmBoundaryNailing;
			this.OtherBoundaryNailing = srcMat.OtherBoundaryNailing;
			this.FieldNailMaxJoistSpacing = srcMat.FieldNailMaxJoistSpacing;
			this.Blocked = srcMat.Blocked;
			this.MinFastenerPenetration = srcMat.MinFastenerPenetration;
			this.Case1Ga = srcMat.Case1Ga;
			this.Case1Vn = srcMat.Case1Vn;
			this.Case2_6Ga = srcMat.Case2_6Ga;
			this.Case2_6Vn = srcMat.Case2_6Vn;
		}

		/// <summary>
		/// Compares with exact == on floats and no tolerance, so 0.5f and 0.5000001f count as
		/// different; a false base result returns before the cast.
		/// </summary>
		internal override bool IsSame(InventoryMaterial material)
		{
			if (!base.IsSame(material))
				return false;

			InventoryDiaphragmAssembly mat = (InventoryDiaphragmAssembly)material;
			return
				(
					SdpwsOrder == mat.SdpwsOrder &&
					SheathingType == mat.SheathingType &&
					StructuralSheathing == mat.StructuralSheathing &&
					SheathingThickness == mat.SheathingThickness &&
					NailSize == mat.NailSize &&
					JoistWidth == mat.JoistWidth &&
					NailLines == mat.NailLines &&
					DiaphragmBoundaryNailing == mat.DiaphragmBoundaryNailing &&
					OtherBoundaryNailing == mat.OtherBoundaryNailing &&
					FieldNailMaxJoistSpacing == mat.FieldNailMaxJoistSpacing &&
					Blocked == mat.Blocked &&
					MinFastenerPenetration == mat.MinFastenerPenetration &&
					Case1Ga == mat.Case1Ga &&
					Case1Vn == mat.Case1Vn &&
					Case2_6Ga == mat.Case2_6Ga &&
					Case2_6Vn == mat.Case2_6Vn 
				);
		}

		/// <summary>
		/// Builds the copy through the copy constructor, so the copy gets its own generated
		/// ManufacturerID.
		/// </summary>
		internal override InventoryMaterial Copy()
		{
			return new InventoryDiaphragmAssembly(this);
		}
	}
}
