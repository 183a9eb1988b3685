using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Serialization;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using Daldaren.EntityManager;
using Daldaren.EntityManager.Assistant;
using Daldaren.LocalizedStrings;
using StringID = Daldaren.LocalizedStrings.Strings.ID;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Contains a set of wall type specific properties
	/// </summary>
	[Serializable]
	public class WallInputSettings : LormeNix.DisplayProperties.PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable
	{
		/// <summary>
		/// Methods for joining wall ends at corners.
		/// </summary>
		public enum CornerMethod
		{
			[LocDisplayName( StringID.IDS_WALLSETTINGS_CORNERMETHOD_MITRE)]
			Mitre,
			[LocDisplayName( StringID.IDS_WALLSETTINGS_CORNERMETHOD_OPEN)]
			Open,
			[LocDisplayName( StringID.IDS_WALLSETTINGS_CORNERMETHOD_HORZTHROUGH)]
			HorizontalRunsThrough,
			[LocDisplayName( StringID.IDS_WALLSETTINGS_CORNERMETHOD_VERTTHROUGH)]
			VerticalRunsThrough,
			[LocDisplayName( StringID.IDS_WALLSETTINGS_CORNERMETHOD_LEFTEND)]
			LeftEndOrLeftMostRunsThrough,
			[LocDisplayName( StringID.IDS_WALLSETTINGS_CORNERMETHOD_RIGHTEND)]
			RightEndRunsThrough
		}
		#region Fields

		private bool _includeShortPanelLengthCornering;

		private float _maximumShortPanelLength;

		/// <summary>
		/// Current user Wall setting
		/// </summary>
		private string currentWallTypeString ;

		/// <summary>
		/// User setting on whether to create new planes when externals are planed
		/// </summary>
		private bool doAutoPlaneExternals ;

		/// <summary>
		/// The automatic surface overhang length in inches
		/// </summary>
		private float autoOverhang ;
		private WallInputSettings.CornerMethod cornerPerp = WallInputSettings.CornerMethod.LeftEndOrLeftMostRunsThrough;
		private WallInputSettings.CornerMethod cornerNonPerp = WallInputSettings.CornerMethod.Open;

		/// <summary>
		/// The chosen input method from the drop-down at the bottom of the properties editor
		/// </summary>
		private LinearEntityInputMethod wallInputMethod ;
		private InputStyle openingInput = InputStyle.CenteredAtPoint;
		private InputStyle shearPanelInput = InputStyle.CenteredAtPoint;
		private ShearInputMethod portalInput = ShearInputMethod.CenterOfShear;
		private InputStyle subassemblyInput = InputStyle.CenteredAtPoint;
		
		/// <summary>
		/// Upon importing a layout, should similar panels be automatically merged?
		/// </summary>
		private bool autoMergeAfterImport = true;

		/// <summary>
		/// If not empty and contains file names, the opening libraries denoted in this list will be allowed to be selected when creating an opening.
		/// </summary>
		private List<string> filteredOpeningLibraries = null;
		#endregion
		#region Constructors
		
		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="source"></param>
		public WallInputSettings( WallInputSettings source )
		{
			// The source must not be null.
			AngledCornerMethod = source.AngledCornerMethod;
			PerpCornerMethod = source.PerpCornerMethod;
			CurrentWallTypeString = source.CurrentWallTypeString;
			DoAutoPlaneExternals = source.DoAutoPlaneExternals;
			AutoOverhang = source.AutoOverhang;
			wallInputMethod = source.wallInputMethod;

			openingInput = source.openingInput;
			shearPanelInput = source.shearPanelInput;
			portalInput = source.portalInput;
			subassemblyInput = source.subassemblyInput;
			// The source getter never returns null, so this copy is always a list, possibly empty,
			// even when the source field is null.
			filteredOpeningLibraries = new List<string>( source.FilteredOpeningLibraries );
			autoMergeAfterImport = source.autoMergeAfterImport;

			_includeShortPanelLengthCornering = source._includeShortPanelLengthCornering;
			_maximumShortPanelLength = source._maximumShortPanelLength;
		}
		
		public WallInputSettings()
		{
			// All defaults come from InitializeDefaultValues so the constructor and a reset give
			// the same values.
			InitializeDefaultValues();
		}
		#endregion
		
		#region Serialization

		/// <summary>
		/// De-serialization constructor
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		private WallInputSettings( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.DataIn( this, info, context );
		}

		/// <summary>
		/// Implements ISerializable
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			// do not serialize empty list
			var temp = filteredOpeningLibraries;
			// An empty list is written as null, so it reads back the same as never having set a
			// filter; both mean every library is offered.
			if ( filteredOpeningLibraries != null
				&& filteredOpeningLibraries.Count == 0 )
			{
				filteredOpeningLibraries = null;
			}

			SerializeHelper.DataOut( this, info, context );

			// Restores the caller's list so that writing has no lasting effect on the object.
			filteredOpeningLibraries = temp;
		}
		#endregion
		/// <summary>
		/// Initializes default values.
		/// </summary>
		/// <remarks>
		///  Overridden from PropertiesBase
		/// </remarks>
		public override void InitializeDefaultValues()
		{
			// Defaults match the field initializers: left end runs through for square corners and
			// open for angled ones.
			PerpCornerMethod = WallInputSettings.CornerMethod.LeftEndOrLeftMostRunsThrough;
            IncludeShortPanelLengthCornering = false;
			// Zero, together with cornering turned off, means the short panel rule does not apply.
			MaximumShortPanelLength = 0.0f;
			AngledCornerMethod = CornerMethod.Open;
            // The wall type default is a localized display name, so it depends on the UI language
            // at the time of creation.
            CurrentWallTypeString = Strings.Text(StringID.IDS_EXTERIORWALLCOMPONENT_DISPLAYNAME);
			DoAutoPlaneExternals = false;
			AutoOverhang = 0.0f;
			wallInputMethod = LinearEntityInputMethod.ByAutoLayouts;

			openingInput = InputStyle.CenteredAtPoint;
			subassemblyInput = InputStyle.CenteredAtPoint;
			shearPanelInput = InputStyle.CenteredAtPoint;
			portalInput = ShearInputMethod.CenterOfShear;
			filteredOpeningLibraries = null;
			autoMergeAfterImport = true;
		}

		public WallInputSettings.CornerMethod PerpCornerMethod
		{
			get
			{
				return cornerPerp;
			}
			set
			{
				cornerPerp = value;
			}
		}

		public bool IncludeShortPanelLengthCornering
		{
			get
			{
				return _includeShortPanelLengthCornering;
			}
			set
			{
				_includeShortPanelLengthCornering = value;
			}
		}

		public float MaximumShortPanelLength
		{
			get
			{
				return _maximumShortPanelLength;
			}
			set
			{
				_maximumShortPanelLength = value;
			}
		}

		public WallInputSettings.CornerMethod AngledCornerMethod
		{
			get
			{
				return cornerNonPerp;
			}
			set
			{
				cornerNonPerp = value;
			}
		}


		public string CurrentWallTypeString
		{
			get
			{
				return currentWallTypeString;
			}
			set
			{
				currentWallTypeString = value;
			}
		}

		public bool DoAutoPlaneExternals
		{
			get
			{
				return doAutoPlaneExternals;
			}
			set
			{
				doAutoPlaneExternals = value;
			}
		}

		public float AutoOverhang
		{
			get
			{
				return autoOverhang;
			}
			set
			{
				autoOverhang = value;
			}
		}

		/// <summary>
		/// The chosen input method from the drop-down at the bottom of the properties editor
		/// </summary>
		public LinearEntityInputMethod WallInputMethod
		{
			get
			{
				return wallInputMethod;
			}
			set
			{
				wallInputMethod = value;
			}
		}
		
		public InputStyle OpeningInputStyle
		{
			get
			{
				return openingInput;
			}
			set
			{
				openingInput = value;
			}
		}
		
		public InputStyle ShearPanelInputStyle
		{
			get
			{
				return shearPanelInput;
			}
			set
			{
				shearPanelInput = value;
			}
		}
		
		public ShearInputMethod PortalInputStyle
		{
			get
			{
				return portalInput;
			}
			set
			{
				portalInput = value;
			}
		}
		
		public InputStyle SubassemblyInputStyle
		{
			get
			{
				return subassemblyInput;
			}
			set
			{
				subassemblyInput = value;
			}
		}

		/// <summary>
		/// Gets / Sets the opening libraries to filter for.
		/// </summary>
		internal IEnumerable<string> FilteredOpeningLibraries
		{
			// A null field reads as an empty list, so callers never see null; an empty result
			// means no filter.
			get { return filteredOpeningLibraries ?? new List<string>(); }
			// Copies the given sequence; passing null throws here rather than clearing the filter.
			set { filteredOpeningLibraries = new List<string>( value ); }
		}

		/// <summary>
		/// Upon importing a layout, should similar panels be automatically merged?
		/// </summary>
		public bool AutoMergeAfterImport
		{
			get { return autoMergeAfterImport; }
			set { autoMergeAfterImport = value; }
		}

		/// <summary>
		/// Retrieves all opening library collections, filtered by the <see cref="FilteredOpeningLibraries"/> property.
		/// </summary>
		/// <param name="settingsContainer"></param>
		/// <returns></returns>
		public OpeningLibraryCollection GetFilteredOpeningLibraries( ILibrarySettingsContainer settingsContainer )
		{
			OpeningLibraryCollection coll = settingsContainer.CreateFromLibrary<DisplayOpeningLibraryCollection>() as OpeningLibraryCollection;
			if ( coll == null )
				coll = new OpeningLibraryCollection();
			else if ( FilteredOpeningLibraries.Count() > 0 )
			{
				// Filters a copy so the collection returned by the container is not changed.
				OpeningLibraryCollection coll2 = new OpeningLibraryCollection( coll ); // copy
				// Walks backwards so RemoveAt does not shift entries still to be checked.
				for ( int i = coll2.Count - 1; i >= 0; i-- )
				{
					OpeningLibrary lib = coll2[i] as OpeningLibrary;
					// Matching is by exact, case-sensitive name.
					if ( !FilteredOpeningLibraries.Contains( lib.Name ) )
						coll2.RemoveAt(i);
				}
				// If the filter matches no library, the unfiltered collection is returned, so the
				// user is never left with nothing to pick from.
				if ( coll2.Count > 0 )
					coll = coll2;
			}
			return coll;
		}
	}

}
