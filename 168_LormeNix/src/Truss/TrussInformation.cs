/*
 * Holds the per-truss data that sits on top of the generic AlmedexInformation base: production
 * counts for cuts, setups and length, width, angle and pitch-break changes, plus pricing, notes,
 * jig sets, lateral braces, drop-top settings and member design results. Initialize gives every
 * field a default and is run by both constructors before anything else. Many collection getters
 * lazily rebuild their collection, so callers reading through properties never get null. That
 * matters because GetObjectData sets empty collections to null just before writing fields. Clone
 * starts from base.Clone and swaps nested objects for clones. Copy overwrites an existing
 * instance, mostly through each nested object's own Copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.Analogs.Analysis;
using LormeNix.BuildingCode;
using LormeNix.Defaults;
using LormeNix.Dimensions;
using LormeNix.Information;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.RakingTopChordData;
using LormeNix.TrussBase;

namespace LormeNix.Truss
{
    /// <summary>
    /// Uses ISerializable, so writing goes through GetObjectData and reading goes through the
    /// (SerializationInfo, StreamingContext) constructor, both of which hand the field work to
    /// SerializationHelper.
    /// </summary>
    [Serializable]
    public class TrussInformation : AlmedexInformation<CreationInfo, DimensionCollection>, IProductionInformation, ISerializable
    {
        #region Class Level Variables

        private DimensionAngleList dimensionangles; // spacer between panels, end up for example. sits in the Almedex file, "DANGLES"
        private NotesList notes; // contains Masters notes
        /// <summary>
        /// Backing store for DrawingNotes; it may be null, and the property getter turns null into
        /// an empty sequence.
        /// </summary>
        [NonSerialized]
        private List<DrawingNote> drawingNotes;
        /// <summary>
        /// Filled lazily by the JigSetInfos getter through JigSetInfoList.NewInstance rather than a
        /// constructor.
        /// </summary>
        private JigSetInfoList jigSetInfos;
        private PricingInfo trussCost;
        /// <summary>
        /// Unlike most reference fields here, this has no lazy getter, so BDimension can return
        /// null if the field was never set.
        /// </summary>
        [NonSerialized]
        private BDimension bdimension;
        /// <summary>
        /// Initialize sets this to true, so a new truss includes component loads unless told
        /// otherwise.
        /// </summary>
        private bool componentLoads;

        /// <summary>
        /// The production counters from here down are plain ints with no range checks; Initialize
        /// zeroes them and Copy transfers each one by value.
        /// </summary>
        private int _numberOfUniquePieces;
        private int _numberOfCuts;
        private int _numberOfSetupJoints;
        private int _numberOfAngleSetups;
        private int _numberOfAngleChangeChords;
        private int _numberOfAngleChangeWebs;
        private int _numberOfLengthChangeChords;
        private int _numberOfLengthChangeWebs;
        private int _numberOfWidthChangeChords;
        private int _numberOfWidthChangeWebs;
        private double _spanCarried; // for the truss
        private int _numberOfPitchBreakSetup;
        private int _numberOfTopPitchBreakSetup;
        private int _numberOfBottomPitchBreakSetup;
        private int _numberOfPlateSetup;

        /// <summary>
        /// Initialize and every reader treat these strings as empty rather than null by default;
        /// Initialize sets them to string.Empty or "".
        /// </summary>
        private string _family;
        private string _trussProfileDescription;
        private string _pNumber;        
        /// <summary>
        /// A plain float with no range check; Initialize sets it to 0 and Copy copies it as is.
        /// </summary>
        private float _selectedTrussDiffFactor;
        private TreUserFields _treUserFields;

        /// <summary>
        /// Cloned in Clone and filled in place via its own Copy in Copy, so the instance held here
        /// is never shared with the source.
        /// </summary>
        private MasterVariantSettings _mvSettings;
        /// <summary>
        /// Untyped Hashtable; it is created with an initial capacity of 10 both in Initialize and
        /// in the lazy getter.
        /// </summary>
        private Hashtable _partNumberNameList;
        private bool _useRealSpliceBlocks;

        // For Clve_Apex ridge cap design        
        private bool _isSavedSquareCut;

        /// <summary>
        /// Stored as a raw int; nothing here maps it to a unit, Initialize sets it to 0 and Copy
        /// copies it unchanged.
        /// </summary>
        private int _displayUnit;

        /// <summary>
        /// A plain flag that Copy carries across; this class does nothing else with it.
        /// </summary>
        private bool _isUserSetHabitability;
        /// <summary>
        /// Keyed by string, so Copy can rebuild it with Add without risking duplicate keys, because
        /// the source is also a dictionary.
        /// </summary>
        private Dictionary<string, int> _levels;

        /// <summary>
        /// Backing field for LateralBraces; Clone and Copy fill it with per-brace clones, never
        /// with shared brace objects.
        /// </summary>
        private ExtendedList<LateralBrace> _laterBraces;

        /// <summary>
        /// List to keep DesignResults failures and warnings.
        /// </summary>
        private FailuresAndWarningsList _failuresAndWarnings;

        /// <summary>
        /// Clone and Copy both carry this and IsComponentHeaderTruss across; Initialize resets only
        /// this one and leaves the component flag at its field default.
        /// </summary>
        private bool _isHeaderTruss;
        private bool _isComponentHeaderTruss;

        /// <summary>
        /// The drop-top fields are marked [NonSerialized]; Initialize sets them to BothSides, false
        /// and 0, and Copy carries them across, but Clone does not reassign them.
        /// </summary>
        [NonSerialized]
        private DropTopOptions _dropTopState;

        [NonSerialized]
        private bool _isDropTop;

        [NonSerialized]
        private float _dropDistance;

        /// <summary>
        /// Design-result maps keyed by member; Initialize creates them empty, and neither Clone nor
        /// Copy reassigns them.
        /// </summary>
        [NonSerialized]
        private Dictionary<EngrMember, MemberDesign> _ecbMemberDesign;
        [NonSerialized]
        private Dictionary<EngrMember, ECBMemberDesignQC> _ecbMemberDesignQC;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether [is header truss].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is header truss]; otherwise, <c>false</c>.
        /// </value>
        public bool IsHeaderTruss
        {
            get
            {
                return _isHeaderTruss;
            }
            set
            {
                _isHeaderTruss = value;
            }
        }

        /// <summary>
        /// Whether to consider the Truss as a "Component Header Truss". Such trusses are
        /// assumed to be a part of a multi-ply header truss
        /// </summary>
        /// <value>
        /// <c>true</c> if [is component  header truss]; otherwise, <c>false</c>.
        /// </value>
        public bool IsComponentHeaderTruss
        {
            get { return _isComponentHeaderTruss; }
            set { _isComponentHeaderTruss = value; }
        }

        /// <summary>
        /// Gets or sets the drop top state.
        /// </summary>
        /// <value>
        /// The drop top state.
        /// </value>
        public DropTopOptions DropTopState
        {
            get
            {
                return _dropTopState;
            }
            set
            {
                _dropTopState = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is drop top.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is drop top; otherwise, <c>false</c>.
        /// </value>
        public bool IsDropTop
        {
            get
            {
                return _isDropTop;
            }
            set
            {
                _isDropTop = value;
            }
        }

        /// <summary>
        /// Gets or sets the drop distance.
        /// </summary>
        /// <value>
        /// The drop distance.
        /// </value>
        public float DropDistance
        {
            get
            {
                return _dropDistance;
            }
            set
            {
                _dropDistance = value;
            }
        }

        /// <summary>
        /// Has no null guard, unlike several properties below; Copy calls TreUserFields.Copy on it,
        /// so Copy relies on the field holding an instance.
        /// </summary>
        public TreUserFields TreUserFields
        {
            get
            {
                return _treUserFields;
            }
            set
            {
                _treUserFields = value;
            }
        }

        /// <summary>
        /// The getter recreates an empty list when the field is null, for example after
        /// GetObjectData cleared an empty list. The setter ignores null, so the field cannot be
        /// cleared through the property.
        /// </summary>
        public DimensionAngleList DimensionAngles
        {
            get
            {
                if (dimensionangles == null)
                {
                    dimensionangles = new DimensionAngleList();
                }
                return dimensionangles;
            }
            set
            {
                if (value != null)
                {
                    dimensionangles = value;
                }
            }
        }

        /// <summary>
        /// The setter ignores null. The getter has no lazy creation, so it returns whatever
        /// Initialize or the last non-null assignment stored.
        /// </summary>
        public NotesList Notes
        {
            get { return notes; }
            set
            {
                if (value != null)
                {
                    notes = value;
                }
            }
        }

        /// <summary>
        /// The setter copies the incoming sequence with ToList, so later changes to the caller's
        /// source do not show up here. Assigning null stores null, and the getter then yields an
        /// empty sequence.
        /// </summary>
        public IEnumerable<DrawingNote> DrawingNotes
        {
            get { return drawingNotes ?? Enumerable.Empty<DrawingNote>(); }
            set { drawingNotes = value?.ToList(); }
        }
        /// <summary>
        /// Like DimensionAngles: created on first read if missing, and null assignments are
        /// ignored.
        /// </summary>
        public JigSetInfoList JigSetInfos
        {
            get
            {
                if (jigSetInfos == null)
                {
                    jigSetInfos = JigSetInfoList.NewInstance();
                }
                return jigSetInfos;
            }
            set
            {
                if (value != null)
                {
                    jigSetInfos = value;
                }
            }
        }

        /// <summary>
        /// Assigning null leaves the current PricingInfo in place, which Clone depends on when the
        /// source has no pricing.
        /// </summary>
        public PricingInfo TrussCost
        {
            get { return trussCost; }
            set
            {
                if (value != null)
                {
                    trussCost = value;
                }
            }
        }

        public double SpanCarried
        {
            get { return _spanCarried; }
            set { _spanCarried = value; }
        }
        /// <summary>
        /// Null assignments are ignored, but the getter does not create an instance, so a freshly
        /// deserialized object may still return null here if none was stored.
        /// </summary>
        public BDimension BDimension
        {
            get
            {
                return bdimension;
            }
            set
            {
                if (value != null)
                {
                    bdimension = value;
                }
            }
        }
        public bool ComponentLoads
        {
            get { return componentLoads; }
            set { componentLoads = value; }
        }
        public int NumberOfUniquePieces
        {
            get { return _numberOfUniquePieces; }
            set { _numberOfUniquePieces = value; }
        }
        /// <summary>
        /// Lazily created because GetObjectData nulls it when empty; the setter accepts null, and
        /// the next read replaces it with an empty dictionary.
        /// </summary>
        public Dictionary<string, int> Levels
        {
            get {
                if (_levels == null)
                {
                    _levels = new Dictionary<string, int>();
                }
                return _levels; }
            set { _levels = value; }
        }
        public int NumberOfCuts
        {
            get { return _numberOfCuts; }
            set { _numberOfCuts = value; }
        }
        public int NumberOfSetupJoints
        {
            get { return _numberOfSetupJoints; }
            set { _numberOfSetupJoints = value; }
        }
        public int NumberOfAngleSetups
        {
            get { return _numberOfAngleSetups; }
            set { _numberOfAngleSetups = value; }
        }
        public int NumberOfAngleChangeChords
        {
            get { return _numberOfAngleChangeChords; }
            set { _numberOfAngleChangeChords = value; }
        }
        public int NumberOfAngleChangeWebs
        {
            get { return _numberOfAngleChangeWebs; }
            set { _numberOfAngleChangeWebs = value; }
        }
        public int NumberOfLengthChangeChords
        {
            get { return _numberOfLengthChangeChords; }
            set { _numberOfLengthChangeChords = value; }
        }
        public int NumberOfLengthChangeWebs
        {
            get { return _numberOfLengthChangeWebs; }
            set { _numberOfLengthChangeWebs = value; }
        }
        public int NumberOfWidthChangeChords
        {
            get { return _numberOfWidthChangeChords; }
            set { _numberOfWidthChangeChords = value; }
        }
        public int NumberOfWidthChangeWebs
        {
            get { return _numberOfWidthChangeWebs; }
            set { _numberOfWidthChangeWebs = value; }
        }
        public int NumberOfPitchBreakSetup
        {
            get { return _numberOfPitchBreakSetup; }
            set { _numberOfPitchBreakSetup = value; }
        }
        public int NumberOfTopPitchBreakSetup
        {
            get { return _numberOfTopPitchBreakSetup; }
            set { _numberOfTopPitchBreakSetup = value; }
        }
        public int NumberOfBottomPitchBreakSetup
        {
            get { return _numberOfBottomPitchBreakSetup; }
            set { _numberOfBottomPitchBreakSetup = value; }
        }

        public int NumberOfPlateSetup
        {
            get { return _numberOfPlateSetup; }
            set { _numberOfPlateSetup = value; }
        }

        /// <summary>
        /// Has no backing field: reads always see -1 and writes vanish, so Copy and Clone have
        /// nothing to transfer for it.
        /// </summary>
        public int NumberOfSetupQuantity
        {
            get { return -1; /* value is not used but NumberOfSetupQuantity is removed.*/ }
            set { 
                // do nothing. value is not used but NumberOfSetupQuantity is removed.
            }
        }

        public string TrussProfileDescription
        {
            get { return _trussProfileDescription; }
            set { _trussProfileDescription = value; }
        }

        public string PNumber
        {
            get { return _pNumber; }
            set { _pNumber = value; }
        }

        public float SelectedTrussDiffFactor
        {
            get { return _selectedTrussDiffFactor; }
            set { _selectedTrussDiffFactor = value; }
        }

        public string Family
        {
            get { return _family; }
            set { _family = value; }
        }

        public MasterVariantSettings MVSettings
        {
            get { return _mvSettings; }
            set { _mvSettings = value; }
        }

        // AMP Uniqueness: PartID + ReferenceName. Designer PartNumbers are custom memberized strings. They are completely
        // editable by the user and are not guaranteed to be unique.        
        public Hashtable PartNumberNameList
        {
            // Rebuilt on read when null, which is the state GetObjectData leaves behind for an
            // empty table.
            get
            {
                if (_partNumberNameList == null)
                {
                    _partNumberNameList = new Hashtable(10);
                }
                return _partNumberNameList;
            }
            set { _partNumberNameList = value; }
        }

        public bool UseRealSpliceBlocks
        {
            get { return _useRealSpliceBlocks; }
            set { _useRealSpliceBlocks = value; }
        }

        public bool IsSavedSquareCut
        {
            get { return _isSavedSquareCut; }
            set { _isSavedSquareCut = value; }
        }

        public int DisplayUnit
        {
            get { return _displayUnit; }
            set { _displayUnit = value; }
        }

        public bool IsUserSetHabitability
        {
            get { return _isUserSetHabitability; }
            set
            {
                _isUserSetHabitability = value;
            }
        }

        /// <summary>
        /// Lazily recreated because GetObjectData sets an empty brace list to null; a null
        /// assignment is accepted and undone on the next read.
        /// </summary>
        public ExtendedList<LateralBrace> LateralBraces
        {
            get
            {
                if (_laterBraces == null)
                {
                    _laterBraces = new ExtendedList<LateralBrace>();
                }
                return _laterBraces;
            }
            set
            {
                _laterBraces = value;
            }
        }

        /// <summary>
        /// List of results that failed (along with their event ID) or warning messages (with their event IDs)
        /// </summary>
        public FailuresAndWarningsList FailuresAndWarnings
        {
            // Lazily recreated for the same reason as LateralBraces; Clone replaces it with a
            // fresh empty list, while Copy rebuilds it entry by entry.
            get
            {
                if (_failuresAndWarnings == null)
                {
                    _failuresAndWarnings = new FailuresAndWarningsList();
                }
                return _failuresAndWarnings;
            }
            set
            {
                _failuresAndWarnings = value;
            }
        }

        /// <summary>
        /// Plain get/set with no lazy creation; Initialize supplies an empty dictionary, but a null
        /// assigned later stays null.
        /// </summary>
        public Dictionary<EngrMember, MemberDesign> ECBMemberDesign
        {
            get
            {
                return _ecbMemberDesign;
            }
            set
            {
                _ecbMemberDesign = value;
            }
        }

        /// <summary>
        /// Gets or sets the ECB member design qc.
        /// </summary>
        /// <value>
        /// The ECB member design qc.
        /// </value>
        public Dictionary<EngrMember, ECBMemberDesignQC> ECBMemberDesignQC
        {
            get
            {
                return _ecbMemberDesignQC;
            }
            set
            {
                _ecbMemberDesignQC = value;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// The parameterless path used for new trusses; all defaults come from Initialize.
        /// </summary>
        public TrussInformation()
        {
            Initialize();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Both constructors run this, and it resets every listed field to its default, so calling
        /// it on a live object discards its truss data.
        /// </summary>
        public override void Initialize()
        {
            // The base runs first so that the fields it owns are ready before this class fills in
            // its own defaults.
            base.Initialize();
            CreationInfo = new CreationInfo();

            // These go through the property setters, so the null-ignoring guards do not matter
            // here because every value is a new instance.
            DimensionAngles = new DimensionAngleList();
            Notes = new NotesList();
            // A DrawingNoteList is passed in, but the setter stores a List<DrawingNote> copy of
            // it, not the DrawingNoteList itself.
            DrawingNotes = new DrawingNoteList();
            JigSetInfos = JigSetInfoList.NewInstance();
            TrussCost = new PricingInfo();
            BDimension = new BDimension();
            // The only default here that is true; every counter after it starts at 0.
            ComponentLoads = true;
            NumberOfUniquePieces = 0;
            NumberOfCuts = 0;
            NumberOfSetupJoints = 0;
            NumberOfAngleSetups = 0;
            NumberOfAngleChangeChords = 0;
            NumberOfAngleChangeWebs = 0;
            NumberOfLengthChangeChords = 0;
            NumberOfLengthChangeWebs = 0;
            NumberOfWidthChangeChords = 0;
            NumberOfWidthChangeWebs = 0;
            SpanCarried = 0;
            NumberOfPitchBreakSetup = 0;
            NumberOfTopPitchBreakSetup = 0;
            NumberOfBottomPitchBreakSetup = 0;
            NumberOfPlateSetup = 0;

            // added for family info in BTL 
            Family = string.Empty;

            // added for project grid
            TrussProfileDescription = "";
            PNumber = "";
            SelectedTrussDiffFactor = 0;
            TreUserFields = new TreUserFields();
            MVSettings = new MasterVariantSettings();
            PartNumberNameList = new Hashtable(10);

            UseRealSpliceBlocks = false;
            IsSavedSquareCut = false;

            DisplayUnit = 0;

            IsUserSetHabitability = false;

            // Assigned directly, so the lazy branches in these getters are not hit until
            // GetObjectData has nulled the fields.
            Levels = new Dictionary<string, int>();
            LateralBraces = new ExtendedList<LateralBrace>();

            //Failures and Warning List
            this._failuresAndWarnings = new FailuresAndWarningsList();

            // IsComponentHeaderTruss is not reset here.
            this._isHeaderTruss = false;

            // Set through the fields rather than the properties; the effect is the same because
            // those properties have no logic.
            _dropTopState = DropTopOptions.BothSides;
            _isDropTop = false;
            _dropDistance = 0f;

            // Created fresh so readers of ECBMemberDesign and ECBMemberDesignQC start with empty
            // maps instead of null.
            _ecbMemberDesign = new Dictionary<EngrMember, MemberDesign>();
            _ecbMemberDesignQC = new Dictionary<EngrMember, ECBMemberDesignQC>();
        }

        /// <summary>
        /// The deserialization constructor. Defaults are applied first, so any field that SetFields
        /// does not assign keeps its Initialize value.
        /// </summary>
        public TrussInformation(System.Runtime.Serialization.SerializationInfo info, StreamingContext context)
        {
            Initialize();
            // Must run after Initialize; reversing the order would let Initialize overwrite the
            // values just read from the stream.
            Foundation.Utilities.Serialization.SerializationHelper.SetFields(this, info, context);
        }

        /// <summary>
        /// Returns a new list that holds the same brace objects, not clones, so editing one of them
        /// also edits the truss's own brace.
        /// </summary>
        public List<LateralBrace> WebLateralBraces()
        {
            List<LateralBrace> webLatBraces = new List<LateralBrace>();
            foreach (LateralBrace braceInfo in LateralBraces)
            {
                // Keeps only braces that are neither on the top chord nor at a joint. For example,
                // of braces {top chord}, {joint}, {neither}, only the third is returned. With no
                // braces, the result is an empty list.
                if ((braceInfo.OnTopChord == false) && (braceInfo.OnJoint == false))
                {
                    webLatBraces.Add(braceInfo);
                }
            }
            return webLatBraces;
        }

        /// <summary>
        /// Destination contents are always discarded first, then each source brace is cloned and
        /// appended in source order, so the two lists share no brace objects afterwards.
        /// </summary>
        public void CopyLateralBracesFromTo(ExtendedList<LateralBrace> lateralBracesSrc, ExtendedList<LateralBrace> lateralBracesDest)
        {
            lateralBracesDest.Clear();
            for (int i = 0; i < lateralBracesSrc.Count; i++)
            {
                LateralBrace newLateralBrace1 = lateralBracesSrc[i];
                lateralBracesDest.Add((LateralBrace)newLateralBrace1.Clone());
            }
        }

        /// <summary>
        /// Builds the copy from base.Clone, then replaces this class's nested references with
        /// clones so the copy can be edited without touching the original.
        /// </summary>
        public override object Clone()
        {
            var item = (TrussInformation)base.Clone();
            // DimensionAngles is reassigned only when there is a list to clone; otherwise the
            // clone keeps whatever base.Clone produced.
            if (dimensionangles != null)
            {
                item.DimensionAngles = (DimensionAngleList)dimensionangles.Clone();
            }
            item.Notes = (NotesList)notes.Clone();
            // Each note is cloned individually; a null source list stays null on the copy.
            item.drawingNotes = drawingNotes?.Select(note => (DrawingNote)note.Clone()).ToList();
            item.CreationInfo = CreationInfo != null ? (CreationInfo)CreationInfo.Clone() : null;
            // When jigSetInfos is null this assigns null, which the JigSetInfos setter ignores;
            // TrussCost and BDimension behave the same way just below.
            item.JigSetInfos = jigSetInfos?.Clone();
            item.TrussCost = trussCost != null ? (PricingInfo)trussCost.Clone() : null;
            item.BDimension = bdimension != null ? (BDimension)bdimension.Clone() : null;
            item.TreUserFields = TreUserFields != null ? (TreUserFields)TreUserFields.Clone() : null;
            item.MVSettings = MVSettings != null ? (MasterVariantSettings)MVSettings.Clone() : null;
            // Hashtable.Clone is shallow, so the new table holds the same key and value objects as
            // the original.
            item.PartNumberNameList = PartNumberNameList != null ? (Hashtable) PartNumberNameList.Clone() : null;

            // A new list is installed before copying, because otherwise CopyLateralBracesFromTo
            // would clear and refill whatever list the clone already referenced.
            item.LateralBraces = new ExtendedList<LateralBrace>();
            CopyLateralBracesFromTo(LateralBraces, item.LateralBraces);

            // The clone starts with no failures or warnings; design results from the source are
            // not carried over.
            item.FailuresAndWarnings = new FailuresAndWarningsList();
            item.IsHeaderTruss = IsHeaderTruss;
            item.IsComponentHeaderTruss = IsComponentHeaderTruss;

            return item;
        }

        /// <summary>
        /// Overwrites this instance with the data from another one, keeping this object's own
        /// nested instances where their Copy methods allow it.
        /// </summary>
        public override void Copy(AlmedexInformation<CreationInfo, DimensionCollection> from)
        {
            // if from object is null or if the two objects are the same do nothing.
            if ((from == null) || (this == from))
            {
                // Reference equality is checked; for a self-copy, the clear-and-refill steps below
                // would wipe the data before reading it back.
                return;
            }

            // Base data is copied first, even when the source is not a TrussInformation.
            base.Copy(from);

            // For any other AlmedexInformation subtype the cast gives null, and only the
            // base-level data from base.Copy is copied.
            TrussInformation fromTrussInformation = from as TrussInformation;

            if (fromTrussInformation != null)
            {
                // copy properties
                ComponentLoads = fromTrussInformation.ComponentLoads;
                NumberOfUniquePieces = fromTrussInformation.NumberOfUniquePieces;
                NumberOfCuts = fromTrussInformation.NumberOfCuts;
                NumberOfSetupJoints = fromTrussInformation.NumberOfSetupJoints;
                NumberOfAngleSetups = fromTrussInformation.NumberOfAngleSetups;
                NumberOfAngleChangeChords = fromTrussInformation.NumberOfAngleChangeChords;
                NumberOfAngleChangeWebs = fromTrussInformation.NumberOfAngleChangeWebs;
                NumberOfLengthChangeChords = fromTrussInformation.NumberOfLengthChangeChords;
                NumberOfLengthChangeWebs = fromTrussInformation.NumberOfLengthChangeWebs;
                NumberOfWidthChangeChords = fromTrussInformation.NumberOfWidthChangeChords;
                NumberOfWidthChangeWebs = fromTrussInformation.NumberOfWidthChangeWebs;
                SpanCarried = fromTrussInformation.SpanCarried;
                NumberOfPitchBreakSetup = fromTrussInformation.NumberOfPitchBreakSetup;
                NumberOfTopPitchBreakSetup = fromTrussInformation.NumberOfTopPitchBreakSetup;
                NumberOfBottomPitchBreakSetup = fromTrussInformation.NumberOfBottomPitchBreakSetup;
                NumberOfPlateSetup = fromTrussInformation.NumberOfPlateSetup;
                Family = fromTrussInformation.Family;
                TrussProfileDescription = fromTrussInformation.TrussProfileDescription;
                PNumber = fromTrussInformation.PNumber;
                SelectedTrussDiffFactor = fromTrussInformation.SelectedTrussDiffFactor;
                UseRealSpliceBlocks = fromTrussInformation.UseRealSpliceBlocks;
                IsSavedSquareCut = fromTrussInformation.IsSavedSquareCut;
                DisplayUnit = fromTrussInformation.DisplayUnit;
                IsUserSetHabitability = fromTrussInformation.IsUserSetHabitability;

                // copy the dimension angles list
                DimensionAngles.Copy(fromTrussInformation.DimensionAngles);


                // call Copy() instead of Clone() for value objects so private members of a value class can be copied correctly.

                Notes.Copy(fromTrussInformation.Notes);
                // Drawing notes are replaced by per-note clones rather than copied in place; a
                // null source list makes this list null too.
                drawingNotes = fromTrussInformation.drawingNotes?.Select(note => (DrawingNote) note.Clone()).ToList();
                // These nested objects are filled through their own Copy, so references other code
                // already holds to this truss's JigSetInfos, TrussCost and so on remain valid.
                JigSetInfos.Copy(fromTrussInformation.JigSetInfos);
                TrussCost.Copy(fromTrussInformation.TrussCost);
                BDimension.Copy(fromTrussInformation.BDimension);
                TreUserFields.Copy(fromTrussInformation.TreUserFields);
                MVSettings.Copy(fromTrussInformation.MVSettings);
                // Replaces the table with a shallow clone of the source's table; the source getter
                // creates the table if needed, so this does not read a null field.
                PartNumberNameList = (Hashtable)fromTrussInformation.PartNumberNameList.Clone();

                // Copy Non-ICloneable objects by their own Clone Methods

                if (fromTrussInformation.CreationInfo != null)
                {
                    // A null source CreationInfo leaves this instance's CreationInfo unchanged
                    // rather than clearing it.
                    CreationInfo = (CreationInfo)fromTrussInformation.CreationInfo.Clone();
                }

                // Only refilled when this object already has a Dimensions collection; each
                // dimension is cloned, so the two trusses do not share dimension objects.
                if (Dimensions != null)
                {
                    Dimensions.Clear();
                    fromTrussInformation.Dimensions.ForEach(item => Dimensions.Add((AlmedexDimension)item.Clone()));
                }

                // Clear-then-add keeps the same dictionary instance; since the source keys are
                // unique, Add cannot hit a duplicate.
                this.Levels.Clear();
                foreach(var kv in fromTrussInformation.Levels)
                {
                    this.Levels.Add(kv.Key, kv.Value);
                }

                // Clears this truss's brace list and refills it with clones of the source's
                // braces.
                CopyLateralBracesFromTo(fromTrussInformation.LateralBraces, LateralBraces);

                // Rebuilt entry by entry with the same key/value pairs, so the list instance is
                // kept but its contents match the source.
                this.FailuresAndWarnings.Clear();
                foreach (var item in fromTrussInformation.FailuresAndWarnings)
                {
                    this.FailuresAndWarnings.Add(item.Key, item.Value);
                }

                // Unlike Clone, Copy also transfers the drop-top state, flag and distance.
                this.IsHeaderTruss = fromTrussInformation.IsHeaderTruss;
                this.DropTopState = fromTrussInformation.DropTopState;
                this.IsDropTop = fromTrussInformation.IsDropTop;
                this.DropDistance = fromTrussInformation.DropDistance;
                this.IsComponentHeaderTruss = fromTrussInformation.IsComponentHeaderTruss;
            }

        }

        // Nullifies unneeded stuff when serializing
        void ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, StreamingContext context)
        {
            // Each empty collection field is set to null before fields are written. The change
            // persists on the live object, which is why the matching getters rebuild an empty
            // collection on the next read.
            if (dimensionangles != null)
            {
                if (dimensionangles.Count == 0)
                {
                    dimensionangles = null;
                }
            }

            if (_levels != null)
            {
                if (_levels.Count == 0)
                {
                    _levels = null;
                }
            }

            if (_laterBraces != null)
            {
                if (_laterBraces.Count == 0)
                {
                    _laterBraces = null;
                }
            }

            if (_failuresAndWarnings != null)
            {
                if (_failuresAndWarnings.Count == 0)
                {
                    _failuresAndWarnings = null;
                }
            }

            if (_partNumberNameList != null)
            {
                if (_partNumberNameList.Count == 0)
                {
                    _partNumberNameList = null;
                }
            }

            // Runs only after the empty collections have been nulled, so what the helper sees for
            // those fields is null instead of an empty instance.
            Foundation.Utilities.Serialization.SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion
    }
}
