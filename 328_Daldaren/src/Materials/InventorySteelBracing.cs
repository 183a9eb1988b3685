/*
 * Represents a steel wall-bracing strap as an inventory material. On top of the inherited
 * InventoryMaterial data it holds gauge, length, wall height, install angle, plate and stud nail
 * text, maximum load, strap shape and weight. Values arrive from explicit constructor arguments, a
 * copy of another instance, the serialization constructor, or one of three suite handles: a wall
 * bracing handle, a rolled strip handle, or a strip-bracing assembly whose member braces and
 * fasteners are looked up in the supplied collections. Distances and loads read from suite handles
 * pass through the inherited unitConverter or Units before storage. Update and IsSame run the base
 * version first, then cast the other material to this type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;

using Daldaren.Materials;
using Daldaren.Utilities;
using Daldaren.Serialization;
using Daldaren.Shared;

using LormeNix.Materials.ModelAccess;
using Daldaren.SuiteHelpers;
using LormeNix.Settings;
using LormeNix.Globalization.Units.Conversions;
using LormeNix.EngineeringInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Model;

namespace Daldaren.Materials
{
	/// <summary>
	/// Serializable so the streaming constructor below can rebuild it. Each setter inside the
	/// IInventorySteelBracing region calls Modified before storing, so edits made through those
	/// properties mark the material changed.
	/// </summary>
	[Serializable]
	internal class InventorySteelBracing : InventoryMaterial, IInventorySteelBracing
	{
		private int steelGauge;
		private float wallHeight;
		private float installAngle;
		private float maxLoad;
		/// <summary>
		/// Set by the wall bracing and rolled strip constructors as a per-length value; the
		/// explicit-argument and assembly constructors leave it at 0.
		/// </summary>
		private float weight;

		private const byte _version = 0;

		/// <summary>
		/// Returns a fixed value whatever a constructor assigns; the handle constructors also
		/// assign SteelBracing to the base value.
		/// </summary>
		public override MaterialCategory MaterialCategory
		{
			get
			{
				return MaterialCategory.SteelBracing;
			}
		}
		public override MaterialType MaterialType
		{
			get
			{
				return MaterialType.SteelBracing;
			}
		}
		#region IInventorySteelBracing Members

		/// <summary>
		/// Starts at float.MinValue; the rolled strip constructor never assigns it, so a material
		/// built that way reports float.MinValue for Length.
		/// </summary>
		private float length = float.MinValue;
		public float Length
		{
			get
			{
				return this.length;
			}
			set
			{
				// Modified runs before the store with no comparison against the old value, so
				// assigning an equal value still flags a change.
				Modified();
				this.length = value;
			}
		}
		public int SteelGauge
		{
			get
			{
				return this.steelGauge;
			}
			set
			{
				Modified();
				this.steelGauge = value;
			}
		}
		public float WallHeight
		{
			get
			{
				return this.wallHeight;
			}
			set
			{
				Modified();
				this.wallHeight = value;
			}
		}
		public float InstallAngle
		{
			get
			{
				return this.installAngle;
			}
			set
			{
				Modified();
				this.installAngle = value;
			}
		}

		private string plateNails = "";
		public string PlateNails
		{
			get
			{
				return this.plateNails;
			}
			set
			{
				Modified();
				this.plateNails = value;
			}
		}

		private string studNails = "";
		public string StudNails
		{
			get
			{
				return this.studNails;
			}
			set
			{
				Modified();
				this.studNails = value;
			}
		}
		
		public float MaxLoad
		{
			get
			{
				return this.maxLoad;
			}
			set
			{
				Modified();
				this.maxLoad = value;
			}
		}
		private string strapShape = "";
		public string StrapShape
		{
			get
			{
				return this.strapShape;
			}
			set
			{
				Modified();
				this.strapShape = value;
			}
		}

		#endregion

		/// <summary>
		/// Outside the interface region; unlike those properties, its setter does not call
		/// Modified.
		/// </summary>
		public float ProductWeight
		{
			get
			{
				return weight;
			}
			set
			{
				weight = value;
			}
		}

		/// <summary>
		/// Field initializers run before the body, so length is float.MinValue and the strings are
		/// empty when info and context are handed to SerializeHelper.DataIn.
		/// </summary>
		private InventorySteelBracing(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}
		/// <summary>
		/// Base data only; every bracing-specific value is zeroed or emptied, and weight keeps its
		/// default of 0.
		/// </summary>
		public InventorySteelBracing(Guid id, string name, float actualWidth, float actualDepth,
				MaterialManufacturer manufacturer, bool inInventory,
				string alternateID, MaterialSource source, bool canBeRotated,
				ProductTags productTags, bool isPerm)
			: base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
		{
			length = 0;
			steelGauge = 0;
			wallHeight = 0;
			installAngle = 0;
			plateNails = "";
			studNails = "";
			maxLoad = 0;
			strapShape = "";
		}

		/// <summary>
		/// Stores the bracing values exactly as passed, with no unit conversion; weight is not
		/// among them and stays 0.
		/// </summary>
		public InventorySteelBracing(Guid id, string name, float actualWidth, float actualDepth,
				MaterialManufacturer manufacturer, bool inInventory,
				string alternateID, MaterialSource source, bool canBeRotated, 
				ProductTags productTags, bool isPerm,
				MetalConnectorApplication application, string series,
				float listPrice, float installPrice,
				float length, int gauge, float wallHeight, float installAngle, string plateNails,
				string studNails, float maxLoad, string strapShape,
				System.Globalization.RegionInfo country)
			: base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
		{
			this.length = length;
			this.steelGauge = gauge;
			this.wallHeight = wallHeight;
			this.installAngle = installAngle;
			this.plateNails = plateNails;
			this.studNails = studNails;
			this.maxLoad = maxLoad;
			this.strapShape = strapShape;
		}
		public override void Update(InventoryMaterial src)
		{
			// The base copy runs first, so the cast below only fails after the shared data has
			// already been overwritten.
			base.Update(src);

			// Throws InvalidCastException when src is another InventoryMaterial subtype.
			InventorySteelBracing steelBracing = (InventorySteelBracing)src;

			this.length = steelBracing.length;
			this.steelGauge = steelBracing.steelGauge;
			this.wallHeight = steelBracing.wallHeight;
			this.installAngle = steelBracing.installAngle;
			this.plateNails = steelBracing.plateNails;
			this.studNails = steelBracing.studNails;
			this.maxLoad = steelBracing.maxLoad;
			this.strapShape = steelBracing.strapShape;
			this.weight = steelBracing.weight;
		}
		/// <summary>
		/// Field-for-field copy, weight included; Copy relies on this constructor.
		/// </summary>
		public InventorySteelBracing(InventorySteelBracing mat) : base(mat)
		{
			this.length = mat.length;
			this.steelGauge = mat.steelGauge;
			this.wallHeight = mat.wallHeight;
			this.installAngle = mat.installAngle;
			this.plateNails = mat.plateNails;
			this.studNails = mat.studNails;
			this.maxLoad = mat.maxLoad;
			this.strapShape = mat.strapShape;
			this.weight = mat.weight;
		}

		public InventorySteelBracing(WallBracingHandle mat, Manufacturers manufacturers) : base(mat)
		{
			// Suite values are converted to internal distance units here, unlike the
			// explicit-argument constructors.
			this.ActualWidth = unitConverter.DistanceFromSuite(mat.Width);
			this.ActualDepth = unitConverter.DistanceFromSuite(mat.Thickness);

			this.MaterialType = MaterialType.SteelBracing;
			this.MaterialCategory = MaterialCategory.SteelBracing;

			this.length = unitConverter.DistanceFromSuite(mat.Length);
			// Convert.ToInt32 rounds a fractional gauge to the nearest integer, with ties to even,
			// and throws OverflowException outside the int range.
			this.steelGauge = Convert.ToInt32(mat.Gauge);
			this.strapShape = SuiteHelpers.Materials.StrapShapeToString(mat.StrapShape);

			this.Manufacturer = FindMatchingManufacturer(manufacturers, mat.ManufacturerId);

			// Under the Canada metric configuration, mass per length is turned into a line load;
			// in every other configuration the suite value is stored unconverted.
			if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.CanadaMetric) == true)
				this.weight = this.unitConverter.LineLoadFromSuiteMassPerLength(mat.MassPerLength);
			else
				this.weight = mat.MassPerLength;
		}
		/// <summary>
		/// Unlike the wall bracing constructor, this one leaves length unset and turns the handle's
		/// mass into a per-length weight itself.
		/// </summary>
		public InventorySteelBracing(RolledStripBracingHandle mat, Manufacturers manufacturers) : base(mat)
		{
			this.ActualWidth = unitConverter.DistanceFromSuite(mat.Width);
			this.ActualDepth = unitConverter.DistanceFromSuite(mat.Thickness);

			this.MaterialType = MaterialType.SteelBracing;
			this.MaterialCategory = MaterialCategory.SteelBracing;

			this.steelGauge = Convert.ToInt32(mat.Gauge);
			this.strapShape = SuiteHelpers.Materials.StrapShapeToString(mat.StrapShape);

			this.Manufacturer = FindMatchingManufacturer(manufacturers, mat.ManufacturerId);

			float newWeight = 0;
			if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.CanadaMetric) == true)
			{
				// Canada metric path: the mass is converted from suite units, then from mass to
				// force, before the division below.
				float massPerLength = Units.MassFromSuite(mat.MassPerLength);
				massPerLength = Units.ConvertMassToForce(massPerLength);
				newWeight = massPerLength;
			}
			else
			{
				// Other configurations read the suite value as pounds and convert it to the
				// internal mass unit.
				newWeight = this.unitConverter.MassToInternal(mat.MassPerLength, Daldaren.Shared.Units.MassUnits.lb);
			}
			// For example, a converted mass of 6 over a converted length of 3 gives 2. Float
			// division means a zero length gives infinity, or NaN when the mass is also 0, rather
			// than an exception.
			this.weight = newWeight / Units.DistanceFromSuite(mat.Length);
		}
		/// <summary>
		/// Builds the material from a bracing assembly. Load data comes from the engineering API,
		/// nail text from the assembly's fixings matched against fasteners, and dimensions from the
		/// first composite member found among the supplied braces.
		/// </summary>
		public InventorySteelBracing(
            AssemblyWallStripBracingHandle mat,
			IEnumerable<FastenerHandle> fasteners,
			IEnumerable<WallBracingHandle> wallBracing,
			IEnumerable<WallBracingHandle> speedBracing,
			Manufacturers manufacturers) : base(mat)
		{
			this.MaterialType = MaterialType.SteelBracing;
			this.MaterialCategory = MaterialCategory.SteelBracing;
			this.Manufacturer = FindMatchingManufacturer(manufacturers, mat.ManufacturerId);

            // The cached entity is used only when it is an IWallBracingAssembly; otherwise no load
            // lookup is made.
            var assembly = DataModel.Instance.MaterialCache.Find(mat).Entity as IWallBracingAssembly;
            IWallBracingAssemblyMaxLoad maxLoading = assembly is null ? null : Daldaren.Materials.InventoryMaterial._engPropAPI.GetWallBracingMaxLoadAndLoadValues(assembly);
            if (maxLoading is not null)
            {
				// Wall height and max load are unit-converted, but the installation angle is
				// stored as the API returns it. Without a load result, all three stay 0.
				this.wallHeight = unitConverter.DistanceFromSuite(maxLoading.WallHeight);
				this.installAngle = maxLoading.InstallationAngle;
                this.maxLoad = unitConverter.ConcentratedLoadFromSuite(maxLoading.MaximumLoad);
            }
            // Only the first fixing whose ConnectionPartsId is exactly "Plate", or exactly "Stud",
            // is used; any others are ignored.
            var plateFixingInfo = mat.Fixings.Where(info => info.ConnectionPartsId == "Plate").FirstOrDefault();
            var studFixingInfo = mat.Fixings.Where(info => info.ConnectionPartsId == "Stud").FirstOrDefault();
			if (plateFixingInfo != null)
			{
                var plate = fasteners.Where(f => f.Id == plateFixingInfo.FastenerId).FirstOrDefault();
				if (plate != null)
				{
                    // A count of 8 gives "8 - " followed by the fastener name. If the fixing or
                    // its fastener is missing, the nail text stays empty.
                    this.plateNails = $"{plateFixingInfo.Count.ToString()} - {plate.Name}";
				}
			}
            if(studFixingInfo != null)
            {
                var stud = fasteners.Where(f => f.Id == studFixingInfo.FastenerId).FirstOrDefault();
				if (stud != null)
				{
                    this.studNails = $"{studFixingInfo.Count.ToString()} - {stud.Name}";
				}
			}

            // Get a constituent member's specifications to carry over.
            float width = 0; float thickness = 0, length = 0; int gauge = 0; string strapShape = string.Empty;
			// Members are tried in order, and the loop stops at the first one found, so later
			// members never contribute.
			foreach (Guid idMember in mat.CompositeMemberIDs)
			{
                WallBracingHandle brace = wallBracing.FirstOrDefault(m => m.Id == idMember);
                // A member absent from wallBracing is looked for in speedBracing.
                brace ??= speedBracing.FirstOrDefault(m => m.Id == idMember);
                if (brace is not null)
				{
					width = unitConverter.DistanceFromSuite(brace.Width);
					thickness = unitConverter.DistanceFromSuite(brace.Thickness);
					length = unitConverter.DistanceFromSuite(brace.Length);
					gauge = Convert.ToInt32(brace.Gauge);
					strapShape = SuiteHelpers.Materials.StrapShapeToString(brace.StrapShape);

					break;
				}
			}

			// When no member matches, width, depth, length and gauge end up 0 and the strap shape
			// is empty.
			this.ActualWidth = width;
			this.ActualDepth = thickness;
			this.length = length;
			this.steelGauge = gauge;
			this.strapShape = strapShape;
		}
	
		/// <summary>
		/// Compares the base data first, then every bracing field, weight included.
		/// </summary>
		internal override bool IsSame(InventoryMaterial material)
		{
			if (base.IsSame(material) == false)
				return false;

			// Throws InvalidCastException if the base comparison passes for a different subtype.
			InventorySteelBracing other = (InventorySteelBracing)material;

			// Floats are compared exactly, so values that differ only by rounding after unit
			// conversion count as different; strings use ordinal equality.
			return length == other.length 
				&& steelGauge == other.steelGauge 
				&& wallHeight == other.wallHeight 
				&& installAngle == other.installAngle 
				&& plateNails == other.plateNails 
				&& studNails == other.studNails 
				&& maxLoad == other.maxLoad 
				&& strapShape == other.strapShape 
				&& weight == other.weight;
		}

		internal override InventoryMaterial Copy()
		{
			return new InventorySteelBracing(this);
		}
	}
}
