/*
 * Holds the cutting and web options for truss members as one mutable settings object: plain flags
 * and tolerances, two WebBreak objects, a fixed-size array of scarf lengths and a gap value per
 * PosiDepth. The constructor runs Initialize, which gives every value a zero, false or
 * fresh-object default, so the reference members are not null on a new instance. Clone and Copy
 * both build new WebBreak objects, a new array and a new dictionary rather than sharing them, so a
 * copy and its source can be edited independently. SettingFlags and SettingName hold the
 * persisted-properties identity and are kept apart from the cut settings.
 */
namespace LormeNix.JobManSettings
{
    using LormeNix.DisplayProperties;
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class CutFlags : ISettingsPluginProperties, IPersistedProperties, ICloneable
    {
        /// <summary>
        /// Length of the scarf array that Initialize allocates; Clone and Copy size their array
        /// from the source instead, so the length stays seven only while every array assigned to
        /// MaxWebScarfLen has seven entries.
        /// </summary>
        public const int MaxScarf = 7;

        private bool _chrdMiterCut;
        private bool _webMiterCut;
        private bool _topVertDble;
        private bool _topVertToHigh;
        private bool _primeToLow;
        private bool _primeCutDble;
        private bool _tightJoint;
        private bool _botVertThru;
        private float _maxWebSize;
        private float _mnSglCutAngle;
        private float _mnDblCutAngle;
        private float _maxWebCut;
        private float _snapAdjustWeb;
        private bool _useMaxWebCutLengths;
        private bool _turboWeb;
        private WebBreak _twoWebBreak;
        private WebBreak _threeWebBreak;
        /// <summary>
        /// One length per scarf slot; after Initialize it holds MaxScarf entries, all 0.
        /// </summary>
        private float[] _maxWebScarfLen;
        /// <summary>
        /// Gap per PosiDepth; InitializePosiGap fills it with five zero entries, and the PosiGap
        /// getter rebuilds it that way whenever it is null.
        /// </summary>
        private Dictionary<PosiDepth, float> _posiGap;
        private float _maxTrussHeight;
        private float _maxShippingHeight;
        private float _bottomBevelButtCut;
        private bool _includeSpliceBlocks;
        private float _optimizeTol;
        private float _dadoCutLength;
        private float _dadoCutDepth;
        private bool _allowSquareCutWebs;
        private bool _allowSquareCutRoofWebs;
        private bool _squareCutRoofWebs;

        #region CutFlags implementation

        public bool IsChordMiterCut
        {
            get { return _chrdMiterCut; }
            set { _chrdMiterCut = value; }
        }

        public bool IsWebMiterCut
        {
            get { return _webMiterCut; }
            set { _webMiterCut = value; }
        }

        public float MnSglCutAngle
        {
            get { return _mnSglCutAngle; }
            set { _mnSglCutAngle = value; }
        }

        public float MnDblCutAngle
        {
            get { return _mnDblCutAngle; }
            set { _mnDblCutAngle = value; }
        }

        public float MaxWebSize
        {
            get { return _maxWebSize; }
            set { _maxWebSize = value; }
        }

        public float MaxWebCut
        {
            get { return _maxWebCut; }
            set { _maxWebCut = value; }
        }

        public bool IsTopVertDble
        {
            get { return _topVertDble; }
            set { _topVertDble = value; }
        }

        public bool IsTopVertToHigh
        {
            get { return _topVertToHigh; }
            set { _topVertToHigh = value; }
        }

        public bool IsPrimeCutDble
        {
            get { return _primeCutDble; }
            set { _primeCutDble = value; }
        }

        public bool IsPrimeToLow
        {
            get { return _primeToLow; }
            set { _primeToLow = value; }
        }

        public bool IsTightJoint
        {
            get { return _tightJoint; }
            set { _tightJoint = value; }
        }

        public bool IsBotVertThru
        {
            get { return _botVertThru; }
            set { _botVertThru = value; }
        }

        public bool IsTurboWeb
        {
            get { return _turboWeb; }
            set { _turboWeb = value; }
        }

        public bool IsUseMaxWebCutLengths
        {
            get { return _useMaxWebCutLengths; }
            set { _useMaxWebCutLengths = value; }
        }

        public float SnapAdjustWeb
        {
            get { return _snapAdjustWeb; }
            set { _snapAdjustWeb = value; }
        }

        public WebBreak TwoWebBreak
        {
            get { return _twoWebBreak; }
            set { _twoWebBreak = value; }
        }

        public WebBreak ThreeWebBreak
        {
            get { return _threeWebBreak; }
            set { _threeWebBreak = value; }
        }

        /// <summary>
        /// The array is handed out and taken in by reference, so changing an element through the
        /// getter changes this object's settings directly; only Clone and Copy make a separate
        /// array.
        /// </summary>
        public float[] MaxWebScarfLen
        {
            get { return _maxWebScarfLen; }
            set { _maxWebScarfLen = value; }
        }

        public Dictionary<PosiDepth, float> PosiGap
        {
            get
            {
                // Reads never yield null: if the field is null, for example after a caller
                // assigned null, the getter first refills it with the default five-entry
                // dictionary.
                if (this._posiGap == null)
                {
                    this.InitializePosiGap();
                }

                return this._posiGap;
            }

            // Stores the caller's dictionary itself, so later edits made through the caller's
            // reference show up here.
            set { this._posiGap = value; }
        }

        public float MaxTrussHeight
        {
            get { return _maxTrussHeight; }
            set { _maxTrussHeight = value; }
        }

        public float MaxShippingHeight
        {
            get { return _maxShippingHeight; }
            set { _maxShippingHeight = value; }
        }

        public float BottomBevelButtCut
        {
            get { return this._bottomBevelButtCut; }
            set { this._bottomBevelButtCut = value; }
        }

        public bool IncludeSpliceBlocks
        {
            get { return this._includeSpliceBlocks; }
            set { this._includeSpliceBlocks = value; }
        }

        public float OptimizeTol
        {
            get { return this._optimizeTol; }
            set { this._optimizeTol = value; }
        }

        public float DadoCutLength
        {
            get { return this._dadoCutLength; }
            set { this._dadoCutLength = value; }
        }

        public float DadoCutDepth
        {
            get { return this._dadoCutDepth; }
            set { this._dadoCutDepth = value; }
        }

        public bool AllowSquareCutWebs
        {
            get { return this._allowSquareCutWebs; }
            set { this._allowSquareCutWebs = value; }
        }

        public bool AllowSquareCutRoofWebs
        {
            get { return this._allowSquareCutRoofWebs; }
            set { this._allowSquareCutRoofWebs = value; }
        }

        public bool SquareCutRoofWebs
        {
            get { return this._squareCutRoofWebs; }
            set { this._squareCutRoofWebs = value; }
        }

        #endregion CutFlags implementation

        #region ISerializable Members

        public CutFlags()
        {
            // Initialize is virtual, so a derived class's override runs here, before that class's
            // own constructor body.
            this.Initialize();
        }

        /// <summary>
        /// Resets all cut settings and replaces the WebBreak objects, scarf array and gap
        /// dictionary with new ones, so references a caller kept to the old ones no longer affect
        /// this object; SettingFlags and SettingName are not touched.
        /// </summary>
        public virtual void Initialize()
        {
            IsChordMiterCut = false;
            IsWebMiterCut = false;
            MnSglCutAngle = 0.0f;
            MnDblCutAngle = 0.0f;
            MaxWebSize = 0.0f;
            MaxWebCut = 0.0f;
            IsTopVertDble = false;
            IsTopVertToHigh = false;
            IsPrimeCutDble = false;
            IsPrimeToLow = false;
            IsTightJoint = false;
            IsBotVertThru = false;
            IsTurboWeb = false;
            IsUseMaxWebCutLengths = false;
            SnapAdjustWeb = 0.0f;
            TwoWebBreak = new WebBreak();
            ThreeWebBreak = new WebBreak();
            // Allocates MaxScarf slots, indexes 0 to 6.
            MaxWebScarfLen = new float[MaxScarf];
            for (int i = 0; i < this.MaxWebScarfLen.Length; ++i)
            {
                MaxWebScarfLen[i] = 0.0f;
            }
            // Replaces the gap dictionary with five zero entries through the PosiGap setter.
            InitializePosiGap();

            MaxTrussHeight = 0.0f;
            MaxShippingHeight = 0.0f;
            BottomBevelButtCut = 0.0f;
            IncludeSpliceBlocks = false;
            OptimizeTol = 0.0f;
            DadoCutLength = 0.0f;
            DadoCutDepth = 0.0f;
            AllowSquareCutWebs = false;
            AllowSquareCutRoofWebs = false;
            SquareCutRoofWebs = false;
   
        }

        /// <summary>
        /// Method to fill in dictionary of default gap settings for each PosiDepth
        /// </summary>
        private void InitializePosiGap()
        {
            // The new dictionary is stored first, so each PosiGap read below returns it instead of
            // triggering another rebuild; Add would throw on a repeated key, which cannot occur on
            // this fresh dictionary.
            this.PosiGap = new Dictionary<PosiDepth, float>();
            this.PosiGap.Add(PosiDepth.PS_10, 0.0f);
            this.PosiGap.Add(PosiDepth.PS_12, 0.0f);
            this.PosiGap.Add(PosiDepth.PS_13, 0.0f);
            this.PosiGap.Add(PosiDepth.PS_14, 0.0f);
            this.PosiGap.Add(PosiDepth.PS_16, 0.0f);
        }

        #endregion //ISerializable Members

        #region ICloneable Members
        /// <summary>
        /// Starts from a shallow MemberwiseClone, which carries every value field plus SettingFlags
        /// and SettingName, then swaps each reference member for its own copy; TwoWebBreak and
        /// ThreeWebBreak must be non-null for their Clone calls.
        /// </summary>
        public virtual object Clone()
        {
            CutFlags inst = (CutFlags)this.MemberwiseClone();
            inst.TwoWebBreak = (WebBreak)this.TwoWebBreak.Clone();
            inst.ThreeWebBreak = (WebBreak)this.ThreeWebBreak.Clone();
            // The new array takes the source's length, so a source holding other than MaxScarf
            // entries gives a clone of the same size.
            inst.MaxWebScarfLen = new float[this.MaxWebScarfLen.Length];
            for (int i = 0; i < this.MaxWebScarfLen.Length; i++)
            {
                inst.MaxWebScarfLen[i] = this.MaxWebScarfLen[i];
            }

            // The Dictionary copy constructor takes every key/value pair, and floats are values,
            // so the two dictionaries are fully independent; reading this.PosiGap rebuilds the
            // defaults first if the field is null.
            inst.PosiGap = new Dictionary<PosiDepth, float>(this.PosiGap);

            return inst;
        }

        /// <summary>
        /// Overwrites this object's cut settings with those of from, leaving SettingFlags and
        /// SettingName as they were; a null source, or copying onto itself, returns without change.
        /// </summary>
        public virtual void Copy(CutFlags from)
        {
            if (from == null || (object)this == (object)from)
            {
                return;
            }

            this.IsChordMiterCut = from.IsChordMiterCut;
            IsWebMiterCut = from.IsWebMiterCut;
            MnSglCutAngle = from.MnSglCutAngle;
            MnDblCutAngle = from.MnDblCutAngle;
            MaxWebSize = from.MaxWebSize;
            MaxWebCut = from.MaxWebCut;
            IsTopVertDble = from.IsTopVertDble;
            IsTopVertToHigh = from.IsTopVertToHigh;
            IsPrimeCutDble = from.IsPrimeCutDble;
            IsPrimeToLow = from.IsPrimeToLow;
            IsTightJoint = from.IsTightJoint;
            IsBotVertThru = from.IsBotVertThru;
            IsTurboWeb = from.IsTurboWeb;
            IsUseMaxWebCutLengths = from.IsUseMaxWebCutLengths;
            SnapAdjustWeb = from.SnapAdjustWeb;

            TwoWebBreak = (WebBreak)from.TwoWebBreak.Clone();
            ThreeWebBreak = (WebBreak)from.ThreeWebBreak.Clone();
            // The array is replaced rather than written into, so its length follows the source,
            // and the loop bound below equals the source length.
            MaxWebScarfLen = new float[from.MaxWebScarfLen.Length];
            for (int i = 0; i < this.MaxWebScarfLen.Length; i++)
            {
                MaxWebScarfLen[i] = from.MaxWebScarfLen[i];
            }

            // from.PosiGap goes through the source's getter, so a null source dictionary arrives
            // here as the five default entries.
            this.PosiGap= new Dictionary<PosiDepth, float>(from.PosiGap);

            MaxTrussHeight = from.MaxTrussHeight;
            MaxShippingHeight = from.MaxShippingHeight;
            BottomBevelButtCut = from.BottomBevelButtCut;
            IncludeSpliceBlocks = from.IncludeSpliceBlocks;
            OptimizeTol = from.OptimizeTol;
            DadoCutLength = from.DadoCutLength;
            DadoCutDepth = from.DadoCutDepth;
            AllowSquareCutWebs = from.AllowSquareCutWebs;
            AllowSquareCutRoofWebs = from.AllowSquareCutRoofWebs;
            SquareCutRoofWebs = from.SquareCutRoofWebs;
        }

        #endregion //ICloneable Members

        #region IPersistedProperties Members

        /// <summary>
        /// Neither Initialize nor Copy sets these; a new instance starts with the enum's default
        /// value and a null name, and Clone carries both over.
        /// </summary>
        private PersistedPropertiesFlags _settingFlags;
        private string _settingName;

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
