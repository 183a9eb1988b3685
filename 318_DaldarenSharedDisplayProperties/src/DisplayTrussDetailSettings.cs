/*
 * Models the bottom chord end detail, which is a detail type plus a vertical offset, and exposes
 * it for editing in a property grid. BottomChordEndDetailSettings holds the values and supports
 * copying and a value comparison that allows for distance tolerance.
 * DisplayBottomChordEndDetailSettingsBase wraps one instance. After each edit its setters call
 * UpdateLocalProperties so a subclass can send the change elsewhere.
 * TrussTypeBottomChordEndDetailSettings adds the entity type identifier of the truss type the
 * settings belong to.
 */
#region Namespaces
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;
using LormeNix.TrussDesigner;
using LormeNix.Utilities;

using Daldaren.Impl;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.Shared;
#endregion //Namespaces

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable()]
	public class BottomChordEndDetailSettings : EndDetailSettingsBase
	{
		#region Data Members
		/// <summary>
		/// CutOut by default. After deserialization it becomes None when the stored type is not
		/// browsable in the current configuration.
		/// </summary>
		private BottomChordEndDetailTypes _endDetailType;
		/// <summary>
		/// Vertical offset in internal distance units. It starts at 0.
		/// </summary>
		private float _endVerticalOffset;
		#endregion //Data Members

		#region Properties
		public BottomChordEndDetailTypes EndDetailType
		{
			get { return _endDetailType; }
			set { _endDetailType = value; }
		}

        public override bool IsCustomDetail
        {
            // Only the Custom detail type counts as custom.
            get { return EndDetailType == BottomChordEndDetailTypes.Custom; }
        }

        public override bool IsLegDown
        {
            get { return EndDetailType == BottomChordEndDetailTypes.LegDown; }
        }

		public float EndVerticalOffset
		{
			get { return _endVerticalOffset; }
			set { _endVerticalOffset = value; }
		}

		public override CustomDetailCondition DetailConditionType
		{
			// Fixed for this class, whatever the current detail type is.
			get { return CustomDetailCondition.BottomChordDetail; }
		}
		#endregion //Properties

		#region Constructors
		public BottomChordEndDetailSettings()
		{
			_endDetailType = BottomChordEndDetailTypes.CutOut;
			_endVerticalOffset = 0.0f;
		}

		/// <summary>
		/// The base copy constructor copies the inherited settings first, then the two fields here
		/// are copied.
		/// </summary>
		public BottomChordEndDetailSettings(BottomChordEndDetailSettings src)
			: base( src )
		{
			_endDetailType = src.EndDetailType;
			_endVerticalOffset = src.EndVerticalOffset;
		}

        private BottomChordEndDetailSettings(SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base( info, context )
        {
            // Revert to "None" if the stored value is not browsable
            var endDetailType = EndDetailType;
            if ( !EnumDataExtractor.IsBrowsableByConfigAttribute( endDetailType ) )
                EndDetailType = BottomChordEndDetailTypes.None;
        }
		#endregion //Constructors

		#region IPersist Interface Methods
		public override void GetObjectData(SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
		}
		#endregion //IPersist Interface Methods

		#region IRoofTrussDetailProperty Members

		/// <summary>
		/// Returns a separate instance with the same values, made through the copy constructor.
		/// </summary>
		public override IRoofTrussDetailProperty Copy()
		{
			return new BottomChordEndDetailSettings(this);
		}

        /// <summary>
        /// Equal only when other is the same kind of settings, the base settings match, the detail
        /// types are identical and the offsets agree within distance tolerance, not by exact float
        /// comparison.
        /// </summary>
        private protected override bool SameProperties(CustomizableDetailSettings other)
        {
            return other is BottomChordEndDetailSettings otherSettings &&
                base.SameProperties(otherSettings) &&
                _endDetailType == otherSettings._endDetailType &&
                Units.EqualWithinTolerance(_endVerticalOffset, otherSettings._endVerticalOffset, Units.Type.Distance);
		}
		#endregion //IRoofTrussDetailProperty Members
	}

	/// <summary>
	/// Display settings for <see cref="BottomChordEndDetailSettings"/>
	/// </summary>
	[Serializable()]
	public abstract class DisplayBottomChordEndDetailSettingsBase : DisplayEndDetailSettingsBase
	{
		#region Constructors
		public DisplayBottomChordEndDetailSettingsBase() 
		{
			ContainedProperties = new BottomChordEndDetailSettings();
		}

		public DisplayBottomChordEndDetailSettingsBase(DisplayBottomChordEndDetailSettingsBase dispProps)
		{
			ContainedProperties = new BottomChordEndDetailSettings(dispProps.ContainedProperties);
		}

		/// <summary>
		/// Keeps the truss-type subclass, so the copy still carries its entity type identifier.
		/// </summary>
		public DisplayBottomChordEndDetailSettingsBase(TrussTypeBottomChordEndDetailSettings props)
		{
			ContainedProperties = new TrussTypeBottomChordEndDetailSettings(props);
		}
		#endregion //Constructors

		#region Properties
		[Browsable( false ) ]
		public BottomChordEndDetailSettings ContainedProperties
		{
			// The as cast returns null if the stored properties are of another type.
			get { return _containedProperties as BottomChordEndDetailSettings; }
			set { _containedProperties = value; }
		}
		#endregion //Properties

		#region DisplayPropertiesBase Members

        [Browsable(false)]
        public override bool DisplayLegDownProps
        {
            // The leg-down properties are shown only for the LegDown detail type.
            get { return ContainedProperties.EndDetailType == BottomChordEndDetailTypes.LegDown; }
        }
        #endregion //DisplayPropertiesBase Members

        #region Overrides

        [Browsable(false)]
		public override string CategoryName
		{
            get { return Strings.Text(Strings.ID.RoofTrussDetailTypeBottomChord); }
		}
		#endregion //Overrides

		#region DisplayPropertiesBase Members

		[Browsable( false )]
		public string BottomChordEndDetailDisplayName
		{
			// Built by PadDisplayName from CategorySortHint, so the same label can differ between
			// truss type nodes.
			get { return RoofTrussDetailManagerSettings.PadDisplayName( Strings.ID.RoofTrussDetailManagerConfigBottomChordEndDetail, CategorySortHint ); }
		}

		[Browsable( false )]
		public string EndVerticalOffsetDistanceDisplayName
		{
			get { return RoofTrussDetailManagerSettings.PadDisplayName( Strings.ID.DisplayRoofTrussDetailManagerEndVerticalOffset, CategorySortHint ); }
		}

		[RefreshProperties(RefreshProperties.All)]
		[DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID=false)]
		[SortHint(0)]
		[DynamicDisplayName("BottomChordEndDetailDisplayName")]
		[LocDescription(Strings.ID.RoofTrussDetailFacadeSettingsBottomChordEndDetailTypeDescription)]
		public EnumPicker DisplayBottomChordEndDetail
		{
			get
			{
				// The picker is built by the base DetailTypePicker from the current detail type.
				return DetailTypePicker(ContainedProperties.EndDetailType);
			}

			set
			{
				// The picker value must be a BottomChordEndDetailTypes, or the cast throws. The
				// custom-detail change hook runs before the change is sent through
				// UpdateLocalProperties.
				ContainedProperties.EndDetailType = (BottomChordEndDetailTypes) value.CurrentData;

                OnIsCustomDetailChange();
                UpdateLocalProperties( ContainedProperties );
			}
		}

		[DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID=false)]
		[SortHint( 10 )]
		[DynamicDisplayName("EndVerticalOffsetDistanceDisplayName")]
		[LocDescription(Strings.ID.RoofTrussDetailVerticalOffset)]
		public Distance DisplayEndVerticalOffsetDistance
		{
			// The offset is shown as a Distance between 0 and a maximum of 10 units converted to
			// internal units.
			get { return new Distance( ContainedProperties.EndVerticalOffset, 0.0f, UnitsFactory.DefaultInstance.DistanceToInternal(10.0f, Units.LengthUnits.IF) ); }
			set
			{
				// The value is stored as given, and then the change is sent on.
				ContainedProperties.EndVerticalOffset = value.Value;

				UpdateLocalProperties( ContainedProperties );
			}
		}
		#endregion //DisplayPropertiesBase Members

		#region Other Overrides

		[Browsable( false )]
		public override PropertiesBase GetBaseProperties()
		{
			return ContainedProperties;
		}

		/// <summary>
		/// Property methods return this value.  It is not a valid parameter to "property.SetValue".
		/// </summary>
		[Browsable( false )]
		public override string DisplayPropertyName
		{
			get { return Strings.Text( Strings.ID.RoofTrussDetailTypeBottomChord ); }
		}

		/// <summary>
		/// The name of the specific type of IDisplayProperties<T> below this one in the heirarchy.
		/// This property identifies the type of settings for owner of the collection that is this property.
		/// </summary>
		[Browsable( false )]
		public override string DisplayPropertyTypeName
		{
			get { return Strings.Text( Strings.ID.RoofTrussDetailTypeBottomChord ); }
		}

		public override SettingCategory SettingDefaultCategory
		{
			get { return DefaultSettingCategories.RoofTrussDetail; }
		}

		[Browsable(false)]
		public override bool Browsable
		{
			// Overridden only so the attribute can hide this flag from the grid; the value still
			// comes from the base class.
			get { return base.Browsable; }    
			set { base.Browsable = value; }
		}
		#endregion Other Overrides
	}

	/// <summary>
	/// Type-Specific version of <see cref="BottomChordEndDetailSettings"/> that also knows it's parent type ID
	/// </summary>
	[Serializable()]
	public class TrussTypeBottomChordEndDetailSettings : BottomChordEndDetailSettings
	{
		#region Data Members
        /// <summary>
        /// The entity type of the truss type these settings belong to.
        /// </summary>
        private EntityTypeIdentifier typeIdentifier;
		#endregion //Data Members
		#region Constructors

		public TrussTypeBottomChordEndDetailSettings()
		{
            typeIdentifier = new EntityTypeIdentifier();
		}

        public TrussTypeBottomChordEndDetailSettings(EntityTypeIdentifier eType)
        {
            // A new identifier is built from the fields of eType, so later changes to eType's
            // properties do not reach this object.
            typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
        }

        public TrussTypeBottomChordEndDetailSettings(EntityTypeIdentifier eType, BottomChordEndDetailSettings settings)
			:base( settings )
		{
            typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
		}

        public TrussTypeBottomChordEndDetailSettings(TrussTypeBottomChordEndDetailSettings settings)
			:base( settings )
		{
            typeIdentifier = new EntityTypeIdentifier(settings.typeIdentifier.EntityTypeName, settings.typeIdentifier.EntityTypeID, settings.typeIdentifier.TypeUsageCategory);
		}

		/// <summary>
		/// Restores fields through SerializeHelper instead of the base serialization constructor,
		/// so the base constructor's browsable check does not run here.
		/// </summary>
		private TrussTypeBottomChordEndDetailSettings( SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
		{
            SerializeHelper.DataIn(this, info, context);
		}
		#endregion //Constructors
		#region Properties

        public EntityTypeIdentifier TrussTypeEndDetailIdentifier
		{
			get { return typeIdentifier; }
			set { typeIdentifier = value; }
		}
		#endregion //Properties
	}
}
