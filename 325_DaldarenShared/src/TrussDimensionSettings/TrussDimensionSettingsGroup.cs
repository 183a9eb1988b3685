/*
 * Holds one truss family's dimension settings, with a separate TrussDimensionSettings for each of
 * the five report drawing types, plus the active type, the unique-to-truss flag and the scheme
 * name. The copy constructor builds a new settings object for each type from the source. Loading
 * goes through SerializeHelper, and OnDeserialization then repairs older data by stamping each
 * settings object with its report type. IncludeDimension asks whichever settings object matches
 * the requested report type.
 */
using System;


using LormeNix.DisplayProperties;
using Daldaren.Serialization;

using Daldaren.Interfaces;

namespace Daldaren.Shared.TrussDimensionSettings
{
    [Serializable]
  
    public class TrussDimensionSettingsGroup : PropertiesBase, IPersist, 
        System.Runtime.Serialization.IDeserializationCallback, IPropertiesTemplate
    {
        /// <summary>
        /// CurrentVersion is an alias of Version1, so comparisons against Version1 and
        /// CurrentVersion behave the same.
        /// </summary>
        private enum SerializedVersion { Version0, Version1, CurrentVersion = Version1 }


        public string TrussFamilyName
        {
            get{ return this._trussFamilyName; }
            set{ this._trussFamilyName = value; }
        }

        public Guid TrussFamilyID
        {
            get {return this._trussFamilyID;}
            set{ this._trussFamilyID = value;}
        }

        public string SchemeUsed
        {
            get { return this._schemeUsed; }
            set { this._schemeUsed = value; }
        }

        public ReportDrawingType ActiveReportType
        {
            get {return this._activeReportType;}
            set{ this._activeReportType = value;}
        }

        public bool UniqueToTruss
        {
            get { return this._uniqueToTruss; }
            // Setting true overwrites SchemeUsed with the localized unique-to-report text. Setting
            // false leaves SchemeUsed as it is, so that text stays until something else replaces
            // it.
            set
            {
                this._uniqueToTruss = value;

                if( this._uniqueToTruss == true)
                {
                    this._schemeUsed = Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.UniqueToReport);
                }
            }
        }

        public TrussDimensionSettings Elevation
        {
            get{ return this._elevationSettings; }
            set {this._elevationSettings = value;}
        }

        public TrussDimensionSettings Shop
        {
            get { return this._shopSettings; }
            set { this._shopSettings = value; }
        }

        public TrussDimensionSettings Engineering
        {
            get { return this._engineeringSettings; }
            set{ this._engineeringSettings = value;}
        }

        public TrussDimensionSettings Estimating
        {
            get { return this._estimatingSettings; }
            set { this._estimatingSettings = value; }
        }

        public TrussDimensionSettings Other
        {
            get {return this._otherSettings;}
            set { this._otherSettings = value; }
        }

        /// <summary>
        /// The family starts as the Empty family type, and each settings object is created with its
        /// own report type. ActiveReportType keeps the enum default until InitializeDefaultValues
        /// sets Elevation.
        /// </summary>
        public TrussDimensionSettingsGroup()
        {
            this._trussFamilyName = TrussDimensionFamilyType.Empty.FamilyName;
            this._trussFamilyID = TrussDimensionFamilyType.Empty.FamilyID;

            this._elevationSettings = new TrussDimensionSettings( ReportDrawingType.Elevation);
            this._shopSettings = new TrussDimensionSettings(ReportDrawingType.Shop);
            this._engineeringSettings = new TrussDimensionSettings(ReportDrawingType.Engineering);
            this._estimatingSettings = new TrussDimensionSettings(ReportDrawingType.Estimating);
            this._otherSettings = new TrussDimensionSettings(ReportDrawingType.Other);
        }

        /// <summary>
        /// Field initializers run first, then every field is overwritten from the source. Each
        /// per-type settings object is rebuilt through its copy constructor rather than shared, and
        /// _currentVersion keeps its Version1 initializer.
        /// </summary>
        public TrussDimensionSettingsGroup(TrussDimensionSettingsGroup source)
        {
            this._trussFamilyName = source._trussFamilyName;
            this._trussFamilyID = source._trussFamilyID;
            this._elevationSettings = new TrussDimensionSettings(source._elevationSettings);
            this._shopSettings = new TrussDimensionSettings(source._shopSettings);
            this._engineeringSettings = new TrussDimensionSettings(source._engineeringSettings);
            this._estimatingSettings = new TrussDimensionSettings(source._estimatingSettings);
            this._otherSettings = new TrussDimensionSettings(source._otherSettings);
            this._uniqueToTruss = source._uniqueToTruss;
            this._activeReportType = source._activeReportType;
            this._schemeUsed = source._schemeUsed;
        }

