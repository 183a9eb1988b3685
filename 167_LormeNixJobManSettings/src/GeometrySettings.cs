/*
 * Bundles the geometry setting groups, from cut flags and gable filler settings to splice, webbing
 * and MV settings, plus the web end cut type. The main constructor clones each group passed in, or
 * creates a default one for null, so a new instance never shares groups with its arguments. The
 * parameterless and copy constructors both route through it. Clone builds a new object with cloned
 * groups, while Copy writes into the existing groups so outside references to them remain valid.
 * The property setters store the given object unchanged.
 */
using LormeNix.Defaults;
using LormeNix.Defaults.Interfaces;
using LormeNix.DisplayProperties;
using LormeNix.Parts;
using System;

namespace LormeNix.JobManSettings
{
    [Serializable]
    public class GeometrySettings : ISettingsPluginProperties, IPersistedProperties, ICloneable
    {
        /// <summary>
        /// Passing null for every group makes the main constructor create each one with its default
        /// constructor, with the web end cut set to Standard.
        /// </summary>
        public GeometrySettings()
            : this(null, null, null, null, null, null, null, null, null, EndCutTypeEnum.Standard)
        {
        }

        /// <summary>
        /// Reads the source's fields directly and lets the main constructor clone each group.
        /// SettingFlags and SettingName are not carried over, and a null source throws when its
        /// fields are read.
        /// </summary>
        public GeometrySettings(GeometrySettings copy)
            : this(copy._cutFlags, copy._gableFillerSetting, copy._jigInfo, copy._piggyBackSettings, copy._preferredPanelLengths,
                copy._profLayInfo, copy._spliceDefaults, copy._standardWebbingSettings, copy._mVSettings, copy._webEndCutType)
        {
        }

        /// <summary>
        /// Each group is cloned, so later changes to the caller's objects do not reach this
        /// instance. A null argument produces a freshly constructed default group instead.
        /// </summary>
        public GeometrySettings(CutFlags cutFlags, GableFillerSetting gableFillerSetting, JigInfo jigInfo, PiggyBackSettings piggyBackSettings, PreferredPanelLengths preferredPanelLengths, ProfLayInfo profLayInfo, SpliceDefaults spliceDefaults, StandardWebbingSettings standardWebbingSettings, MVSettings mVSettings, EndCutTypeEnum webEndCutType)
        {
            _webEndCutType = webEndCutType;
            _cutFlags = cutFlags == null ? new CutFlags() : (CutFlags)cutFlags.Clone();
            _gableFillerSetting = gableFillerSetting == null ? new GableFillerSetting() : (GableFillerSetting)gableFillerSetting.Clone();
            _jigInfo = jigInfo == null ? new JigInfo() : (JigInfo)jigInfo.Clone();
            _piggyBackSettings = piggyBackSettings == null ? new PiggyBackSettings() : (PiggyBackSettings)piggyBackSettings.Clone();
            _preferredPanelLengths = preferredPanelLengths == null ? new PreferredPanelLengths() : (PreferredPanelLengths)preferredPanelLengths.Clone();
            _profLayInfo = profLayInfo == null ? new ProfLayInfo() : (ProfLayInfo)profLayInfo.Clone();
            _spliceDefaults = spliceDefaults == null ? new SpliceDefaults() : (SpliceDefaults)spliceDefaults.Clone();
            _standardWebbingSettings = standardWebbingSettings == null ? new StandardWebbingSettings() : (StandardWebbingSettings)standardWebbingSettings.Clone();
            _mVSettings = mVSettings == null ? new MVSettings() : (MVSettings)mVSettings.Clone();
        }

