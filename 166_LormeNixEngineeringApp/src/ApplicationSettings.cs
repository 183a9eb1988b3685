/*
 * Holds application-level user settings as properties over private fields, with defaults set by
 * field initializers instead of by an Initialize method. The reference-type settings PrintInfo,
 * TurboWebSettings and ManMiscOptions are created along with the object, while
 * AtticProfileDefaults and PlateVar stay null until they are assigned. The getters return the
 * stored objects and arrays themselves, so a caller that edits them edits these settings directly.
 */
using System.Windows.Forms;
using LormeNix.Analog.Analysis;
using LormeNix.Defaults;
using LormeNix.Exceptions;
using LormeNix.MiDes.Common;
using LormeNix.Defaults.Common;
using LormeNix.JobManSettings;
using LormeNix.Foundation.Utilities;

namespace LormeNix.EngineeringApp
{
    /// <summary>
    /// No setter validates its input; each stores what it is given, null included for the
    /// reference-type properties.
    /// </summary>
    public class ApplicationSettings
    {

        #region Properties

        /// <summary>
        /// Created at construction, so PrintInfo is non-null unless a caller assigns null.
        /// </summary>
        private LormeNix.JobManSettings.PrintInfo _printInfo = new LormeNix.JobManSettings.PrintInfo();

        public LormeNix.JobManSettings.PrintInfo PrintInfo {
            get { return _printInfo; }
            set { _printInfo = (LormeNix.JobManSettings.PrintInfo)value; }
        }

        private bool _showDesignMethod;
        public bool ShowDesignMethod 
        {
            get { return _showDesignMethod; }
            set { _showDesignMethod = (bool)value; }
        }

        private bool _useNewBevel;
        public bool UseNewBevel
        {
            get { return _useNewBevel; }
            set { _useNewBevel = (bool)value; }
        }

        private bool _useSmartReverseWeb;

        public bool UseSmartReverseWeb
        {
            get { return _useSmartReverseWeb; }
            set { _useSmartReverseWeb = (bool)value; }
        }

        /// <summary>
        /// Fifteen shorts, all zero at first; the setter swaps in any array with no length check,
        /// so code that indexes up to 14 relies on callers keeping that size.
        /// </summary>
        private short[] _keypad = new short[15];

        public short[] Keypad {
            get { return _keypad; }
            set { _keypad = value; }
        }

        /// <summary>
        /// Both warning flags start true, while every other bool here with no initializer starts
        /// false.
        /// </summary>
        private bool _redisplayWarning = true;

        public bool RedisplayWarning {
            get { return _redisplayWarning; }
            set { _redisplayWarning = (bool)value; }
        }

        private bool _displayAnalysisTypeWarning = true;

        public bool DisplayAnalysisTypeWarning {
            get { return _displayAnalysisTypeWarning; }
            set { _displayAnalysisTypeWarning = (bool)value; }
        }

        private bool _showStudioBCasWB;
        public bool ShowStudioBCasWB {
            get { return _showStudioBCasWB; }
            set { _showStudioBCasWB = (bool)value; }
        }

        private bool _useSpecialBracingNote;
        public bool UseSpecialBracingNote {
            get { return _useSpecialBracingNote; }
            set { _useSpecialBracingNote = (bool)value; }
        }

        private bool _turnOffSaveTrussDuringBatch;

        public bool TurnOffSaveTrussDuringBatch {
            get { return _turnOffSaveTrussDuringBatch; }
            set { _turnOffSaveTrussDuringBatch = (bool)value; }
        }

        private bool _shopPrintNoAnalysis;
        public bool ShopPrintNoAnalysis {
            get { return _shopPrintNoAnalysis; }
            set { _shopPrintNoAnalysis = (bool)value; }
        }

        private bool _displayForcesAlt;
        public bool DisplayForcesAlt {
            get { return _displayForcesAlt; }
            set { _displayForcesAlt = (bool)value; }
        }

        /// <summary>
        /// Starts at 0.75 and is stored as set, with no range check.
        /// </summary>
        private float _prevExtDist = 0.75f;

        public float PrevExtDist {
            get { return _prevExtDist; }
            set { _prevExtDist = (float)value; }
        }

