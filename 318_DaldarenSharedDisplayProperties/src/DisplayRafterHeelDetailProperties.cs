#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.Details;
using Daldaren.LocalizedStrings;
using Daldaren.Utilities;

#endregion

namespace Daldaren.Shared.DisplayProperties
{
	#region DisplayRafterHeelDetailProperties class definition

	/// <summary>
	/// The display properties for descpribing a simple heel joint. 
	/// </summary>
	[Serializable]
	public class DisplayRafterHeelDetailProperties : DisplayEndDetailPropertiesBase, IRoofRafterHeelEndData, IRoofEndDetailData, ITrussDetailData
	{
		/// <summary>
		/// Contained simple end detail properties.
		/// </summary>
		[Browsable(false)]
		public HeelDetailProperties ContainedProperties
		{
			get
			{
				return containedProperties as HeelDetailProperties;
			}
			set
			{
				containedProperties = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayRafterHeelDetailProperties"/> class.
		/// </summary>
		public DisplayRafterHeelDetailProperties()
		{
			// Initialize runs after the contained properties are set because it reads and may
			// rewrite their end detail type.
			containedProperties = new HeelDetailProperties();
			Initialize();
		}

		private int categorySortHint = 1;

		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayRafterHeelDetailProperties"/> class.
		/// </summary>
		/// <param name="dispProps">Display properties which will be copied in creating this display properties</param>
		public DisplayRafterHeelDetailProperties(DisplayRafterHeelDetailProperties dispProps)
		{
			// The source's properties are copied rather than shared, so edits here leave the
			// source untouched.
			containedProperties = new HeelDetailProperties(dispProps.ContainedProperties);
			Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayRafterHeelDetailProperties"/> class.
		/// </summary>
		/// <param name="props">Properties which will be copied in creating this display properties</param>
		public DisplayRafterHeelDetailProperties(HeelDetailProperties props)
		{
			containedProperties = new HeelDetailProperties(props);
			Initialize();
		}

		#region Public Methods

		private void Initialize()
		{
			// The picker below offers only LegDown and None, so any other stored type is reset to
			// None here; otherwise the picker would hold a value it cannot list.
			if (!HeelTypeOptions.Contains(ContainedProperties.EndDetailType))
			{
				// change the end detail type to None if the end detail type is not one in the list of supported values.
				ContainedProperties.EndDetailType = HeelDetailTypes.None;
			}

			// This panel never shows the extra end vertical ply settings, whatever the heel type.
			this.HideAdditionalLegDownEndVerticalPlies = true;
		}

		#endregion

		#region Display Properties

		/// <summary>
		/// The contained end properties.
		/// </summary>
		[Browsable(false)]
		public override IRoofTrussDetailProperty ContainedDetailProperties
		{
			get
			{
				return GetBaseProperties() as IRoofTrussDetailProperty;
			}
		}

		/// <summary>
		/// Indicates whether to display the leg down properties
		/// </summary>
		[Browsable(false)]
		public override bool DisplayLegDownProps => this.ContainedProperties.EndDetailType == HeelDetailTypes.LegDown;

		/// <summary>
		/// Indicates whether to display the nonEndVerticalHeelType property.
		/// </summary>
		[Browsable(false)]
		public bool ShouldDisplayNonEndVerticalHeelType
		{
			get
			{
				return (ContainedProperties.EndDetailType != HeelDetailTypes.LegDown);
			}
		}

		/// <summary>
		/// Indicates whether to display the end member material.
		/// </summary>
		[Browsable(false)]
		public override bool ShouldDisplayEndMemberMaterial
		{
			get { return false; }
		}

		/// <summary>
		/// Indicates if the plant is NorthAmerica.
		/// </summary>
		[Browsable(false)]
		public bool IsNorthAmerica => ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.NorthAmerica);

        /// <summary>
        /// Indicates whether to display the kicker web option
        /// </summary>
        [Browsable(false)]
		public bool DisplayKickerWebOption
		{
			get
			{
				// The kicker web option appears only for a leg-down heel under the North America
				// configuration.
				return DisplayLegDownProps && IsNorthAmerica;
			}
		}

		/// <summary>
		/// Indicates whether to display kicker web properties
		/// </summary>
		[Browsable(false)]
		public bool DisplayKickerWebProps
		{
			get
			{
				// Kicker web values show only while the option is visible and switched on; hiding
				// the option does not clear AddKickerWeb.
				return DisplayKickerWebOption && ContainedProperties.AddKickerWeb;
			}
		}

		/// <summary>
		/// This returns the category name that the properties should be in
		/// </summary>
		[Browsable(false)]
		public override Strings.ID CategoryName
		{
			get { return Strings.ID.EndGroup; }
		}

		/// <summary>
		/// This returns the sort hint of the category that the properties should be in
		/// </summary>
		[Browsable(false)]
		public override int CategorySortHint
		{
			get { return categorySortHint; }
			set { categorySortHint = value; }
		}

		private List<Enum> HeelTypeOptions
		{
			get
			{
				// list off the types here that are also supported.
				List<Enum> supported = new List<Enum>();
				// The list is rebuilt on each read and keeps enum declaration order, which is the
				// order the picker shows.
				foreach (Enum value in Enum.GetValues(typeof(HeelDetailTypes)))
				{
					if (value.Equals(HeelDetailTypes.LegDown) || value.Equals(HeelDetailTypes.None))
					{
						supported.Add(value);
					}
				}

				return supported;
			}
		}

		/// <summary>
		/// Gets or sets the the desired heel detail.
		/// </summary>
		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[SortHint(0)]
		[LocDisplayName(Strings.ID.DisplayRafterHeelDetail)]
		[LocDescription(Strings.ID.DisplayRafterHeelDetailDesc)]
		[RefreshProperties(RefreshProperties.All)]
		public EnumPicker DisplayHeelDetail
		{
			get { return new EnumPicker(ContainedProperties.EndDetailType, HeelTypeOptions.ToArray()); }
			set
			{
				// Leaving LegDown clears the leg-down settings so stale values do not carry into a
				// None heel.
				ContainedProperties.EndDetailType = (HeelDetailTypes)value.CurrentData;
				if (ContainedProperties.EndDetailType != HeelDetailTypes.LegDown)
				{
					ClearLegDown();
				}
			}
		}

		/// <summary>
		/// Gets or sets the desired non end vertical member heel style.
		/// </summary>
		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[LocDisplayName(Strings.ID.DisplayNonEndVerticalHeelType)]
		[LocDescription(Strings.ID.DisplayNonEndVerticalHeelTypeDesc)]
		[SortHint(15)]
		[DynamicBrowsable("ShouldDisplayNonEndVerticalHeelType")]
		public EnumPicker DisplayNonEndVerticalHeelType
		{
			get { return new EnumPicker(ContainedProperties.NonEndVerticalHeelType); }
			set { ContainedProperties.NonEndVerticalHeelType = (NonEndVerticalHeelTypes)value.CurrentData; }
		}

		/// <summary>
		/// Gets or sets whether to use standard or modified leg stub lengths for the leg-down.
		/// </summary>
		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[SortHint(2000)]
		[LocDisplayName(Strings.ID.DisplayRafterLegMethod)]
		[LocDescription(Strings.ID.DisplayRafterLegMethodDesc)]
		[DynamicBrowsable("DisplayLegDownProps")]
		public EnumPicker DisplayLegMethod
		{
			get { return new EnumPicker(ContainedProperties.LegMethod); }
			set { ContainedProperties.LegMethod = (LegMethod)value.CurrentData; }
		}

		/// <summary>
		/// Gets or sets whether the kicker web should be added
		/// </summary>
		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[LocDisplayName(Strings.ID.DisplayHeelLegDownAddKickerWeb)]
		[LocDescription(Strings.ID.DisplayHeelLegDownAddKickerWebDesc)]
		[SortHint(2010)]
		[DynamicBrowsable("DisplayKickerWebOption")]
		[RefreshProperties(RefreshProperties.All)]
		public YesNo DisplayAddKickerWeb
		{
			get { return new YesNo(ContainedProperties.AddKickerWeb); }
			set { ContainedProperties.AddKickerWeb = value.Value; }
		}

		/// <summary>
		/// Gets or sets kicker web offset (from end of leg).
		/// </summary>
		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[SortHint(2020)]
		[LocDisplayName(Strings.ID.DisplayHeelLegDownKickerWebOffset)]
		[LocDescription(Strings.ID.DisplayHeelLegDownKickerWebOffsetDesc)]
		[DynamicBrowsable("DisplayKickerWebProps")]
		public Distance DisplayKickerWebOffset
		{
			get
			{
				// Offset is limited to the range 0 to 10 feet, converted to internal length units.
				return new Distance(ContainedProperties.KickerWebOffset, 0, UnitsFactory.DefaultInstance.DistanceToInternal(10, Units.LengthUnits.Feet));
			}
			set
			{
				ContainedProperties.KickerWebOffset = value.Value;
			}
		}

		/// <summary>
		/// Gets or sets kicker web angle (from vertical).
		/// </summary>
		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[SortHint(2030)]
		[LocDisplayName(Strings.ID.DisplayHeelLegDownKickerWebAngle)]
		[LocDescription(Strings.ID.DisplayHeelLegDownKickerWebAngleDesc)]
		[DynamicBrowsable("DisplayKickerWebProps")]
		public Angle DisplayKickerWebAngle
		{
			get
			{
				// Angle is limited to the range 0 to 90 degrees from vertical, converted to
				// internal angle units.
				return new Angle(ContainedProperties.KickerWebAngle, 0, UnitsFactory.DefaultInstance.AngleToInternal(90, Units.AngleUnits.Degrees));
			}
			set
			{
				ContainedProperties.KickerWebAngle = value.Value;
			}
		}

		/// <summary>
		/// Indicates whether to display all leg down properties
		/// </summary>
		[Browsable(false)]
		public override bool DisplayAllLegDownProps => false;

		/// <summary>
		/// Gets the PropertiesBase from this class
		/// </summary>
		/// <returns>Base properties for this object</returns>
		[Browsable(false)]
		public override PropertiesBase GetBaseProperties()
		{
			return ContainedProperties;
		}

		/// <summary>
		/// Gets the name of the display properties class
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get
			{
				return Strings.Text(Strings.ID.EndGroup);
			}
		}

		/// <summary>
		/// Gets the name of the display properties type
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
				return Strings.Text(Strings.ID.EndGroup);
			}
		}

