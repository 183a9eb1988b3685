/*
 * Gathers facility-wide settings into one object: company, cost and delivery data, Posi
 * definitions, outlooker defaults, Misc and tool defaults are held directly, while a single
 * GeometrySettings object backs cut flags, jig, splice, piggyback, gable filler, profile, standard
 * webbing, panel length and MV settings through pass-through properties. Initialize creates each
 * child object, so the pass-throughs work on a new instance. Clone builds separate child objects
 * by cloning them, whereas Copy writes the source's values into the children this object already
 * holds.
 */
using System;
using LormeNix.DisplayProperties;
using LormeNix.Defaults;
using LormeNix.Modifications;
using LormeNix.Orders;

namespace LormeNix.JobManSettings
{
    [Serializable]
    public class FacilitySettings : ISettingsPluginProperties, IPersistedProperties, ICloneable
    {
        private CompanyInfo _companyInfo;
        private CostInformation _costInfo;
        private DeliveryCost _DeliveryCostRoof;
        private DeliveryCost _DeliveryCostFloor;
        private PosiDef _posiDefs;
        private OutlookersDirecEnum _notchDirecDefault;
        private OutlookersOrientationEnum _orientationDefault;
        private Misc _misc;
        private bool _resetAlsoVersatrussModifiedLumbers;
        private ToolDefaults _toolDefaults;
        private PersistedPropertiesFlags _settingFlags;
        private string _settingName;
        /// <summary>
        /// Backs every pass-through property below; replacing it through GeometrySettings changes
        /// what all of them return, and while it is null each of them throws
        /// NullReferenceException.
        /// </summary>
        private GeometrySettings _geometrySettings;

        #region FaciliySettings Implementation

        /// <summary>
        /// Reads and writes go to the current GeometrySettings object, so this setter changes that
        /// object, and anyone else holding a reference to it sees the change.
        /// </summary>
        public PiggyBackSettings PiggyBackSettings
        {
            get { return this._geometrySettings.PiggyBackSettings; }
            set { this._geometrySettings.PiggyBackSettings = value; }
        }

        public GableFillerSetting GableFiller
        {
            get { return this._geometrySettings.GableFillerSetting; }
            set { this._geometrySettings.GableFillerSetting = value; }
        }

        public CompanyInfo CompanyInfo
        {
            get { return _companyInfo; }
            set { _companyInfo = value; }
        }

        public ProfLayInfo ProfLayInfo
        {
            get { return this._geometrySettings.ProfLayInfo; }
            set { this._geometrySettings.ProfLayInfo = value; }
        }

        public SpliceDefaults SpliceDefaults
        {
            get { return _geometrySettings.SpliceDefaults; }
            set { _geometrySettings.SpliceDefaults = value; }
        }

        public CostInformation CostInfo
        {
            get { return _costInfo; }
            set { _costInfo = value; }
        }

        public CutFlags CutFlags
        {
            get { return this._geometrySettings.CutFlags; }
            set { this._geometrySettings.CutFlags = value; }
        }

        public JigInfo JigInfo
        {
            get { return this._geometrySettings.JigInfo; }
            set { this._geometrySettings.JigInfo = value; }
        }

        public DeliveryCost DeliveryCostRoof
        {
            get { return _DeliveryCostRoof; }
            set { _DeliveryCostRoof = value; }
        }

        public DeliveryCost DeliveryCostFloor
        {
            get { return _DeliveryCostFloor; }
            set { _DeliveryCostFloor = value; }
        }

        public PosiDef PosiDefs
        {
            get { return _posiDefs; }
            set { _posiDefs = value; }
        }

        /// <summary>
        /// Reaches two levels down, through GeometrySettings and then StandardWebbingSettings; the
        /// array is passed by reference, so element edits act on the stored profiles.
        /// </summary>
        public string[,,] StandardProfiles
        {
            get { return this.GeometrySettings.StandardWebbingSettings.StandardProfiles; }
            set { this.GeometrySettings.StandardWebbingSettings.StandardProfiles = value; }
        }

        public string[,,] StandardProfilesD
        {
            get { return this.GeometrySettings.StandardWebbingSettings.StandardProfilesD; }
            set { this.GeometrySettings.StandardWebbingSettings.StandardProfilesD = value; }
        }

        public StandardWebbingSettings StandardWebbingSettings
        {
            get { return _geometrySettings.StandardWebbingSettings; }
            set { _geometrySettings.StandardWebbingSettings = value; }
        }

        public OutlookersDirecEnum NotchDirecDefault
        {
            get { return _notchDirecDefault; }
            set { _notchDirecDefault = value; }
        }

