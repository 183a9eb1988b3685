/*
 * Pairs vertical end detail settings with the truss type they belong to and gives them a
 * property-grid wrapper that reports edits to a parent. TrussTypeVerticalEndDetailSettings adds an
 * EntityTypeIdentifier to the inherited settings. DisplayTrussTypeVerticalEndDetailSettings names
 * its category after that type and forwards every change to the owning
 * DisplayRoofTrussVerticalEndDetailSettings, keyed by the type's EntityTypeName.
 */
#region Namespace

using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Materials.ModelAccess;
using Daldaren.MaterialManagement.BusinessEntities;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.Shared.Exceptions;
using Daldaren.Shared.Tolerances;
using static Daldaren.Shared.Units;
using Daldaren.Truss.Helper;

#endregion

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class TrussTypeVerticalEndDetailSettings : VerticalEndDetailSettings, IPersist, ISerializable
    {
        #region Constructors

        public TrussTypeVerticalEndDetailSettings()
        {
            _typeIdentifier                      = new EntityTypeIdentifier();
        }

        public TrussTypeVerticalEndDetailSettings(EntityTypeIdentifier eType)
        {
            // Each constructor builds a new identifier from the name, ID and usage category, so
            // the caller's identifier object is not shared.
            _typeIdentifier                      = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
        }

        public TrussTypeVerticalEndDetailSettings(EntityTypeIdentifier eType,
            VerticalEndDetailSettings          settings) : base(settings)
        {
            _typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
        }

        public TrussTypeVerticalEndDetailSettings(TrussTypeVerticalEndDetailSettings settings) : base(settings)
        {
            _typeIdentifier = new EntityTypeIdentifier(settings.TrussTypeEndDetailIdentifier.EntityTypeName, settings.TrussTypeEndDetailIdentifier.EntityTypeID, settings.TrussTypeEndDetailIdentifier.TypeUsageCategory);
        }

        #endregion

        #region (de)serialization

        /// <summary>
        /// This is the deserialization constructor that ISerializable needs. All field restoration
        /// is delegated to SerializeHelper.DataIn.
        /// </summary>
        private TrussTypeVerticalEndDetailSettings(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        #endregion

        #region Properties

        private EntityTypeIdentifier _typeIdentifier;
        public EntityTypeIdentifier TrussTypeEndDetailIdentifier
        {
            get => _typeIdentifier;
            set => _typeIdentifier = value;
        }

        #endregion
    }

    [Serializable]
    public class DisplayTrussTypeVerticalEndDetailSettings : DisplayVerticalEndDetailSettingsBase
    {
        #region Defaultable Properties

        [Browsable(false)]
        public override Guid SettingsID => new Guid("B8889971-3F56-4D26-86AF-335AA2E5DB04");

        #endregion
        #region Constructors

        public DisplayTrussTypeVerticalEndDetailSettings()
        {
        }

        /// <summary>
        /// The base constructor keeps the settings as TrussTypeVerticalEndDetailSettings. The
        /// parent is stored first and its FacilityAccessor applied, and the library settings
        /// accessor is copied only when a FacilityAccessor is in place after that call.
        /// </summary>
        public DisplayTrussTypeVerticalEndDetailSettings(TrussTypeVerticalEndDetailSettings settings, DisplayRoofTrussVerticalEndDetailSettings dispMgr)
            : base(settings)
        {
            _parentDisplayProps = dispMgr;

            RecursivelySetFacilityAccessor(dispMgr.FacilityAccessor);

            if (FacilityAccessor != null)
                LibrarySettingsAccessor = dispMgr.LibrarySettingsAccessor;
        }

        #endregion

        #region Methods

        #region Abstract Methods

        /// <summary>
        /// Properties casts the contained settings to TrussTypeVerticalEndDetailSettings, so these
        /// names need the object stored by the settings constructor. When Properties is null, this
        /// name falls back to the base one.
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyName => Properties != null ? Properties.TrussTypeEndDetailIdentifier.EntityTypeName : base.DisplayPropertyName;

        [Browsable(false)] 
        public override string DisplayPropertyTypeName => Strings.Text(Strings.ID.PropCat_EndDetailVertical);

        /// <summary>
        /// Using the entity type name as the category gives each truss type its own group.
        /// DisplayMaterialsCategory appends a localized suffix to the same name.
        /// </summary>
        [Browsable(false)] 
        public override string CategoryName => Properties.TrussTypeEndDetailIdentifier.EntityTypeName;

        [Browsable(false)]
        public override string DisplayMaterialsCategory =>
            Properties.TrussTypeEndDetailIdentifier.EntityTypeName + Strings.Text(Strings.ID.EndDetailMaterials);

        [Browsable(false)] 
        public override string DisplayHelpText => Strings.Text(Strings.ID.PropDescEndVerticalDetailType);
        #endregion
        #region Methods to work with the parent's object

        // handles updating the settings
        public override void UpdateLocalProperties()
        {
            // Every base-class setter calls the overload below with ContainedProperties, so each
            // edit reaches the parent keyed by entity type name. Without a parent the call does
            // nothing.
            if (_parentDisplayProps != null)
                _parentDisplayProps.UpdateDisplayRoofTrussDetailSettings(Properties.TrussTypeEndDetailIdentifier.EntityTypeName, ContainedProperties);
        }

        public override void UpdateLocalProperties(EndDetailSettingsBase settings)
        {
            if (_parentDisplayProps != null)
                _parentDisplayProps.UpdateDisplayRoofTrussDetailSettings(Properties.TrussTypeEndDetailIdentifier.EntityTypeName, settings);
        }

        #endregion

        #endregion

        #region Accessors and Mutators

        [Browsable(false)]
        public override DisplayPropertiesBase ParentDisplayProps => _parentDisplayProps;

        //The actual properties object accessor
        [Browsable(false)]
        public TrussTypeVerticalEndDetailSettings Properties => (TrussTypeVerticalEndDetailSettings)_containedProperties;

        #endregion

        #region Private Members

        /// <summary>
        /// Owner that receives updates. It stays null after the parameterless constructor, and in
        /// that case updates are dropped.
        /// </summary>
        private DisplayRoofTrussVerticalEndDetailSettings _parentDisplayProps;

        #endregion
    }
}