		/// <summary>
		/// Gets the display properties' default setting category
		/// </summary>
		public override SettingCategory SettingDefaultCategory
		{
			get { return DefaultSettingCategories.RoofTrussDetail; }
		}

		#region IRoofRafterHeelEndData Members

		LormeNix.ModeledTruss.Details.RoofHeelEndDetailTypes LormeNix.ModeledTruss.Details.IRoofRafterHeelEndData.EndDetailType
		{
			get
			{
				// Any heel type other than LegDown, including unsupported ones, maps to End_None
				// for the model.
				switch (ContainedProperties.EndDetailType)
				{
					case HeelDetailTypes.LegDown:
						return LormeNix.ModeledTruss.Details.RoofHeelEndDetailTypes.End_LegDown;
					default:
						return LormeNix.ModeledTruss.Details.RoofHeelEndDetailTypes.End_None;
				}
			}
		}

		LormeNix.ModeledTruss.Details.RoofNonEndVerticalHeelTypes LormeNix.ModeledTruss.Details.IRoofRafterHeelEndData.NonEndVerticalHeelType
		{
			get
			{
				// With a leg-down heel the non end vertical style is hidden, so the model always
				// gets Standard whatever is stored.
				if (!ShouldDisplayNonEndVerticalHeelType)
					return LormeNix.ModeledTruss.Details.RoofNonEndVerticalHeelTypes.Standard;

				switch (ContainedProperties.NonEndVerticalHeelType)
				{
					case NonEndVerticalHeelTypes.Standard:
						return LormeNix.ModeledTruss.Details.RoofNonEndVerticalHeelTypes.Standard;
					case NonEndVerticalHeelTypes.Girder:
						return LormeNix.ModeledTruss.Details.RoofNonEndVerticalHeelTypes.Girder;
					case NonEndVerticalHeelTypes.Birdsmouth:
						return LormeNix.ModeledTruss.Details.RoofNonEndVerticalHeelTypes.Birdsmouth;
					case NonEndVerticalHeelTypes.TaperCut:
						return LormeNix.ModeledTruss.Details.RoofNonEndVerticalHeelTypes.TaperCut;
					case NonEndVerticalHeelTypes.ButterflyCut:
						return LormeNix.ModeledTruss.Details.RoofNonEndVerticalHeelTypes.ButterflyCut;
					// Unmapped styles fall back to Standard.
					default:
						return LormeNix.ModeledTruss.Details.RoofNonEndVerticalHeelTypes.Standard;
				}
			}
		}

		bool LormeNix.ModeledTruss.Details.IRoofRafterHeelEndData.AddKickerWeb
		{
			get { return ContainedProperties.AddKickerWeb; }
		}

		float LormeNix.ModeledTruss.Details.IRoofRafterHeelEndData.KickerWebOffset
		{
			// Offset is stored in internal units and converted to suite units for the model, while
			// the angle is passed through unconverted.
			get { return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.KickerWebOffset); }
		}

		float LormeNix.ModeledTruss.Details.IRoofRafterHeelEndData.KickerWebAngle
		{
			get { return ContainedProperties.KickerWebAngle; }
		}

		#endregion

		/// <summary>
		/// Gets the unique identifier for this specific properties object.
		/// </summary>
		[Browsable(false)]
		public override Guid SettingsID
		{
			// Fixed identifier; changing it would detach these settings from any saved under it.
			get { return new Guid("25E91186-A78F-4D7A-8FDC-FFBAF334014D"); }
		}

		#endregion
	}

	#endregion
}