        public OutlookersOrientationEnum OrientationDefault
        {
            get { return _orientationDefault; }
            set { _orientationDefault = value; }
        }

        public Misc Misc
        {
            get { return _misc; }
            set { _misc = value; }
        }

        public PreferredPanelLengths PreferredPanelLengths
        {
            get { return _geometrySettings.PreferredPanelLengths; }
            set { _geometrySettings.PreferredPanelLengths = value; }
        }

        public bool ResetAlsoVersatrussModifiedLumbers
        {
            get { return _resetAlsoVersatrussModifiedLumbers; }
            set { _resetAlsoVersatrussModifiedLumbers = value; }
        }

        public ToolDefaults ToolDefaults
        {
            get { return _toolDefaults; }
            set { _toolDefaults = value; }
        }

        public MVSettings MVSettings
        {
            get { return this._geometrySettings.MVSettings; }
            set { this._geometrySettings.MVSettings = value; }
        }

        /// <summary>
        /// Shortcut to one value inside MVSettings; it throws NullReferenceException if MVSettings
        /// is null.
        /// </summary>
        public MVNotificationEnum MVNotification
        {
            get { return this._geometrySettings.MVSettings.MVNotification; }
            set { this._geometrySettings.MVSettings.MVNotification = value; }
        }

        public GeometrySettings GeometrySettings
        {
            get { return this._geometrySettings; }
            set { this._geometrySettings = value; }
        }

        #endregion //FaciliySettings Implementation

        #region "ISerializable Members"

        public FacilitySettings()
        {
            this.Initialize();
        }

        /// <summary>
        /// Creates a fresh child object for each reference member and sets the outlooker defaults
        /// to BOTTOM and OnEdge; ToolDefaults and GeometrySettings are assigned to their fields
        /// directly.
        /// </summary>
        public virtual void Initialize()
        {
            CompanyInfo = new CompanyInfo();
            CostInfo = new CostInformation();
            DeliveryCostRoof = new DeliveryCost();
            DeliveryCostFloor = new DeliveryCost();
            PosiDefs = new PosiDef();
            NotchDirecDefault = OutlookersDirecEnum.BOTTOM;
            OrientationDefault = OutlookersOrientationEnum.OnEdge;
            Misc = new Misc();
            _toolDefaults = new ToolDefaults();
            _geometrySettings = new GeometrySettings();
        }

        #endregion //ISerializable Members

        #region "ICloneable Members"

        /// <summary>
        /// MemberwiseClone copies value fields and the setting name and flags; each child named
        /// below is then replaced by its own Clone result so the two instances do not share it.
        /// </summary>
        public virtual object Clone()
        {
            FacilitySettings inst = (FacilitySettings)this.MemberwiseClone();
            inst.CompanyInfo = (CompanyInfo)this.CompanyInfo.Clone();
            inst.DeliveryCostRoof = (DeliveryCost)DeliveryCostRoof.Clone();
            inst.DeliveryCostFloor = (DeliveryCost)DeliveryCostFloor.Clone();
            inst.PosiDefs = (PosiDef)PosiDefs.Clone();
            inst.Misc = (Misc)this.Misc.Clone();
            inst.ToolDefaults = (ToolDefaults)this.ToolDefaults.Clone();
            // The clone gets its own GeometrySettings object, so settings reached through the
            // pass-through properties no longer point at the original's.
            inst.GeometrySettings = (GeometrySettings)this._geometrySettings.Clone();
            return inst;
        }

        /// <summary>
        /// Writes into the existing child objects through their Copy methods instead of replacing
        /// them, so references other code holds to this object's children see the new values. A
        /// null source or self-copy returns at once, and SettingFlags and SettingName keep their
        /// current values.
        /// </summary>
        public virtual void Copy(FacilitySettings from)
        {
            if (from == null || (object)this == (object)from)
            {
                return;
            }

            this.CompanyInfo.Copy(from.CompanyInfo);
            DeliveryCostRoof.Copy(from.DeliveryCostRoof);
            DeliveryCostFloor.Copy(from.DeliveryCostFloor);
            PosiDefs.Copy(from.PosiDefs);
            NotchDirecDefault = from.NotchDirecDefault;
            OrientationDefault = from.OrientationDefault;
            this.Misc.Copy(from.Misc);
            this.ToolDefaults.Copy(from.ToolDefaults);
            this._geometrySettings.Copy(from._geometrySettings);
        }

        #endregion //ICloneable Members

        #region IPersistedProperties Members
        public PersistedPropertiesFlags SettingFlags
        {
            get { return this._settingFlags; }
            set { this._settingFlags = value; }
        }

        public string SettingName
        {
            get { return this._settingName; }
            set { this._settingName = value; }
        }
        #endregion
    }
}
