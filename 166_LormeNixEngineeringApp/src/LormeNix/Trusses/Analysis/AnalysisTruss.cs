/*
 * Holds the inputs and shared state for analysing one truss: the analysis model, span and spacing,
 * load options, load cases, and an AnalysisInformation whose joint and member lists back the
 * 1-based lookups and counts. Both constructors run Initialize, which resets the model in place or
 * creates one, replaces the analysis information and keeps any existing panel and check-type
 * lists. Copy reuses Initialize and then takes the model, loads and analysis information from
 * another instance, so the two instances work on the same model and load objects. Design,
 * engineering, preference and option data are only set through their setters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Defaults;
using LormeNix.Analogs.Analysis;
using LormeNix.Geometry;
using LormeNix.DesignData;
using LormeNix.Pieces;
using LormeNix.Loading;
using LormeNix.Analogs;
using LormeNix.EngineeringApp;

namespace LormeNix.Trusses.Analysis
{
    [Serializable]
    public sealed class AnalysisTruss
    {
        #region Variables

        public static readonly int MAX_0_MOM = 3;   // largest truss in which the moment at any joint can be set to 0.
        /// <summary>
        /// Derived from MAX_0_MOM, so it is one larger: 4 with the current value of 3.
        /// </summary>
        public static readonly int MAX_MAX_MOM = AnalysisTruss.MAX_0_MOM + 1;

        public static readonly float FLX_EFFECTIVELY_RIGID = 1e20f;
        public static readonly float FLX_EFFECTIVELY_PINNED = 1f;

        AnalysisModel       _model;
        TrussApplicationType    _tatTrussApp;
        float                   _span;
        float                   _spacing;
        CountryLoadingOptions   _basicLoads;
        bool                    _areSafeLoadsSelected;
        LoadCaseList            _loadCaseCollection;
        AnalysisInformation     _analInfo;
        List<CheckTypeEnum>     _subLoadCaseCheckType;
        List<IAlmedexEngrPanel>     _ppanels;
        AnalysisTrussOptionInfo _options;
        DesignInfo              _designInfo;
        EngrInfo                _engrInfo;
        TrussDesignData         _designData;
        GeneralPreferences      _generalPreferences;
        Member                  _firstMember;
        IBuildingCodeSettings   _buildingCodeSettings;

        public IntPtr pDebugFile;

        #endregion

        #region Properties

        public float    fSpan
        {
            get { return _span; }
            set { _span = value; }
        }
        public float    fSpacing
        {
            get { return _spacing; }
            set { _spacing = value; }
        }
        public AnalysisModel Model
        {
            get { return _model; }
            set { _model = value; }
        }
        public TrussApplicationType tatTrussApp
        {
            get { return _tatTrussApp; }
            set { _tatTrussApp = value; }
        }

        public List<EngrChord> FirstChord
        {
            get {
                // This and FirstJoint hand out the model's own list, so changes made through it
                // reach the model; they give null only after Model has been set to null, since
                // construction always leaves a model in place.
                if (_model != null)
                {
                    return _model.chords;
                }
                return null;
            }
        }


        public List<EngrJoint> FirstJoint
        {
            get
            {
                if (_model != null)
                {
                    return _model.joints;
                }
                return null;
            }
        }

        public CountryLoadingOptions BasicLoads
        {
            get { return _basicLoads; }
            set { _basicLoads = value; }
        }

        public bool AreSafeLoadsSelected
        {
            get { return _areSafeLoadsSelected; }
            set { _areSafeLoadsSelected = value; }
        }
        public LoadCaseList LoadCaseCollection
        {
            get { return _loadCaseCollection; }
            set { _loadCaseCollection = value; }
        }
        public AnalysisInformation analInfo
        {
            get { return _analInfo; }
        }
        public List<CheckTypeEnum> SubLoadCaseCheckType
        {
            get { return _subLoadCaseCheckType; }
        }
        public List<IAlmedexEngrPanel> ppanels
        {
            get { return _ppanels; }
        }

        public AnalysisTrussOptionInfo Options
        {
            get { return _options; }
            set { _options = value; }
        }
        public DesignInfo designInfo
        {
            get { return _designInfo; }
            set { _designInfo = value; }
        }
        public EngrInfo engrInfo
        {
            get { return _engrInfo; }
            set { _engrInfo = value; }
        }
        public TrussDesignData designData
        {
            get { return _designData; }
            set { _designData = value; }
        }
        public GeneralPreferences generalPreferences
        {
            get { return _generalPreferences; }
            set { _generalPreferences = value; }
        }
        public IBuildingCodeSettings buildingCodeSettings
        {
            get { return _buildingCodeSettings; }
            set { _buildingCodeSettings = value; }
        }
        public Member firstMember
        {
            get { return _firstMember; }
            set { _firstMember = value; }
        }

        public int iNumJts
        {
            // Reads whichever AnalysisInformation is held now: a fresh instance after Initialize,
            // or the source's instance after Copy.
            get { return _analInfo.pjoints.Count; }
        }

        public int iNumPnl
        {
            get { return _ppanels.Count; }
        }

        public int iNumMbr
        {
            get { return _analInfo.pembrs.Count; }
        }


        #endregion

        #region Methods

        public void Initialize()
        {
            if (_model != null)
            {
                // An existing model is reset in place rather than replaced, so every other holder
                // of the same model reference sees the reset; Copy nulls the field beforehand for
                // that reason.
                _model.Initialize();
            }
            else
            {
                _model = new AnalysisModel();
            }

            _tatTrussApp = default(TrussApplicationType);
            _span = 0.0f;
            _spacing = 0.0f;
            _basicLoads = null;
            _areSafeLoadsSelected = false;
            _loadCaseCollection = null;
            // Always replaced by a new instance, whereas the two lists below are created only when
            // null, so their existing contents survive a second Initialize.
            _analInfo = new AnalysisInformation();

            _designInfo = null;
            _engrInfo = null;
            _designData = null;
            _generalPreferences = null;

            if (_ppanels == null)
            {
                _ppanels = new List<IAlmedexEngrPanel>();
            }
            if (_subLoadCaseCheckType == null)
            {
                _subLoadCaseCheckType = new List<CheckTypeEnum>();
            }

            // _firstMember and _buildingCodeSettings are not among the fields reset here, so they
            // keep their values across Initialize and Copy.
            _options = null;

            pDebugFile = IntPtr.Zero;
        }

        public void Clear()
        {
        }

        public SubLoadCaseInfo GetSubLoadCaseInfo(int iSubLoadCase)
        {
            // The sub load case index is passed unchanged, unlike the joint and member lookups,
            // which take 1-based numbers.
            return _analInfo.SubLCInfo[iSubLoadCase];
        }

        public IAlmedexEngrJoint GetJntStruc(int iJnt)
        {
            // Joint numbers are 1-based: iJnt 1 returns pjoints[0], and 0 or a number above
            // iNumJts falls outside the list.
            return _analInfo.pjoints[iJnt - 1];
        }

        public IAlmedexEngrMember GetMbrStruc(int iMbr)
        {
            // Same 1-based numbering as GetJntStruc, bounded by iNumMbr.
            return _analInfo.pembrs[iMbr - 1];
        }

        public float GetJntXCoord(int iJnt)
        {
            return GetJntStruc(iJnt).Point.x;
        }

        public void Copy(AnalysisTruss from)
        {
            if (from == null || ReferenceEquals(this, from)) { return; }

            // Initialize runs first on a detached model reference, so no shared model is reset. It also clears options,
            // design, engineering and preference data, which stay null after the copy.
            _model = null;
            Initialize();

            _tatTrussApp               = from._tatTrussApp;
            _span                       = from._span;
            _spacing                    = from._spacing;
            // The model, basic loads and load case list are assigned as references, so this
            // instance and the source then share those objects.
            _model                      = from._model;
            _basicLoads                 = from._basicLoads;
            _areSafeLoadsSelected       = from._areSafeLoadsSelected;
            _loadCaseCollection         = from._loadCaseCollection;
            _analInfo                   = from._analInfo;
            // The check-type list goes through ShallowClone instead of plain assignment; the panel
            // list is not taken from the source at all, so this instance keeps its own.
            _subLoadCaseCheckType       = from._subLoadCaseCheckType.ShallowClone();
        }

        #endregion

        #region Constructors

        public AnalysisTruss()
        {
            Initialize();
        }

        public AnalysisTruss(AnalysisModel model, LoadCaseList loadCaseCollection, CountryLoadingOptions basicLoads,
                             bool areSafeLoadsSelected)
        {
            Initialize();
            // Initialize has already created a model; the given one replaces it, and the other
            // arguments overwrite the defaults just set.
            _model = model;
            _basicLoads = basicLoads;
            _areSafeLoadsSelected = areSafeLoadsSelected;
            _loadCaseCollection = loadCaseCollection;
        }

        #endregion
    }
}
