/*
 * Holds a wood shear-wall assembly entry: sheathing, nailing pattern, stud spacing, blocking, and
 * the engineering values derived for that build-up. The handle constructor is the import path. It
 * maps the library's sheathing and nail enumerations onto local ones and converts distances and
 * line loads through unitConverter. It then asks the engineering properties interface for shear
 * capacity, fastener penetration, adjustment factor and modulus. The copy constructor, Update and
 * IsSame each walk the same thirteen values, so a new field has to be added to all three to be
 * copied and compared.
 */
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using System;
using System.Runtime.Serialization;

namespace Daldaren.Materials
{
	[Serializable]
	internal class InventoryShearWallWood : InventoryMaterial, IInventoryShearWallWood, IInventoryMaterial, IPersist, ISerializable
	{
		private string _series;
		private SheetMaterialType _sheathingType;
		private bool _isStructuralSheathing;
		private float _sheathingThickness;
		private NailSizeType _nailSize;
		private float _edgeSpacing;
		private float _fieldSpacing;
		private float _studSpacing;
		private bool _isBlocked;
		/// <summary>
		/// Stored in the units produced by LineLoadFromSuiteMassPerLength. It stays 0 when the
		/// engineering lookup in the handle constructor finds nothing.
		/// </summary>
		private float _unitShearCapacity;
		private float _minFastenerPenetration;
		/// <summary>
		/// A unitless factor, stored exactly as read from the engineering properties with no
		/// conversion.
		/// </summary>
		private float _unblockedAdjustmentFactor;
		private float _shearModulus;
		private const byte _version = 0;

		/// <summary>
		/// A new Guid is parsed from a localized string on every read. The Guid constructor throws
		/// FormatException if that text is not in a Guid format.
		/// </summary>
		public Guid ManufacturerID
		{
			get
			{
				return new Guid(Strings.Text(Strings.ID.ID_HardyFrame));
			}
		}

		public string Series
		{
			get
			{
				return this._series;
			}
			set
			{
				this.Modified();
				this._series = value;
			}
		}

		public SheetMaterialType SheathingType
		{
			get
			{
				return this._sheathingType;
			}
			set
			{
				this.Modified();
				this._sheathingType = value;
			}
		}

		public bool IsStructuralSheathing
		{
			get
			{
				return this._isStructuralSheathing;
			}
			set
			{
				this.Modified();
				this._isStructuralSheathing = value;
			}
		}

		public float SheathingThickness
		{
			get
			{
				return this._sheathingThickness;
			}
			set
			{
				this.Modified();
				this._sheathingThickness = value;
			}
		}

		public NailSizeType NailSize
		{
			get
			{
				return this._nailSize;
			}
			set
			{
				this.Modified();
				this._nailSize = value;
			}
		}

		public float EdgeSpacing
		{
			get
			{
				return this._edgeSpacing;
			}
			set
			{
				this.Modified();
				this._edgeSpacing = value;
			}
		}

		public float FieldSpacing
		{
			get
			{
				return this._fieldSpacing;
			}
			set
			{
				this.Modified();
				this._fieldSpacing = value;
			}
		}

		public float StudSpacing
		{
			get
			{
				return this._studSpacing;
			}
			set
			{
				this.Modified();
				this._studSpacing = value;
			}
		}

		public bool IsBlocked
		{
			get
			{
				return this._isBlocked;
			}
			set
			{
				this.Modified();
				this._isBlocked = value;
			}
		}

		public float UnitShearCapacity
		{
			get
			{
				return this._unitShearCapacity;
			}
			set
			{
				this.Modified();
				this._unitShearCapacity = value;
			}
		}

		public float MinFastenerPenetration
		{
			get
			{
				return this._minFastenerPenetration;
			}
			set
			{
				this.Modified();
				this._minFastenerPenetration = value;
			}
		}

		public float UnblockedAdjustmentFactor
		{
			get
			{
				return this._unblockedAdjustmentFactor;
			}
			set
			{
				this.Modified();
				this._unblockedAdjustmentFactor = value;
			}
		}

		public float ShearModulus
		{
			get
			{
				return this._shearModulus;
			}
			set
			{
				this.Modified();
				this._shearModulus = value;
			}
		}

