/*
 * Holds the design state of one truss: load settings, analysis and design flags, joint and
 * connection lists, review message collections, deflection tests, snow-load results and camber. A
 * new instance is filled by the constructor through Initialize. Copy carries another instance's
 * state across, sharing some references and cloning others, and Clone builds on Copy. Persistence
 * uses custom ISerializable handling: GetObjectData turns empty lists into null before
 * SerializationHelper writes the fields, the deserialization constructor restores them and
 * rebuilds Loading1Data, and OnDeserialization repairs data stamped with the older file version.
 * The cross-stream pair walks the same child objects in the same order to register and then
 * restore references, and Dessicate drops member forces for lean storage.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using LormeNix.Information;
using LormeNix.Pieces;
using LormeNix.Utilities.PersistenceUtilities;
using LormeNix.Geometry;
using LormeNix.Bearings;
using LormeNix.Analogs.Analysis;
using LormeNix.ModeledTruss;
using LormeNix.Loading;
using LormeNix.Camber;
using LormeNix.Foundation.Units.LengthUnit;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Analogs;
using LormeNix.Defaults;
using LormeNix.FabricatedItems;

namespace LormeNix.DesignData
{
	/// <summary>
	/// The class persists itself through custom ISerializable methods, and any new field has to be
	/// considered in Initialize, Copy, GetObjectData and the cross-stream walks to keep round trips
	/// and copies complete.
	/// </summary>
	[Serializable]
	public class TrussDesignData : ICloneable, ISerializable, IDeserializationCallback, ICrossStreamSerialization
	{
		#region Constants
		public const int MAX_PLATE_TYPES = 34;
		public const int MAX_ORIENTATIONS = 17;
        #endregion

        #region Member Variables

        #region Deflection & Review Info

		/// <summary>
		/// Lazily created because GetObjectData sets _deflnSpan to null when it is empty, so the
		/// field can be null after a save; this getter never returns null.
		/// </summary>
		public TrussSpanCollection DeflnSpan
		{
			get
			{
				if( _deflnSpan == null )
				{
					_deflnSpan = new TrussSpanCollection();
				}
				return _deflnSpan;
			}
		}

        /// <summary>
        /// Initialize never assigns _reviewMessages, so this getter is what first creates it; it
        /// never returns null.
        /// </summary>
        public ReviewMessageCollection ReviewMessages
		{
			get
			{
				if( _reviewMessages == null )
				{
					_reviewMessages = new ReviewMessageCollection();
				}
				return _reviewMessages;
			}
		}

        /// <summary>
        /// May be set to null; Copy leaves it null when the source camber is null.
        /// </summary>
        public CAMdeflection Camber
        {
            get { return _camber; }
            set { _camber = value; }
        }

        public float BraceBayLength
        {
            get { return _braceBayLength; }
            set { _braceBayLength = value; }
        }
        #endregion

        #region Load Info
        public int iJntNo
		{
			get { return _iJntNo; }
			set { _iJntNo = value; }
		}

		public int nLoadcases
		{
			get { return _nLoadcases; }
			set { _nLoadcases = value; }
		}

		public bool bDesignLoadCases
		{
			get { return _bDesignLoadCases; }
			set { _bDesignLoadCases = value; }
		}

		public float fSpan
		{
			get { return _fSpan; }
			set { _fSpan = value; }
		}

		public float fCenter
		{
			get { return _fCenter; }
			set { _fCenter = value; }
		}

		public float fHandlingForce
		{
			get { return _fHandlingForce; }
			set { _fHandlingForce = value; }
		}

		public float fWetServiceFactGrn
		{
			get { return _fWetServiceFactGrn; }
			set { _fWetServiceFactGrn = value; }
		}

		public float fWetServiceFactDry
		{
			get { return _fWetServiceFactDry; }
			set { _fWetServiceFactDry = value; }
		}

		#endregion

		#region Review Boolean Settings

		public bool bLumOnFlat
		{
			get { return _bLumOnFlat; }
			set { _bLumOnFlat = value; }
		}
		#endregion

		#region Pointers

		/// <summary>
		/// _pJoint becomes null when GetObjectData drops an empty list, so the getter recreates an
		/// empty list on demand; Dessicate and Copy both go through this path.
		/// </summary>
		public ExtendedList<PJoint> pJoint
		{
			get
			{
				if( _pJoint == null )
				{
					_pJoint = new ExtendedList<PJoint>();
				}
				return _pJoint;
			}
		}

        /// <summary>
        /// The backing field is NonSerialized, so after deserialization it is null until this
        /// getter replaces it with an empty list.
        /// </summary>
        public List<ComPnt> pCommonPoints
		{
			get
			{
				if( _pCommonPoints == null )
				{
					_pCommonPoints = new List<ComPnt>();
				}
				return _pCommonPoints;
			}
		}
				
		#endregion
				
		#region Plate Member Properties

		/// <summary>
		/// Not persisted, so it reads false after deserialization; Copy carries it across from the
		/// source.
		/// </summary>
		[NonSerialized]
		private bool _frozen = false;

        //GLPath
		public JntMem first_joint_member
		{
			get { return _first_joint_member; }
			set { _first_joint_member = value; }
		}
		#endregion

		#region Review messages

		/// <summary>
		/// Read-only; the collection is replaced only by Initialize and Copy, and after Copy it is
		/// null if the source's was null.
		/// </summary>
		public ReviewMessageCollection prmlMain
		{
			get { return _prmlMain; }
		}
		#endregion

		#region Factors

        public DurationOfLoadFactors smFactsEdt
		{
			get { return _smFactsEdt; }
			set { _smFactsEdt = value; }
		}

		#endregion

		#region Truss Type

        public LormeNix.Defaults.TrussTypeEnum TrussType
		{
			get { return _trussType; }
			set { _trussType = value; }
		}

		public String SelectedTypeTruss
		{
			get { return _selectedTypeTruss; }
			set { _selectedTypeTruss = value; }
		}

		public String ParentEFrameFile
		{
			get { return _parentEFrameFile; }
			set { _parentEFrameFile = value; }
		}
		#endregion

		#region Analysis Status

		public bool bUnstableStructure
		{
			get { return _bUnstableStructure; }
			set { _bUnstableStructure = value; }
		}

		public bool bIllconditionedMatrix
		{
			get { return _bIllconditionedMatrix; }
			set { _bIllconditionedMatrix = value; }
		}

		public bool bFlatUse
		{
			get { return _bFlatUse; }
			set { _bFlatUse = value; }
		}

		public bool bParallelChordTruss
		{
			get { return _bParallelChordTruss; }
			set { _bParallelChordTruss = value; }
		}

		public bool bPart9FlatRoofFactorNeeded
		{
			get { return _bPart9FlatRoofFactorNeeded; }
			set { _bPart9FlatRoofFactorNeeded = value; }
		}

		/// <summary>
		/// This and the other prml collections below follow the same rule as prmlMain: read-only,
		/// created in Initialize, rebuilt or set to null by Copy.
		/// </summary>
		public ReviewMessageCollection prmlLoading
		{
			get { return _prmlLoading; }
		}

		public ReviewMessageCollection prmlAnalysisBuild
		{
			get { return _prmlAnalysisBuild; }
		}

		public ReviewMessageCollection prmlAnalysisLoadCase
		{
			get { return _prmlAnalysisLoadCase; }
		}

		public ReviewMessageCollection prmlLumberDesign
		{
			get { return _prmlLumberDesign; }
		}

		public ReviewMessageCollection prmlPlating
		{
			get { return _prmlPlating; }
		}

		public ReviewMessageCollection prmlAnalog
		{
			get { return _prmlAnalog; }
		}

		#endregion

		#region Dimension Line

		/// <summary>
		/// NonSerialized, so it is null after deserialization; Copy shares the source's line object
		/// rather than copying it.
		/// </summary>
		[NonSerialized]
		private MLine _lnpHorzDimOrigin;

		public MLine lnpHorzDimOrigin
		{
			get { return _lnpHorzDimOrigin; }
			set { _lnpHorzDimOrigin = value; }
		}

		#endregion

		#region Hanger Data

        public HangersData HangersData
		{
			get { return _hangersData; }
			set { _hangersData = value; }
		}

		#endregion

		#region Loading Variables

		/// <summary>
		/// NonSerialized; the deserialization constructor creates a fresh empty Loading1Data, so
		/// saved loading results never come back from a stream.
		/// </summary>
		[NonSerialized]
        private Loading1Data _sLoading1Data;

		public Loading1Data sLoading1Data
		{
			get { return _sLoading1Data; }
		}

        public DesignDataFlags sDesignDataFlag
		{
			get { return _sDesignDataFlag; }
			set { _sDesignDataFlag = value; }
		}
		#endregion

		#region Analysis Variables

		/// <summary>
		/// The setter accepts null, but the getter swaps a null list for a new empty one, so
		/// readers never see null.
		/// </summary>
		public List<String> ProductionTrussReactionInfo
		{
			get 
			{
				if ( _productionTrussReactionInfo == null )
				{
					_productionTrussReactionInfo = new List<String>();
				}
				return _productionTrussReactionInfo; 
			}
			set { _productionTrussReactionInfo = value; }
		}

        /// <summary>
        /// Lazily created because GetObjectData nulls the list when empty; Copy fills it with
        /// clones of the source joints.
        /// </summary>
        public List<ConnectionJoint> jointArray
        {
            get
            {
                if (_jointArray == null)
                {
                    _jointArray = new List<ConnectionJoint>();
                }
                return _jointArray;
            }
        }

        /// <summary>
        /// Same lazy rule as jointArray; Copy fills it with clones of the source panels.
        /// </summary>
        public List<ConnectionPanel> panelArray
        {
            get
            {
                if (_panelArray == null)
                {
                    _panelArray = new List<ConnectionPanel>();
                }
                return _panelArray;
            }
        }

        public int analysis_result
        {
            get { return _analysis_result; }
            set { _analysis_result = value; }
        }

		public bool bTrussDesigned
		{
			get { return _bTrussDesigned; }
			set { _bTrussDesigned = value; }
		}

		public bool bAllJointsPlated
		{
			get { return _bAllJointsPlated; }
			set { _bAllJointsPlated = value; }
		}

		/// <summary>
		/// Backed by a NonSerialized field, so it reads false after deserialization whatever was
		/// set before saving.
		/// </summary>
		public bool LeanStorage
		{
			get {return _leanStorage; }
			set { _leanStorage = value; }
		}

		/// <summary>
		/// Also NonSerialized and therefore false after deserialization.
		/// </summary>
		public bool InNoModelState
		{
			get { return _inNoModelState; }
			set { _inNoModelState = value; }
		}

		/// <summary>
		/// Read-only; only Dessicate in LeanStorage mode assigns it, and neither Initialize nor
		/// Copy changes it, so a new instance holds the enum's default value.
		/// </summary>
		public SaveDesignDataMode SaveDesignDataMode
		{
			get { return _saveDesignDataMode; }
		}

        public int iLCInfoAlloc
        {
            get { return _iLCInfoAlloc; }
            set { _iLCInfoAlloc = value; }
        }

        public int nLCsAlloc
        {
            get { return _nLCsAlloc; }
            set { _nLCsAlloc = value; }
        }

		public bool bAnalogBuildFailure
		{
			get { return _bAnalogBuildFailure; }
			set { _bAnalogBuildFailure = value; }
		}

		public bool bAnalogBuildWarning
		{
			get { return _bAnalogBuildWarning; }
			set { _bAnalogBuildWarning = value; }
		}

		// PPIT 140536
		public bool bReadOnly
		{
			get { return _bReadOnly; }
			set { _bReadOnly = value; }
		}



		#endregion	

		#region Dado Helper stuff

		public bool bDadoCut
		{
			get { return _bDadoCut; }
			set { _bDadoCut = value; }
		}

		#endregion

		#region Blocking code

		public HeelStatus HeelStatus
		{
			get { return _heelStatus; }
			set { _heelStatus = value; }
		}

		#endregion



		#region Deflection Info

		/// <summary>
		/// Returns 0 when there is no deflection data or the load case's set is null; the index is
		/// not range-checked, so with two load cases stored an index of 2 throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public int GetNDeflectionTests( int LoadCaseIndex )
		{
			if( _deflectionInfo == null || _deflectionInfo.Count == 0 || _deflectionInfo[LoadCaseIndex] == null )
			{
				return 0;
			}
			return _deflectionInfo[LoadCaseIndex].Count;
		}

		/// <summary>
		/// Returns EditGroupLoadType.None for missing data; both indexes must be in range whenever
		/// the lists are non-empty, since only null and empty are checked.
		/// </summary>
		public EditGroupLoadType GetDeflectionTestEditGroup( int loadCaseIndex, int deflectionTestIndex )
		{
			if( _deflectionInfo == null || _deflectionInfo.Count == 0 || _deflectionInfo[loadCaseIndex] == null || _deflectionInfo[loadCaseIndex].Count == 0 || _deflectionInfo[loadCaseIndex][deflectionTestIndex] == null )
			{
				return EditGroupLoadType.None;
			}
			return _deflectionInfo[loadCaseIndex][deflectionTestIndex].EditGroup;
		}

		/// <summary>
		/// Returns LoadCase.NONE_STRING when the test is missing, under the same index rules as the
		/// other getters.
		/// </summary>
		public String GetDeflectionTestTitle( int loadCaseIndex, int deflectionTestIndex )
		{
			if( _deflectionInfo == null || _deflectionInfo.Count == 0 || _deflectionInfo[loadCaseIndex] == null || _deflectionInfo[loadCaseIndex].Count == 0 || _deflectionInfo[loadCaseIndex][deflectionTestIndex] == null )
			{
				return LoadCase.NONE_STRING;
			}
			return _deflectionInfo[loadCaseIndex][deflectionTestIndex].TestTitle;
		}

		/// <summary>
		/// Returns the stored DeflectionInfo itself, so changes made by the caller change this
		/// object's data; null means no such test.
		/// </summary>
		public DeflectionInfo GetDeflectionSet( int loadCaseIndex, int deflectionTestIndex )
		{
			if( _deflectionInfo == null || _deflectionInfo.Count == 0 || _deflectionInfo[loadCaseIndex] == null || _deflectionInfo[loadCaseIndex].Count == 0 || _deflectionInfo[loadCaseIndex][deflectionTestIndex] == null )
			{
				return null;
			}
			return _deflectionInfo[loadCaseIndex][deflectionTestIndex];
		}

		/// <summary>
		/// Outer list indexed by load case, inner list by deflection test; the setter stores the
		/// caller's list as is, and Initialize sets it to null, which the getters above treat as
		/// empty.
		/// </summary>
		public List<List<DeflectionInfo>> DeflectionInfo
		{
			get { return _deflectionInfo; }
			set { _deflectionInfo = value; }
		}
				
		#endregion

		#region Snow Load
		/// <summary>
		/// The snow-load values below are plain stored results; Copy carries each across and
		/// Initialize resets them to 0 or false.
		/// </summary>
		public double MinSnow
		{
			get { return _minSnow; }
			set { _minSnow = value; }
		}
		
		public double MinSnowUnbal
		{
			get { return _minSnowUnbal; }
			set { _minSnowUnbal = value; }
		}

        public double FlatRoofSnowLoad
        {
            get { return _flatRoofSnowLoad; }
            set { _flatRoofSnowLoad = value; }
        }

        public double MinFlatRoofSnowLoad
        {
            get { return _minFlatRoofSnowLoad; }
            set { _minFlatRoofSnowLoad = value; }
        }

        public bool MinFlatRoofSnowLoadControls
        {
            get { return _minFlatRoofSnowLoadControls; }
            set { _minFlatRoofSnowLoadControls = value; }
        }

        public bool MinRoofLiveLoadApplied
        {
            get { return _minRoofLiveLoadApplied; }
            set { _minRoofLiveLoadApplied =  value; }
        }

        public bool FlatRoofSnowLoadRainSurchargeApplied
        {
            get { return _flatRoofSnowLoadRainSurchargeApplied; }
            set { _flatRoofSnowLoadRainSurchargeApplied = value; }
        }
        #endregion

        #region Pressure Zone Data
        public List<IPressureZoneData> PressureZoneData
        {
            get 
            {
                if (_pressureZoneData == null)
                {
                    _pressureZoneData = new List<IPressureZoneData>();
                }
                return _pressureZoneData; 
            }
        }
        #endregion

        #region Design Context
		// Context of how we first designed the truss
		public DesignContext DesignContext
		{
			get { return _designContext; }
			set { _designContext = value; }
		}
		#endregion

		#endregion

		#region Access Methods

        /// <summary>
        /// NonSerialized, so after deserialization it holds the enum's default value rather than
        /// the value set when designing; Initialize sets DesignContext.None.
        /// </summary>
        [NonSerialized]
		private DesignContext _designContext;		// Context of how we first designed the truss

		private int _iJntNo;
        private int _nLoadcases;
		private bool _bDesignLoadCases;
		private float _fSpan;
		private float _fCenter;
		private float _fHandlingForce;
		private float _fWetServiceFactGrn;
		private float _fWetServiceFactDry;
		private ExtendedList<PJoint> _pJoint;
		/// <summary>
		/// Not written to the stream; pCommonPoints rebuilds it as an empty list when it is next
		/// read.
		/// </summary>
		[NonSerialized]
		private List<ComPnt> _pCommonPoints;
		private JntMem _first_joint_member;
		private ReviewMessageCollection _prmlMain;
        private DurationOfLoadFactors _smFactsEdt;
        private TrussTypeEnum _trussType;
        private String _selectedTypeTruss;
        private String _parentEFrameFile;
		private bool _bUnstableStructure;
		private bool _bIllconditionedMatrix;
		private bool _bFlatUse;
		private bool _bParallelChordTruss;
		private bool _bPart9FlatRoofFactorNeeded;
		private ReviewMessageCollection _prmlLoading;
		private ReviewMessageCollection _prmlAnalysisBuild;
		private ReviewMessageCollection _prmlAnalysisLoadCase;
		private ReviewMessageCollection _prmlLumberDesign;
		private ReviewMessageCollection _prmlPlating;
		private ReviewMessageCollection _prmlAnalog;
		private ReviewMessageCollection _reviewMessages;
		private bool _bLumOnFlat;
        private CAMdeflection _camber;
        private float _braceBayLength;
		private List<IPressureZoneData> _pressureZoneData;
		
		private TrussSpanCollection _deflnSpan;

		private HangersData _hangersData;

        private DesignDataFlags _sDesignDataFlag;

		private List<String> _productionTrussReactionInfo;

		private List<ConnectionJoint> _jointArray;
		private List<ConnectionPanel> _panelArray;

		private int _analysis_result;
		private bool _bTrussDesigned;
		private bool _bAllJointsPlated;
		private int _iLCInfoAlloc;
		private int _nLCsAlloc;

		private bool _bAnalogBuildFailure;
		private bool _bAnalogBuildWarning;

		private bool _bReadOnly;

		private bool _bDadoCut;
		private HeelStatus _heelStatus;

		private List<List<DeflectionInfo>> _deflectionInfo;

		private double _minSnow;
        private double _minSnowUnbal;
        private double _minFlatRoofSnowLoad;
        private double _flatRoofSnowLoad;
        private bool _minFlatRoofSnowLoadControls;
        private bool _minRoofLiveLoadApplied;
        private bool _flatRoofSnowLoadRainSurchargeApplied;

		/// <summary>
		/// Lean-storage and no-model flags are session-only and never saved.
		/// </summary>
		[NonSerialized]
		private bool _leanStorage;
		[NonSerialized]
		private bool _inNoModelState;

		/// <summary>
		/// Saved with the other fields, so a lean-storage mode recorded by Dessicate survives a
		/// round trip.
		/// </summary>
		private SaveDesignDataMode _saveDesignDataMode;

		#endregion

		#region random file versions
		/// <summary>
		/// Version tag saved with the fields: WrongPlateMetalDOL is 0 and Current is 1, and a
		/// stream carrying 0 has its plate-metal factors clamped in OnDeserialization.
		/// </summary>
		enum FileVersion
		{
			WrongPlateMetalDOL = 0,
			Current
		}

		// serialization
        byte serializedVersion;

		#endregion

		#region Initialization

		/// <summary>
		/// New data is stamped Current so OnDeserialization never applies the old-version repair to
		/// it.
		/// </summary>
		public TrussDesignData()
		{
			serializedVersion = (byte)FileVersion.Current;
			Initialize();
		}

		/// <summary>
		/// Virtual, so derived classes can extend the reset; it does not touch _reviewMessages,
		/// _saveDesignDataMode, _frozen or serializedVersion, which keep their values.
		/// </summary>
		public virtual void Initialize()
		{
			_iJntNo = 0;
            _nLoadcases = 0;
			// The only flag that starts true; every other bool below starts false.
			_bDesignLoadCases = true;
			_fSpan = 0;
			_fCenter = 0;
			_fHandlingForce = 0f;
			_fWetServiceFactGrn = 0;
			_fWetServiceFactDry = 0;
			_bPart9FlatRoofFactorNeeded = false;
			_pJoint = new ExtendedList<PJoint>();
			_first_joint_member = null;
			_pCommonPoints = new List<ComPnt>();
			_prmlMain = new ReviewMessageCollection();
			_smFactsEdt = new DurationOfLoadFactors();
			_camber = new CAMdeflection();
			_braceBayLength = 0;
			_deflnSpan = new TrussSpanCollection();
			_trussType = TrussTypeEnum.Regular;
			_selectedTypeTruss = "";
			_parentEFrameFile = "";
			_bUnstableStructure = false;
			_bIllconditionedMatrix = false;
			_bFlatUse = false;
			_bParallelChordTruss = false;
			_prmlLoading = new ReviewMessageCollection();
			_prmlAnalysisBuild = new ReviewMessageCollection();
			_prmlAnalysisLoadCase = new ReviewMessageCollection();
			_prmlLumberDesign = new ReviewMessageCollection();
			_prmlPlating = new ReviewMessageCollection();
			_prmlAnalog = new ReviewMessageCollection();
			_bLumOnFlat = false;
			_lnpHorzDimOrigin = null;
			_sLoading1Data = new Loading1Data();
			_hangersData = new HangersData();
			_sDesignDataFlag = new DesignDataFlags();
			_productionTrussReactionInfo = new List<String>();			
			_jointArray = new List<ConnectionJoint>();
			_panelArray = new List<ConnectionPanel>();

			_analysis_result = 0;
			_bTrussDesigned = false;
			_bAllJointsPlated = false;
			_iLCInfoAlloc = 0;
			_nLCsAlloc = 0;
			_bAnalogBuildFailure = false;
			_bAnalogBuildWarning = false;
			_bReadOnly = false;
			_bDadoCut = false;
			// Left null rather than empty; the deflection getters return their empty answers for
			// null.
			_deflectionInfo = null;

			_minSnow = 0;
            _minSnowUnbal = 0;
            _minFlatRoofSnowLoad = 0;
            _flatRoofSnowLoad = 0;
			_minFlatRoofSnowLoadControls = false;
            _minRoofLiveLoadApplied = false;
            _flatRoofSnowLoadRainSurchargeApplied = false;
            _pressureZoneData = new List<IPressureZoneData>();
            _designContext = DesignContext.None;
		}

		#endregion

		#region Deserialization Constructor

		/// <summary>
		/// Initialize is not called here, so any field missing from the stream keeps the CLR
		/// default of 0, false or null, which the lazy getters and OnDeserialization then cover.
		/// </summary>
		public TrussDesignData( SerializationInfo info, StreamingContext context )
		{
			// framework serialization
			SerializationHelper.SetFields( this, info, context );

			// manual recalcultaed
            _sLoading1Data = new Loading1Data();
		}

        #endregion

        #region Copy
        // Copies the contents of one TrussDesignData instance into this instance.
		// This was done for the sake of undo.		
		public void Copy( TrussDesignData from )
		{
            // A null source leaves this instance unchanged.
            if(from == null)
			{
				return;
			}

			// Without this guard the Clear calls below would empty the shared lists before they
			// are read, leaving them empty.
			if( this == from )		// Don't copy a list to itself.
			{
				return;
			}

			// Value fields are copied directly; strings and enums below are immutable, so sharing
			// them is harmless.
			_iJntNo = from._iJntNo;
			_nLoadcases = from._nLoadcases;
			_bDesignLoadCases = from._bDesignLoadCases;
			_fSpan = from._fSpan;
			_fCenter = from._fCenter;
			_fHandlingForce = from._fHandlingForce;
			_fWetServiceFactGrn = from._fWetServiceFactGrn;
			_fWetServiceFactDry = from._fWetServiceFactDry;

            TrussType = from.TrussType;
            SelectedTypeTruss = from.SelectedTypeTruss;
            ParentEFrameFile = from.ParentEFrameFile;

			bUnstableStructure = from.bUnstableStructure;
			bIllconditionedMatrix = from.bIllconditionedMatrix;
			bFlatUse = from.bFlatUse;
			bParallelChordTruss = from.bParallelChordTruss;
			bPart9FlatRoofFactorNeeded = from.bPart9FlatRoofFactorNeeded;
			bLumOnFlat = from.bLumOnFlat;

			analysis_result = from.analysis_result;
			bTrussDesigned = from.bTrussDesigned;
			bAllJointsPlated = from.bAllJointsPlated;
			iLCInfoAlloc = from.iLCInfoAlloc;
			nLCsAlloc = from.nLCsAlloc;

			bAnalogBuildFailure = from.bAnalogBuildFailure;
			bAnalogBuildWarning = from.bAnalogBuildWarning;
			bReadOnly = from.bReadOnly;
			bDadoCut = from.bDadoCut;

			// The target's spans are emptied and none are taken from the source, so a copy always
			// starts with an empty DeflnSpan.
			DeflnSpan.Clear();

			// Both references are shared with the source, including the whole JntMem chain reached
			// through next_mem.
			_first_joint_member = from.first_joint_member;
			_lnpHorzDimOrigin = from.lnpHorzDimOrigin;

			_minSnow = from._minSnow;
			_minSnowUnbal = from._minSnowUnbal;
            MinFlatRoofSnowLoad = from.MinFlatRoofSnowLoad;
            FlatRoofSnowLoad = from.FlatRoofSnowLoad;
            MinFlatRoofSnowLoadControls = from.MinFlatRoofSnowLoadControls;
            MinRoofLiveLoadApplied = from.MinRoofLiveLoadApplied;
            FlatRoofSnowLoadRainSurchargeApplied = from.FlatRoofSnowLoadRainSurchargeApplied;

			// Deep copy: each DeflectionInfo goes through its copy constructor, so a source
			// holding two load cases with 3 and 0 tests gives two new lists holding 3 new objects
			// and none.
			if( from.DeflectionInfo == null )
			{
				_deflectionInfo = null;
			}
			else
			{
				_deflectionInfo = new List<List<DeflectionInfo>>( from.DeflectionInfo.Count );

				for( int i = 0; i < from.DeflectionInfo.Count; i++ )
				{
					List<DeflectionInfo> deflectionSet = from.DeflectionInfo[i];

					_deflectionInfo.Add( new List<DeflectionInfo>( deflectionSet.Count ) );

					for( int j = 0; j < deflectionSet.Count; j++ )
					{
						DeflectionInfo deflectionInfo = from.DeflectionInfo[i][j];
						_deflectionInfo[i].Add( new DeflectionInfo( deflectionInfo ) );
					}
				}
			}

            #region List copies

			// _pJoint can be null after GetObjectData dropped an empty list, so it is recreated
			// before ShallowCopy fills it from the source.
			if( _pJoint == null )
			{
				_pJoint = new ExtendedList<PJoint>();
			}
			_pJoint.ShallowCopy( from.pJoint );

			// Each common point is cloned, so the two instances do not share ComPnt objects.
			pCommonPoints.Clear();
			from.pCommonPoints.ForEach( item => pCommonPoints.Add( (ComPnt)item.Clone() ) );

			// Reaction strings are added as they are; strings are immutable, so no clone is
			// needed.
			ProductionTrussReactionInfo.Clear();
			from.ProductionTrussReactionInfo.ForEach( item => ProductionTrussReactionInfo.Add( item ) );

			jointArray.Clear();
			// Each item is cast to AlmedexConnectionJoint to reach its Clone, so any other
			// ConnectionJoint type in the source list throws InvalidCastException here. The same
			// applies to panels below.
			from.jointArray.ForEach( item => _jointArray.Add( (ConnectionJoint)((AlmedexConnectionJoint)item).Clone() ) );

			// The same cast-and-clone rule as the joints applies to each panel.
			panelArray.Clear();
			from.panelArray.ForEach( item => _panelArray.Add( (ConnectionPanel)((AlmedexConnectionPanel)item).Clone() ) );
			#endregion

			// Pattern used for the rest of Copy: a null source member gives null, otherwise a
			// fresh object is created and filled by its own Copy, so the two instances never share
			// it.
			smFactsEdt = from.smFactsEdt == null ? null : new DurationOfLoadFactors();
			if( smFactsEdt != null )
			{
				smFactsEdt.Copy( from.smFactsEdt );
			}

			// The backing fields are set directly because these review collections have no
			// setters.
			_prmlMain = from.prmlMain == null ? null : new ReviewMessageCollection();
			if( prmlMain != null )
			{
				prmlMain.Copy( from.prmlMain );
			}

			_prmlLoading = from.prmlLoading == null ? null : new ReviewMessageCollection();
			if( prmlLoading != null )
			{
				prmlLoading.Copy( from.prmlLoading );
			}

			_prmlAnalysisBuild = from.prmlAnalysisBuild == null ? null : new ReviewMessageCollection();
			if( prmlAnalysisBuild != null )
			{
				prmlAnalysisBuild.Copy( from.prmlAnalysisBuild );
			}

			_prmlAnalysisLoadCase = from.prmlAnalysisLoadCase == null ? null : new ReviewMessageCollection();
			if( prmlAnalysisLoadCase != null )
			{
				prmlAnalysisLoadCase.Copy( from.prmlAnalysisLoadCase );
			}

			_prmlLumberDesign = from.prmlLumberDesign == null ? null : new ReviewMessageCollection();
			if( prmlLumberDesign != null )
			{
				prmlLumberDesign.Copy( from.prmlLumberDesign );
			}

			_prmlPlating = from.prmlPlating == null ? null : new ReviewMessageCollection();
			if( prmlPlating != null )
			{
				prmlPlating.Copy( from.prmlPlating );
			}

			_prmlAnalog = from.prmlAnalog == null ? null : new ReviewMessageCollection();
			if( prmlAnalog != null )
			{
				prmlAnalog.Copy( from.prmlAnalog );
			}

			// from.ReviewMessages creates its collection when missing and never returns null, so
			// the target always ends up with a fresh filled collection.
			_reviewMessages = from.ReviewMessages == null ? null : new ReviewMessageCollection();
			if( ReviewMessages != null )
			{
				ReviewMessages.Copy( from.ReviewMessages );
			}

			sDesignDataFlag = from.sDesignDataFlag == null ? null : new DesignDataFlags();
			if( sDesignDataFlag != null )
			{
				sDesignDataFlag.Copy( from.sDesignDataFlag );
			}

			sDesignDataFlag = from.sDesignDataFlag == null ? null : new DesignDataFlags();
			if( sDesignDataFlag != null )
			{
				sDesignDataFlag.Copy( from.sDesignDataFlag );
			}

			// HangersData is created new and filled from the source rather than shared.
			_hangersData = from.HangersData == null ? null : new HangersData();
            if (HangersData != null)
            {
                _hangersData.Copy(from.HangersData);
            }

            //GLPAth
			_sLoading1Data = from.sLoading1Data == null ? null : new Loading1Data();
			if( _sLoading1Data != null )
			{
				_sLoading1Data.Copy( from.sLoading1Data );
			}

			// Camber follows the same create-then-Copy rule, ending null only when the source
			// camber is null.
			Camber = from.Camber == null ? null : new CAMdeflection();
			if( Camber != null )
			{
				Camber.Copy( from.Camber );
			}

			// The design context and frozen flag are copied by value; serializedVersion stays as
			// the target's constructor set it.
			_designContext = from.DesignContext;
            _frozen = from._frozen;
        }
		#endregion

		#region ICloneable Members
		/// <summary>
		/// The new instance first runs Initialize, then Copy overwrites it; fields Copy leaves
		/// alone keep their fresh values, so a clone of a truss with spans has an empty DeflnSpan.
		/// </summary>
		public virtual object Clone()
		{
			TrussDesignData result = new TrussDesignData();
			result.Copy( this );
			return result;
		}
		#endregion

		#region ISerializable Members
		/// <summary>
		/// Side effect on the live object: each empty list field becomes null before
		/// SerializationHelper writes the fields, so a truss with 0 joints stores _pJoint as null
		/// and pJoint later returns a new empty list.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// remove lists with 0 elements
			if( _pJoint != null && _pJoint.Count == 0 )
			{
				_pJoint = null;
			}

			if( _deflnSpan != null && _deflnSpan.Count == 0 )
			{
				_deflnSpan = null;
			}

			if( _pCommonPoints != null && _pCommonPoints.Count == 0 )
			{
				_pCommonPoints = null;
			}

			if( _productionTrussReactionInfo != null && _productionTrussReactionInfo.Count == 0 )
			{
				_productionTrussReactionInfo = null;
			}

			if( _jointArray != null && _jointArray.Count == 0 )
			{
				_jointArray = null;
			}

			if( _panelArray != null && _panelArray.Count == 0 )
			{
				_panelArray = null;
			}

			SerializationHelper.GetFieldData( this, info, context );
		}
		#endregion

        #region IDeserializationCallback Members         

        /// <summary>
        /// Runs after the whole object graph is rebuilt; streams without hanger data get an empty
        /// HangersData so callers can rely on it being present.
        /// </summary>
        public void OnDeserialization(Object sender)
		{
			if( _hangersData == null )
			{
				_hangersData = new HangersData();
			}

			// For version 0 data each plate-metal factor above 1.0 is clamped to 1.0, so 1.15
			// becomes 1.0 and 0.8 stays; smFactsEdt must be present in such streams.
			if( serializedVersion == (byte)FileVersion.WrongPlateMetalDOL )
			{
				for( int i = 0; i < smFactsEdt.fPlateMetal.Count; i++ )
				{
					if( smFactsEdt.fPlateMetal[i] > 1.0f )
					{
						smFactsEdt.fPlateMetal[i] = 1.0f;
					}
				}
				// Restamping as Current means a second callback, or a later save, does not repeat
				// the clamp.
				serializedVersion = (byte)FileVersion.Current;
			}
        }

		#endregion

        /// <summary>
        /// Registers each child into data in a fixed order: connection joints, panels, pJoint
        /// entries, deflection spans, then the JntMem chain; null entries are skipped, and
        /// RepopulateCrossStreamReferences walks the identical sequence, so any child collection
        /// added to one walk has to be added to the other.
        /// </summary>
        public void SetupCrossStreamSerializationCollection(CrossStreamSerializationCollection data)
        {
            if( _jointArray != null )
            {
                for( int i = 0; i < _jointArray.Count; i++ )
                {
                    if( _jointArray[i] != null )
                    {
                        _jointArray[i].SetupCrossStreamSerializationCollection( data );
                    }
                }
            }
            if( _panelArray != null )
            {
                for( int i = 0; i < _panelArray.Count; i++ )
                {
                    if( _panelArray[i] != null )
                    {
                        _panelArray[i].SetupCrossStreamSerializationCollection( data );
                    }
                }
            }
            if( _pJoint != null )
            {
                for( int i = 0; i < _pJoint.Count; i++ )
                {
                    // If JntMem pointer is not null that's the earliest we populate membervs of array. 
                    if( _pJoint[i] != null )
                    {
                        // Do not populate rest of the members, Leave them NULL.
                        _pJoint[i].SetupCrossStreamSerializationCollection( data );
                    }
                }
            }
            if( _deflnSpan != null )
            {
                for( int i = 0; i < _deflnSpan.Count; i++ )
                {
                    if( _deflnSpan[i] != null )
                    {
                        _deflnSpan[i].SetupCrossStreamSerializationCollection( data );
                    }
                }
            }
            if( first_joint_member != null )
            {
                first_joint_member.SetupCrossStreamSerializationCollection( data );
                // Process all other JntMems.
                for( JntMem loopjnt = first_joint_member.next_mem; loopjnt != null; loopjnt = loopjnt.next_mem )
                {
                    loopjnt.SetupCrossStreamSerializationCollection( data );
                }
            }
        }

        /// <summary>
        /// Restores the references registered by SetupCrossStreamSerializationCollection over the
        /// same children in the same order, skipping null entries and the same null lists.
        /// </summary>
        public void RepopulateCrossStreamReferences( CrossStreamSerializationCollection data )
        {
            if( _jointArray != null )
            {
                for( int i = 0; i < _jointArray.Count; i++ )
                {
                    if( _jointArray[i] != null )
                    {
                        _jointArray[i].RepopulateCrossStreamReferences( data );
                    }
                }
            }
            if( _panelArray != null )
            {
                for( int i = 0; i < _panelArray.Count; i++ )
                {
                    if( _panelArray[i] != null )
                    {
                        _panelArray[i].RepopulateCrossStreamReferences( data );
                    }
                }
            }
            if( _pJoint != null )
            {
                for( int i = 0; i < _pJoint.Count; i++ )
                {
                    // If JntMem pointer is not null that's the earliest we populate membervs of array. 
                    if( _pJoint[i] != null )
                    {
                        // Do not populate rest of the members, Leave them NULL.
                        _pJoint[i].RepopulateCrossStreamReferences( data );
                    }
                }
            }
            if( _deflnSpan != null )
            {
                for( int i = 0; i < _deflnSpan.Count; i++ )
                {
                    if( _deflnSpan[i] != null )
                    {
                        _deflnSpan[i].RepopulateCrossStreamReferences( data );
                    }
                }
            }
            if( first_joint_member != null )
            {
                first_joint_member.RepopulateCrossStreamReferences( data );
                // Process all other JntMems.
                for( JntMem loopjnt = first_joint_member.next_mem; loopjnt != null; loopjnt = loopjnt.next_mem )
                {
                    loopjnt.RepopulateCrossStreamReferences( data );
                }
            }
        }

		#region Memory Saving features

		// dessicates the design data, trashing analysis and loading
		public void Dessicate( List<int> rh, SaveDesignDataMode mode )
		{
			if( mode == SaveDesignDataMode.LeanStorage )
			{
				_saveDesignDataMode = mode;
				// Reading pJoint creates an empty list when the field is null, so the loop then
				// simply has nothing to visit.
				foreach( PJoint joint in pJoint )
				{
					foreach( PJointMember member in joint.member )
					{
						member.forces = null;
					}
				}
			}
		}
		#endregion
	}
}
