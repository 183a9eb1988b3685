/*
 * Wraps a RoofBeamProperties object for the property grid and exposes its values as pickers,
 * distances or strings; each setter writes straight back to the contained object. The
 * non-browsable boolean properties are named in Dynamic attributes. They combine the beam type
 * with the base class's InEditMode and ViewedAsProperties flags to show, hide or lock grid rows.
 * An instance is built in one of three ways: empty with a fresh RoofBeamProperties, around an
 * existing object through the base constructor, or for composite display, which also rebuilds the
 * composite property list.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using Lormenix.Design;
using Daldaren.Engineering;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Security;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Utilities;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Makes available properties for display or editing roof beam properties & behavior.
	/// </summary>
	/// <seealso cref="IDisplayPropertiesBase"/>
	/// <seealso cref="IDisplayPropertiesCaptioned"/>
	/// <seealso cref="DisplayPropertiesBase"/>
	[Serializable]
	public class DisplayRoofBeamProperties : DisplayRoofSolidProperties, IDisplaySavablePropertiesTemplate
	{
		#region Construction, Initialization
		/// <summary>
		/// Empty Constructor
		/// </summary>
		public DisplayRoofBeamProperties() : base()
		{
			// Assigns a new RoofBeamProperties through the typed setter. Most getters below
			// dereference ContainedProperties with no null check, so a roof beam object has to be
			// in place.
			ContainedProperties = new RoofBeamProperties();
		}

		/// <summary>
		/// Constructor used to create an instance of a display object that wraps an
		/// existing properties object.
		/// </summary>
		/// <param name="props"></param>
		/// <param name="results"> </param>
		public DisplayRoofBeamProperties(RoofBeamProperties props, IDesignStatusResults results) : base(props, results)
		{
		}

		/// <summary>
		/// Builds a wrapper for composite display. It assigns props again through the typed setter,
		/// then clears CompositeProperties so that SetCompositeProperties starts from an empty list
		/// built against these props.
		/// </summary>
		internal static DisplayRoofBeamProperties CreateForCompositeDisplay(RoofBeamProperties props, IDesignStatusResults results)
		{
			var displayRoofBeamProperties = new DisplayRoofBeamProperties(props, results);
			displayRoofBeamProperties.ContainedProperties = props;
			displayRoofBeamProperties.CompositeProperties.Clear();
			displayRoofBeamProperties.SetCompositeProperties();
			return displayRoofBeamProperties;
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Reports DisplayInputRoofBeamProperties as the schemed display type whatever the beam
		/// type is; UseSchemeInput below decides per beam type.
		/// </summary>
		[Browsable(false)]
		public override Type SchemedDisplayType
		{
			get { return typeof(DisplayInputRoofBeamProperties); }
		}

		/// <summary>
		/// Hides the base member with a typed view. The getter casts with as, so it yields null if
		/// the base holds another properties type, and the private setter means only this class can
		/// swap the wrapped object.
		/// </summary>
		[Browsable(false)]
		public new RoofBeamProperties ContainedProperties
		{
			get { return base.ContainedProperties as RoofBeamProperties; }
			private set { base.ContainedProperties = value; }
		}

		/// <summary>
		/// Returns the string ID of the category name for this property data.
		/// </summary>
		[Browsable(false)]
		public override Strings.ID CategoryDataDisplayName
		{
			get { return Strings.ID.ENTITY_Roof_Beam; }
		}

		/// <summary>
		/// True only for Standard and Ridge beams; every other beam type returns false.
		/// </summary>
		protected override bool UseSchemeInput
		{
			get
			{
				return ContainedProperties.BeamType == RoofBeamProperties.RoofBeamType.Standard ||
					   ContainedProperties.BeamType == RoofBeamProperties.RoofBeamType.Ridge;
			}
		}

		[Browsable(false)]
		public bool IsStandard
		{
			get { return ContainedProperties.BeamType == RoofBeamProperties.RoofBeamType.Standard; }
		}

		/// <summary>
		/// Any beam type other than Standard counts as a roofline entity, Ridge included, so a
		/// ridge beam is both a scheme-input beam and a roofline entity.
		/// </summary>
		[Browsable(false)]
		public override bool IsRooflineEntity
		{
			get { return (ContainedProperties.BeamType != RoofBeamProperties.RoofBeamType.Standard); }
		}

		/// <summary>
		/// defines whether or not "Platform Orientation" should appear in the Properties sidebar or Model Bar.
		/// </summary>
		[Browsable(false)]
		public bool IsOrientationBrowsable
		{
			// The orientation row shows only when all three hold. For example, a Standard beam
			// viewed as properties shows it while not editing, but hides it as soon as InEditMode
			// becomes true.
			get { return (!InEditMode && IsStandard && ViewedAsProperties); }
		}

		/// <summary>
		/// This is used to display the ridge elevation. Only active when InEditMode = true.
		/// </summary>
		[Browsable(false)]
		public bool IsRidgeBeamEdit
		{
			// Ridge beams viewed as properties in edit mode. This flag shows the ridge elevation
			// row and also locks both end cuts below.
			get { return (ContainedProperties.BeamType == RoofBeamProperties.RoofBeamType.Ridge && ViewedAsProperties && InEditMode); }
		}
		/// <summary>
		/// Determines if the left end cut can be set by user
		/// </summary>
		[Browsable(false)]
		public override bool IsLeftEndCutReadOnly
		{
			// The left end cut is read-only exactly when IsRidgeBeamEdit holds. The right end cut
			// uses the same rule.
			get { return IsRidgeBeamEdit; }
		}

		/// <summary>
		/// Determines if the right end cut can be set by user
		/// </summary>
		[Browsable(false)]
		public override bool IsRightEndCutReadOnly
		{
			get { return IsRidgeBeamEdit; }
		}

		/// <summary>
		/// Used by display to show the orientation.
		/// </summary>
		[SortHint((ushort)500)]
		[DynamicCategorySortHint("CategoryDataDisplayName", (ushort)1)]
		[LocDisplayName(Strings.ID.PROPERTY_Orientation)]
		[LocDescription(Strings.ID.PROPERTY_Orientation_Descr)]
		[DynamicBrowsable("IsOrientationBrowsable")]
		[RefreshProperties(RefreshProperties.All)]
		public EnumPicker DisplayOrientation
		{
			get
			{
				// A new picker is built from the current orientation on each read. The setter
				// casts CurrentData back to RoofBeamOrientation, so the picker must carry that
				// enum's values.
				return new EnumPicker(ContainedProperties.Orientation);
			}
			set
			{
				ContainedProperties.Orientation = (RoofBeamProperties.RoofBeamOrientation)value.CurrentData;
			}
		}

		/// <summary>
		/// Designates the alignment of this roof beam.
		/// </summary>
		[SortHint((ushort)510)]
		[DynamicCategorySortHint("CategoryDataDisplayName", (ushort)1)]
		[LocDisplayName(Strings.ID.PROPERTY_Alignment)]
		[LocDescription(Strings.ID.PROPERTY_Alignment_Descr)]
		[DynamicReadOnly("IsStandard")]
		[DynamicBrowsable("ViewedAsProperties")]
		[RefreshProperties(RefreshProperties.All)]
		public EnumPicker DisplayAlignment
		{
			get
			{
				// This getter has a side effect on Standard beams: each read sets the stored
				// Alignment to Center before returning it. Any other stored alignment is
				// overwritten, and DynamicReadOnly on IsStandard keeps the row from being edited.
				if (IsStandard)
				{
					ContainedProperties.Alignment = RoofBeamProperties.RoofBeamAlignment.Center;
					return new EnumPicker(RoofBeamProperties.RoofBeamAlignment.Center);
				}
				return new EnumPicker(ContainedProperties.Alignment);
			}
			set
			{
				ContainedProperties.Alignment = (RoofBeamProperties.RoofBeamAlignment)value.CurrentData;
			}
		}

		/// <summary>
		/// Designates whether this roof beam is a standard beam, or a special beam(Raised-Heel, Step-Up, etc.)
		/// </summary>
		[SortHint((ushort)520)]
		[DynamicCategorySortHint("CategoryDataDisplayName", (ushort)1)]
		[LocDisplayName(Strings.ID.PROPERTY_Roof_BeamType)]
		[LocDescription(Strings.ID.PROPERTY_Roof_BeamType_Descr)]
		[ReadOnly(true)]
		[DynamicBrowsable("InEditMode")]
		[RefreshProperties(RefreshProperties.All)]
		public EnumPicker DisplayBeamType
		{
			// Beam type has no setter and is marked read-only. It is shown only in edit mode, so
			// the type cannot be changed from the grid.
			get
			{
				return new EnumPicker(ContainedProperties.BeamType);
			}
		}


		/// <summary>
		/// Determines height of Roof Beam in relation to Bearing.
		/// </summary>
		[SortHint((ushort)530)]
		[DynamicCategorySortHint("CategoryDataDisplayName", (ushort)1)]
		[LocDisplayName(Strings.ID.PROPERTY_Vertical_Offset)]
		[LocDescription(Strings.ID.PROPERTY_Vertical_Offset_Descr)]
		[DynamicBrowsable("ViewedAsProperties")]
		[RefreshProperties(RefreshProperties.All)]
		public Distance DisplayVerticalOffset
		{
			get
			{
				// VerticalOffset is wrapped in a Distance for display, and the setter stores
				// value.Value back. The value makes a round trip through the Distance without any
				// conversion here.
				return new Distance(ContainedProperties.VerticalOffset);
			}
			set
			{
				ContainedProperties.VerticalOffset = value.Value;
			}
		}

		/// <summary>
		/// Displays the bottom and top elevation of a ridge beam.
		/// </summary>
		[SortHint((ushort)540)]
		[DynamicCategorySortHint("CategoryDataDisplayName", (ushort)1)]
		[LocDisplayName(Strings.ID.PROPERTY_RemovedFromUss_RidgBeamElev)]
		[LocDescription(Strings.ID.PROPERTY_RemovedFromUss_RidgBeamElev_Descr)]
		[DynamicBrowsable("IsRidgeBeamEdit")]
		[ReadOnly(true)]
		public string DisplayRidgeBeamElevation
		{
			get
			{
				// Outside ridge beam editing this returns an empty string. Otherwise the top is
				// the base TopHeight and the bottom is that value minus the actual depth of the
				// selected material; a top of 120 with a depth of 11.25 gives a bottom of 108.75.
				// Both are formatted in display units and joined as "bottom \ top".
				if (IsRidgeBeamEdit)
				{
					float topEdge = TopHeight;
					float bottomEdge = topEdge - ContainedProperties.Material.SelectedInstanceMaterial.ActualDepth;
					return UnitsFactory.DefaultInstance.InternalToDisplayString(bottomEdge) + " \\ " + UnitsFactory.DefaultInstance.InternalToDisplayString(topEdge);
				}
				else
					return string.Empty;
			}
		}

		#region Overhang
		[SortHint(0x0001)]
		[CategorySortHint(Strings.ID.Design_Category_Overhang, 3)]
		[LocDisplayName(Strings.ID.DEF_Roof_Surround_Roof_Fascia_Overhang)]
		[LocDescription(Strings.ID.STRING_OVERHANG_DETAIL_LOCATION_ROOF_FASCIA_DESCR)]
		[DynamicReadOnly("!IsUpperOverhangDetailEnabled")]
		[DynamicBrowsable("IsUpperOverhangDetailVisible")]
		public override UpperOverhangDisplay DisplayUpperOverhangDetail
		{
			get
			{
				// The stored UpperOverhang is cast to RoofBeamOverhang so the display gets both
				// the numeric value and the beam-specific enum. The setter casts Selected back to
				// UpperOverhang, which relies on the two enums sharing numeric values.
				RoofBeamProperties.RoofBeamOverhang overhang = (RoofBeamProperties.RoofBeamOverhang)ContainedProperties.UpperOverhangDetail;
				return new UpperOverhangDisplay((int)overhang, true, overhang);
			}
			set
			{
				ContainedProperties.UpperOverhangDetail = (RoofBeamProperties.UpperOverhang)value.Selected;
			}
		}

		[SortHint(0x0002)]
		[CategorySortHint(Strings.ID.Design_Category_Overhang, 3)]
		[LocDisplayName(Strings.ID.DEF_Roof_Surround_Roof_Soffit_Overhang)]
		[LocDescription(Strings.ID.STRING_OVERHANG_DETAIL_LOCATION_ROOF_SOFFIT_DESCR)]
		[DynamicReadOnly("!IsLowerOverhangDetailEnabled")]
		[DynamicBrowsable("IsLowerOverhangDetailVisible")]
		public override LowerOverhangDisplay DisplayLowerOverhangDetail
		{
			get
			{
				// Mirrors the upper overhang, casting between LowerOverhang and RoofBeamOverhang
				// in both directions.
				RoofBeamProperties.RoofBeamOverhang overhang = (RoofBeamProperties.RoofBeamOverhang)ContainedProperties.LowerOverhangDetail;
				return new LowerOverhangDisplay((int)overhang, true, overhang);
			}
			set
			{
				ContainedProperties.LowerOverhangDetail = (RoofBeamProperties.LowerOverhang)value.Selected;
			}
		}
		#endregion

		#region Design
		/// <summary>
		/// Property returning if PreferredFastener is Screws
		/// </summary>
		[Browsable(false)]
		public bool FastenerIsScrews
		{
			get
			{
				return ContainedProperties.PreferredFastener == Lormenix.Design.PreferredFastener.Screws;
			}
		}

		/// <summary>
		/// Defines visibility of the PreferredFastener property
		/// </summary>
		[Browsable(false)]
		public bool DisplayPreferredFastener
		{
			get
			{
				// The preferred fastener row is visible only when Boise is licensed for design and
				// IsBoiseMaterial from the base also holds.
				return IsBoiseDesignable && IsBoiseMaterial;
			}
		}

		/// <summary>
		/// Defines visibility of the PreferredFastenerManufacturer property
		/// </summary>
		[Browsable(false)]
		public bool DisplayPreferredFastenerManufacturer
		{
			get
			{
				// The manufacturer row needs everything the fastener row needs, plus Screws as the
				// chosen fastener. Picking another fastener hides it, and the RefreshProperties on
				// PreferredFastener makes the grid re-evaluate this.
				return DisplayPreferredFastener && FastenerIsScrews;
			}
		}

		/// <summary>
		/// Determines whether the Boise manufacturer is licensed for design
		/// </summary>
		[Browsable(false)]
		public bool IsBoiseDesignable
		{
			get
			{
				// The license check runs on every read, so visibility follows the current license
				// state rather than a cached value.
				return SecurityChecker.IsManufacturerLicensedForDesign(MaterialManufacturers.BoiseID);
			}
		}

		/// <summary>
		/// Supplies the localized display name through DynamicDisplayName on ServiceLevel, resolved
		/// when the grid reads it. ServiceLevelDescription does the same for the description.
		/// </summary>
		[Browsable(false)]
		public string ServiceLevelDisplayName
		{
			get
			{
				return Strings.Text(Strings.ID.PROPERTY_Service_Level);
			}
		}

		[Browsable(false)]
		public string ServiceLevelDescription
		{
			get
			{
				return Strings.Text(Strings.ID.PROPERTY_Service_Level_Descr);
			}
		}

		/// <summary>
		/// Service level on this entity
		/// </summary>
		[CategorySortHint(Strings.ID.Design, 6)]
		[SortHint(2)]
		[DynamicDisplayName("ServiceLevelDisplayName")]
		[DynamicDescription("ServiceLevelDescription")]
		public EnumPicker ServiceLevel
		{
			get
			{
				return new EnumPicker(ContainedProperties.ServiceLevel);
			}
			set
			{
				// Casts the picker data back to the ServiceLevel enum, so the picker must carry
				// values of that enum.
				ContainedProperties.ServiceLevel = (ServiceLevel)value.CurrentData;
			}
		}

		/// <summary>
		/// Returns the PreferredFastener EnumPicker
		/// </summary>
		[DynamicBrowsable("DisplayPreferredFastener")]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.Design, 6)]
		[SortHint(3)]
		[LocDisplayName(Strings.ID.PROPERTY_Preferred_Fastener)]
		[LocDescription(Strings.ID.PROPERTY_Preferred_Fastener_Descr)]
		public EnumPicker PreferredFastener
		{
			get
			{
				return new EnumPicker(ContainedProperties.PreferredFastener);
			}
			set
			{
				ContainedProperties.PreferredFastener = (PreferredFastener)value.CurrentData;
			}
		}

		/// <summary>
		/// Returns the PreferredManufacturer EnumPicker
		/// </summary>
		[DynamicBrowsable("DisplayPreferredFastenerManufacturer")]
		[CategorySortHint(Strings.ID.Design, 6)]
		[SortHint(4)]
		[LocDisplayName(Strings.ID.PROPERTY_Preferred_Fastener_Manufacturer)]
		[LocDescription(Strings.ID.PROPERTY_Preferred_Fastener_Manufacturer_Descr)]
		public EnumPicker PreferredManufacturer
		{
			get
			{
				return new EnumPicker(ContainedProperties.PreferredFastenerManufacturer);
			}
			set
			{
				ContainedProperties.PreferredFastenerManufacturer = (FastenerManufacturer)value.CurrentData;
			}
		}

		[CategorySortHint(Strings.ID.Design, 6)]
		[SortHint(6)]
		[LocDisplayName(Strings.ID.PROPERTY_APPLIED_CEILING_DISPLAY_NAME)]
		[LocDescription(Strings.ID.PROPERTY_Applied_Ceiling_Descr)]
		public EnumPicker DisplayAppliedCeiling
		{
			get
			{
				return new EnumPicker(ContainedProperties.AppliedCeiling, 0, 3);
			}
			set
			{
				ContainedProperties.AppliedCeiling = (AppliedCeilings)value.CurrentData;
			}
		}

		/// <summary>
		/// RefreshProperties.All makes the grid reload every row after the fabrication type
		/// changes.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.Design, 6)]
		[SortHint(7)]
		[LocDisplayName(Strings.ID.PROPERTY_Fabrication_Type)]
		[LocDescription(Strings.ID.PROPERTY_Fabrication_Type_Descr)]
		public EnumPicker DisplayFabricationType
		{
			get
			{
				return new EnumPicker(ContainedProperties.FabricationType);
			}
			set
			{
				ContainedProperties.FabricationType = (FabricatedType)value.CurrentData;
			}
		}

		[DynamicBrowsable("IsStructuralBrowsable")]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.Design, 6)]
		[SortHint(8)]
		[LocDisplayName(Strings.ID.PROPERTY_Structural)]
		[LocDescription(Strings.ID.PROPERTY_Structural_Descr)]
		public YesNo DisplayStructural
		{
			get
			{
				return new YesNo(ContainedProperties.IsStructural);
			}
			set
			{
				// CurrentData is cast to Boolean, so the YesNo picker must hold a bool.
				ContainedProperties.IsStructural = (Boolean)value.CurrentData;
			}
		}

		[Browsable(false)]
		public bool IsStructuralBrowsable
		{
			// The structural row is visible under system trace, or whenever IsMiveLor is false.
			get { return SecurityChecker.IsSystemTrace || !SecurityChecker.IsMiveLor; }
		}

		#endregion
		#endregion

		public override System.Drawing.Image GetDisplayImage()
		{
			// Returns the same standard roof beam icon for every beam type and plane type.
			return ImageArchiveCustom.GetCommonImage("beam.inputstandardRoofbeam.ico");
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			// Any plane type other than Horizontal gets the sloped title; only Horizontal gets the
			// flat one.
			get
			{
				// Get plane type for title
				if (ContainedProperties.PlaneType != PlaneType.Horizontal)
				{
					return Strings.Text(Strings.ID.DEF_Roof_Beam_Sloped);
				}
				else
				{
					return Strings.Text(Strings.ID.DEF_Roof_Beam_Flat);
				}
			}
		}
	}
}
