/*
 * Display node for one truss type's bottom chord bearing support detail settings, shown as its own
 * category named after the truss type. It keeps a private copy of the type's settings in
 * Properties and, when created with a parent, a reference to the owning
 * DisplayRoofTrussBottomChordBearingSupportDetailSettings. UpdateLocalProperties sends each edit
 * to that parent, which replaces the model container with the same type name.
 */
#region Namespaces
using System;
using System.ComponentModel;

using LormeNix.DisplayProperties;

using Daldaren.LocalizedStrings;
using Daldaren.Shared;
#endregion //Namespaces

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Display settings for <see cref="TrussTypeBottomChordBearingSupportDetailSettings"/>
	/// </summary>
	[Serializable()]
	public class DisplayTrussTypeBottomChordBearingSupportDetailSettings :DisplayBottomChordBearingSupportDetailSettingsBase
    {
		#region Data Members

		/// <summary>
		/// Set by the parent, starting at 1 in container order. It orders this node's category.
		/// </summary>
		private int categorySortHint;

        /// <summary>
        /// Set only by the constructor that takes a parent. Without it, UpdateLocalProperties does
        /// nothing.
        /// </summary>
        private DisplayRoofTrussBottomChordBearingSupportDetailSettings _parentDisplayProps;
        private TrussTypeBottomChordBearingSupportDetailSettings _properties;
        #endregion //Data Members

        #region Constructors

        public DisplayTrussTypeBottomChordBearingSupportDetailSettings()
		{
            _properties = new TrussTypeBottomChordBearingSupportDetailSettings();
		}

		public DisplayTrussTypeBottomChordBearingSupportDetailSettings( BottomChordBearingSupportDetailSettings settings )
			: base( settings )
		{
            // The base receives settings, but Properties starts as a new empty truss-type
            // container, so Properties is not tied to settings.
            _properties = new TrussTypeBottomChordBearingSupportDetailSettings();
		}

		public DisplayTrussTypeBottomChordBearingSupportDetailSettings( TrussTypeBottomChordBearingSupportDetailSettings settings )
			: base( settings )
		{
            // Properties is a copy, so edits made through it do not change the caller's container.
            _properties= new TrussTypeBottomChordBearingSupportDetailSettings(settings);
		}

		public DisplayTrussTypeBottomChordBearingSupportDetailSettings(TrussTypeBottomChordBearingSupportDetailSettings settings, DisplayRoofTrussBottomChordBearingSupportDetailSettings dispMgr)
			: this( settings )
		{
			// The parent reference and its facility accessor are set before the parent adds this
			// node to its children.
			_parentDisplayProps = dispMgr;
			RecursivelySetFacilityAccessor( dispMgr.FacilityAccessor );
		}
		#endregion //Constructors

		#region DisplayPropertiesBase Members

		[Browsable( false )]
		public override string CategoryName
		{
			// Named after the truss type, so each type gets its own category in the grid.
			get { return Properties.TrussTypeEndDetailIdentifier.EntityTypeName; }
		}

		[Browsable( false )]
		public override int CategorySortHint
		{
			get { return categorySortHint; }
			set { categorySortHint = value; }
		}

		[Browsable( false )]
		public override string DisplayPropertyName
		{
			get
			{
				if ( Properties != null )
					return Properties.TrussTypeEndDetailIdentifier.EntityTypeName;

				return base.DisplayPropertyName;
			}
		}

		[Browsable( false )]
		public override string DisplayPropertyTypeName
		{
			get { return Strings.Text( Strings.ID.RoofTrussBottomChordEndDetailTitle ); }
		}

		[Browsable( false )]
		public string DisplayMaterialsCategory
		{
			get
			{
				// The type name followed directly by the localized details category text.
				return String.Format( "{0}{1}", Properties.TrussTypeEndDetailIdentifier.EntityTypeName, Strings.Text( Strings.ID.DisplayPropertiesDetailsCategory ) );
			}
		}

		[Browsable( false )]
		public string DisplayHelpText
		{
			get { return Strings.Text( Strings.ID.RoofTrussDetailFacadeSettingsBottomChordEndDetailTypeDescription ); }
		}

		public override void UpdateLocalProperties(PropertiesBase settings)
		{
			// The parent finds the container by this node's type name, so renaming the identifier
			// here would break that match.
			if (_parentDisplayProps != null)
				_parentDisplayProps.UpdateDisplayRoofTrussDetailSettings(Properties.TrussTypeEndDetailIdentifier.EntityTypeName, settings);
		}

        #endregion

        #region Properties

        [Browsable(false)]
		public DisplayPropertiesBase ParentDisplayProps
		{
			get
			{
				return _parentDisplayProps;
			}
		}

		[Browsable(false)]
		public TrussTypeBottomChordBearingSupportDetailSettings Properties
		{
			get { return _properties; }
			set { _properties = value; }
		}
        #endregion //Properties
    }

}
