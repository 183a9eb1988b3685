using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using Daldaren.Shared;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>display properties for roof truss vertical pitch break detail setttings</summary>
	[Serializable]
	public class DisplayRoofTrussVerticalPitchBreakDetailSettings : CompositeDisplayProperties, IRoofTrussDetailSettings, ILibrarySettingsAccessorConsumer
	{
		#region Constructors
		/// <summary>Construct a default roof truss vertical pitch break properties wrapper</summary>
		public DisplayRoofTrussVerticalPitchBreakDetailSettings()
			: base()
		{
			_containedProperties = new RoofTrussVerticalPitchBreakDetailSettings();
			InitializeChildDisplaySettings( _containedProperties );
		}

		/// <summary>Constructor; initializes a RoofTrussVerticalPitchBreakDetailSettings to the given values</summary>
		public DisplayRoofTrussVerticalPitchBreakDetailSettings( DisplayRoofTrussVerticalPitchBreakDetailSettings dispProps )
		: this( dispProps.ContainedProperties )
		{
			// The chained constructor builds fresh child wrappers, which do not yet have the
			// source's facility accessor. This passes it down to them.
			this.RecursivelySetFacilityAccessor( dispProps.FacilityAccessor );
		}

		/// <summary>Constructor; initializes a RoofTrussVerticalPitchBreakDetailSettings to the given values</summary>
		public DisplayRoofTrussVerticalPitchBreakDetailSettings( RoofTrussVerticalPitchBreakDetailSettings props )
		{
			// A null source gives default settings rather than an exception. Otherwise a new
			// settings object is built from the source.
			if ( null == props )
				_containedProperties = new RoofTrussVerticalPitchBreakDetailSettings();
			else
				_containedProperties = new RoofTrussVerticalPitchBreakDetailSettings( props );

			InitializeChildDisplaySettings( _containedProperties );
		}
		#endregion

		#region ILibrarySettingsAccessorConsumer Members
		/// <summary>Reference to the Settings Service's LibrarySettings Accessor.</summary>
		[ Browsable( false ) ]
		public ILibrarySettingsAccessor LibrarySettingsAccessor
		{
			get {
				return _librarySettingsAccessor;
			}
			set {
				_librarySettingsAccessor = value;

				// Check if the list has been setup if not then we need to rebuild the list with the new
				// library settings accessor
				if ( null == DisplayTrussDetailTypes )
					InitializeChildDisplaySettings( _containedProperties );
			}
		}
		#endregion

		#region Properties
		/// <summary>Roof Truss Verticle Pitch Break properties contained by the display wrapper</summary>
		[ Browsable( false ) ]
		public RoofTrussVerticalPitchBreakDetailSettings ContainedProperties
		{
			get {
				return _containedProperties;
			}
		}

		/// <summary>All of the available truss types</summary>
		[ Browsable( false ) ]
		public ArrayList DisplayTrussDetailTypes
		{
			get {
				return _dispTrussDetailTypes;
			}
			set {
				// The incoming list is copied, so later changes to the caller's list do not reach
				// the grid, and a null value throws ArgumentNullException. CompositeProperties is
				// then rebuilt to match.
				_dispTrussDetailTypes = new ArrayList( value );
				ResetCompositeProperties();
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Called when the facility/preference accessor is set.  Can be overridden in derived classes
		/// to perform class instantiation specific to the facility accessor.
		/// </summary>
		protected override void OnFacilitySet()
		{
			base.OnFacilitySet();
			// Each child wrapper holds its own accessor, so each must receive the new one. Every
			// entry is cast to DisplayTrussTypeVerticalPitchBreakDetailSettings.
			if ( null != DisplayTrussDetailTypes && DisplayTrussDetailTypes.Count > 0 )
			{
				foreach ( DisplayTrussTypeVerticalPitchBreakDetailSettings type in DisplayTrussDetailTypes )
				{
					type.RecursivelySetFacilityAccessor( this.FacilityAccessor );
				}
			}
		}

		/// <summary>return the contained properties object</summary>
		public override PropertiesBase GetBaseProperties()
		{
			return ContainedProperties;
		}

		/// <summary>the name to be displayed (PropertyGrid)</summary>
		[ Browsable( false ) ]
		public override string DisplayPropertyName
		{
			get {
				return Strings.Text( Daldaren.LocalizedStrings.Strings.ID.IDS_DRLS_ROOF_TRUSS_VERTICAL_PITCH_BREAK_DETAIL_SETTINGS_CONTAINER_DISPLAY_PROPERTY_NAME );
			}
		}

		/// <summary>the name by which to classify the object being displayed</summary>
		[ Browsable( false ) ]
		public override string DisplayPropertyTypeName
		{
			get {
				return Strings.Text( Daldaren.LocalizedStrings.Strings.ID.IDS_DRLS_ROOF_TRUSS_VERTICAL_PITCH_BREAK_DETAIL_SETTINGS_CONTAINER_DISPLAY_PROPERTY_NAME );
			}
		}

		/// <summary>
		/// The initial settings retrieved from the settings manager will be in the mm.  We need to make
		/// the truss type settings versions of the data and stick them into their respective objects.
		/// </summary>
		private void InitializeChildDisplaySettings( RoofTrussVerticalPitchBreakDetailSettings props )
		{
			// Replaces the whole list, so wrappers from a previously selected group are dropped.
			_dispTrussDetailTypes = new ArrayList();
			// Hints start at 1 so the per-type categories sort after the General category, which
			// EntityTypeGroups places at 0. Three containers get hints 1, 2 and 3.
			int hint = 1;
			foreach ( TrussTypeVerticalPitchBreakDetailSettings t in props.Containers )
			{
				DisplayTrussTypeVerticalPitchBreakDetailSettings ddts = new DisplayTrussTypeVerticalPitchBreakDetailSettings( t, this );
				if ( null != ddts )
				{
					ddts.CategorySortHint = hint;
					_dispTrussDetailTypes.Add( ddts );
					hint++;
				}
			}

			// Reset the available composite properties
			ResetCompositeProperties();
		}

		private void ResetCompositeProperties()
		{
			// Cleared first so wrappers from the previous list never remain alongside the new
			// ones.
			CompositeProperties.Clear();
			// Reset the available composite properties
			if ( DisplayTrussDetailTypes.Count > 0 )
			{
				for ( int i = 0; i < DisplayTrussDetailTypes.Count; ++i )
					CompositeProperties.Add( DisplayTrussDetailTypes[i] as DisplayTrussTypeVerticalPitchBreakDetailSettings );
			}
		}

		/// <summary>Method to return the specific type based on the specified ID</summary>
		public DisplayTrussTypeVerticalPitchBreakDetailSettings DisplayDetailType( Guid ID )
		{
			string subGroupName;
			// The ID is resolved to a subgroup of the current group. Guid.Empty means no match and
			// falls through to the first wrapper.
			Guid subGroupID = ContainedProperties.CurrentEntityTypeGroup.EntityTypeID.FindSubGroupID( ID,
				out subGroupName );
			if ( Guid.Empty != subGroupID )
			{
				foreach ( DisplayTrussTypeVerticalPitchBreakDetailSettings dispType in CompositeProperties )
				{
					if ( subGroupID == dispType.Properties.TrussTypeEndDetailIdentifier.EntityTypeID )
						return dispType;
				}
			}
			// Return the first of the collection
			return CompositeProperties.Filter<DisplayTrussTypeVerticalPitchBreakDetailSettings>( true ).FirstOrDefault();
		}

		/// <summary>Method to return the detail properties type based on the specified ID</summary>
		public IRoofTrussDetailProperty DetailPropertiesType( Guid entityTypeID )
		{
			DisplayTrussTypeVerticalPitchBreakDetailSettings details = this.DisplayDetailType( entityTypeID );
			// details is null only when there are no wrappers, and then this method returns null
			// as well.
			if ( null != details )
			{
				TrussTypeVerticalPitchBreakDetailSettings props = details.Properties;
				// A new VerticalPitchBreakDetailProperties is filled from the selected type's
				// values on each call.
				VerticalPitchBreakDetailProperties detailProperties = new VerticalPitchBreakDetailProperties {
					VerticalOffset = props.VerticalOffset,
					BottomChordAdjustment = props.BottomChordAdjustment,
					Style = props.Style,
					SlopeMethod = props.SlopeMethod,
					Pitch = props.Pitch,
					Run = props.Run,
					IncludeFiller = props.IncludeFiller
				};
				return detailProperties;
			}
			return null;
		}

		/// <summary>
		/// Method to update the browser wrapper's settings
		/// </summary>
		/// <param name="typeName">Key for the detail's properties</param>
		/// <param name="props">TrussTypeVerticalPitchBreakDetailSettings or TrussTypePITBreakDetailSettings</param>
		public void UpdateDisplayRoofTrussDetailSettings( string typeName, CustomizableDetailSettings props )
		{
			// Only the first container whose entity type name matches is replaced, and no match
			// leaves the settings unchanged. A props value that is not
			// VerticalPitchBreakDetailSettings reaches the constructor as null.
			for ( int i = 0; i < ContainedProperties.Containers.Count; ++i )
			{
				TrussTypeVerticalPitchBreakDetailSettings truss = ContainedProperties.Containers[i];
				if ( truss.TrussTypeEndDetailIdentifier.EntityTypeName == typeName )
				{
					truss = new TrussTypeVerticalPitchBreakDetailSettings( truss.TrussTypeEndDetailIdentifier,
						props as VerticalPitchBreakDetailSettings );
					ContainedProperties.Containers[i] = truss;
					return;
				}
			}
		}

		/// <summary>Gets/sets the group of truss types currently being viewed</summary>
		[ LocDisplayName( Daldaren.LocalizedStrings.Strings.ID.IDS_EM_TT_ENTITY_TYPE_GROUP_NAME )
		, CategorySortHint( Daldaren.LocalizedStrings.Strings.ID.IDS_EM_TT_GENERAL, 0 )
		, LocDescription( Daldaren.LocalizedStrings.Strings.ID.IDS_DRLS_TT_ENTITY_TYPE_GROUP_DESCRIPTION )
		, SortHint( 1 )
		, RefreshProperties( RefreshProperties.All ) ]
		public StringPicker EntityTypeGroups
		{
			get {
				ArrayList tblTypesList = new ArrayList();
				for ( int i = 0; i < ContainedProperties.EntityTypeGroupsList.Count; i++ )
				{
					EntityTypeIdentifier group = ( EntityTypeIdentifier )ContainedProperties.EntityTypeGroupsList[i];
					tblTypesList.Add( group.EntityTypeName );
				}
				// Names are listed in EntityTypeGroupsList order, with the current group
				// preselected.
				return new StringPicker( tblTypesList, ContainedProperties.CurrentEntityTypeGroup.EntityTypeName );
			}
			set {
				string groupName = value.CurrentData as string;
				// Selecting the current group, or a name not in the list, changes nothing.
				if ( ContainedProperties.CurrentEntityTypeGroup.EntityTypeName != groupName )
				{
					foreach ( EntityTypeIdentifier entityGroup in ContainedProperties.EntityTypeGroupsList )
					{
						if ( entityGroup.EntityTypeName == groupName )
						{
							// Containers are reloaded for the new group before the child wrappers
							// are rebuilt from them. Reversing the order would build wrappers from
							// the old group. RefreshProperties.All makes the grid pick up the new
							// child categories.
							ContainedProperties.InitializeDetailSettings( entityGroup );
							InitializeChildDisplaySettings( ContainedProperties );
							return;
						}
					}
				}
			}
		}
		#endregion

	#region Private Members
		private RoofTrussVerticalPitchBreakDetailSettings _containedProperties;
		private ArrayList _dispTrussDetailTypes;
		private ILibrarySettingsAccessor _librarySettingsAccessor;
	#endregion

	}
}
