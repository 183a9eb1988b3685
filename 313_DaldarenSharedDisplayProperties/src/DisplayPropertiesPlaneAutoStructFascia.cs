/*
 * Presents an IAutoFasciaProperties object in a property grid as structural fascia rows and rake
 * fascia rows. Every row wraps a field of that object in a new EnumPicker, YesNo, Distance or
 * material selection on each read, and writes the unwrapped value back on set. Which rows appear
 * is decided by chained Browsable predicates named in DynamicBrowsable. BrowsableAutoStructFascia
 * gates the rest. The generation pickers, marked RefreshProperties.All, change what the later
 * predicates return, so the grid re-queries them. CategoryName and CategoryHint place all rows in
 * one category that a container can change.
 */
using static Daldaren.Shared.Units;
using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Security;
using Daldaren.SecureLicense;
using static Daldaren.SuiteHelpers.Facilities;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	[LicensedReadOnlyProperty(new LicenseCategory[]
	{
		LicenseCategory.FasciaStructuralProgram
	})]
	public class DisplayPropertiesPlaneAutoStructFascia : DisplayPropertiesBase
	{
		// Row getters and setters dereference this without their own null check; the gating
		// predicates test it for null before the dependent rows can be shown.
		private IAutoFasciaProperties properties;

		// When true, the fascia rows are shown only while ViewedAsProperties is true.
		[Browsable(false)]
		public bool endDefProperties;

		// When true, every rake-related predicate returns false, whatever the other flags are.
		[Browsable(false)]
		public bool OnNorthlight;

		// False hides all rows gated by BrowsableAutoStructFascia; the IAutoFasciaProperties
		// constructor sets it from whether the supplied object is non-null.
		[Browsable(false)]
		public bool HasFascia = true;

		// Read by every row through DynamicCategorySortHint("CategoryName", "CategoryHint"), so
		// changing it moves the whole group.
		private ushort categoryHint = 2;

		private Strings.ID categoryName = Strings.ID.propertiesStructFascia2_name;

		public DisplayPropertiesPlaneAutoStructFascia()
		{
			// The parameterless constructor always creates its own AutoStructuralFascia set, so
			// properties starts non-null.
			this.properties = new PropertiesPlaneAutoFascia(FasciaType.AutoStructuralFascia);
		}

		public DisplayPropertiesPlaneAutoStructFascia(IAutoFasciaProperties copy)
		{
			this.properties = copy;
			// Passing null leaves properties null and HasFascia false, so
			// BrowsableAutoStructFascia is false and the gated rows stay hidden.
			this.HasFascia = (this.properties != null);
		}

		public DisplayPropertiesPlaneAutoStructFascia(DisplayPropertiesPlaneAutoStructFascia copy) : base(copy)
		{
			// Shares the source's properties reference rather than copying the object, so edits
			// through either wrapper change the same data.
			this.properties = copy.properties;
		}

		[Browsable(false)]
		public IAutoFasciaProperties Properties
		{
			get
			{
				return this.properties;
			}
			set
			{
				this.properties = value;
			}
		}

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get
			{
				return Strings.Text(Strings.ID.type_structuralFasciaPlane);
			}
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
				return Strings.Text(Strings.ID.type_structuralFasciaPlane);
			}
		}

		[Browsable(false)]
		public bool BrowsableAutoStructFascia
		{
			get
			{
				// Example: properties set, HasFascia true, endDefProperties true and
				// ViewedAsProperties false gives false, hiding every fascia row; with
				// ViewedAsProperties true it gives true.
				return this.properties != null && this.HasFascia && (!this.endDefProperties || this.ViewedAsProperties);
			}
		}

		[Browsable(false)]
		public bool BrowsableDisplayGenerateStructuralFascia
		{
			get
			{
				// The && order matters, because the picker getter dereferences properties, which
				// the first operand has already checked. With NoFascia chosen, the rows keyed to
				// this predicate hide but the generation picker stays visible.
				return this.BrowsableAutoStructFascia && (AutoFasciaGeneration)this.DisplayAutoStructuralFasciaGenerationType.CurrentData != AutoFasciaGeneration.NoFascia;
			}
		}

		[Browsable(false)]
		public bool BrowsableDisplayGenerateStructuralFasciaAtRake
		{
			get
			{
				// True only off a northlight, with the fascia visible and a rake type other than
				// None; the rake detail predicates build on this.
				return !this.OnNorthlight && this.BrowsableAutoStructFascia && (FasciaAtRakeGeneration)this.DisplayStructuralFasciaAtRakeGenerationType.CurrentData != FasciaAtRakeGeneration.None;
			}
		}

		[Browsable(false)]
		public ushort CategoryHint
		{
			get
			{
				return this.categoryHint;
			}
			set
			{
				this.categoryHint = value;
			}
		}

		[Browsable(false)]
		public Strings.ID CategoryName
		{
			get
			{
				return this.categoryName;
			}
			set
			{
				this.categoryName = value;
			}
		}

		[Browsable(false)]
		public bool BrowsableDisplayFasciaAtRakeGenerationType
		{
			get
			{
				// This ignores HasFascia, endDefProperties and ViewedAsProperties, so the rake
				// type picker can show while the structural fascia rows are hidden.
				return !this.OnNorthlight && this.properties != null;
			}
		}

		[Browsable(false)]
		public bool IsGenericFasciaAtRake
		{
			get
			{
				// Selects the width and depth rows. The Material case below instead selects the
				// rake material and rake supplied rows.
				return !this.OnNorthlight && this.BrowsableAutoStructFascia && this.IsFasciaAtRakeASeparateMaterial && this.properties.FasciaAtRakeGenerationType == FasciaAtRakeGeneration.Generic;
			}
		}

		[Browsable(false)]
		public bool IsMaterialFasciaAtRake
		{
			get
			{
				return !this.OnNorthlight && this.BrowsableAutoStructFascia && this.IsFasciaAtRakeASeparateMaterial && this.properties.FasciaAtRakeGenerationType == FasciaAtRakeGeneration.Material;
			}
		}

		[Browsable(false)]
		public bool IsFasciaAtRakeASeparateMaterial
		{
			get
			{
				// Through the predicate it calls, this requires OnNorthlight false, a visible
				// fascia and a rake type other than None.
				return this.BrowsableDisplayGenerateStructuralFasciaAtRake && this.properties.FasciaAtRakeGenerationType != FasciaAtRakeGeneration.None;
			}
		}

		[Browsable(false)]
		public bool IsBrowsableFasciaAtRakeVerticalOffSet
		{
			get
			{
				// True for the Material and Generic rake types only.
				return !this.OnNorthlight && this.IsFasciaAtRakeASeparateMaterial && (this.properties.FasciaAtRakeGenerationType == FasciaAtRakeGeneration.Material || this.properties.FasciaAtRakeGenerationType == FasciaAtRakeGeneration.Generic);
			}
		}

		[LocDisplayName(Strings.ID.type_propertiesStructFascia2_status2_name)]
		[LocDescription(Strings.ID.type_propertiesStructFascia2_status2_description)]
		[DynamicCategorySortHint("CategoryName", "CategoryHint")]
		[DynamicBrowsable("BrowsableAutoStructFascia")]
		[RefreshProperties(RefreshProperties.All)]
		[SortHint(10)]
		public EnumPicker DisplayAutoStructuralFasciaGenerationType
		{
			get
			{
				// Each read builds a new picker from the current enum value, and the setter casts
				// CurrentData back to AutoFasciaGeneration.
				return new EnumPicker(this.properties.AutoFasciaGenerationType);
			}
			set
			{
				this.properties.AutoFasciaGenerationType = (AutoFasciaGeneration)value.CurrentData;
			}
		}

		[LocDisplayName(Strings.ID.displayPropertiesFasciaStructFascia_placeAtShiftClicks_name)]
		[LocDescription(Strings.ID.displayPropertiesFasciaStructFascia_placeAtShiftClicks_description)]
		[DynamicCategorySortHint("CategoryName", "CategoryHint")]
		[DynamicBrowsable("BrowsableDisplayGenerateStructuralFascia")]
		[SortHint(11)]
		public YesNo DisplayPlaceStructuralAtShiftClicks
		{
			get
			{
				return new YesNo(this.properties.PlaceAtShiftClicks);
			}
			set
			{
				this.properties.PlaceAtShiftClicks = value.Value;
			}
		}

		[LocDisplayName(Strings.ID.type_propertiesFasciaPlane_structuralFasciaJustification_name)]
		[LocDescription(Strings.ID.type_propertiesFasciaPlane_structuralFasciaJustification_description)]
		[DynamicCategorySortHint("CategoryName", "CategoryHint")]
		[DynamicBrowsable("BrowsableDisplayGenerateStructuralFascia")]
		[RefreshProperties(RefreshProperties.All)]
		[SortHint(20)]
		public EnumPicker DisplayStructuralJustification
		{
			get
			{
				return new EnumPicker(this.properties.Justification);
			}
			set
			{
				this.properties.Justification = (FasciaJustification)value.CurrentData;
			}
		}

		[LocDisplayName(Strings.ID.type_propertiesStructFascia2_trimMembers_name)]
		[LocDescription(Strings.ID.type_propertiesStructFascia2_trimMembers_description)]
		[DynamicCategorySortHint("CategoryName", "CategoryHint")]
		[DynamicBrowsable("BrowsableDisplayGenerateStructuralFascia")]
		[SortHint(30)]
		public YesNo DisplayStructuralTrimMembers
		{
			get
			{
				return new YesNo(this.properties.TrimMembers);
			}
			set
			{
				this.properties.TrimMembers = value.Value;
			}
		}

		[LocDisplayName(Strings.ID.type_propertiesFasciaPlane_material_name)]
		[LocDescription(Strings.ID.type_propertiesFasciaPlane_material_description)]
		[DynamicCategorySortHint("CategoryName", "CategoryHint")]
		[DynamicBrowsable("BrowsableDisplayGenerateStructuralFascia")]
		[SortHint(40)]
		public DisplayDesignMaterialSelection DisplayStructuralFasciaMaterial
		{
			get
			{
				// A new selection wrapper over the stored FasciaMaterial is built on each read,
				// shown by modeled thickness and using the base FacilityAccessor.
				return new DisplayDesignMaterialSelection(this.properties.FasciaMaterial, DisplayDesignMaterialSelection.MaterialSelectionDisplayType.ModeledThickness, base.FacilityAccessor, null);
			}
			set
			{
				// Stores the selection held by the edited wrapper, replacing the previous
				// FasciaMaterial.
				this.properties.FasciaMaterial = value.ContainedSelection;
			}
		}

		[DynamicCategorySortHint("CategoryName", "CategoryHint")]
		[LocDisplayName(Strings.ID.displayPropertiesFasciaStructuralFascia_verticalOffset_name)]
		[LocDescription(Strings.ID.displayPropertiesFasciaStructuralFascia_verticalOffset_description)]
		[DynamicBrowsable("BrowsableDisplayGenerateStructuralFascia")]
		[SortHint(60)]
		public Distance DisplayStructuralFasciaVerticalOffset
		{
			get
			{
				// The allowed range is -2000 to 2000 in LengthUnits.SxthInch, converted to
				// internal units; the rake vertical offset uses the same bounds.
				return new Distance(this.properties.VerticalOffset, UnitsFactory.DefaultInstance.DistanceToInternal(-2000f, LengthUnits.SxthInch), UnitsFactory.DefaultInstance.DistanceToInternal(2000f, LengthUnits.SxthInch));
			}
			set
			{
				this.properties.VerticalOffset = value.Value;
			}
		}

		[LocDisplayName(Strings.ID.type_propertiesStructFascia2_status_name)]
		[LocDescription(Strings.ID.type_propertiesStructFascia2_status_description)]
		[DynamicCategorySortHint("CategoryName", "CategoryHint")]
		[DynamicBrowsable("BrowsableDisplayGenerateStructuralFascia")]
		[SortHint(70)]
		public YesNo DisplayStructuralSupplied
		{
			get
			{
				return new YesNo(this.properties.Supplied);
			}
			set
			{
				this.properties.Supplied = value.Value;
			}
		}

		// Changing the rake type re-queries all rows, switching between the generic width and
		// depth rows and the material and supplied rows.
		[DynamicBrowsable("BrowsableDisplayFasciaAtRakeGenerationType")]
		[LocDisplayName(Strings.ID.displayPropertiesFasciaPlane_generateFasciaAtRake_name)]
		[LocDescription(Strings.ID.displayPropertiesFasciaPlane_generateFasciaAtRake_description)]
		[DynamicCategorySortHint("CategoryName", "CategoryHint")]
		[SortHint(80)]
		[RefreshProperties(RefreshProperties.All)]
		public EnumPicker DisplayStructuralFasciaAtRakeGenerationType
		{
			get
			{
				return new EnumPicker(this.properties.FasciaAtRakeGenerationType);
			}
			set
			{
				this.properties.FasciaAtRakeGenerationType = (FasciaAtRakeGeneration)value.CurrentData;
			}
		}

		[LocDisplayName(Strings.ID.type_fasciaProps_rakeMaterialWidth_name)]
		[LocDescription(Strings.ID.type_fasciaProps_rakeMaterialWidth_description)]
		[DynamicCategorySortHint("CategoryName", "CategoryHint")]
		[DynamicBrowsable("IsGenericFasciaAtRake")]
		[SortHint(82)]
		[RefreshProperties(RefreshProperties.All)]
		public Distance GenericStructuralRakeMaterialWidth
		{
			get
			{
				// Reads the actual width of the selected rake material and converts it to a
				// display Distance through the helper.
				return GenericEntityPropertiesHelper.GetGenericPropertyWidth(this.properties.RakeMaterial.SelectedInstanceMaterial.ActualWidth);
			}
			set
			{
				// Input is ignored unless the generic rake case is active, so the stored rake
				// material is left as it was otherwise.
				if (this.IsGenericFasciaAtRake)
				{
					// Replaces RakeMaterial with the material the helper returns for the requested
					// width, within the roof fascia application category.
					this.properties.RakeMaterial = GenericEntityPropertiesHelper.GetGenericMaterialAtWidth(this.properties.RakeMaterial, value.Value, GenericEntityPropertiesHelper.GetApplicableRoofSolidMemberMaterialAppCat(MaterialApplicationCategory.RoofFasciaSB));
				}
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		[DynamicBrowsable("IsGenericFasciaAtRake")]
		[DynamicCategorySortHint("CategoryName", "CategoryHint")]
		[SortHint(84)]
		[LocDisplayName(Strings.ID.type_fasciaProps_rakeMaterialDepth_name)]
		[LocDescription(Strings.ID.type_fasciaProps_rakeMaterialDepth_description)]
		public Distance GenericStructuralRakeMaterialDepth
		{
			get
			{
				return GenericEntityPropertiesHelper.GetGenericPropertyDepth(this.properties.RakeMaterial.SelectedInstanceMaterial.ActualDepth);
			}
			set
			{
				if (this.IsGenericFasciaAtRake)
				{
					// Uses the same guard and category as the width setter, but passes the
					// requested depth.
					this.properties.RakeMaterial = GenericEntityPropertiesHelper.GetGenericMaterialAtDepth(this.properties.RakeMaterial, value.Value, GenericEntityPropertiesHelper.GetApplicableRoofSolidMemberMaterialAppCat(MaterialApplicationCategory.RoofFasciaSB));
				}
			}
		}

		[DynamicCategorySortHint("CategoryName", "CategoryHint")]
		[LocDisplayName(Strings.ID.type_fasciaProps_rakeMaterial_name)]
		[LocDescription(Strings.ID.type_fasciaProps_rakeMaterial_description)]
		[DynamicBrowsable("IsMaterialFasciaAtRake")]
		[SortHint(90)]
		public DisplayDesignMaterialSelection DisplayStructuralRakeMaterial
		{
			get
			{
				// Built the same way as the fascia material row, but over RakeMaterial.
				return new DisplayDesignMaterialSelection(this.properties.RakeMaterial, DisplayDesignMaterialSelection.MaterialSelectionDisplayType.ModeledThickness, base.FacilityAccessor, null);
			}
			set
			{
				this.properties.RakeMaterial = value.ContainedSelection;
			}
		}

		[DynamicCategorySortHint("CategoryName", "CategoryHint")]
		[DynamicBrowsable("IsBrowsableFasciaAtRakeVerticalOffSet")]
		[LocDisplayName(Strings.ID.type_fasciaProps_rakeVerticalOffset_name)]
		[LocDescription(Strings.ID.type_fasciaProps_rakeVerticalOffset_description)]
		[SortHint(110)]
		public Distance DisplayStructuralRakeVerticalOffset
		{
			get
			{
				return new Distance(this.properties.RakeVerticalOffset, UnitsFactory.DefaultInstance.DistanceToInternal(-2000f, LengthUnits.SxthInch), UnitsFactory.DefaultInstance.DistanceToInternal(2000f, LengthUnits.SxthInch));
			}
			set
			{
				this.properties.RakeVerticalOffset = value.Value;
			}
		}

		[DynamicBrowsable("IsMaterialFasciaAtRake")]
		[DynamicCategorySortHint("CategoryName", "CategoryHint")]
		[LocDisplayName(Strings.ID.type_fasciaProps_rakeSupplied_name)]
		[LocDescription(Strings.ID.type_fasciaProps_rakeSupplied_description)]
		[SortHint(120)]
		public YesNo DisplayStructuralRakeSupplied
		{
			get
			{
				// Shown only in the Material rake case, together with the rake material row.
				return new YesNo(this.properties.RakeSupplied);
			}
			set
			{
				this.properties.RakeSupplied = value.Value;
			}
		}
	}
}
