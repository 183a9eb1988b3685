using System;
using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using LormeNix.Settings;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// The one display properties for all roof truss types.
	/// </summary>
	public class DisplayDescriptiveRoofTrussProperties : DisplayDescriptiveTrussProperties
    {
		/// <summary>
		/// The roof truss properties being edited. GetBaseProperties replaces this with the object
		/// the base returns, so after that call it refers to that object and not to the one passed
		/// in.
		/// </summary>
		private DescriptiveRoofTrussProperties containedProperties;
		private DisplayOverhangEndDetailProperties displayLeftOverhangEndDetailProperties;
		private DisplayOverhangEndDetailProperties displayRightOverhangEndDetailProperties;

		/// <summary>
		/// Sort hints for the two overhang composites. Left uses 10 and right uses 15, so the left
		/// overhang category sorts ahead of the right one.
		/// </summary>
		private const ushort LeftOverhangPropertiesCategorySortHint = 10;
		private const ushort RightOverhangPropertiesCategorySortHint = 15;

		/// <summary>
		/// The properties contained by this display properties
		/// </summary>
		public override DescriptiveTrussProperties ContainedProperties => containedProperties;
		
		/// <summary>
		/// The constructor is passed the contained properties
		/// </summary>
		/// <param name="properties"> the contained properties </param>
		/// <param name="data"> the display data delegate </param>
		/// <param name="interiorConditionProperties"> the interior condition properties </param>
		/// <param name="librarySettingsAccessor"> the library settings accessor </param>
		/// <param name="trussShapeTypesToExclude"> the truss shape types that we want to hide </param>
		/// <param name="facilityID"> the facility id </param>
		/// <param name="isEditing"> True if we're editing </param>
		public DisplayDescriptiveRoofTrussProperties(DescriptiveRoofTrussProperties properties, IDescriptiveDisplayData data, List<DisplayInteriorConditionProperties> interiorConditionProperties, ILibrarySettingsAccessor librarySettingsAccessor,
														IEnumerable<LormeNix.ModeledTruss.DescriptiveTruss.TrussShapeType> trussShapeTypesToExclude, Guid facilityID, bool isEditing = false, bool isModeledTruss = false,
														string defaultLumberSchemeName = "")
			: base(data, interiorConditionProperties, librarySettingsAccessor, trussShapeTypesToExclude, isEditing, isModeledTruss, facilityID, defaultLumberSchemeName)
		{
			// UpdateCompositesInternal reads the overhang details from containedProperties, so
			// this must be assigned before UpdateComposites runs.
			containedProperties = properties;

			UpdateComposites();
		}

		/// <summary> SoC work around to intialize composites with existing truss settings </summary>
		public DisplayDescriptiveRoofTrussProperties(DescriptiveRoofTrussProperties properties, IDescriptiveDisplayData data, List<DisplayInteriorConditionProperties> interiorConditionProperties, ILibrarySettingsAccessor librarySettingsAccessor,
														LormeNix.Defaults.TrussApplicationType trussApplicationType, string description, IEnumerable<LormeNix.ModeledTruss.DescriptiveTruss.TrussShapeType> trussShapeTypesToExclude, Guid facilityID, bool isUninhabitable = false, bool isEditing = false, bool isModeledTruss = false,
														string defaultLumberSchemeName = "")
			: this(properties, data, interiorConditionProperties, librarySettingsAccessor, trussShapeTypesToExclude, facilityID, isEditing, isModeledTruss, defaultLumberSchemeName)
		{
			// These are assigned after the chained constructor has already built the composites,
			// so the composites are created before these values are in place.
			ApplicationType = LormeNix.ModeledTruss.DescriptiveTruss.ApplicationTypeConverter.ConvertFromTrussApplicationType(trussApplicationType);
			IsUninhabitable = isUninhabitable;
			TrussDescription = description;
		}

		/// <summary>
		/// Required by the partial base class.
		/// </summary>
		protected override void UpdateCompositesInternal()
		{
			// While editing, no overhang composites are created. Both display fields then stay
			// null, and GetBaseProperties leaves the overhang details on the contained properties
			// as they are.
			if (!IsEditing)
			{
				displayLeftOverhangEndDetailProperties = new DisplayOverhangEndDetailProperties(containedProperties.LeftOverhangDetailProperties, Strings.ID.idLeftOverhangEndDetailProperties, LeftOverhangPropertiesCategorySortHint);
				CompositeProperties.Add(displayLeftOverhangEndDetailProperties);

				displayRightOverhangEndDetailProperties = new DisplayOverhangEndDetailProperties(containedProperties.RightOverhangDetailProperties, Strings.ID.idRightOverhangEndDetailProperties, RightOverhangPropertiesCategorySortHint);
				CompositeProperties.Add(displayRightOverhangEndDetailProperties);
			}
		}

		/// <summary>
		/// Display name of the type of the properties
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyTypeName => "Component Roof Truss";

		/// <summary>
		/// The Display name of these properties
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyName => "Component Roof Truss";

		/// <summary>
		/// Return a copy of the underlying properties with the composite reverted back
		/// </summary>
		/// <returns></returns>
		[Browsable(false)]
		public override PropertiesBase GetBaseProperties()
		{
			// The order matters here: the base result is taken first, and then the overhang
			// details from the composites are written onto it. Edits made through the overhang
			// composites therefore win over whatever the base returned.
			containedProperties = (DescriptiveRoofTrussProperties)base.GetBaseProperties();

			// This is null when the composites were never built, such as while editing. The
			// overhang detail on the contained properties is then kept.
			if (displayLeftOverhangEndDetailProperties != null)
				containedProperties.LeftOverhangDetailProperties = (OverhangEndDetailProperties)displayLeftOverhangEndDetailProperties.GetBaseProperties();

			if (displayRightOverhangEndDetailProperties != null)
				containedProperties.RightOverhangDetailProperties = (OverhangEndDetailProperties)displayRightOverhangEndDetailProperties.GetBaseProperties();

			return containedProperties;
		}

		/// <summary>
		/// A bicoordinated property that lets left and right overhang detail types be displayed/set by this object at the same time.
		/// </summary>
		[SortHint(0)]
		[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.idDisplayEndDetailType)]
		[LocDescription(Strings.ID.idDisplayEndDetailType_DESC)]
		[CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.idOverhangCategoryName, 20)]
		[DynamicReadOnly("IsModeledTruss")]
		public ExpandableItemsPicker<EnumPicker> DisplayEndDetailType
		{
			get
			{
				// Every get builds a new pair of pickers. Changes to that pair reach the truss
				// only when the pair is passed back through the setter.
				var left = new EnumPicker(containedProperties.LeftEndDetailType);
				var right = new EnumPicker(containedProperties.RightEndDetailType);
				return new ExpandableItemsPicker<EnumPicker>(new List<ExpandablePickerItem<EnumPicker>> {
				        new ExpandablePickerItem<EnumPicker>(left, Strings.ID.idLeftEndDetailType_DisplayName, Strings.ID.idLeftEndDetailType_DESC),
				        new ExpandablePickerItem<EnumPicker>(right, Strings.ID.idRightEndDetailType_DisplayName, Strings.ID.idRightEndDetailType_DESC)});
			}

			set
			{
				// Items are matched by their localized display name, so the text compared here
				// must come from the same string IDs the getter used. An item with any other name
				// is skipped without error.
				foreach(var enumDisplayProperties in value.ExpandableItems)
				{
					if (enumDisplayProperties.DisplayName == Daldaren.LocalizedStrings.Strings.Text(Strings.ID.idLeftEndDetailType_DisplayName))
						containedProperties.LeftEndDetailType = (DescriptiveRoofTrussProperties.RoofEndDetailTypes)enumDisplayProperties.DisplayItem.CurrentData;
					else if (enumDisplayProperties.DisplayName == Daldaren.LocalizedStrings.Strings.Text(Strings.ID.idRightEndDetailType_DisplayName))
						containedProperties.RightEndDetailType = (DescriptiveRoofTrussProperties.RoofEndDetailTypes)enumDisplayProperties.DisplayItem.CurrentData;
				}
			}
		}

		/// <summary>
		/// Gets acceptable creation methods for the properties, this will not be important for roof trusses
		/// </summary>
		[Browsable(false)]
		public override IEnumerable<LormeNix.ModeledTruss.DescriptiveTruss.DescriptiveCreationMethod> AcceptableCreationMethods
		{
			// This always returns a single method, CustomBuilt.
			get { return new List<LormeNix.ModeledTruss.DescriptiveTruss.DescriptiveCreationMethod> (){ LormeNix.ModeledTruss.DescriptiveTruss.DescriptiveCreationMethod.CustomBuilt }; }
		}
		
		/// <summary>
		/// Gets a string that represents these properties, such as to be used in a check list
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return Strings.Text(Strings.ID.idRoofTruss_DisplayName);
		}
	}
}
