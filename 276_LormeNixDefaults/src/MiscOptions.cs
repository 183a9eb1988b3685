/*
 * Holds option classes for three data outputs, dialogs, cantilever webs and heels, plus a list
 * that gives each distinct object a fixed index. ManMiscOptions keeps three groups of settings,
 * each with a write switch, a custom-path switch and a path. When it loads a stream whose version
 * is below Current, it reads entries stored under other names before handing the rest to
 * SerializationHelper. Two settings are static, so every instance and clone sees one shared value.
 * CantiLeverOptions and HeelOptions use Initialize to set defaults and Copy to pull values from
 * another instance; Copy does nothing for a null or same-object source.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using LormeNix.Common;
using LormeNix.Common.Entities;
using LormeNix.DisplayProperties;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Foundation.Utilities.Versioning;
using mnlmod;
using LormeNix.Foundation.Utilities;
using LormeNix.BuildingCode;
using LormeNix.EngineeringInterfaces;
using LormeNix.EntityType.BusinessManagers;
using LormeNix.Geometry;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Common.Localization;

namespace LormeNix.Defaults
{
    #region ManMiscOptions
    /// <summary>
    /// Serialized by hand through ISerializable so that streams using other field names can still
    /// be read; the stored version marker decides whether that name mapping runs.
    /// </summary>
    [Serializable]
    public class ManMiscOptions : ICloneable, ISerializable, IDeserializationCallback
    {
        #region SerialisationVersion
        /// <summary>
        /// Compared with the stored _fileSerializedVersion; a stored value below Current, including
        /// the 0 used when the entry is missing, triggers the name mapping in the deserialization
        /// constructor.
        /// </summary>
        private enum SerializedVersion
        {
            Current = 1
        }

        #endregion

        #region Member variables

        /// <summary>
        /// Static, so all instances in the process share the value and no single object owns it;
        /// Clone, Copy and per-object state leave it alone.
        /// </summary>
        private static bool suppressLumberSubstitutionDialog;

        private bool _writeToWTCATxtDataOutput;
        /// <summary>
        /// Kept even while the custom-path switch is off; the getter hides it then, so turning the
        /// switch back on makes the same path visible again.
        /// </summary>
        private string _pathWTCATxtDataOutput;
        private bool _useCustomPathWTCATxtDataOutput;
        private bool _writeToPPMPolygonDataOutput;
        private string _pathPPMPolygonDataOutput;
        private bool _useCustomPathPPMPolygonDataOutput;
        private bool _writeToSBCAJsonDataOutput;
        private string _pathSBCAJsonDataOutput;
        private bool _useCustomPathSBCAJsonDataOutput;
        /// <summary>
        /// Version of the stream this object was read from; OnDeserialization sets it to Current
        /// once loading finishes, while an object made with the default constructor keeps 0.
        /// </summary>
        private int _fileSerializedVersion;

        #endregion

        public ManMiscOptions()
        {
        }

        public static bool SuppressLumberSubstitutionDialog
        {
            get
            {
                return suppressLumberSubstitutionDialog;
            }
            set
            {
                suppressLumberSubstitutionDialog = value;
            }
        }

        #region Methods
        public bool WriteToWTCATxtDataOutput
        {
            get
            {
                return _writeToWTCATxtDataOutput;
            }
            set
            {
                _writeToWTCATxtDataOutput = value;
            }
        }

        public bool UseCustomPathWTCATxtDataOutput
        {
            get
            {
                return _useCustomPathWTCATxtDataOutput;
            }
            set
            {
                _useCustomPathWTCATxtDataOutput = value;
            }
        }

        /// <summary>
        /// Returns an empty string whenever UseCustomPathWTCATxtDataOutput is false, whatever path
        /// is stored; for example, switch false with a non-empty stored path gives empty. The
        /// setter does not change the switch, so setting a path alone does not make it visible.
        /// </summary>
        public string PathWTCATxtDataOutput
        {
            get
            {
                if(!_useCustomPathWTCATxtDataOutput)
                {
                    return string.Empty;
                }
                return _pathWTCATxtDataOutput;
            }
            set
            {
                _pathWTCATxtDataOutput = value;
            }
        }

        public bool WriteToPPMPolygonDataOutput
        {
            get
            {
                return _writeToPPMPolygonDataOutput;
            }
            set
            {
                _writeToPPMPolygonDataOutput = value;
            }
        }

        public bool UseCustomPathPPMPolygonDataOutput
        {
            get
            {
                return _useCustomPathPPMPolygonDataOutput;
            }
            set
            {
                _useCustomPathPPMPolygonDataOutput = value;
            }
        }

        /// <summary>
        /// Same rule as the WTCA path: empty unless UseCustomPathPPMPolygonDataOutput is true, and
        /// setting the path leaves that switch unchanged.
        /// </summary>
        public string PathPPMPolygonDataOutput
        {
            get
            {
                if(!_useCustomPathPPMPolygonDataOutput)
                {
                    return string.Empty;
                }
                return _pathPPMPolygonDataOutput;
            }
            set
            {
                _pathPPMPolygonDataOutput = value;
            }
        }

        public bool WriteToSBCAJsonDataOutput
        {
            get
            {
                return _writeToSBCAJsonDataOutput;
            }
            set
            {
                _writeToSBCAJsonDataOutput = value;
            }
        }

        public bool UseCustomPathSBCAJsonDataOutput
        {
            get
            {
                return _useCustomPathSBCAJsonDataOutput;
            }
            set
            {
                _useCustomPathSBCAJsonDataOutput = value;
            }
        }

        /// <summary>
        /// Same rule again: the stored path is returned only while UseCustomPathSBCAJsonDataOutput
        /// is true, otherwise an empty string.
        /// </summary>
        public string PathSBCAJsonDataOutput
        {
            get
            {
                if(!_useCustomPathSBCAJsonDataOutput)
                {
                    return string.Empty;
                }
                return _pathSBCAJsonDataOutput;
            }
            set
            {
                _pathSBCAJsonDataOutput = value;
            }
        }

        #region Serialization

        /// <summary>
        /// The order of steps matters here: the version is read first, the name mapping for low
        /// versions runs next, and SerializationHelper.SetFields runs last on the same info.
        /// </summary>
        protected ManMiscOptions(SerializationInfo info, StreamingContext context)
        {
            // The field still holds its default 0 at this point, so a stream with no version entry
            // counts as version 0 and, being below Current (1), goes through the name mapping.
            Int32 fileSerializedVersion = _fileSerializedVersion;

            if(SerializationHelper.ContainsName(info, "_fileSerializedVersion"))
            {
                fileSerializedVersion = info.GetInt32("_fileSerializedVersion");
            }

            // previous QC export variable naming -> changed variable naming for new features
            if(fileSerializedVersion < (int)SerializedVersion.Current)
            {
                // Reached for streams stamped 0 or with no stamp at all; a stream stamped 1 skips
                // straight to SetFields.
                AdaptQCDataOutputVariableNames(info);
            }

            SerializationHelper.SetFields(this, info, context);
        }

        /// <summary>
        /// Sets field values of the class from the serialization info.
        /// Adapt naming of data to correctly deserialize data that was serialized using the previous variable names.
        /// </summary>
        /// <param name="info">serialization info</param>
        private void AdaptQCDataOutputVariableNames(SerializationInfo info)
        {
            // Each entry is read only if present, so a stream that lacks some of these names
            // leaves those fields at their defaults of false or null.
            if(SerializationHelper.ContainsName(info, "_writeToWTCADataOutput"))
            {
                _writeToWTCATxtDataOutput = info.GetBoolean("_writeToWTCADataOutput");
            }

            if(SerializationHelper.ContainsName(info, "_dataOutputPath"))
            {
                _pathWTCATxtDataOutput = info.GetString("_dataOutputPath");
                // The custom-path switch comes from the path itself: a non-empty path turns it on,
                // while null or empty leaves it off, so an empty stored path makes
                // PathWTCATxtDataOutput return empty.
                _useCustomPathWTCATxtDataOutput = !string.IsNullOrEmpty(_pathWTCATxtDataOutput);
            }

            // The names map across groups: _writeToQCJSONFile and _qcJSONFilePath fill the SBCA
            // Json fields, not a separate QC group.
            if(SerializationHelper.ContainsName(info, "_writeToQCJSONFile"))
            {
                _writeToSBCAJsonDataOutput = info.GetBoolean("_writeToQCJSONFile");
            }

            if(SerializationHelper.ContainsName(info, "_qcJSONFilePath"))
            {
                _pathSBCAJsonDataOutput = info.GetString("_qcJSONFilePath");
                _useCustomPathSBCAJsonDataOutput = !string.IsNullOrEmpty(_pathSBCAJsonDataOutput);
            }

            if(SerializationHelper.ContainsName(info, "_createPPMPolygonFile"))
            {
                _writeToPPMPolygonDataOutput = info.GetBoolean("_createPPMPolygonFile");
            }

            if(SerializationHelper.ContainsName(info, "_ppmOutputPath"))
            {
                _pathPPMPolygonDataOutput = info.GetString("_ppmOutputPath");
                // As with the other two groups, a null or empty _ppmOutputPath leaves
                // UseCustomPathPPMPolygonDataOutput false, so the PPM path getter returns empty.
                _useCustomPathPPMPolygonDataOutput = !string.IsNullOrEmpty(_pathPPMPolygonDataOutput);
            }
        }

        /// <summary>
        /// Counterpart of the protected constructor: fields are written through
        /// SerializationHelper.GetFieldData and read back with SetFields.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion

        #region IDeserializationCallback Members

        /// <summary>
        /// This runs after all members have been de-serialized
        /// </summary>
        /// <param name="sender">may be null.</param>
        public void OnDeserialization(object sender)
        {
            // Runs after the whole object graph is rebuilt, so whatever version the stream held,
            // the loaded object reports Current from here on.
            _fileSerializedVersion = (int)SerializedVersion.Current;
        }

        #endregion

        /// <summary>
        /// Shallow copy of every instance field, including the version marker and the path strings;
        /// the static setting is not per-instance and so is not duplicated.
        /// </summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        public virtual void Copy(ManMiscOptions from)
        {
        }
        #endregion
    }
    #endregion

    #region VisibleDialogPosition
    /// <summary>
    /// Holds no instance fields; its one setting is static, so every instance and every clone reads
    /// and writes the same DisplayPosition.
    /// </summary>
    [Serializable]
    public class VisibleDialogPosition : ICloneable
    {
        // Dialog positon
        private static eDisplayDialogOptions displayPosition;

        public static eDisplayDialogOptions DisplayPosition
        {
            get
            {
                return displayPosition;
            }
            set
            {
                displayPosition = value;
            }
        }

        #region Methods
        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        public virtual void Copy(VisibleDialogPosition from)
        {
        }
        #endregion
    }
    #endregion

    #region CantiLeverOptions
    /// <summary>
    /// Global settings for placing the web lumber on truss cantilevers.
    /// </summary>
    [Serializable]
    public class CantiLeverOptions : ICloneable
    {
        /// <summary>
        /// Plain int settings with no range check; Initialize resets both sides to 0.
        /// </summary>
        private int _leftWebOption;

        public int LeftWebOption
        {
            set { _leftWebOption = value; }
            get { return _leftWebOption; }
        }

        private int _rightWebOption;

        public int RightWebOption
        {
            set { _rightWebOption = value; }
            get { return _rightWebOption; }
        }

        public CantiLeverOptions()
        {
            // Initialize is virtual, so a derived class's override runs from here, before that
            // class's own constructor body.
            Initialize();
        }

        public virtual void Initialize()
        {
            LeftWebOption = 0;
            RightWebOption = 0;
        }

        #region ICloneable

        /// <summary>
        /// Explicit interface member that forwards to the typed Clone, so callers going through
        /// ICloneable get the same copy as callers holding a CantiLeverOptions.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        public virtual CantiLeverOptions Clone()
        {
            // MemberwiseClone returns an object of this runtime type, so the as-cast does not
            // yield null here.
            return MemberwiseClone() as CantiLeverOptions;
        }
        #endregion

        public virtual void Copy(CantiLeverOptions from)
        {
            // Returning early on null avoids a NullReferenceException on from, and on self it
            // skips copying values onto themselves.
            if (from == null || this == from)
            {
                return;
            }

            this.LeftWebOption = from.LeftWebOption;
            this.RightWebOption = from.RightWebOption;
        }
    }
    #endregion

    #region HeelOptions
    /// <summary>
    /// Adds per-side slider, heel lumber and wedge settings to AlmedexHeelOptions, plus the
    /// SettingFlags and SettingName members, all reset by Initialize and transferred by Copy.
    /// </summary>
    [Serializable]
    public class HeelOptions : AlmedexHeelOptions, ISettingsPluginProperties
    {
        private Boolean solveLeftHeel;
        private Boolean solveRightHeel;
        private float leftSliderLength;
        private float rightSliderLength;
        private float leftSliderLengthMP;  //multipliers for slider length on heel move (in case drift has changed the limits)
        private float rightSliderLengthMP; //multipliers for slider length on heel move (in case drift has changed the limits)
        private float leftSliderIncrementalValue;
        private float rightSliderIncrementalValue;
        private float leftSliderPct;
        private float rightSliderPct;

        private Boolean leftSliderByLength;
        private Boolean rightSliderByLength;
        private Boolean leftSliderIncrementalIncrease;
        private Boolean rightSliderIncrementalIncrease;
        private Boolean globalChangeSliderLen;
        /// <summary>
        /// Set to an empty string, not null, by Initialize.
        /// </summary>
        private String leftHeelLumberID;
        private String rightHeelLumberID;
        private Boolean endVertsUseWebLumber;

        private Boolean leftUseFourSidedWedge;
        private Boolean rightUseFourSidedWedge;

        /// <summary>
        /// Starts as PersistedPropertiesFlags.None and SettingName as empty after Initialize.
        /// </summary>
        private PersistedPropertiesFlags _settingFlags;
        private String _settingName;

        #region Properties
        public Boolean SolveLeftHeel
        {
            get
            {
                return this.solveLeftHeel;
            }
            set
            {
                this.solveLeftHeel = value;
            }
        }

        public Boolean SolveRightHeel
        {
            get
            {
                return this.solveRightHeel;
            }
            set
            {
                this.solveRightHeel = value;
            }
        }

        public float LeftSliderLength
        {
            get
            {
                return this.leftSliderLength;
            }
            set
            {
                this.leftSliderLength = value;
            }
        }

        public float RightSliderLength
        {
            get
            {
                return this.rightSliderLength;
            }
            set
            {
                this.rightSliderLength = value;
            }
        }

        public float LeftSliderLengthMP
        {
            get
            {
                return this.leftSliderLengthMP;
            }
            set
            {
                this.leftSliderLengthMP = value;
            }
        }

        public float RightSliderLengthMP
        {
            get
            {
                return this.rightSliderLengthMP;
            }
            set
            {
                this.rightSliderLengthMP = value;
            }
        }


        public float LeftSliderIncrementalValue
        {
            get
            {
                return this.leftSliderIncrementalValue;
            }
            set
            {
                this.leftSliderIncrementalValue = value;
            }

        }

        public float RightSliderIncrementalValue
        {
            get
            {
                return this.rightSliderIncrementalValue;
            }
            set
            {
                this.rightSliderIncrementalValue = value;
            }
        }

        public float LeftSliderPct
        {
            get
            {
                return this.leftSliderPct;
            }
            set
            {
                this.leftSliderPct = value;
            }
        }

        public float RightSliderPct
        {
            get
            {
                return this.rightSliderPct;
            }
            set
            {
                this.rightSliderPct = value;
            }
        }

        public Boolean IsLeftSliderByLength
        {
            get
            {
                return this.leftSliderByLength;
            }
            set
            {
                this.leftSliderByLength = value;
            }
        }

        public Boolean IsRightSliderByLength
        {
            get
            {
                return this.rightSliderByLength;
            }
            set
            {
                this.rightSliderByLength = value;
            }
        }

        public Boolean LeftSliderIncrementalIncrease
        {
            get
            {
                return this.leftSliderIncrementalIncrease;
            }
            set
            {
                this.leftSliderIncrementalIncrease = value;
            }
        }

        public Boolean EndVertsUseWebLumber
        {
            set
            {
                this.endVertsUseWebLumber = value;
            }
            get
            {
                return this.endVertsUseWebLumber;
            }
        }

        public Boolean RightSliderIncrementalIncrease
        {
            get
            {
                return this.rightSliderIncrementalIncrease;
            }
            set
            {
                this.rightSliderIncrementalIncrease = value;
            }
        }

        public Boolean GlobalChangeSliderLen
        {
            set
            {
                this.globalChangeSliderLen = value;
            }
            get
            {
                return this.globalChangeSliderLen;
            }
        }

        public String LeftHeelLumberID
        {
            get
            {
                return this.leftHeelLumberID;
            }
            set
            {
                this.leftHeelLumberID = value;
            }
        }

        public String RightHeelLumberID
        {
            get
            {
                return this.rightHeelLumberID;
            }
            set
            {
                this.rightHeelLumberID = value;
            }
        }

        public Boolean LeftUseFourSidedWedge
        {
            set
            {
                this.leftUseFourSidedWedge = value;
            }
            get
            {
                return this.leftUseFourSidedWedge;
            }
        }

        public Boolean RightUseFourSidedWedge
        {
            set
            {
                this.rightUseFourSidedWedge = value;
            }
            get
            {
                return this.rightUseFourSidedWedge;
            }
        }

        public PersistedPropertiesFlags SettingFlags
        {
            get
            {
                return this._settingFlags;
            }
            set
            {
                this._settingFlags = value;
            }
        }

        public String SettingName
        {
            get
            {
                return this._settingName;
            }
            set
            {
                this._settingName = value;
            }
        }

        #endregion

        #region Methods
        public override void Initialize()
        {
            // Base defaults go first, so the values assigned below take precedence over anything
            // the base Initialize set for the same members.
            base.Initialize();

            this.SolveLeftHeel = false;
            this.SolveRightHeel = false;
            // Defaults per side: slider length and its multiplier both start at 18, the
            // incremental step at 1 and the percentage at 10, with by-length mode and incremental
            // increase both on.
            this.LeftSliderLength = 18;
            this.RightSliderLength = 18;
            this.LeftSliderLengthMP = 18;
            this.RightSliderLengthMP = 18;
            this.LeftSliderIncrementalValue = 1;
            this.RightSliderIncrementalValue = 1;
            this.LeftSliderPct = 10;
            this.RightSliderPct = 10;
            this.IsLeftSliderByLength = true;
            this.IsRightSliderByLength = true;
            this.LeftSliderIncrementalIncrease = true;
            this.RightSliderIncrementalIncrease = true;
            this.GlobalChangeSliderLen = false;
            this.LeftHeelLumberID = "";
            this.RightHeelLumberID = "";
            this.EndVertsUseWebLumber = false;
            this.SettingFlags = PersistedPropertiesFlags.None;
            this.SettingName = String.Empty;

            // These default values have been tested and will locate the heel vert accurately on the plate.
            this.LeftHeelType = DetailedHeelType.EndColumn;
            this.RightHeelType = DetailedHeelType.EndColumn;

            this.LeftUseFourSidedWedge = false;
            this.RightUseFourSidedWedge = false;
        }

        /// <summary>
        /// The parameter is typed as the base class, so base.Copy always runs, but the
        /// heel-specific members are copied only when from is really a HeelOptions; a plain
        /// AlmedexHeelOptions source leaves them unchanged.
        /// </summary>
        public override void Copy(AlmedexHeelOptions from)
        {
            if (from == null || this == from)
            {
                return;
            }
            base.Copy(from);

            HeelOptions objFrom = from as HeelOptions;

            if (objFrom != null)
            {
                this.SolveLeftHeel = objFrom.SolveLeftHeel;
                this.SolveRightHeel = objFrom.SolveRightHeel;
                this.LeftSliderLength = objFrom.LeftSliderLength;
                this.RightSliderLength = objFrom.RightSliderLength;
                this.LeftSliderLengthMP = objFrom.LeftSliderLengthMP;
                this.RightSliderLengthMP = objFrom.RightSliderLengthMP;
                this.LeftSliderIncrementalValue = objFrom.LeftSliderIncrementalValue;
                this.RightSliderIncrementalValue = objFrom.RightSliderIncrementalValue;
                this.LeftSliderPct = objFrom.LeftSliderPct;
                this.RightSliderPct = objFrom.RightSliderPct;
                this.IsLeftSliderByLength = objFrom.IsLeftSliderByLength;
                this.IsRightSliderByLength = objFrom.IsRightSliderByLength;
                this.LeftSliderIncrementalIncrease = objFrom.LeftSliderIncrementalIncrease;
                this.RightSliderIncrementalIncrease = objFrom.RightSliderIncrementalIncrease;
                this.GlobalChangeSliderLen = objFrom.GlobalChangeSliderLen;
                this.LeftHeelLumberID = objFrom.LeftHeelLumberID;
                this.RightHeelLumberID = objFrom.RightHeelLumberID;
                this.EndVertsUseWebLumber = objFrom.EndVertsUseWebLumber;
                this.SettingFlags = objFrom.SettingFlags;
                this.SettingName = objFrom.SettingName;
                // LeftHeelType and RightHeelType are inherited members, yet they are also assigned
                // here from the source.
                this.LeftHeelType = objFrom.LeftHeelType;
                this.RightHeelType = objFrom.RightHeelType;
                this.LeftUseFourSidedWedge = objFrom.LeftUseFourSidedWedge;
                this.RightUseFourSidedWedge = objFrom.RightUseFourSidedWedge;
            }
        }
        #endregion
    }
    #endregion

    #region CrossStreamSerializationCollection
    /// <summary>
    /// Add never removes or reorders entries, so an index once returned keeps pointing at the same
    /// object for the life of the list.
    /// </summary>
    [Serializable]
    public class CrossStreamSerializationCollection : ISerializable
    {
        #region Member variables

        /// <summary>
        /// ArrayList used to save references that are expected to be saved outside or inside the model.
        /// </summary>
        private System.Collections.ArrayList collection;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CrossStreamSerializationCollection class.
        /// </summary>
        public CrossStreamSerializationCollection()
        {
            this.collection = new System.Collections.ArrayList();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the total number of cross stream serialized elements.
        /// </summary>
        public int Count
        {
            get { return this.collection.Count; }
        }

        #endregion

        #region Methods

        public int Add(object o)
        {
            // IndexOf scans linearly using Equals, so two distinct but equal objects share one
            // slot, and adding n items costs O(n²) in total. Example: Add(a) returns 0, Add(b)
            // returns 1, and Add(a) again returns 0 while Count stays 2.
            int i = this.collection.IndexOf(o);

            if(i < 0) {
                // ArrayList.Add returns the new element's index, which equals Count before the
                // add.
                return this.collection.Add(o);
            }
            return i;
        }

        public object GetAt(int i)
        {
            // Indexes out of range, negatives included, return null instead of throwing; a stored
            // null also comes back as null, so null alone does not prove the index was invalid.
            if(i >= 0 && i < this.collection.Count) {
                return this.collection[i];
            }
            return null;
        }

        #region Serialization
        /// <summary>
        /// Restoring fields is left to SerializationHelper.SetFields; this constructor does not run
        /// the default one, so it does not create the ArrayList itself.
        /// </summary>
        public CrossStreamSerializationCollection(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }
        #endregion

        #endregion
    }
    #endregion
}