		/// <summary>
		/// On deserialization, all state of this class comes from SerializeHelper.DataIn.
		/// </summary>
		private InventoryShearWallWood(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		/// <summary>
		/// Values are assigned through the public setters, so Modified() is called once for each of
		/// the thirteen values.
		/// </summary>
		public InventoryShearWallWood(InventoryShearWallWood mat) : base(mat)
		{
			this.Series = mat.Series;
			this.SheathingType = mat.SheathingType;
			this.IsStructuralSheathing = mat.IsStructuralSheathing;
			this.SheathingThickness = mat.SheathingThickness;
			this.NailSize = mat.NailSize;
			this.EdgeSpacing = mat.EdgeSpacing;
			this.FieldSpacing = mat.FieldSpacing;
			this.StudSpacing = mat.StudSpacing;
			this.IsBlocked = mat.IsBlocked;
			this.UnitShearCapacity = mat.UnitShearCapacity;
			this.MinFastenerPenetration = mat.MinFastenerPenetration;
			this.UnblockedAdjustmentFactor = mat.UnblockedAdjustmentFactor;
			this.ShearModulus = mat.ShearModulus;
		}

		/// <summary>
		/// The base is built from the handle alone. The manufacturer is then resolved separately,
		/// by matching the handle's manufacturer id against the supplied list.
		/// </summary>
		public InventoryShearWallWood(LormeNix.Materials.ModelAccess.ShearWallWoodHandle mat, Manufacturers manufacturers) : base(mat)
		{
			this.Manufacturer = base.FindMatchingManufacturer(manufacturers, mat.ManufacturerId);
			this.Series = mat.Series;
			// Each listed library sheathing type maps one to one, and any value not listed becomes
			// Other. Unlike the sheet import in InventorySheetMaterial, Chipboard and enhanced OSB
			// keep their own types here.
			switch (mat.SheathingType)
			{
				case LormeNix.Materials.Common.SheetProductType.None:
				{
					this.SheathingType = SheetMaterialType.None;
					break;
				}
				case LormeNix.Materials.Common.SheetProductType.ComplySheet:
				{
					this.SheathingType = SheetMaterialType.CompPly;
					break;
				}
				case LormeNix.Materials.Common.SheetProductType.GypsumBoard:
				{
					this.SheathingType = SheetMaterialType.Gypsum;
					break;
				}
				case LormeNix.Materials.Common.SheetProductType.OrientedStrandBoard:
				{
					this.SheathingType = SheetMaterialType.OSB;
					break;
				}
				case LormeNix.Materials.Common.SheetProductType.Plywood:
				{
					this.SheathingType = SheetMaterialType.Plywood;
					break;
				}
				case LormeNix.Materials.Common.SheetProductType.WaferBoard:
				{
					this.SheathingType = SheetMaterialType.Waferboard;
					break;
				}
				case LormeNix.Materials.Common.SheetProductType.Chipboard:
				{
					this.SheathingType = SheetMaterialType.Chipboard;
					break;
				}
				case LormeNix.Materials.Common.SheetProductType.EnhancedOrientedStrandBoard:
				{
					this.SheathingType = SheetMaterialType.EnhancedOrientedStrandBoard;
					break;
				}
				case LormeNix.Materials.Common.SheetProductType.WoodSheathingWithMoistureBarrier:
				{
					this.SheathingType = SheetMaterialType.WoodSheathingWithMoistureBarrier;
					break;
				}
				case LormeNix.Materials.Common.SheetProductType.InsulatedSheathing:
				{
					this.SheathingType = SheetMaterialType.InsulatedSheathing;
					break;
				}
				default:
				{
					this.SheathingType = SheetMaterialType.Other;
					break;
				}
			}
			this.IsStructuralSheathing = mat.StructuralSheathing;
			this.SheathingThickness = this.unitConverter.DistanceFromSuite(mat.SheathingThickness);
			// Only 6d, 8d and 10d have local equivalents, and every other library nail size
			// becomes Undefined. For example, Nail10d fails the first two tests and the inequality
			// test, so it reaches the final branch.
			LormeNix.Materials.Common.NailSizeType nailSize = mat.NailSize;
			if (nailSize == LormeNix.Materials.Common.NailSizeType.Nail6d)
			{
				this.NailSize = NailSizeType.Nail6d;
			}
			else if (nailSize == LormeNix.Materials.Common.NailSizeType.Nail8d)
			{
				this.NailSize = NailSizeType.Nail8d;
			}
			else if (nailSize != LormeNix.Materials.Common.NailSizeType.Nail10d)
			{
				this.NailSize = NailSizeType.Undefined;
			}
			else
			{
				this.NailSize = NailSizeType.Nail10d;
			}
			// The spacings go through the same distance conversion as the sheathing thickness.
			this.EdgeSpacing = this.unitConverter.DistanceFromSuite(mat.EdgeSpacing);
			this.FieldSpacing = this.unitConverter.DistanceFromSuite(mat.FieldSpacing);
			this.StudSpacing = this.unitConverter.DistanceFromSuite(mat.StudSpacing);
			this.IsBlocked = mat.Blocked;
			// The engineering values need two things: the cached entity must be an IShearWallWood,
			// and _engPropAPI must also implement ILormeNixEngineeringProperties. If either check
			// fails, or no properties come back, the four values below keep their default of 0.
			LormeNix.MaterialManagement.BusinessInterfaces.IShearWallWood entity = LormeNix.MaterialManagement.BusinessModel.DataModel.Instance.MaterialCache.Find(mat).Entity as LormeNix.MaterialManagement.BusinessInterfaces.IShearWallWood;
			if (entity != null && entity != null)
			{
				LormeNix.EngineeringInterfaces.ILormeNixEngineeringProperties engineeringProperties = InventoryMaterial._engPropAPI as LormeNix.EngineeringInterfaces.ILormeNixEngineeringProperties;
				if (engineeringProperties != null)
				{
					LormeNix.EngineeringInterfaces.IShearWallWoodProperties properties = engineeringProperties.GetShearWallWoodProperties(entity);
					if (properties != null)
					{
						// Unit shear and shear modulus use the same line-load conversion.
						this.UnitShearCapacity = this.unitConverter.LineLoadFromSuiteMassPerLength(properties.UnitShear);
						this.MinFastenerPenetration = this.unitConverter.DistanceFromSuite(properties.MinFastenerPenetration);
						this.UnblockedAdjustmentFactor = properties.UnblockedAdjustmentFactor;
						this.ShearModulus = this.unitConverter.LineLoadFromSuiteMassPerLength(properties.ShearModulus);
					}
				}
			}
		}

		/// <summary>
		/// Base values are copied first, then the thirteen shear-wall values through their setters.
		/// The cast throws InvalidCastException if src is not a shear-wall wood material.
		/// </summary>
		public override void Update(InventoryMaterial src)
		{
			base.Update(src);
			InventoryShearWallWood mat = (InventoryShearWallWood)src;
			this.Series = mat.Series;
			this.SheathingType = mat.SheathingType;
			this.IsStructuralSheathing = mat.IsStructuralSheathing;
			this.SheathingThickness = mat.SheathingThickness;
			this.NailSize = mat.NailSize;
			this.EdgeSpacing = mat.EdgeSpacing;
			this.FieldSpacing = mat.FieldSpacing;
			this.StudSpacing = mat.StudSpacing;
			this.IsBlocked = mat.IsBlocked;
			this.UnitShearCapacity = mat.UnitShearCapacity;
			this.MinFastenerPenetration = mat.MinFastenerPenetration;
			this.UnblockedAdjustmentFactor = mat.UnblockedAdjustmentFactor;
			this.ShearModulus = mat.ShearModulus;
		}

		/// <summary>
		/// Floats are compared exactly, so spacings that differ only in the last bit count as
		/// different materials. Series uses string equality, so two null series match.
		/// </summary>
		internal override bool IsSame(InventoryMaterial material)
		{
			if (!base.IsSame(material))
			{
				return false;
			}
			InventoryShearWallWood mat = (InventoryShearWallWood)material;
			return this.Series == mat.Series && this.SheathingType == mat.SheathingType && this.IsStructuralSheathing == mat.IsStructuralSheathing && this.SheathingThickness == mat.SheathingThickness && this.NailSize == mat.NailSize && this.EdgeSpacing == mat.EdgeSpacing && this.FieldSpacing == mat.FieldSpacing && this.StudSpacing == mat.StudSpacing && this.IsBlocked == mat.IsBlocked && this.UnitShearCapacity == mat.UnitShearCapacity && this.MinFastenerPenetration == mat.MinFastenerPenetration && this.UnblockedAdjustmentFactor == mat.UnblockedAdjustmentFactor && this.ShearModulus == mat.ShearModulus;
		}

		internal override InventoryMaterial Copy()
		{
			return new InventoryShearWallWood(this);
		}
	}
}
