/*
 * Holds a gypsum-board sheet entry, which adds seven true/false board traits to the sheet data
 * kept by InventorySheetMaterial. Each constructor fills the base sheet fields first and then the
 * traits. The traits come from arguments, from another instance, or from engineering modeling
 * properties looked up for a sheet handle. Update and the copy constructor carry the traits over
 * field by field. IsSame compares them only after the base comparison passes.
 */
using Daldaren.Interfaces;
using Daldaren.Serialization;
using System;
using System.Runtime.Serialization;

namespace Daldaren.Materials
{
	[Serializable]
	internal class InventoryGypsumSheetMaterial : InventorySheetMaterial, IInventoryGypsumSheetMaterial, IInventorySheetMaterial, IInventoryMaterial, IMaterialWeight, IPersist, ISerializable
	{
		/// <summary>
		/// Each trait stays false unless a constructor, Update or its setter assigns it.
		/// </summary>
		private bool waterResistant;

		private bool typeX;

		private bool foilBack;

		private bool sagResistant;

		private bool exterior;

		private bool stretchWallBoard;

		private bool abuseResistant;

		private const byte _version = 0;

		/// <summary>
		/// The getter ignores any stored value and always returns the gypsum type.
		/// </summary>
		public override MaterialType MaterialType
		{
			get
			{
				return Daldaren.Materials.MaterialType.GypsumSheetMaterial;
			}
		}

		public bool WaterResistant
		{
			get
			{
				return this.waterResistant;
			}
			set
			{
				this.Modified();
				this.waterResistant = value;
			}
		}

		public bool TypeX
		{
			get
			{
				return this.typeX;
			}
			set
			{
				this.Modified();
				this.typeX = value;
			}
		}

		public bool FoilBack
		{
			get
			{
				return this.foilBack;
			}
			set
			{
				this.Modified();
				this.foilBack = value;
			}
		}

		public bool SagResistant
		{
			get
			{
				return this.sagResistant;
			}
			set
			{
				this.Modified();
				this.sagResistant = value;
			}
		}

		public bool Exterior
		{
			get
			{
				return this.exterior;
			}
			set
			{
				this.Modified();
				this.exterior = value;
			}
		}

		public bool StretchWallBoard
		{
			get
			{
				return this.stretchWallBoard;
			}
			set
			{
				this.Modified();
				this.stretchWallBoard = value;
			}
		}

		public bool AbuseResistant
		{
			get
			{
				return this.abuseResistant;
			}
			set
			{
				this.Modified();
				this.abuseResistant = value;
			}
		}

		/// <summary>
		/// This deserialization constructor has no explicit base call, so it chains to the
		/// protected parameterless sheet constructor. The sheet field initializers therefore run
		/// before SerializeHelper.DataIn fills the object.
		/// </summary>
		private InventoryGypsumSheetMaterial(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		/// <summary>
		/// In this short form the base applies its sheet defaults and every trait starts false.
		/// </summary>
		public InventoryGypsumSheetMaterial(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory, string alternateID, MaterialSource source, bool canBeRotated, ProductTags productTags, bool isPerm) : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
		{
			this.waterResistant = false;
			this.typeX = false;
			this.foilBack = false;
			this.sagResistant = false;
			this.exterior = false;
			this.stretchWallBoard = false;
			this.abuseResistant = false;
		}

		/// <summary>
		/// The base receives an empty string for the product grade, so instances built this way
		/// have none until one is set or copied in.
		/// </summary>
		public InventoryGypsumSheetMaterial(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory, string alternateID, MaterialSource source, bool canBeRotated, ProductTags productTags, bool isPerm, float thickness, float length, SheetMaterialType type, float roofSpanRating, float floorSpanRating, string gradeDesignation, int groupNumber, string panelGrade, float weight, SheetMaterialBondClassification bondClassification, SheetMaterialGradeStressLevel gradeStressLevel, SheetMaterialSandingStatus sandingStatus, SheetMaterialEdgeType edgeType, bool waterResistant, bool typeX, bool foilBack, bool sagResistant, bool exterior, bool stretchWallBoard, bool abuseResistant, float modeledThickness, int partiallySupportedPostLoadLimit) : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm, thickness, length, type, roofSpanRating, floorSpanRating, gradeDesignation, groupNumber, panelGrade, weight, bondClassification, gradeStressLevel, sandingStatus, edgeType, modeledThickness, partiallySupportedPostLoadLimit, "")
		{
			this.waterResistant = waterResistant;
			this.typeX = typeX;
			this.foilBack = foilBack;
			this.sagResistant = sagResistant;
			this.exterior = exterior;
			this.stretchWallBoard = stretchWallBoard;
			this.abuseResistant = abuseResistant;
		}