        /// <summary>
        /// The default orientation and the last used one both start at MEMBER_ORIENTATION, and
        /// neither setter updates the other.
        /// </summary>
        private EXTEND_ORIENTATION_DEFAULT _extendOrientationDefault = EXTEND_ORIENTATION_DEFAULT.MEMBER_ORIENTATION;

        public EXTEND_ORIENTATION_DEFAULT ExtendOrientationDefault {
            get { return _extendOrientationDefault; }
            set { _extendOrientationDefault =(EXTEND_ORIENTATION_DEFAULT)value; }
        }

        private EXTEND_ORIENTATION_DEFAULT _extendOrientationLastUsed = EXTEND_ORIENTATION_DEFAULT.MEMBER_ORIENTATION;

        public EXTEND_ORIENTATION_DEFAULT ExtendOrientationLastUsed {
            get { return _extendOrientationLastUsed; }
            set { _extendOrientationLastUsed = (EXTEND_ORIENTATION_DEFAULT)value; }
        }

        private bool _useAlternateBracing;
        public bool UseAlternateBracing {
            get { return _useAlternateBracing; }
            set { _useAlternateBracing = (bool)value; }
        }

        /// <summary>
        /// Starts as an empty string rather than null, but the setter accepts null, so readers may
        /// still see null later.
        /// </summary>
        private string _customNotes = "";

        public string CustomNotes 
        {
            get { return _customNotes; }
            set { _customNotes = (string)value; }
        }

        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value.
        /// </summary>
        private CONTEXT_MENU_METHOD _contextMenuMethod;
        public CONTEXT_MENU_METHOD ContextMenuMethod 
        {
            get { return _contextMenuMethod; }
            set { _contextMenuMethod = value; }
        }

        /// <summary>
        /// Created at construction, like PrintInfo and ManMiscOptions.
        /// </summary>
        private TurboWebSettings _turboWebSettings = new TurboWebSettings();

        public TurboWebSettings TurboWebSettings
        {
            get { return _turboWebSettings; }
            set { _turboWebSettings = value; }
        }
    
        private bool _newEstimating;
        public bool NewEstimating {
            get { return _newEstimating; }
            set { _newEstimating = (bool) value; }
        }

        /// <summary>
        /// ShowRenameDlg, RenameAllFiles and NewTrussListWindow all start true.
        /// </summary>
        private bool _showRenameDlg = true;
        public bool ShowRenameDlg 
        {
            get { return _showRenameDlg; }
            set { _showRenameDlg = value; }
        }

        private bool _renameAllFiles = true;
        public bool RenameAllFiles 
        {
            get { return _renameAllFiles; }
            set { _renameAllFiles = value; }
        }

        private bool _newTrussListWindow = true;
        public bool NewTrussListWindow
        {
            get { return _newTrussListWindow; }
            set { _newTrussListWindow = value; }
        }

        /// <summary>
        /// No initializer, so this stays null until assigned; callers must check before use.
        /// </summary>
        private AtticProfileDefaults _atticProfileDefaults;
        public AtticProfileDefaults AtticProfileDefaults
        {
            get { return _atticProfileDefaults; }
            set { _atticProfileDefaults = value; }
        }

        /// <summary>
        /// Starts at UPDATE_PROMPT rather than the enum's zero value.
        /// </summary>
        private MV_UPDATE_OPTION _mvUpdateOption = MV_UPDATE_OPTION.UPDATE_PROMPT;

        public MV_UPDATE_OPTION MVUpdateOption
        {
            get { return _mvUpdateOption; }
            set { _mvUpdateOption = value; }
        }

        private bool _midButtonPan;
        public bool MidButtonPan 
        {
            get { return _midButtonPan; }
            set { _midButtonPan = (bool) value; }
        }

        private LormeNix.JobManSettings.Misc _manMiscOptions = new LormeNix.JobManSettings.Misc();

        public LormeNix.JobManSettings.Misc ManMiscOptions {
            get { return _manMiscOptions; }
            set { _manMiscOptions = value; }
        }

        /// <summary>
        /// Null until assigned, unlike the other settings objects in this class.
        /// </summary>
        private LormeNix.Defaults.PlatingOptions _plateVar;

        public LormeNix.Defaults.PlatingOptions PlateVar
        {
            get { return _plateVar; }
            set { _plateVar = (LormeNix.Defaults.PlatingOptions)value; }
        }
        #endregion
    }
}
