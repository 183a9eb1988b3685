/*
 * Base record for sheet goods such as plywood, OSB or gypsum. It keeps size, grade and rating
 * data, bond and stress classes, weight, and a modeled thickness kept separately from the nominal
 * one. Values arrive through explicit arguments, by copy, by Update, or from a library sheet
 * handle whose engineering modeling properties supply ratings and grades. ModeledThickness carries
 * the main logic. Its setter snaps near-matches to fixed values through RoundModelThickness, and
 * its getter fills itself from Thickness on first read when it finds the float.MinValue marker.
 * IsValidForDesignBy decides design eligibility from the manufacturer and the AlternateID.
 */
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.Utilities;
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Daldaren.Materials
{
	[Serializable]
	public class InventorySheetMaterial : InventoryMaterial, IInventorySheetMaterial, IInventoryMaterial, IMaterialWeight, IPersist, ISerializable
	{
		/// <summary>
		/// float.MinValue marks the value as unset until a constructor, Update or setter supplies
		/// one. The parameterless and deserialization paths start from it.
		/// </summary>
		private float thickness = float.MinValue;

		private float length = float.MinValue;

		private SheetMaterialType type;

		private float roofSpanRating;

		private float floorSpanRating;

		private string gradeDesignation = "";

		private int groupNumber;

		private string panelGrade = "";

		private string productGrade = "";

		private float weight;

		private SheetMaterialBondClassification bondClassification;

		private SheetMaterialGradeStressLevel gradeStressLevel;

		private SheetMaterialSandingStatus sandingStatus;

		private SheetMaterialEdgeType edgeType;

		/// <summary>
		/// Uses the same marker, which the ModeledThickness getter treats as not yet computed and
		/// replaces on first read.
		/// </summary>
		private float modeledThickness = float.MinValue;

		private int partiallySupportedPostLoadLimit;

		private const byte _version = 0;

		public override MaterialCategory MaterialCategory
		{
			get
			{
				return Daldaren.Materials.MaterialCategory.SheetMaterial;
			}
		}

		public override MaterialType MaterialType
		{
			get
			{
				return Daldaren.Materials.MaterialType.SheetMaterial;
			}
		}

		public float Thickness
		{
			get
			{
				return this.thickness;
			}
			set
			{
				this.Modified();
				this.thickness = value;
			}
		}

		public float Length
		{
			get
			{
				return this.length;
			}
			set
			{
				this.Modified();
				this.length = value;
			}
		}

		public SheetMaterialType Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.Modified();
				this.type = value;
			}
		}

		public float RoofSpanRating
		{
			get
			{
				return this.roofSpanRating;
			}
			set
			{
				this.Modified();
				this.roofSpanRating = value;
			}
		}

		public float FloorSpanRating
		{
			get
			{
				return this.floorSpanRating;
			}
			set
			{
				this.Modified();
				this.floorSpanRating = value;
			}
		}

		public string GradeDesignation
		{
			get
			{
				return this.gradeDesignation;
			}
			set
			{
				this.Modified();
				this.gradeDesignation = value;
			}
		}

		public int GroupNumber
		{
			get
			{
				return this.groupNumber;
			}
			set
			{
				this.Modified();
				this.groupNumber = value;
			}
		}

		public string PanelGrade
		{
			get
			{
				return this.panelGrade;
			}
			set
			{
				this.Modified();
				this.panelGrade = value;
			}
		}

		public string ProductGrade
		{
			get
			{
				return this.productGrade;
			}
			set
			{
				this.Modified();
				this.productGrade = value;
			}
		}

		/// <summary>
		/// This exposes the weight field. The handle constructor fills it from mass per area, so
		/// the value is an area load, not a per-sheet weight.
		/// </summary>
		public float ProductWeight
		{
			get
			{
				return this.weight;
			}
			set
			{
				this.Modified();
				this.weight = value;
			}
		}

		public SheetMaterialBondClassification BondClassification
		{
			get
			{
				return this.bondClassification;
			}
			set
			{
				this.Modified();
				this.bondClassification = value;
			}
		}

		public SheetMaterialGradeStressLevel GradeStressLevel
		{
			get
			{
				return this.gradeStressLevel;
			}
			set
			{
				this.Modified();
				this.gradeStressLevel = value;
			}
		}

		public SheetMaterialSandingStatus SandingStatus
		{
			get
			{
				return this.sandingStatus;
			}
			set
			{
				this.Modified();
				this.sandingStatus = value;
			}
		}

		public SheetMaterialEdgeType EdgeType
		{
			get
			{
				return this.edgeType;
			}
			set
			{
				this.Modified();
				this.edgeType = value;
			}
		}

		/// <summary>
		/// While the marker is present, the value is computed from Thickness through
		/// DistanceFromSuite and cached. A later change to Thickness therefore does not update it.
		/// A stored 0 is returned as is.
		/// </summary>
		public float ModeledThickness
		{
			get
			{
				if (this.modeledThickness == float.MinValue)
				{
					this.modeledThickness = this.unitConverter.DistanceFromSuite(this.Thickness);
				}
				return this.modeledThickness;
			}
			// Every assignment passes through RoundModelThickness, so the stored value can differ
			// from the one given. For example, setting 0.06 under the ENGLISH configuration stores
			// 0.0625.
			set
			{
				this.Modified();
				this.modeledThickness = this.RoundModelThickness(value);
			}
		}

		public int PartiallySupportedPostLoadLimit
		{
			get
			{
				return this.partiallySupportedPostLoadLimit;
			}
			set
			{
				this.Modified();
				this.partiallySupportedPostLoadLimit = value;
			}
		}

		/// <summary>
		/// The field initializers run first, then SerializeHelper.DataIn fills the object.
		/// </summary>
		private InventorySheetMaterial(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		/// <summary>
		/// The gypsum deserialization constructor chains here implicitly. Only the field
		/// initializers run, so the float.MinValue markers stay in place.
		/// </summary>
		protected InventorySheetMaterial()
		{
		}

		/// <summary>
		/// modeledThickness is written as 0 directly, bypassing the setter. The getter therefore
		/// returns 0 instead of filling itself from Thickness.
		/// </summary>
		public InventorySheetMaterial(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory, string alternateID, MaterialSource source, bool canBeRotated, ProductTags productTags, bool isPerm) : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
		{
			this.thickness = 0f;
			this.length = 0f;
			this.type = SheetMaterialType.CompPly;
			this.roofSpanRating = 0f;
			this.floorSpanRating = 0f;
			this.gradeDesignation = "";
			this.groupNumber = 0;
			this.panelGrade = "";
			this.productGrade = "";
			this.weight = 0f;
			this.bondClassification = SheetMaterialBondClassification.Exposure1;
			this.gradeStressLevel = SheetMaterialGradeStressLevel.S1;
			this.sandingStatus = SheetMaterialSandingStatus.Unsanded;
			this.edgeType = SheetMaterialEdgeType.Flush;
			this.modeledThickness = 0f;
			this.partiallySupportedPostLoadLimit = 0;
		}

		/// <summary>
		/// Only the modeled thickness goes through its setter, so it is rounded and Modified() is
		/// called during construction.
		/// </summary>
		public InventorySheetMaterial(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory, string alternateID, MaterialSource source, bool canBeRotated, ProductTags productTags, bool isPerm, float thickness, float length, SheetMaterialType type, float roofSpanRating, float floorSpanRating, string gradeDesignation, int groupNumber, string panelGrade, float weight, SheetMaterialBondClassification bondClassification, SheetMaterialGradeStressLevel gradeStressLevel, SheetMaterialSandingStatus sandingStatus, SheetMaterialEdgeType edgeType, float modeledThickness, int partiallySupportedPostLoadLimit, string productGrade) : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
		{
			this.thickness = thickness;
			this.length = length;
			this.type = type;
			this.roofSpanRating = roofSpanRating;
			this.floorSpanRating = floorSpanRating;
			this.gradeDesignation = gradeDesignation;
			this.groupNumber = groupNumber;
			this.panelGrade = panelGrade;
			this.productGrade = productGrade;
			this.weight = weight;
			this.bondClassification = bondClassification;
			this.gradeStressLevel = gradeStressLevel;
			this.sandingStatus = sandingStatus;
			this.edgeType = edgeType;
			this.ModeledThickness = modeledThickness;
			this.partiallySupportedPostLoadLimit = partiallySupportedPostLoadLimit;
		}

		/// <summary>
		/// Fields are copied raw, except the modeled thickness, which passes through the setter and
		/// is rounded again. A float.MinValue marker lies far from every rounding target, so it
		/// survives the copy. The cast throws InvalidCastException if src is not a sheet material.
		/// </summary>
		public override void Update(InventoryMaterial src)
		{
			base.Update(src);
			InventorySheetMaterial mat = (InventorySheetMaterial)src;
			this.thickness = mat.thickness;
			this.length = mat.length;
			this.type = mat.type;
			this.roofSpanRating = mat.roofSpanRating;
			this.floorSpanRating = mat.floorSpanRating;
			this.gradeDesignation = mat.gradeDesignation;
			this.productGrade = mat.productGrade;
			this.groupNumber = mat.groupNumber;
			this.panelGrade = mat.panelGrade;
			this.weight = mat.weight;
			this.bondClassification = mat.bondClassification;
			this.gradeStressLevel = mat.gradeStressLevel;
			this.sandingStatus = mat.sandingStatus;
			this.edgeType = mat.edgeType;
			this.ModeledThickness = mat.modeledThickness;
			this.partiallySupportedPostLoadLimit = mat.partiallySupportedPostLoadLimit;
		}

		/// <summary>
		/// Follows the same copying rules as Update, applied at construction time.
		/// </summary>
		public InventorySheetMaterial(InventorySheetMaterial mat) : base(mat)
		{
			this.thickness = mat.thickness;
			this.length = mat.length;
			this.type = mat.type;
			this.roofSpanRating = mat.roofSpanRating;
			this.floorSpanRating = mat.floorSpanRating;
			this.gradeDesignation = mat.gradeDesignation;
			this.productGrade = mat.productGrade;
			this.groupNumber = mat.groupNumber;
			this.panelGrade = mat.panelGrade;
			this.weight = mat.weight;
			this.bondClassification = mat.bondClassification;
			this.gradeStressLevel = mat.gradeStressLevel;
			this.sandingStatus = mat.sandingStatus;
			this.edgeType = mat.edgeType;
			this.ModeledThickness = mat.modeledThickness;
			this.partiallySupportedPostLoadLimit = mat.partiallySupportedPostLoadLimit;
		}

		/// <summary>
		/// Width and the handle's thickness set the base ActualWidth and ActualDepth. The rest of
		/// the sheet data is read only when the cache resolves the handle to an ISheet. Otherwise
		/// thickness, length and modeled thickness keep the float.MinValue marker and the strings
		/// stay empty.
		/// </summary>
		public InventorySheetMaterial(LormeNix.Materials.ModelAccess.SheetHandle mat, Manufacturers manufacturers) : base(mat)
		{
			this.ActualWidth = this.unitConverter.DistanceFromSuite(mat.Width);
			this.ActualDepth = this.unitConverter.DistanceFromSuite(mat.Thickness);
			this.MaterialType = Daldaren.Materials.MaterialType.SheetMaterial;
			this.MaterialCategory = Daldaren.Materials.MaterialCategory.SheetMaterial;
			this.Manufacturer = base.FindMatchingManufacturer(manufacturers, mat.ManufacturerId);
			LormeNix.MaterialManagement.BusinessInterfaces.ISheet entity = LormeNix.MaterialManagement.BusinessModel.DataModel.Instance.MaterialCache.Find(mat).Entity as LormeNix.MaterialManagement.BusinessInterfaces.ISheet;
			if (entity != null)
			{
				LormeNix.EngineeringInterfaces.ISheetModelingProperties properties = InventoryMaterial._engPropAPI.GetSheetModelingProperties(entity);
				// Thickness is converted here, before the modeled-thickness fallback below reads
				// it.
				this.thickness = this.unitConverter.DistanceFromSuite(mat.Thickness);
				this.length = this.unitConverter.DistanceFromSuite(mat.Length);
				this.productGrade = mat.Grade;
				// Several library types collapse here: WaferBoard and Chipboard both become
				// Waferboard. Any type not listed, None included, becomes OSB.
				switch (mat.ProductType)
				{
					case LormeNix.Materials.Common.SheetProductType.ComplySheet:
					{
						this.type = SheetMaterialType.CompPly;
						break;
					}
					case LormeNix.Materials.Common.SheetProductType.GypsumBoard:
					{
						this.type = SheetMaterialType.Gypsum;
						break;
					}
					case LormeNix.Materials.Common.SheetProductType.OrientedStrandBoard:
					{
						this.type = SheetMaterialType.OSB;
						break;
					}
					case LormeNix.Materials.Common.SheetProductType.Plywood:
					{
						this.type = SheetMaterialType.Plywood;
						break;
					}
					case LormeNix.Materials.Common.SheetProductType.WaferBoard:
					case LormeNix.Materials.Common.SheetProductType.Chipboard:
					{
						this.type = SheetMaterialType.Waferboard;
						break;
					}
					default:
					{
						this.type = SheetMaterialType.OSB;
						break;
					}
				}
				this.roofSpanRating = properties.RoofSpanRating;
				this.floorSpanRating = properties.FloorSpanRating;
				this.gradeDesignation = properties.GradeDesignation;
				this.groupNumber = properties.GroupNumber;
				this.panelGrade = properties.PanelGrade;
				this.weight = this.unitConverter.AreaLoadFromSuiteMassPerArea(mat.MassPerArea);
				// These casts reinterpret the library values by number, so the numbers must line
				// up with the local enum members. A value with no matching member is stored
				// without error.
				this.bondClassification = (SheetMaterialBondClassification)properties.BondClassification;
				this.gradeStressLevel = (SheetMaterialGradeStressLevel)properties.GradeStressLevel;
				this.sandingStatus = (SheetMaterialSandingStatus)properties.SandingStatus;
				this.edgeType = (SheetMaterialEdgeType)properties.EdgeType;
				// The converted modeled thickness is rounded by the setter. If it comes out as
				// exactly 0, the converted nominal thickness is used instead and rounded in turn.
				// For example, a modeled value of 0 with a converted thickness of 0.0390 under
				// ENGLISH ends as 0.0416666679.
				this.ModeledThickness = this.unitConverter.DistanceFromSuite(properties.ModeledThickness);
				if (this.modeledThickness == 0f)
				{
					this.ModeledThickness = this.thickness;
				}
			}
		}

		internal override bool IsSame(InventoryMaterial material)
		{
			if (!base.IsSame(material))
			{
				return false;
			}
			InventorySheetMaterial mat = (InventorySheetMaterial)material;
			// Every dimension and rating is compared with exact float equality. This uses the raw
			// modeledThickness field, not the lazily filled getter, so an instance still holding
			// the marker differs from one holding a computed value.
			return this.thickness == mat.thickness && this.length == mat.length && this.type == mat.type && this.roofSpanRating == mat.roofSpanRating && this.floorSpanRating == mat.floorSpanRating && this.gradeDesignation == mat.gradeDesignation && this.groupNumber == mat.groupNumber && this.panelGrade == mat.panelGrade && this.productGrade == mat.productGrade && this.weight == mat.weight && this.bondClassification == mat.bondClassification && this.gradeStressLevel == mat.gradeStressLevel && this.sandingStatus == mat.sandingStatus && this.edgeType == mat.edgeType && this.modeledThickness == mat.modeledThickness && this.partiallySupportedPostLoadLimit == mat.partiallySupportedPostLoadLimit;
		}

		internal override InventoryMaterial Copy()
		{
			return new InventorySheetMaterial(this);
		}

		/// <summary>
		/// Rounding applies only in the ENGLISH configuration. The input is checked against six
		/// fixed targets in order, and the first target within the tolerance replaces it with its
		/// paired value; two targets share the same result. Anything else, including the
		/// float.MinValue marker, returns unchanged. For example, 0.05 misses the first five checks
		/// and lies 0.00052 from the sixth target, so it becomes 0.0520833321.
		/// </summary>
		private float RoundModelThickness(float thickness)
		{
			if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.ENGLISH))
			{
				float tol = 0.00260416674f;
				if (Math.Abs(thickness - 0.0911458358f) < tol)
				{
					thickness = 0.09375f;
				}
				else if (Math.Abs(thickness - 0.0390625f) < tol)
				{
					thickness = 0.0416666679f;
				}
				else if (Math.Abs(thickness - 0.0598958321f) < tol)
				{
					thickness = 0.0625f;
				}
				else if (Math.Abs(thickness - 0.0286458340f) < tol)
				{
					thickness = 0.03125f;
				}
				else if (Math.Abs(thickness - 0.0651041642f) < tol)
				{
					thickness = 0.0625f;
				}
				else if (Math.Abs(thickness - 0.0494791679f) < tol)
				{
					thickness = 0.0520833321f;
				}
			}
			return thickness;
		}

		/// <summary>
		/// Returns true only when the manufacturer id equals MaterialManufacturers.bribeLioID and
		/// AlternateID is exactly one of the six listed strings. The match is ordinal, so a padded
		/// or null id fails. For example, AlternateID "4013" with that manufacturer gives true, and
		/// the same id with any other manufacturer gives false.
		/// </summary>
		public bool IsValidForDesignBy(Guid manufacturerID)
		{
			bool bValid = false;
			if (manufacturerID == MaterialManufacturers.bribeLioID)
			{
				string designID = this.AlternateID;
				if (designID == "4000" || designID == "4013" || designID == "4014" || designID == "4015" || designID == "4033" || designID == "4034")
				{
					bValid = true;
				}
				else
				{
					bValid = false;
				}
			}
			return bValid;
		}

		/// <summary>
		/// Conditional("DEBUG") removes every call to this method from builds compiled without the
		/// DEBUG symbol.
		/// </summary>
		[Conditional("DEBUG")]
		private void _warnForPotentialNewValidTJIDsForDesign()
		{
			string designID = this.AlternateID;
			bool isZeroID = designID == "0";
			string.Concat(string.Concat(string.Concat(string.Concat(string.Concat("A SheetMaterial has been added to the system with an AlternateID= '" + this.AlternateID + "' which is different to the ID's known to be 'Valid' or 'Not Valid' for design.\n", "This MAY mean that:\n"), " - TJ have added one or more 'valid IDs' which are now accepted by their DesignEngines. If this is the\n"), "   case, then InventorySheetMaterial.IsValidForDesign() will need to be updated to include this ID is the 'valid' list\n"), " - Another manufacturer has added SheetMaterials to the system, with their own, non-zero Alternate IDs.If this\n"), "   is the case, then InventorySheetMaterial.IsValidForDesign() will need to be updated so that this Assert doesn't fire for this ID's\n");
		}
	}
}