		/// <summary>
		/// Base fields are copied first, then the traits are written straight to their fields, so
		/// Modified() is not called for them here. The cast throws InvalidCastException if src is
		/// not a gypsum sheet.
		/// </summary>
		public override void Update(InventoryMaterial src)
		{
			base.Update(src);
			InventoryGypsumSheetMaterial mat = (InventoryGypsumSheetMaterial)src;
			this.waterResistant = mat.waterResistant;
			this.typeX = mat.typeX;
			this.foilBack = mat.foilBack;
			this.sagResistant = mat.sagResistant;
			this.exterior = mat.exterior;
			this.stretchWallBoard = mat.stretchWallBoard;
			this.abuseResistant = mat.abuseResistant;
		}

		public InventoryGypsumSheetMaterial(InventoryGypsumSheetMaterial mat) : base(mat)
		{
			this.waterResistant = mat.waterResistant;
			this.typeX = mat.typeX;
			this.foilBack = mat.foilBack;
			this.sagResistant = mat.sagResistant;
			this.exterior = mat.exterior;
			this.stretchWallBoard = mat.stretchWallBoard;
			this.abuseResistant = mat.abuseResistant;
		}

		/// <summary>
		/// The base sheet constructor does its own cache lookup, and this one repeats it to read
		/// the gypsum flags. A flag is true only when it equals 1, so 0, 2 or -1 all give false. If
		/// the handle maps to no ISheet entity or no modeling properties come back, every trait
		/// stays false.
		/// </summary>
		public InventoryGypsumSheetMaterial(LormeNix.Materials.ModelAccess.SheetHandle mat, Manufacturers manufacturers) : base(mat, manufacturers)
		{
			LormeNix.MaterialManagement.BusinessInterfaces.ISheet entity = LormeNix.MaterialManagement.BusinessModel.DataModel.Instance.MaterialCache.Find(mat).Entity as LormeNix.MaterialManagement.BusinessInterfaces.ISheet;
			if (entity != null)
			{
				LormeNix.EngineeringInterfaces.ISheetModelingProperties properties = InventoryMaterial._engPropAPI.GetSheetModelingProperties(entity);
				if (properties != null)
				{
					this.waterResistant = (properties.WaterResistantFlag == 1);
					this.typeX = (properties.TypeXFlag == 1);
					this.foilBack = (properties.FoilBackFlag == 1);
					this.sagResistant = (properties.SagResistantFlag == 1);
					this.exterior = (properties.ExteriorFlag == 1);
					this.stretchWallBoard = (properties.StretchWallBoardFlag == 1);
					this.abuseResistant = (properties.AbuseResistantFlag == 1);
				}
			}
		}

		/// <summary>
		/// The result is equal only when the base comparison passes and all seven traits match. The
		/// cast throws InvalidCastException for a material of another type that gets past the base
		/// check.
		/// </summary>
		internal override bool IsSame(InventoryMaterial material)
		{
			if (!base.IsSame(material))
			{
				return false;
			}
			InventoryGypsumSheetMaterial mat = (InventoryGypsumSheetMaterial)material;
			return this.waterResistant == mat.waterResistant && this.typeX == mat.typeX && this.foilBack == mat.foilBack && this.sagResistant == mat.sagResistant && this.exterior == mat.exterior && this.stretchWallBoard == mat.stretchWallBoard && this.abuseResistant == mat.abuseResistant;
		}

		internal override InventoryMaterial Copy()
		{
			return new InventoryGypsumSheetMaterial(this);
		}
	}
}
