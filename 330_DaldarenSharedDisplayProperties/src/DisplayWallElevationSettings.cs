/*
 * Wraps a WallElevationSettings object so a property grid can show and edit it. The hidden Props
 * holds the wrapped settings, and the one visible row reads and writes its ShowBottomPlateView
 * flag straight through. The overrides give the base class localized names, an icon and the
 * wrapped object.
 */
using System;
using System.Drawing;
using Daldaren.Serialization;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using StringID = Daldaren.LocalizedStrings.Strings.ID;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Display class for WallElevationSettings.
	/// </summary>
	[Serializable]
	public class DisplayWallElevationSettings : DisplayPropertiesBase
	{
		#region Fields
		private WallElevationSettings props;
		#endregion

		#region Properties
 		
		[System.ComponentModel.Browsable( false ) ]
		public WallElevationSettings Props
		{
			get 
			{ 
				return props;
			}
			set
			{
				props = value;
			}
		}
        #endregion

		#region Constructors
		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="source"></param>
		public DisplayWallElevationSettings(WallElevationSettings source)
		{
			// The WallElevationSettings copy constructor copies ShowBottomPlateView into a new
			// object, so edits made here do not reach source.
			props = new WallElevationSettings( source );
		}

		public DisplayWallElevationSettings()
		{
			// A new WallElevationSettings starts with ShowBottomPlateView set to true.
			props = new WallElevationSettings();
		}
		#endregion
				#region Display Only Properties

		[LocCategoryAttribute(StringID.IDS_PROPERTY_CATEGORY_GENERAL)]	
		[LocDisplayNameAttribute( StringID.IDS_DISPLAYWALLELEVATIONSETTING_DISPLAYSHOWBOTTOMPLATEVIEW_NAME )]
		[LocDescriptionAttribute( StringID.IDS_DISPLAYWALLELEVATIONSETTING_DISPLAYSHOWBOTTOMPLATEVIEW_DESC )]
		public bool DisplayShowBottomPlateView
		{
			get
			{
				// Reads through Props, so assigning Props points this row at another settings
				// object.
				return Props.ShowBottomPlateView;
			}
			set
			{
				Props.ShowBottomPlateView = value;
			}
        }
		#endregion
		#region DisplayProperties Implementation

		[System.ComponentModel.Browsable( false ) ]
		public override string DisplayPropertyName
		{
			get
			{
				return Strings.Text( StringID.IDS_WALLELEVATIONSETTING_DISPLAYNAME );
			}
		}

		[System.ComponentModel.Browsable( false ) ]
		public override string DisplayPropertyTypeName
		{
			get
			{
				// Uses the same string ID as DisplayPropertyName, so both return the same text.
				return Strings.Text( StringID.IDS_WALLELEVATIONSETTING_DISPLAYNAME );
			}
		}

		public override PropertiesBase GetBaseProperties()
		{
			// Returns the wrapped object itself, not a copy.
			return props;
		}
		public override Image GetDisplayImage()
		{
			return Daldaren.Shared.ImageArchiveCustom.GetCommonImage( "elevation.elevationView.ico" );
		}
		#endregion
	}
}
