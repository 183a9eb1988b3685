/*
 * Adapts a CommonShearFrameProperties object to a property-grid style editor. Each public Display*
 * property wraps one stored field in an editor value type (YesNo, Distance, EnumPicker,
 * DisplayNonDesignMaterial, Quantity, ForcePerUnitLength) when read, and unwraps the edited value
 * back into the same field when written. The hidden boolean properties are named as strings in
 * DynamicBrowsable attributes, so the grid shows or hides a row from current values in the
 * contained object. The rows marked RefreshProperties.All are the ones whose setters change a
 * field that those booleans read, so the grid re-queries visibility after them. GetBaseProperties
 * returns the object these setters write to.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
	public class DisplayCommonShearFrameProperties : DisplayCommonShearFramePropertiesBase
	{
		/// <summary>
		/// Every getter and setter below goes through this cast of the base's ContainedProps. If
		/// that holds another type the cast throws InvalidCastException. If it is null, the cast
		/// yields null and the first member access throws NullReferenceException.
		/// </summary>
		[Browsable(false)]
		public CommonShearFrameProperties ContainedProperties
		{
			get
			{
				return (CommonShearFrameProperties)ContainedProps;
			}
		}

		/// <summary>
		/// These flags are computed on each call from the contained object, not cached. A setter's
		/// change is therefore visible the next time the grid evaluates a DynamicBrowsable name.
		/// </summary>
		[Browsable(false)]
		public bool HasOverlayOnPrimarySide => ContainedProperties.Primary_PanelOverlay;

		[Browsable(false)]
		public bool IsSecondarySheathingNone => ContainedProperties.Secondary_SheathingMaterialNone;

		[Browsable(false)]
		public bool HasOverlayOnSecondarySide => ContainedProperties.Secondary_PanelOverlay;

		/// <summary>
		/// Only PlateMaterialMethod.Custom makes the matching material row visible. Any other
		/// method hides it, but the stored material field is left as it was.
		/// </summary>
		[Browsable(false)]
		public bool SheetEdgeStudsAreCustom => ContainedProperties.SheetEdgeStudMethod == PlateMaterialMethod.Custom;

		[Browsable(false)]
		public bool EndPostStudsAreCustom => ContainedProperties.EndPostMethod == PlateMaterialMethod.Custom;

		/// <summary>
		/// Overlay rows on the primary side need both the overlay flag and the base's
		/// primary-sheathing visibility. Turning primary sheathing off hides them even when the
		/// overlay flag is still true.
		/// </summary>
		[Browsable(false)]
		public bool BrowsablePrimaryOverlayProperties => HasOverlayOnPrimarySide && BrowsablePrimarySheathingProperties;

		/// <summary>
		/// The secondary side is shown only when a secondary sheathing material is chosen (not
		/// None) and the base's IsBracingMethodNotLIB holds. The overlay, alternate-fastener and
		/// spacing rows of that side all chain from this value.
		/// </summary>
		[Browsable(false)]
		public bool BrowsableSecondarySheathingProperties => !IsSecondarySheathingNone && IsBracingMethodNotLIB;

		[Browsable(false)]
		public bool BrowsableSecondaryOverlayProperties => HasOverlayOnSecondarySide && BrowsableSecondarySheathingProperties;

		/// <summary>
		/// This is the complement of the bracing-method test above. A let-in brace material row
		/// appears only for brace panels whose method is exactly BracingMethods.LIB.
		/// </summary>
		[Browsable(false)]
		public bool BrowsableLetInBracingMaterial => IsBracePanel && ContainedProperties.BracingMethod == BracingMethods.LIB;

		[Browsable(false)]
		public bool BrowsableTopPlateMaterial => ContainedProperties.TopPlateSelectionMethod == PlateMaterialMethod.Custom;

		[Browsable(false)]
		public bool BrowsableBottomPlateMaterial => ContainedProperties.BottomPlateSelectionMethod == PlateMaterialMethod.Custom;

		/// <summary>
		/// Alternate spacing rows need the alternate fastener picker to be visible and a real type
		/// chosen. Picking None in DisplayAltFastenerType_Primary hides both spacing rows on the
		/// next refresh.
		/// </summary>
		[Browsable(false)]
		public bool BrowsablePrimaryAlternateFasteners => BrowsablePrimarySheathingProperties && !ContainedProperties.Primary_AlternateFastenerTypeNone;

		[Browsable(false)]
		public bool BrowsableSecondaryAlternateFasteners => BrowsableSecondarySheathingProperties && !ContainedProperties.Secondary_AlternateFastenerTypeNone;

		/// <summary>
		/// This constructor leaves ContainedProps to whatever the base constructor sets. The
		/// accessors then depend on that value having been assigned before use.
		/// </summary>
		public DisplayCommonShearFrameProperties()
		{
		}

		/// <summary>
		/// The base constructor runs first with propsToDisplay. The body then replaces
		/// ContainedProps with a newly constructed CommonShearFrameProperties built from it. All
		/// later edits target that new instance, which GetBaseProperties hands back.
		/// </summary>
		public DisplayCommonShearFrameProperties(CommonShearFrameProperties propsToDisplay)
			: base(propsToDisplay)
		{
			ContainedProps = new CommonShearFrameProperties(propsToDisplay);
		}

		/// <summary>
		/// Toggling the overlay flips HasOverlayOnPrimarySide, which feeds
		/// BrowsablePrimaryOverlayProperties. That is why this row requests a full refresh: the
		/// primary layer material row below may appear or disappear.
		/// </summary>
		[LocDisplayName(Strings.ID.IDS_DPDCSFP_OVERLAY_PRIMARY)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_OVERLAY_PRIMARY_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_SHEATHING_INSTALLATION, (ushort)40)]
		[RefreshProperties(RefreshProperties.All)]
		[SortHint(20)]
		[DynamicBrowsable("BrowsablePrimarySheathingProperties")]
		public YesNo DisplayPanelOverlay_Primary
		{
			get
			{
				return new YesNo(ContainedProperties.Primary_PanelOverlay);
			}
			set
			{
				ContainedProperties.Primary_PanelOverlay = value.Value;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_PRIMARY_MATERIAL_PRIMARY)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_PRIMARY_MATERIAL_PRIMARY_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_SHEATHING_INSTALLATION, (ushort)40)]
		[SortHint(30)]
		[DynamicBrowsable("BrowsablePrimaryOverlayProperties")]
		public DisplayNonDesignMaterial DisplayPrimaryLayerMaterial_Primary
		{
			get
			{
				// GetMaterialPicker is a base helper. Unlike the alternate fastener and secondary
				// sheathing pickers, no None handling is added here, so the setter writes only the
				// material selection.
				return GetMaterialPicker(ContainedProperties.Primary_PrimaryLayerMaterial);
			}
			set
			{
				ContainedProperties.Primary_PrimaryLayerMaterial = value.MaterialSelection;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_SPACING_PRIMARY)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_SPACING_PRIMARY_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_SHEATHING_INSTALLATION, (ushort)40)]
		[SortHint(50)]
		[DynamicBrowsable("BrowsablePrimarySheathingProperties")]
		public Distance DisplayPerimeterFastenerSpacing_Primary
		{
			get
			{
				// All eight spacing rows in this class pass the same 0f and
				// Units.TolInchToInternal * 100f as the extra Distance arguments. The setter
				// stores value.Value as given, with no check of its own.
				return new Distance(ContainedProperties.Primary_PerimeterFastenerSpacing, 0f, Units.TolInchToInternal * 100f);
			}
			set
			{
				ContainedProperties.Primary_PerimeterFastenerSpacing = value.Value;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_FIELD_SPACING_PRIMARY)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_FIELD_SPACING_PRIMARY_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_SHEATHING_INSTALLATION, (ushort)40)]
		[SortHint(60)]
		[DynamicBrowsable("BrowsablePrimarySheathingProperties")]
		public Distance DisplayInteriorFastenerSpacing_Primary
		{
			get
			{
				return new Distance(ContainedProperties.Primary_InteriorFastenerSpacing, 0f, Units.TolInchToInternal * 100f);
			}
			set
			{
				ContainedProperties.Primary_InteriorFastenerSpacing = value.Value;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_ALT_TYPE_PRIMARY)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_ALT_TYPE_PRIMARY_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_SHEATHING_INSTALLATION, (ushort)40)]
		[SortHint(70)]
		[DynamicBrowsable("BrowsablePrimarySheathingProperties")]
		[RefreshProperties(RefreshProperties.All)]
		public DisplayNonDesignMaterial DisplayAltFastenerType_Primary
		{
			get
			{
				// The options start from DisplayValidationResult, and the XOR toggles the ShowNone
				// bit only when the stored None flag is set. So the option set differs between the
				// None and not-None cases in exactly that one bit.
				MaterialPickerOptions materialPickerOptions = MaterialPickerOptions.DisplayValidationResult;
				if (ContainedProperties.Primary_AlternateFastenerTypeNone)
				{
					materialPickerOptions ^= MaterialPickerOptions.ShowNone;
				}
				// IsNoneSelected is seeded from the stored flag so that the picker opens showing
				// None when None was saved. The setter below reads it back to round-trip the
				// choice.
				return new DisplayNonDesignMaterial(ContainedProperties.Primary_AlternateFastenerType, materialPickerOptions, base.FacilityAccessor)
				{
					IsNoneSelected = ContainedProperties.Primary_AlternateFastenerTypeNone
				};
			}
			set
			{
				// Both fields are written unconditionally. The material field therefore takes
				// value.MaterialSelection even when IsNoneSelected is true. The None flag is the
				// one that drives BrowsablePrimaryAlternateFasteners.
				ContainedProperties.Primary_AlternateFastenerType = value.MaterialSelection;
				ContainedProperties.Primary_AlternateFastenerTypeNone = value.IsNoneSelected;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_ALT_SPACING_PRIMARY)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_ALT_SPACING_PRIMARY_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_SHEATHING_INSTALLATION, (ushort)40)]
		[SortHint(80)]
		[DynamicBrowsable("BrowsablePrimaryAlternateFasteners")]
		public Distance DisplayAltPerimeterFastenerSpacing_Primary
		{
			get
			{
				return new Distance(ContainedProperties.Primary_AlternatePerimeterFastenerSpacing, 0f, Units.TolInchToInternal * 100f);
			}
			set
			{
				ContainedProperties.Primary_AlternatePerimeterFastenerSpacing = value.Value;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_ALT_FIELD_SPACING_PRIMARY)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_ALT_FIELD_SPACING_PRIMARY_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_SHEATHING_INSTALLATION, (ushort)40)]
		[SortHint(90)]
		[DynamicBrowsable("BrowsablePrimaryAlternateFasteners")]
		public Distance DisplayAltInteriorFastenerSpacing_Primary
		{
			get
			{
				return new Distance(ContainedProperties.Primary_AlternateInteriorFastenerSpacing, 0f, Units.TolInchToInternal * 100f);
			}
			set
			{
				ContainedProperties.Primary_AlternateInteriorFastenerSpacing = value.Value;
			}
		}

		/// <summary>
		/// This row is gated on IsBracingMethodNotLIB alone, not on
		/// BrowsableSecondarySheathingProperties. That other property depends on this row's None
		/// flag, so using it would hide the only control that can clear None again.
		/// </summary>
		[LocDisplayName(Strings.ID.IDS_DPDCSFP_SECOND_MATERIAL_SECONDARY)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_SECOND_MATERIAL_SECONDARY_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_SHEATHING_INSTALLATION, (ushort)40)]
		[SortHint(100)]
		[DynamicBrowsable("IsBracingMethodNotLIB")]
		[RefreshProperties(RefreshProperties.All)]
		public DisplayNonDesignMaterial DisplaySheathingMaterial_Secondary
		{
			get
			{
				// FormOptions is assigned outright after GetMaterialPicker returns, so any options
				// the helper set are replaced. The None bit is then toggled with the same XOR rule
				// as the alternate fastener pickers.
				DisplayNonDesignMaterial materialPicker = GetMaterialPicker(ContainedProperties.Secondary_SheathingMaterial);
				materialPicker.FormOptions = MaterialPickerOptions.DisplayValidationResult;
				if (ContainedProperties.Secondary_SheathingMaterialNone)
				{
					materialPicker.FormOptions ^= MaterialPickerOptions.ShowNone;
				}
				materialPicker.IsNoneSelected = ContainedProperties.Secondary_SheathingMaterialNone;
				return materialPicker;
			}
			set
			{
				// The material and the None flag are stored together. Setting None makes
				// IsSecondarySheathingNone true, which hides every other secondary-side row after
				// the refresh this row requests.
				ContainedProperties.Secondary_SheathingMaterial = value.MaterialSelection;
				ContainedProperties.Secondary_SheathingMaterialNone = value.IsNoneSelected;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_EDGE_BLOCKED_SECONDARY)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_EDGE_BLOCKED_SECONDARY_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_SHEATHING_INSTALLATION, (ushort)40)]
		[SortHint(110)]
		[DynamicBrowsable("BrowsableSecondarySheathingProperties")]
		public YesNo DisplayEdgesBlocked_Secondary
		{
			get
			{
				return new YesNo(ContainedProperties.Secondary_EdgesBlocked);
			}
			set
			{
				ContainedProperties.Secondary_EdgesBlocked = value.Value;
			}
		}

		/// <summary>
		/// Like the primary overlay, this flag decides whether
		/// DisplayPrimaryLayerMaterial_Secondary is shown. Hence the full refresh.
		/// </summary>
		[LocDisplayName(Strings.ID.IDS_DPDCSFP_OVERLAY_SECONDARY)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_OVERLAY_SECONDARY_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_SHEATHING_INSTALLATION, (ushort)40)]
		[RefreshProperties(RefreshProperties.All)]
		[SortHint(120)]
		[DynamicBrowsable("BrowsableSecondarySheathingProperties")]
		public YesNo DisplayPanelOverlay_Secondary
		{
			get
			{
				return new YesNo(ContainedProperties.Secondary_PanelOverlay);
			}
			set
			{
				ContainedProperties.Secondary_PanelOverlay = value.Value;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_PRIMARY_MATERIAL_SECONDARY)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_PRIMARY_MATERIAL_SECONDARY_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_SHEATHING_INSTALLATION, (ushort)40)]
		[SortHint(130)]
		[DynamicBrowsable("BrowsableSecondaryOverlayProperties")]
		public DisplayNonDesignMaterial DisplayPrimaryLayerMaterial_Secondary
		{
			get
			{
				return GetMaterialPicker(ContainedProperties.Secondary_PrimaryLayerMaterial);
			}
			set
			{
				ContainedProperties.Secondary_PrimaryLayerMaterial = value.MaterialSelection;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_FASTENER_SECONDARY)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_FASTENER_SECONDARY_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_SHEATHING_INSTALLATION, (ushort)40)]
		[SortHint(140)]
		[DynamicBrowsable("BrowsableSecondarySheathingProperties")]
		public DisplayNonDesignMaterial DisplayFastenerType_Secondary
		{
			get
			{
				// The two-argument DisplayNonDesignMaterial constructor is used, with no options
				// and no None state. So this fastener cannot be set to None, unlike the alternate
				// fastener.
				return new DisplayNonDesignMaterial(ContainedProperties.Secondary_FastenerType, base.FacilityAccessor);
			}
			set
			{
				ContainedProperties.Secondary_FastenerType = value.MaterialSelection;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_SPACING_SECONDARY)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_SPACING_SECONDARY_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_SHEATHING_INSTALLATION, (ushort)40)]
		[SortHint(150)]
		[DynamicBrowsable("BrowsableSecondarySheathingProperties")]
		public Distance DisplayPerimeterFastenerSpacing_Secondary
		{
			get
			{
				return new Distance(ContainedProperties.Secondary_PerimeterFastenerSpacing, 0f, Units.TolInchToInternal * 100f);
			}
			set
			{
				ContainedProperties.Secondary_PerimeterFastenerSpacing = value.Value;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_FIELD_SPACING_SECONDARY)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_FIELD_SPACING_SECONDARY_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_SHEATHING_INSTALLATION, (ushort)40)]
		[SortHint(160)]
		[DynamicBrowsable("BrowsableSecondarySheathingProperties")]
		public Distance DisplayInteriorFastenerSpacing_Secondary
		{
			get
			{
				return new Distance(ContainedProperties.Secondary_InteriorFastenerSpacing, 0f, Units.TolInchToInternal * 100f);
			}
			set
			{
				ContainedProperties.Secondary_InteriorFastenerSpacing = value.Value;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_ALT_TYPE_SECONDARY)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_ALT_TYPE_SECONDARY_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_SHEATHING_INSTALLATION, (ushort)40)]
		[SortHint(170)]
		[DynamicBrowsable("BrowsableSecondarySheathingProperties")]
		[RefreshProperties(RefreshProperties.All)]
		public DisplayNonDesignMaterial DisplayAltFastenerType_Secondary
		{
			get
			{
				MaterialPickerOptions materialPickerOptions = MaterialPickerOptions.DisplayValidationResult;
				// This is the same option and None handling as DisplayAltFastenerType_Primary, but
				// on the secondary fields. Its None flag controls
				// BrowsableSecondaryAlternateFasteners.
				if (ContainedProperties.Secondary_AlternateFastenerTypeNone)
				{
					materialPickerOptions ^= MaterialPickerOptions.ShowNone;
				}
				return new DisplayNonDesignMaterial(ContainedProperties.Secondary_AlternateFastenerType, materialPickerOptions, base.FacilityAccessor)
				{
					IsNoneSelected = ContainedProperties.Secondary_AlternateFastenerTypeNone
				};
			}
			set
			{
				// Both values are stored regardless of IsNoneSelected, matching the primary
				// alternate fastener setter.
				ContainedProperties.Secondary_AlternateFastenerType = value.MaterialSelection;
				ContainedProperties.Secondary_AlternateFastenerTypeNone = value.IsNoneSelected;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_ALT_SPACING_SECONDARY)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_ALT_SPACING_SECONDARY_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_SHEATHING_INSTALLATION, (ushort)40)]
		[SortHint(180)]
		[DynamicBrowsable("BrowsableSecondaryAlternateFasteners")]
		public Distance DisplayAltPerimeterFastenerSpacing_Secondary
		{
			get
			{
				return new Distance(ContainedProperties.Secondary_AlternatePerimeterFastenerSpacing, 0f, Units.TolInchToInternal * 100f);
			}
			set
			{
				ContainedProperties.Secondary_AlternatePerimeterFastenerSpacing = value.Value;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_ALT_FIELD_SPACING_SECONDARY)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_ALT_FIELD_SPACING_SECONDARY_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_SHEATHING_INSTALLATION, (ushort)40)]
		[SortHint(190)]
		[DynamicBrowsable("BrowsableSecondaryAlternateFasteners")]
		public Distance DisplayAltInteriorFastenerSpacing_Secondary
		{
			get
			{
				return new Distance(ContainedProperties.Secondary_AlternateInteriorFastenerSpacing, 0f, Units.TolInchToInternal * 100f);
			}
			set
			{
				ContainedProperties.Secondary_AlternateInteriorFastenerSpacing = value.Value;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_LETIN_BRACING_MATERIAL)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_LETIN_BRACING_MATERIAL_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_TOP_BOTTOM_AND_STUDS, (ushort)50)]
		[SortHint(0)]
		[DynamicBrowsable("BrowsableLetInBracingMaterial")]
		public DisplayNonDesignMaterial DisplayLetInBraceMaterial
		{
			get
			{
				// This row is visible only through BrowsableLetInBracingMaterial, i.e. brace
				// panels using the LIB method. The stored material is kept when the row is hidden.
				return new DisplayNonDesignMaterial(ContainedProperties.LetInBraceMaterial, base.FacilityAccessor);
			}
			set
			{
				ContainedProperties.LetInBraceMaterial = value.MaterialSelection;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_METHOD_SET_ENDPOST)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_METHOD_SET_ENDPOST_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_TOP_BOTTOM_AND_STUDS, (ushort)50)]
		[RefreshProperties(RefreshProperties.All)]
		[SortHint(5)]
		public EnumPicker DisplayEndPostMethod
		{
			get
			{
				// EnumPicker is built from the current enum value. The setter unboxes CurrentData
				// back to PlateMaterialMethod, so the picker is expected to hold a value of that
				// enum. Changing it flips EndPostStudsAreCustom, hence the full refresh.
				return new EnumPicker(ContainedProperties.EndPostMethod);
			}
			set
			{
				EnumPicker enumPicker = value;
				ContainedProperties.EndPostMethod = (PlateMaterialMethod)enumPicker.CurrentData;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_MATERIAL_SET_ENDPOST)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_MATERIAL_SET_ENDPOST_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_TOP_BOTTOM_AND_STUDS, (ushort)50)]
		[SortHint(10)]
		[DynamicBrowsable("EndPostStudsAreCustom")]
		public DisplayNonDesignMaterial DisplayEndPostMaterial
		{
			get
			{
				return new DisplayNonDesignMaterial(ContainedProperties.EndPostMaterial, base.FacilityAccessor);
			}
			set
			{
				ContainedProperties.EndPostMaterial = value.MaterialSelection;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_PLIES_ENDPOST)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_PLIES_ENDPOST_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_TOP_BOTTOM_AND_STUDS, (ushort)50)]
		[SortHint(15)]
		public Quantity DisplayEndPostPly
		{
			get
			{
				// The stored ply count is wrapped with the fixed arguments 1, 10, 1 and 5, and the
				// setter writes value.Value back without further checks here.
				return new Quantity(ContainedProperties.EndPostPly, 1, 10, 1, 5);
			}
			set
			{
				ContainedProperties.EndPostPly = value.Value;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_MAX_SPACING)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_MAX_SPACING_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_TOP_BOTTOM_AND_STUDS, (ushort)50)]
		[SortHint(20)]
		public EnumPicker DisplayMaxStudSpacing
		{
			// No other row depends on MaximumStudSpacing, which is why this picker, unlike the
			// method pickers, does not request a refresh.
			get
			{
				return new EnumPicker(ContainedProperties.MaximumStudSpacing);
			}
			set
			{
				EnumPicker enumPicker = value;
				ContainedProperties.MaximumStudSpacing = (MaxStudSpacing)enumPicker.CurrentData;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_METHOD_SET_EDGESTUD)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_METHOD_SET_EDGESTUD_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_TOP_BOTTOM_AND_STUDS, (ushort)50)]
		[RefreshProperties(RefreshProperties.All)]
		[SortHint(30)]
		public EnumPicker DisplaySheetEdgeStudsMethod
		{
			get
			{
				return new EnumPicker(ContainedProperties.SheetEdgeStudMethod);
			}
			set
			{
				// Choosing Custom makes SheetEdgeStudsAreCustom true and reveals
				// DisplaySheetEdgeStudsMaterial. Any other choice hides it on refresh.
				EnumPicker enumPicker = value;
				ContainedProperties.SheetEdgeStudMethod = (PlateMaterialMethod)enumPicker.CurrentData;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_MATERIAL_SET_EDGESTUD)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_MATERIAL_SET_EDGESTUD_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_TOP_BOTTOM_AND_STUDS, (ushort)50)]
		[SortHint(40)]
		[DynamicBrowsable("SheetEdgeStudsAreCustom")]
		public DisplayNonDesignMaterial DisplaySheetEdgeStudsMaterial
		{
			get
			{
				return new DisplayNonDesignMaterial(ContainedProperties.SheetEdgeStudMaterial, base.FacilityAccessor);
			}
			set
			{
				ContainedProperties.SheetEdgeStudMaterial = value.MaterialSelection;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_METHOD_SET_TOPPLATE)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_METHOD_SET_TOPPLATE_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_TOP_BOTTOM_AND_STUDS, (ushort)50)]
		[RefreshProperties(RefreshProperties.All)]
		[SortHint(50)]
		public EnumPicker DisplayTopPlateMethod
		{
			get
			{
				return new EnumPicker(ContainedProperties.TopPlateSelectionMethod);
			}
			// Same pattern as the end-post method: this value alone drives
			// BrowsableTopPlateMaterial.
			set
			{
				EnumPicker enumPicker = value;
				ContainedProperties.TopPlateSelectionMethod = (PlateMaterialMethod)enumPicker.CurrentData;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_MATERIAL_SET_TOPPLATE)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_MATERIAL_SET_TOPPLATE_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_TOP_BOTTOM_AND_STUDS, (ushort)50)]
		[SortHint(60)]
		[DynamicBrowsable("BrowsableTopPlateMaterial")]
		public DisplayNonDesignMaterial DisplayTopPlateMaterial
		{
			get
			{
				return new DisplayNonDesignMaterial(ContainedProperties.TopPlateMaterial, base.FacilityAccessor);
			}
			set
			{
				ContainedProperties.TopPlateMaterial = value.MaterialSelection;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_METHOD_SET_BOTTOMPLATE)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_METHOD_SET_BOTTOMPLATE_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_TOP_BOTTOM_AND_STUDS, (ushort)50)]
		[RefreshProperties(RefreshProperties.All)]
		[SortHint(70)]
		public EnumPicker DisplayBottomPlateMethod
		{
			get
			{
				return new EnumPicker(ContainedProperties.BottomPlateSelectionMethod);
			}
			// The unboxed value drives BrowsableBottomPlateMaterial. The material row below is
			// shown only for PlateMaterialMethod.Custom.
			set
			{
				EnumPicker enumPicker = value;
				ContainedProperties.BottomPlateSelectionMethod = (PlateMaterialMethod)enumPicker.CurrentData;
			}
		}

		[LocDisplayName(Strings.ID.IDS_PROP_MATERIAL_SET_BOTTOMPLATE)]
		[LocDescription(Strings.ID.IDS_SPDCSFP_MATERIAL_SET_BOTTOMPLATE_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_PROP_TOP_BOTTOM_AND_STUDS, (ushort)50)]
		[SortHint(80)]
		[DynamicBrowsable("BrowsableBottomPlateMaterial")]
		public DisplayNonDesignMaterial DisplayBottomPlateMaterial
		{
			get
			{
				return new DisplayNonDesignMaterial(ContainedProperties.BottomPlateMaterial, base.FacilityAccessor);
			}
			set
			{
				ContainedProperties.BottomPlateMaterial = value.MaterialSelection;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_ALLOWABLE_WIND)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_ALLOWABLE_WIND_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_CATEGORY_SHEAR_WALL, (ushort)70)]
		[SortHint(0)]
		[DynamicBrowsable("IsShearPanel")]
		public ForcePerUnitLength DisplayAllowableShear_Wind
		{
			get
			{
				// Both allowable shear rows pass 0f and Units.TolPoundToInternal * 2000f as the
				// extra arguments. Both are visible only when the base's IsShearPanel is true.
				return new ForcePerUnitLength(ContainedProperties.AllowableShear_Wind, 0f, Units.TolPoundToInternal * 2000f);
			}
			set
			{
				ContainedProperties.AllowableShear_Wind = value.Value;
			}
		}

		[LocDisplayName(Strings.ID.IDS_DPDCSFP_ALLOWABLE_SEISMIC)]
		[LocDescription(Strings.ID.IDS_DPDCSFP_ALLOWABLE_SEISMIC_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_CATEGORY_SHEAR_WALL, (ushort)70)]
		[SortHint(10)]
		[DynamicBrowsable("IsShearPanel")]
		public ForcePerUnitLength DisplayAllowableShear_Seismic
		{
			get
			{
				return new ForcePerUnitLength(ContainedProperties.AllowableShear_Seismic, 0f, Units.TolPoundToInternal * 2000f);
			}
			set
			{
				ContainedProperties.AllowableShear_Seismic = value.Value;
			}
		}

		[LocDisplayName(Strings.ID.IDS_PROP_LATERAL_STIFFNESS)]
		[LocDescription(Strings.ID.IDS_PROP_LATERAL_STIFFNESS_DESCRIPTION)]
		[CategorySortHint(Strings.ID.IDS_CATEGORY_SHEAR_WALL, (ushort)70)]
		[SortHint(20)]
		[DynamicBrowsable("IsShearPanel")]
		public float DisplayWallStiffness
		{
			// Unlike the other rows, this exposes a raw float with no wrapper type, so the range
			// check is done by hand in the setter.
			get
			{
				return ContainedProperties.ShearWallStiffness;
			}
			set
			{
				// Units.ToleranceDistance widens the accepted range on both ends. A value exactly
				// 0 or 1000 passes, and a value just past either end by less than the tolerance
				// also passes and is stored unclamped. Only a value beyond the tolerance throws.
				if (value + Units.ToleranceDistance < 0f || value - Units.ToleranceDistance > 1000f)
				{
					// The message is built in the current culture from a localized format string,
					// with the rejected value and the bounds 0 and 1000. Because the throw happens
					// before the assignment, the stored stiffness stays unchanged on rejection.
					throw new Exception(string.Format(CultureInfo.CurrentCulture, Strings.Text(Strings.ID.IDS_VALIDATIONWARNING_LATERAL_STIFFNESS), value.ToString(CultureInfo.CurrentCulture), 0f, 1000f));
				}
				ContainedProperties.ShearWallStiffness = value;
			}
		}

		/// <summary>
		/// This returns the same instance every setter writes to, so callers read back all edits
		/// made through this wrapper.
		/// </summary>
		public override PropertiesBase GetBaseProperties()
		{
			return ContainedProperties;
		}
	}
}
