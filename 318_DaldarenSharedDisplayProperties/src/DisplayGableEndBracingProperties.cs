/*
 * Shows the gable-end bracing properties in a property grid for truss layout: lower and upper
 * ledger options, their spacings and materials, a shared bracing material and a brick veneer flag.
 * Each displayed property wraps a value from ContainedProperties in a display type on get and
 * writes the unwrapped value back on set. Picking a ledger option also resets that ledger's
 * spacing from GableEndBracingCreationProperties.GableEndBraceSpacings and may rebuild its
 * material, and RefreshProperties.All makes the grid re-read the dependent rows. Visibility goes
 * through DynamicBrowsable to private predicates that combine Browsable (TrussPV5 configuration,
 * gable status not None) with whether a ledger is placed.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using LormeNix.DisplayProperties;
using LormeNix.Settings;

using Daldaren.Serialization;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Security;
using Daldaren.Shared.DisplayProperties.Truss;
using Daldaren.Utilities;
using Daldaren.Materials;

using LormeNixGableEndBracingLedgerOptions = LormeNix.ModeledTruss.GableEndBracingLedgerOptions ;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class DisplayGableEndBracingProperties : DisplayPropertiesBase, IJobSettings
	{
		/// <summary>
		/// Sort keys passed to CategorySortHint: the gable-end rows use 50 and the brick veneer
		/// placement row uses 51.
		/// </summary>
		public const int GeneralCategoryIndex = 50;
		public const int CladdingCategoryIndex = 51;
		
		public override UserMode SupportedUserModes
		{
			// The getter always returns Truss_Layout; the setter passes its value to the base, but
			// this getter never reads it back.
			get { return StructureUserMode.Truss_Layout; }
			set { base.SupportedUserModes = value; }
		}

		#region Fields
		/// <summary>
		/// Starts at GeneralCategoryIndex and is exposed read-only through CategorySortHint; none
		/// of the code here changes it.
		/// </summary>
		private int categorySortHint = GeneralCategoryIndex;
		private GableEndBracingProperties _containedProperties = null;
		/// <summary>
		/// Defaults to BracedGable, so Browsable is only forced to false after GableStatus is set
		/// to None.
		/// </summary>
		private GableType gableStatus = GableType.BracedGable ;
		#endregion

		#region Constructors
		public DisplayGableEndBracingProperties()
		{
			_containedProperties = new GableEndBracingProperties();
		}
		public DisplayGableEndBracingProperties(GableEndBracingProperties p)
		{
			_containedProperties = new GableEndBracingProperties(p);
		}
		/// <summary>
		/// Chains into the properties constructor with the source's contained properties, then
		/// copies its supported user modes.
		/// </summary>
		public DisplayGableEndBracingProperties(DisplayGableEndBracingProperties dp):this(dp.ContainedProperties)
		{
			this.SupportedUserModes = dp.SupportedUserModes;
		}
		#endregion

		#region IDisplayPropertiesWithoutParent data

		[SortHint(20)] 
		[CategorySortHint((int)Strings.ID.DISPLAY_PROPS_GABLE_ENDS, GeneralCategoryIndex)]
		[LocDisplayName((int)Strings.ID.PROP_BRACING_LEDGER_OPTIONS)]
		[LocDescription((int)Strings.ID.DESCRIPTION_PROP_BRACING_LEDGER_OPTIONS)]
		[RefreshProperties(RefreshProperties.All)]
		[DynamicBrowsable("Browsable")]
		public EnumPicker DisplayLowerBracingLedgerOption
		{
			// A new picker is built on each read, so changes to it only take effect when the grid
			// calls the setter.
			get { return new EnumPicker(ContainedProperties.LowerBracingOption); }
			set
			{
				// The option is stored first because the spacing lookup and the material branch
				// below both read it back from ContainedProperties.
				ContainedProperties.LowerBracingOption = (LormeNixGableEndBracingLedgerOptions) value.CurrentData;

				// Setting LowerGableBraceSpacing and LowerBracingLedgerMaterial (which includes its orientation) 
				// according to the LowerBracingLedgerOption selected. 
				ContainedProperties.LowerGableBraceSpacing = GableEndBracingCreationProperties.GableEndBraceSpacings[ContainedProperties.LowerBracingOption];
				// Top Chord option does not show the orientation pick,
				// but needs a transom so this line is here.
				if (ContainedProperties.LowerBracingOption == LormeNixGableEndBracingLedgerOptions.TopChord)
				{
					// TopChord passes true to NewInstance and the other placed options pass false;
					// Slider and None keep the current material unchanged.
					ContainedProperties.LowerBracingLedgerMaterial = NonDesignMaterialSelection.NewInstance(ContainedProperties.LowerBracingLedgerMaterial, true);
				} else if (!((ContainedProperties.LowerBracingOption == LormeNixGableEndBracingLedgerOptions.Slider) ||
					(ContainedProperties.LowerBracingOption == LormeNixGableEndBracingLedgerOptions.None)))
				{
					ContainedProperties.LowerBracingLedgerMaterial = NonDesignMaterialSelection.NewInstance(ContainedProperties.LowerBracingLedgerMaterial, false);
				}
			}
		}
    
		[SortHint(30)]
		[CategorySortHint((int)Strings.ID.DISPLAY_PROPS_GABLE_ENDS, GeneralCategoryIndex)]
		[LocDisplayName((int)Strings.ID.PROP_BRACING_LEDGER_SPACING)]
		[LocDescription((int)Strings.ID.DESCRIPTION_PROP_BRACING_LEDGER_SPACING)]
		[ReadOnly(true)]
		[DynamicBrowsable("ShowLowerGableBraceSpacing")]
		[DisplayNameIndent( 1 )]
		public SpacingDistance DisplayLowerGableBraceSpacing
		{
			// ReadOnly(true) stops the grid from editing this row, so the setter is reached only
			// from code; the spacing is normally driven by the option setter.
			get { return new SpacingDistance(ContainedProperties.LowerGableBraceSpacing); }
			set { ContainedProperties.LowerGableBraceSpacing = value.Value; }
		}

		[SortHint(35)]
		[CategorySortHint((int)Strings.ID.DISPLAY_PROPS_GABLE_ENDS, GeneralCategoryIndex)]
		[LocDisplayName((int)Strings.ID.PROP_BRACING_LEDGER_MATERIAL)]
		[LocDescription((int)Strings.ID.DESCRIPTION_PROP_BRACING_LEDGER_MATERIAL)]
		[DynamicBrowsable("ShowLowerBracingLedgerMaterial")]
		[DisplayNameIndent( 1 )]
		public DisplayNonDesignMaterial DisplayLowerBracingLedgerMaterial
		{
			get
			{
				// Flags by option: InPlace gives ReadOnlyOrientation only, Slider gives
				// Orientation only, and other options such as TopChord give Orientation plus
				// ReadOnlyOrientation.
				MaterialPickerOptions options = MaterialPickerOptions.Orientation;
				if ( !ShowOrientation(ContainedProperties.LowerBracingOption) )
				{
					options &= ~MaterialPickerOptions.Orientation;
				}
				if ( !AllowOrientationChange(ContainedProperties.LowerBracingOption) )
				{
					options |= MaterialPickerOptions.ReadOnlyOrientation;
				}

				// FacilityAccessor is inherited and is passed through so the material picker can
				// use it.
				return new DisplayNonDesignMaterial(ContainedProperties.LowerBracingLedgerMaterial, options, FacilityAccessor); 
			}
			// Stores the selection as is; the orientation rules above apply only to how the picker
			// shows it.
			set { ContainedProperties.LowerBracingLedgerMaterial = value.MaterialSelection; }
		}

		[SortHint(50)] 
		[CategorySortHint((int)Strings.ID.DISPLAY_PROPS_GABLE_ENDS, GeneralCategoryIndex)]
		[LocDisplayName((int)Strings.ID.PROP_UPPER_BRACING_LEDGER_OPTIONS)]
		[LocDescription((int)Strings.ID.DESCRIPTION_PROP_BRACING_LEDGER_OPTIONS)]
		[RefreshProperties(RefreshProperties.All)]
		[DynamicBrowsable("Browsable")]
		public EnumPicker DisplayUpperBracingLedgerOption
		{
			get { return new EnumPicker(ContainedProperties.UpperBracingOption); }
			set
			{
				// Mirrors the lower-ledger setter: the option is written first, then the spacing
				// is looked up and the material rebuilt from the new upper option.
				ContainedProperties.UpperBracingOption = (LormeNixGableEndBracingLedgerOptions) value.CurrentData;

				// Setting UpperGableBraceSpacing and UpperBracingLedgerMaterial (which includes its orientation) 
				// according to the upperBracingLedgerOption selected. 
				ContainedProperties.UpperGableBraceSpacing = GableEndBracingCreationProperties.GableEndBraceSpacings[ContainedProperties.UpperBracingOption];
				// Top Chord option does not show the orientation pick,
				// but needs a transom so this line is here.
				if (ContainedProperties.UpperBracingOption == LormeNixGableEndBracingLedgerOptions.TopChord)
				{
					// As with the lower ledger, TopChord passes true and other placed options pass
					// false; Slider and None leave the material unchanged.
					ContainedProperties.UpperBracingLedgerMaterial = NonDesignMaterialSelection.NewInstance(ContainedProperties.UpperBracingLedgerMaterial, true);
				}
				else if (!((ContainedProperties.UpperBracingOption == LormeNixGableEndBracingLedgerOptions.Slider) ||
							(ContainedProperties.UpperBracingOption == LormeNixGableEndBracingLedgerOptions.None)))
				{
					ContainedProperties.UpperBracingLedgerMaterial = NonDesignMaterialSelection.NewInstance(ContainedProperties.UpperBracingLedgerMaterial, false);
				}
			}
		}

		[SortHint(60)]
		[CategorySortHint((int)Strings.ID.DISPLAY_PROPS_GABLE_ENDS, GeneralCategoryIndex)]
		[LocDisplayName((int)Strings.ID.PROP_BRACING_LEDGER_SPACING)]
		[LocDescription((int)Strings.ID.DESCRIPTION_PROP_BRACING_LEDGER_SPACING)]
		[ReadOnly(true)]
		[DynamicBrowsable("ShowUpperGableBraceSpacing")]
		[DisplayNameIndent( 1 )]
		public SpacingDistance DisplayUpperGableBraceSpacing
		{
			get { return new SpacingDistance(ContainedProperties.UpperGableBraceSpacing); }
			set { ContainedProperties.UpperGableBraceSpacing = value.Value; }
		}

		[SortHint(65)]
		[CategorySortHint((int)Strings.ID.DISPLAY_PROPS_GABLE_ENDS, GeneralCategoryIndex)]
		[LocDisplayName((int)Strings.ID.PROP_BRACING_LEDGER_MATERIAL)]
		[LocDescription((int)Strings.ID.DESCRIPTION_PROP_BRACING_LEDGER_MATERIAL)]
		[DynamicBrowsable("ShowUpperBracingLedgerMaterial")]
		[DisplayNameIndent( 1 )]
		public DisplayNonDesignMaterial DisplayUpperBracingLedgerMaterial
		{
			get
			{
				// Same flag rules as the lower ledger material, keyed on UpperBracingOption.
				MaterialPickerOptions options = MaterialPickerOptions.Orientation;
				if ( !ShowOrientation(ContainedProperties.UpperBracingOption) )
				{
					options &= ~MaterialPickerOptions.Orientation;
				}
				if ( !AllowOrientationChange(ContainedProperties.UpperBracingOption) )
				{
					options |= MaterialPickerOptions.ReadOnlyOrientation;
				}

				return new DisplayNonDesignMaterial(ContainedProperties.UpperBracingLedgerMaterial, options, FacilityAccessor); 
			}

			set { ContainedProperties.UpperBracingLedgerMaterial = value.MaterialSelection; }
		}

		[SortHint(70)]
		[CategorySortHint((int)Strings.ID.DISPLAY_PROPS_GABLE_ENDS, GeneralCategoryIndex)]
		[LocDisplayName((int)Strings.ID.PROP_BRACING_MATERIAL)]
		[LocDescription((int)Strings.ID.DESCRIPTION_PROP_BRACING_MATERIAL)]
		[DynamicBrowsable("ShowBracingMaterial")]
		public DisplayNonDesignMaterial DisplayBracingMaterial
		{
			get
			{
				// The bracing material picker always has its orientation shown read-only, whatever
				// ledger options are chosen.
				return new DisplayNonDesignMaterial(ContainedProperties.BracingMaterial, MaterialPickerOptions.ReadOnlyOrientation, FacilityAccessor);
			}
			set
			{
				ContainedProperties.BracingMaterial = value.MaterialSelection;
			}
		}


		[SortHint(90)]
		[CategorySortHint((int) Strings.ID.PROPERTY_CATEGORY_PLACEMENT, CladdingCategoryIndex)]
		[LocDisplayName((int)Strings.ID.STRINGS_24435)]
		[LocDescription((int)Strings.ID.STRINGS_24436)]
		[DynamicBrowsable("Browsable")]
		public YesNo BrickVeneer
		{
			// The YesNo wrapper carries the boolean; the setter unwraps it through Value.
			get { return new YesNo(ContainedProperties.BrickVeneer); }
			set { ContainedProperties.BrickVeneer = value.Value; }
		}
		#endregion

		#region Conditional Browsers
		private bool ShowLowerBracingLedgerMaterial
		{
			// Hidden when the lower option is None, since no lower ledger is placed then.
			get { return Browsable && PlaceLowerBracingLedger; }
		}

		private bool ShowLowerGableBraceSpacing
		{
			// The spacing is also hidden for Slider, so it shows only for placed, non-slider lower
			// options.
			get { return Browsable && PlaceLowerBracingLedger && ContainedProperties.LowerBracingOption != LormeNixGableEndBracingLedgerOptions.Slider; }
		}

		private bool ShowUpperBracingLedgerMaterial
		{
			get { return Browsable && PlaceUpperBracingLedger; }
		}

		private bool ShowUpperGableBraceSpacing
		{
			get { return Browsable && PlaceUpperBracingLedger && ContainedProperties.UpperBracingOption != LormeNixGableEndBracingLedgerOptions.Slider; }
		}
		
		private bool ShowBracingMaterial
		{
			// Shown when at least one ledger is placed; with both options None it is hidden.
			get { return Browsable && (PlaceUpperBracingLedger || PlaceLowerBracingLedger); }
		}

		private bool ShowOrientation(LormeNixGableEndBracingLedgerOptions option)
		{
			// Only InPlace hides the orientation; every other option shows it.
			return option != LormeNixGableEndBracingLedgerOptions.InPlace;
		}

		private bool AllowOrientationChange(LormeNixGableEndBracingLedgerOptions option)
		{
			// Only Slider leaves the orientation editable.
			return option == LormeNixGableEndBracingLedgerOptions.Slider;
		}
		#endregion

		#region Properties

		[Browsable(false)]
		public int CategorySortHint { get { return categorySortHint; } }	

		[Browsable(false)]
		public GableEndBracingProperties ContainedProperties
		{
			get{ return _containedProperties; }
		}
		
		[Browsable(false)]
		public bool PlaceLowerBracingLedger
		{
			// None is the only option that means no lower ledger.
			get{ return ContainedProperties.LowerBracingOption != LormeNixGableEndBracingLedgerOptions.None; }
		}
		
		[Browsable(false)]
		public bool PlaceUpperBracingLedger
		{
			get { return ContainedProperties.UpperBracingOption != LormeNixGableEndBracingLedgerOptions.None; }
		}
		[Browsable(false)]
		public override string DisplayPropertyName
		{
			// Both the display name and the type name return the same localized gable-ends text.
			get{ return Strings.Text(Strings.ID.DISPLAY_PROPS_GABLE_ENDS) ;}
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get{ return Strings.Text(Strings.ID.DISPLAY_PROPS_GABLE_ENDS) ;}
		}

		

		#endregion

		#region Public Methods

		/// <summary>
		/// Gets the base properties that are stored by this display properties instance.
		/// This method also gives derived classes a chance to override the basic behavior
		/// of getting the ViewedAsProperties array so that they can access more complicated
		/// data structures like collections of values or multidimensional data structures.
		/// </summary>
		/// <returns>The base properties collection backing this display properties class</returns>
		public override PropertiesBase GetBaseProperties()
		{
			// Returns the live contained instance, so changes made by callers affect this display
			// object.
			return _containedProperties;
		}

		/// <summary>
		/// Gets the display icon associated with this group of properties
		/// </summary>
		public override Image GetDisplayImage()
		{
			return ImageArchiveCustom.GetCommonImage("toolsNavigator.trussToolbar.ico");
		}
		#endregion

		#region IJobSettings Members
		public override SettingCategory SettingDefaultCategory
		{
			// Places these settings under the Roof category by default.
			get { return DefaultSettingCategories.Roof; }
		}
		#endregion
		#region GableType
		/// <summary>
		/// Gets/sets the GableStatus
		/// </summary>
		[Browsable(false)]
		public GableType GableStatus 
		{
			// Changing GableStatus only affects Browsable; no bracing values are touched.
			get { return gableStatus; }
			set { gableStatus = value; }
		}

		/// <summary>
		/// Sets/gets browsable attribute
		/// </summary>
		[Browsable(false)]
		public override bool Browsable
		{
			get 
			{
				// Status None returns false before the configuration is checked; otherwise both
				// TrussPV5 and the base flag must be true.
				return (gableStatus == GableType.None) ? false : ProgramConfiguration.IsCurrentConfiguration( LormeNix.Settings.Configuration.TrussPV5 ) && base.Browsable; ;
			}
			set { base.Browsable = value; }
		}
		#endregion

		#region ICommonJobSettings Members

		/// <summary>
		/// Gets the settings ID of the settings properties
		/// </summary>
		[Browsable(false)]
		public System.Guid SettingsID
		{
			// A new Guid is parsed from the same constant on each read, so every instance reports
			// the same ID.
			get { return new Guid( "61BB380A-3145-45EB-9ABA-C570FAC1D7F0"); }
		}
		#endregion
	}
}