        /// <summary>
        /// Browsable(false) hides these properties from a property grid. The setters keep the given
        /// reference without cloning, so that object is then shared with the caller.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EndCutTypeEnum WebEndCutType
        {
            get { return _webEndCutType; }
            set { _webEndCutType = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public CutFlags CutFlags
        {
            get { return _cutFlags; }
            set { _cutFlags = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public GableFillerSetting GableFillerSetting
        {
            get { return _gableFillerSetting; }
            set { _gableFillerSetting = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public JigInfo JigInfo
        {
            get { return _jigInfo; }
            set { _jigInfo = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public PiggyBackSettings PiggyBackSettings
        {
            get { return _piggyBackSettings; }
            set { _piggyBackSettings = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public PreferredPanelLengths PreferredPanelLengths
        {
            get { return _preferredPanelLengths; }
            set { _preferredPanelLengths = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public ProfLayInfo ProfLayInfo
        {
            get { return _profLayInfo; }
            set { _profLayInfo = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public SpliceDefaults SpliceDefaults
        {
            get { return _spliceDefaults; }
            set { _spliceDefaults = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public StandardWebbingSettings StandardWebbingSettings
        {
            get { return _standardWebbingSettings; }
            set { _standardWebbingSettings = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public MVSettings MVSettings
        {
            get { return _mVSettings; }
            set { _mVSettings = value; }
        }

        public PersistedPropertiesFlags SettingFlags
        {
            get { return _settingFlags; }
            set { _settingFlags = value; }
        }

        public string SettingName
        {
            get { return _settingName; }
            set { _settingName = value; }
        }

        #region ICloneable Members
        /// <summary>
        /// Builds a default instance and replaces its members with clones. SettingFlags and
        /// SettingName are not carried over.
        /// </summary>
        public object Clone()
        {
            // The default constructor first builds default groups, and each one is then replaced
            // by a clone of this instance's group.
            GeometrySettings g = new GeometrySettings();

            g.WebEndCutType = WebEndCutType;
            // Each Clone call here throws if its group was set to null through the property.
            g.CutFlags = (CutFlags)CutFlags.Clone();
            g.GableFillerSetting = (GableFillerSetting)GableFillerSetting.Clone();
            g.JigInfo = (JigInfo)JigInfo.Clone();
            g.PiggyBackSettings = (PiggyBackSettings)PiggyBackSettings.Clone();
            g.PreferredPanelLengths = (PreferredPanelLengths)PreferredPanelLengths.Clone();
            g.ProfLayInfo = (ProfLayInfo)ProfLayInfo.Clone();
            g.SpliceDefaults = (SpliceDefaults)SpliceDefaults.Clone();
            g.StandardWebbingSettings = (StandardWebbingSettings)StandardWebbingSettings.Clone();
            g.MVSettings = (MVSettings)MVSettings.Clone();

            return g;
        }
        #endregion

        /// <summary>
        /// Copies into the existing member objects, so references held elsewhere stay valid. Any of
        /// them being null would throw.
        /// </summary>
        public virtual void Copy(GeometrySettings from)
        {
            if (from == null || ReferenceEquals(this, from))
                return;

            // Only the end cut type is assigned directly, and every group delegates to its own
            // Copy. GableFillerSetting.Copy and JigInfo.Copy ignore a null source, so a null group
            // in the source leaves the matching group here unchanged.
            WebEndCutType = from.WebEndCutType;
            CutFlags.Copy(from.CutFlags);
            GableFillerSetting.Copy(from.GableFillerSetting);
            JigInfo.Copy(from.JigInfo);
            PiggyBackSettings.Copy(from.PiggyBackSettings);
            PreferredPanelLengths.Copy(from.PreferredPanelLengths);
            ProfLayInfo.Copy(from.ProfLayInfo);
            SpliceDefaults.Copy(from.SpliceDefaults);
            StandardWebbingSettings.Copy(from.StandardWebbingSettings);
            MVSettings.Copy(from.MVSettings);
        }

        private EndCutTypeEnum _webEndCutType;
        private CutFlags _cutFlags;
        private GableFillerSetting _gableFillerSetting;
        private JigInfo _jigInfo;
        private PiggyBackSettings _piggyBackSettings;
        private PreferredPanelLengths _preferredPanelLengths;
        private ProfLayInfo _profLayInfo;
        private SpliceDefaults _spliceDefaults;
        private StandardWebbingSettings _standardWebbingSettings;
        private MVSettings _mVSettings;
        private PersistedPropertiesFlags _settingFlags;
        private string _settingName;

        /// <summary>
        /// A new Guid is parsed from the same string on each read, so every returned value is
        /// equal.
        /// </summary>
        public static Guid Id => new Guid("514F783D-83F9-4546-88E6-404082610663");
    }
}