        /// <summary>
        /// Resets only the active report type, leaving the family, scheme, uniqueness and per-type
        /// settings untouched.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            this._activeReportType = ReportDrawingType.Elevation;
        }

        #region Serialization Methods

        private TrussDimensionSettingsGroup(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // The Version1 field initializer has already run, so this resets the version to
            // Version0. If the stored data restores no version, the group is treated as old and
            // fixed up in OnDeserialization.
            this._currentVersion = SerializedVersion.Version0;
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// Runs once the object graph has been deserialized. Only Elevation is replaced when
        /// missing, while FixUpSettingGroupTypes touches all five settings objects, so the other
        /// four must come back from the stream.
        /// </summary>
        public void OnDeserialization(object sender)
        {
            if (this._elevationSettings == null)
            {
                this._elevationSettings = new TrussDimensionSettings();
            }
            if (_currentVersion < SerializedVersion.Version1)
            {
                this.FixUpSettingGroupTypes();
            }

            // Marking the group as current means a repeated callback does not run the fix-up
            // again.
            this._currentVersion = SerializedVersion.Version1;
        }

        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion

        /// <summary>
        /// Applied only to data older than Version1, giving each settings object the report type
        /// that matches the field holding it.
        /// </summary>
        private void FixUpSettingGroupTypes()
        {
            this._elevationSettings.FixUpSettingType(ReportDrawingType.Elevation);

            this._engineeringSettings.FixUpSettingType(ReportDrawingType.Engineering);

            this._estimatingSettings.FixUpSettingType(ReportDrawingType.Estimating);

            this._otherSettings.FixUpSettingType(ReportDrawingType.Other);

            this._shopSettings.FixUpSettingType(ReportDrawingType.Shop);
        }

        /// <summary>
        /// Method to check dimension line id and report drawing type
        /// and see if it should be included for this group
        /// </summary>
        /// <param name="trussDimensionLineID"></param>
        /// <param name="reportDrawingType"></param>
        /// <returns></returns>
        public bool IncludeDimension(string trussDimensionLineID, ReportDrawingType reportDrawingType)
        {
            // Routes by the requested type, not by ActiveReportType. For example, Shop asks
            // Shop.IncludeDimension(id), and any value outside the five listed types returns
            // false.
            switch (reportDrawingType)
            {
                case ReportDrawingType.Elevation:
                    return Elevation.IncludeDimension(trussDimensionLineID);
                    
                case ReportDrawingType.Engineering:
                    return Engineering.IncludeDimension(trussDimensionLineID);

                case ReportDrawingType.Shop:
                    return Shop.IncludeDimension(trussDimensionLineID);

                case ReportDrawingType.Estimating:
                    return Estimating.IncludeDimension(trussDimensionLineID);

                case ReportDrawingType.Other:
                    return Other.IncludeDimension(trussDimensionLineID);
              
                default:
                    return false;
            }
        }

    

        #region IPropertiesTemplate Members

        string IPropertiesTemplate.ContainerName
        {
            get 
            {
                return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.TrussDimensionGroup);
                
            }
        }

        string IPropertiesTemplate.Name
        {
            get
            {
                return this.TrussFamilyName;
            }
            // The assigned value is discarded, so the template name always reflects
            // TrussFamilyName.
            set
            {

            }
        }

        Guid IPropertiesTemplate.SchemeID
        {
            get
            {
                // Every group reports the empty Guid as its scheme ID.
                return Guid.Empty;
            }
        }

        #endregion

        #region Private Members
        private string _trussFamilyName;
        private Guid _trussFamilyID;
        private ReportDrawingType _activeReportType;
        private bool _uniqueToTruss;
        private TrussDimensionSettings _elevationSettings;
        private TrussDimensionSettings _shopSettings;
        private TrussDimensionSettings _engineeringSettings;
        private TrussDimensionSettings _estimatingSettings;
        private TrussDimensionSettings _otherSettings;
        /// <summary>
        /// Evaluated per instance when it is constructed, so the text is in the language active at
        /// that moment.
        /// </summary>
        private string _schemeUsed = Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.UniqueToReport);
        private SerializedVersion _currentVersion = SerializedVersion.Version1;
        #endregion
    }
}
