/*
 * Specializes the speed web zone grid adapter for one truss type. The category and displayed name
 * come from the entity type name held in Properties, and each edit is forwarded, keyed by that
 * name, to an owning DisplayRoofTrussSpeedWebZoneSettings. The parent and its facility accessor
 * are set only by the four-argument constructor; without a parent, UpdateLocalProperties does
 * nothing. In every constructor, Properties, which supplies the identifier, and the base class's
 * contained settings, which the grid edits, are separate objects.
 */
using System;
using System.ComponentModel;
using LormeNix.ModeledTruss;
using LormeNix.DisplayProperties;
using Daldaren;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using static Daldaren.Shared.Units;

namespace Daldaren.Shared.DisplayProperties
{

    [Serializable]
    public class DisplayTrussTypeSpeedWebZoneSettings : Daldaren.Shared.DisplayProperties.DisplaySpeedWebZoneSettingsBase
    {
        #region Properties

        private TrussTypeSpeedWebZoneSettings _properties;
        private DisplayRoofTrussSpeedWebZoneSettings _parentDisplaySettings;

       [Browsable(false)]
        public TrussTypeSpeedWebZoneSettings Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }

        [Browsable(false)]
        public DisplayPropertiesBase ParentDisplaySettings { get { return _parentDisplaySettings; } }


        #endregion

        public DisplayTrussTypeSpeedWebZoneSettings()
        {
            // The base constructor already created default contained settings; this adds a
            // separate default object, so the identifier holds its default values.
            _properties = new TrussTypeSpeedWebZoneSettings();
        }

        public DisplayTrussTypeSpeedWebZoneSettings(SpeedWebZoneSettings settings): base(settings)
        {
            // The given settings carry no identifier, so Properties starts as a fresh default
            // object unrelated to them.
            _properties = new TrussTypeSpeedWebZoneSettings();
        }

        public DisplayTrussTypeSpeedWebZoneSettings(TrussTypeSpeedWebZoneSettings settings): base(settings)
        {
            // Grid edits go to settings itself, held by the base, while Properties is a copy made
            // by the copy constructor; this class reads that copy only for its identifier.
            _properties = new TrussTypeSpeedWebZoneSettings(settings);
        }
        public DisplayTrussTypeSpeedWebZoneSettings(TrussTypeSpeedWebZoneSettings settings, DisplayRoofTrussSpeedWebZoneSettings displayManager):this(settings)
        {
            // Runs the copying constructor first. A null displayManager makes the accessor lookup
            // throw NullReferenceException.
            _parentDisplaySettings = displayManager;
            this.RecursivelySetFacilityAccessor(displayManager.FacilityAccessor);
        }

        /// <summary>
        /// Backs CategorySortHint and stays 0 until set.
        /// </summary>
        private int _categorySortHint;

        #region Category Information

        [Browsable(false)]
        public override string CategoryName { get { return Properties.TrussTypeSpeedWebZoneIdentifier.EntityTypeName; } }

        [Browsable(false)]
        public override int CategorySortHint
        {
            get { return _categorySortHint; }
            set { _categorySortHint = value; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get
            {
                // Falls back to the base localized text when Properties is null; CategoryName and
                // DisplayMaterialsCategory have no such check.
                if (Properties != null)
                {
                    return Properties.TrussTypeSpeedWebZoneIdentifier.EntityTypeName;
                }
                else
                {
                    return base.DisplayPropertyName;
                }
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.TruckZoneSpeedWeb); }
        }

        [Browsable(false)]
        public string DisplayMaterialsCategory
        {
            get
            {
                // Appends the localized text directly to the type name, with no separator between
                // them.
                return Properties.TrussTypeSpeedWebZoneIdentifier.EntityTypeName + Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.EditBandString);
            }
        }

        public override void UpdateLocalProperties(PropertiesBase settings)
        {
            // Sends the type name as the key, together with the edited settings (the base's
            // ContainedProperties), to the parent. Without a parent the edit stays local.
            if (_parentDisplaySettings != null)
            {
                _parentDisplaySettings.UpdateDisplayRoofTrussDetailSettings(Properties.TrussTypeSpeedWebZoneIdentifier.EntityTypeName, settings);
            }
        }

        #endregion Category Information
    }
}
