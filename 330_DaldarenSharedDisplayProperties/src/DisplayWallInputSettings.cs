/*
 * Adapts WallInputSettings for a property grid. Each visible row wraps one settings value in an
 * editor type (EnumPicker, YesNo, Distance or a checked list) on get, and unwraps it into
 * Properties on set. Some rows are shown only when a hidden bool property named in
 * DynamicBrowsable is true. RefreshProperties.All on the rows those bools depend on makes the grid
 * re-check visibility after an edit. The opening-library row also needs LibrarySettingsAccessor to
 * be assigned before it is read.
 */
using System;
using System.Collections.Generic;

using System.Drawing;

using LormeNix.DisplayProperties;

using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.Configuration;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using LormeNix.Settings;
using LormeNix.Utilities;
using Daldaren.Reflection;
using Daldaren.Shared.OpeningsComponents;
using System.Collections;
using Daldaren.SecureLicense;
using Daldaren.EntityManager.Assistant;
using StringID = Daldaren.LocalizedStrings.Strings.ID;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Display class for WallInputSettings.
	/// </summary>
	[Serializable]
	public class DisplayWallInputSettings : DisplayPropertiesBase, IJobSettings
	{
		#region Fields
		/// <summary>
		/// The wrapped settings that every display row reads and writes, so it must not be null
		/// while the grid is shown.
		/// </summary>
		private WallInputSettings properties;
		/// <summary>
		/// Neither constructor sets this field, so it stays null until LibrarySettingsAccessor is
		/// assigned.
		/// </summary>
		private ILibrarySettingsAccessor librarySettingsAccessor;
		#endregion
		#region Properties
		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="source"></param>
		public DisplayWallInputSettings(WallInputSettings source)
		{
			// The WallInputSettings copy constructor builds a new filtered-library list, so edits
			// here do not change source.
			Properties = new WallInputSettings(source);
		}

		public DisplayWallInputSettings()
		{
			// Defaults come from InitializeDefaultValues: perpendicular corners
			// LeftEndOrLeftMostRunsThrough, angled corners Open, input ByAutoLayouts, auto-merge
			// on, no library filter.
			Properties = new WallInputSettings();
		}

		[System.ComponentModel.Browsable( false ) ]
		public WallInputSettings Properties
		{
			get 
			{ 
				return properties;
			}
			set
			{
				properties = value;
			}
		}

		[System.ComponentModel.Browsable( false ) ]
		public string WallComponentType
		{
			get
			{ 
				return Properties.CurrentWallTypeString;
			}
			set
			{
				Properties.CurrentWallTypeString = value;
			}
		}

		[System.ComponentModel.Browsable( false )]
		public bool DisplayAutoMerge
		{
			get
			{
				// Drives the DynamicBrowsable on DisplayPanelAutoMerge, so the auto-merge row
				// appears only when IsSystemTrace is true.
				return SecurityChecker.IsSystemTrace;
			}
		}
		#endregion
		#region Display Properties
		
		[System.ComponentModel.Browsable( false ) ]
		public bool ShowIncludeShortPanelLengthCornering
		{
			get
			{
				// True only for the runs-through corner methods. For example, the default
				// LeftEndOrLeftMostRunsThrough gives true, while Mitre or Open gives false and
				// hides the short-panel row.
				return ( Properties.PerpCornerMethod != WallInputSettings.CornerMethod.Mitre ) && ( Properties.PerpCornerMethod != WallInputSettings.CornerMethod.Open );
			}
		}
		
		[System.ComponentModel.Browsable( false ) ]
		public bool ShowMaximumShortPanelLength
		{
			get
			{
				// Needs both conditions. For example, with Open corners and
				// IncludeShortPanelLengthCornering still true, the length row stays hidden because
				// the include row is hidden.
				return ShowIncludeShortPanelLengthCornering && Properties.IncludeShortPanelLengthCornering;
			}
		}

#region DisplayWallCornerSettings

		[SortHint(1)]
		[System.ComponentModel.RefreshPropertiesAttribute( System.ComponentModel.RefreshProperties.All ) ]
		[CategorySortHint( StringID.IDS_PROPERTY_CATEGORY_MODE, 10)]
		[LocDisplayName( StringID.IDS_DISPLAYWALLINPUTSETTINGS_WALLMETHODPICKER_NAME )]
		[LocDescription( StringID.IDS_DISPLAYWALLINPUTSETTINGS_WALLMETHODPICKER_DESC )]
		public EnumPicker DisplayWallMethod
		{
			get
			{
				// A new picker is built on every read. The setter casts CurrentData back to
				// LinearEntityInputMethod, so the picker must carry that enum.
				return new EnumPicker( Properties.WallInputMethod );
			}
			set
			{
				Properties.WallInputMethod = (LinearEntityInputMethod)value.CurrentData;
			}
		}

		/// <summary>
		/// RefreshProperties.All is needed here because ShowIncludeShortPanelLengthCornering
		/// depends on this value.
		/// </summary>
		[SortHint( 10 )]
		[LicensedReadOnlyProperty( LicenseCategory.Engineer )]
		[CategorySortHint( StringID.IDS_PROPERTY_CATEGORY_CORNERS, 20 )]
		[LocDisplayName( StringID.IDS_DISPLAYWALLINPUTSETTINGS_PERPCORNERMETHODPICKER_NAME )]
		[LocDescription( StringID.IDS_DISPLAYWALLINPUTSETTINGS_PERPCORNERMETHODPICKER_DESC )]
		[System.ComponentModel.RefreshPropertiesAttribute( System.ComponentModel.RefreshProperties.All )]
		public EnumPicker PerpCornerMethodPicker
		{
			get
			{
				return new EnumPicker( Properties.PerpCornerMethod );
			}
			set
			{
				Properties.PerpCornerMethod = (WallInputSettings.CornerMethod)value.CurrentData;
			}
		}

		/// <summary>
		/// Refreshes the grid because ShowMaximumShortPanelLength depends on this Yes/No value.
		/// </summary>
		[SortHint( 20 )]
		[LicensedReadOnlyProperty( LicenseCategory.Engineer )]
		[CategorySortHint( StringID.IDS_PROPERTY_CATEGORY_CORNERS, 20 )]
		[LocDisplayName( StringID.IDS_DISPLAYWALLINPUTSETTINGS_INCLUDESHORTPANELLENGTHCORNERING_NAME )]
		[LocDescription( StringID.IDS_DISPLAYWALLINPUTSETTINGS_INCLUDESHORTPANELLENGTHCORNERING_DESC )]
		[DynamicBrowsable( "ShowIncludeShortPanelLengthCornering" )]
		[System.ComponentModel.RefreshPropertiesAttribute( System.ComponentModel.RefreshProperties.All )]
		public YesNo DisplayIncludeShortPanelLengthCornering
		{
			get
			{
				return new YesNo( Properties.IncludeShortPanelLengthCornering );
			}
			set
			{
				Properties.IncludeShortPanelLengthCornering = value.Value;
			}
		}

		[SortHint(30)]
		[LicensedReadOnlyProperty( LicenseCategory.Engineer )]
		[CategorySortHint( StringID.IDS_PROPERTY_CATEGORY_CORNERS, 20 )]
		[LocDisplayName( StringID.IDS_DISPLAYWALLINPUTSETTINGS_MAXIMUMSHORTPANELLENGTH_NAME )]
		[LocDescription( StringID.IDS_DISPLAYWALLINPUTSETTINGS_MAXIMUMSHORTPANELLENGTH_DESC )]
		[DynamicBrowsable( "ShowMaximumShortPanelLength" )]
		public Distance DisplayMaximumShortPanelLength
		{
			get
			{
				return new Distance( Properties.MaximumShortPanelLength, 0, 4 );
			}
			set
			{
				Properties.MaximumShortPanelLength = value.Value;
			}
		}

		/// <summary>
		/// No refresh attribute is set, as no Show property reads AngledCornerMethod.
		/// </summary>
		[SortHint( 40 )]
		[LicensedReadOnlyProperty( LicenseCategory.Engineer )]
		[CategorySortHint( StringID.IDS_PROPERTY_CATEGORY_CORNERS, 20 )]
		[LocDisplayName( StringID.IDS_DISPLAYWALLINPUTSETTINGS_ANGLEDCORNERMETHODPICKER_NAME )]
		[LocDescription( StringID.IDS_DISPLAYWALLINPUTSETTINGS_ANGLEDCORNERMETHODPICKER_DESC )]
		public EnumPicker AngledCornerMethodPicker
		{
			get
			{
				return new EnumPicker( Properties.AngledCornerMethod );
			}
			set
			{
				Properties.AngledCornerMethod = (WallInputSettings.CornerMethod)value.CurrentData;
			}
		}

#endregion
		#region DisplayAutomaticExteriorSurfaceSettings

		[SortHint(10)]
		[CategorySortHint(StringID.IDS_PROPERTY_CATEGORY_AUTOMATIC,30)]
		[LocDisplayName( StringID.IDS_DISPLAYWALLINPUTSETTINGS_DOAUTOPLANEEXTERNALS_NAME )]
		[LocDescription( StringID.IDS_DISPLAYWALLINPUTSETTINGS_DOAUTOPLANEEXTERNALS_DESC )]
		public YesNo DoAutoPlaneExternals
		{
			get
			{
				return new YesNo( Properties.DoAutoPlaneExternals );
			}
			set
			{
				Properties.DoAutoPlaneExternals = value.Value;
			}
		}
		
		[SortHint(20)]
		[CategorySortHint(StringID.IDS_PROPERTY_CATEGORY_AUTOMATIC,30)]
		[LocDisplayName( StringID.IDS_DISPLAYWALLINPUTSETTINGS_AUTOOVERHANG_NAME )]
		[LocDescription( StringID.IDS_DISPLAYWALLINPUTSETTINGS_AUTOOVERHANG_DESC )]
		public Distance AutoOverhang
		{
			get
			{
				return new Distance( Properties.AutoOverhang );
			}
			set
			{
				Properties.AutoOverhang = value.Value;
			}
		}
		#endregion

		#region DisplayAutoMergeSettings
		[SortHint( 5 )]
		[CategorySortHint( StringID.IDS_PROPERTY_CATEGORY_OPENING_LIBRARIES, 40 )]
		[LocDisplayName( StringID.IDS_DISPLAYWALLINPUTSETTINGS_FILTERED_LIBRARIES_NAME )]
		[LocDescription( StringID.IDS_DISPLAYWALLINPUTSETTINGS_FILTERED_LIBRARIES_DESC )]
		public SimpleCheckedBoxControlBase DisplayFilteredOpeningLibraries
		{
			get
			{
				// Collects the name of every library the accessor returns; this throws if
				// LibrarySettingsAccessor was never assigned.
				ArrayList libs = new ArrayList();
				foreach ( OpeningLibrary lib in LibrarySettingsAccessor.GetLibrarySetting( typeof( DisplayOpeningLibraryCollection ) ) )
					libs.Add( lib.Name );

				ArrayList filtered = new ArrayList();
				// FilteredOpeningLibraries returns an empty list when no filter is stored, so this
				// loop then adds nothing.
				foreach ( string str in Properties.FilteredOpeningLibraries )
					filtered.Add( str );
				// An empty filter means no filtering, as in GetFilteredOpeningLibraries, so every
				// library is shown checked. For example, with no stored filter and libraries A and
				// B, both A and B appear checked.
				if ( filtered.Count == 0 )
					filtered.AddRange( libs );

				return new SimpleCheckedBoxControlBase( filtered, libs );
			}
			set
			{
				// Unchecking every box is ignored and leaves the stored filter as it was.
				if ( value.SelectedStrings.Count > 0 )
				{
					List<string> selection = new List<string>();
					foreach ( string item in value.SelectedStrings )
						selection.Add( item );
					// The FilteredOpeningLibraries setter copies the sequence into a new list it
					// owns.
					Properties.FilteredOpeningLibraries = selection;
				}
			}
		}
		
		[CategorySortHint( StringID.IDS_PROPERTY_CATEGORY_AUTOMATIC, 50 )]
		[LocDisplayName( StringID.IDS_DISPLAYWALLINPUTSETTINGS_AUTO_MERGE_NAME )]
		[LocDescription( StringID.IDS_DISPLAYWALLINPUTSETTINGS_AUTO_MERGE_DESC )]
		[DynamicBrowsable( "DisplayAutoMerge" )]
		[SortHint(0)]
		public YesNo DisplayPanelAutoMerge
		{
			get
			{
				return new YesNo( Properties.AutoMergeAfterImport );
			}
			set
			{
				Properties.AutoMergeAfterImport = value.Value;
			}
		}
		#endregion
		#endregion
		#region DisplayProperties Implementation

		[System.ComponentModel.Browsable( false ) ]
		public override string DisplayPropertyName
		{
			get
			{
				return Strings.Text( StringID.IDS_WALLINPUTSETTING_DISPLAYNAME );
			}
		}

		[System.ComponentModel.Browsable( false ) ]
		public override string DisplayPropertyTypeName
		{
			get
			{
				// Uses a type-name string that is separate from the display-name string.
				return Strings.Text( StringID.IDS_WALLINPUTSETTING_TYPENAME );
			}
		}

		public override PropertiesBase GetBaseProperties()
		{
			// Returns the wrapped settings object itself, not a copy.
			return Properties;
		}

		public override Image GetDisplayImage()
		{
			return ImageArchiveCustom.GetCommonImage( "wall.inputWall.ico" );
		}

		/// <summary>
		/// Returns the type of category this setting belongs to by default.
		/// </summary>
		public override SettingCategory SettingDefaultCategory
		{
			get { return DefaultSettingCategories.Walls; }
		}
		#endregion

		#region IDisplayProperties

		/// <summary>
		/// Returns a unique ID for this setting.
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		public Guid SettingsID
		{
			// A new Guid is built from the same literal on every call, so every instance reports
			// the same ID.
			get { return new Guid( "B268CEB0-7A17-499f-8B25-1CC6D5B42429" ); }
		}

		/// <summary>
		/// Creates one instance of each discovered IWallPropertiesFactory type through Activator. A
		/// created object that does not cast to the interface is skipped.
		/// </summary>
		private ArrayList FindAllWallPropertiesFactories()
		{
			ArrayList factoryList = new ArrayList();
			foreach ( Type type in ReflectionHelper.PropertiesComponents.DiscoverAll( typeof( IWallPropertiesFactory ) ) )
			{
				IWallPropertiesFactory factory = Activator.CreateInstance( type ) as IWallPropertiesFactory;
				if ( factory != null )
				{
					factoryList.Add( factory );
				}
			}
			return factoryList;
		}

		/// <summary>
		/// Gets or sets the current library entity accessor.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public ILibrarySettingsAccessor LibrarySettingsAccessor
		{
			// Returns null until a caller assigns an accessor.
			get { return librarySettingsAccessor; }
			set { librarySettingsAccessor = value; }
		} 
		#endregion
	}

}
