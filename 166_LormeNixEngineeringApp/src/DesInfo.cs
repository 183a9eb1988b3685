/*
 * Gathers one design's settings into a single serializable object: design info, camber deflection,
 * floor data, trim-end type, a part-number list, analysis options, moment factors and lists of
 * allowed deflection limits and sizes. Each property only stores and returns a field. The
 * constructor calls Initialize, which builds a new instance for each member object and empty
 * lists, so no member is null until a caller assigns null. AnalysisOptions comes with its own
 * defaults from AnalysisTrussOptionInfo's constructor, such as a tolerance of 1/32.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using LormeNix.Exceptions;
using LormeNix.Defaults;
using LormeNix.Defaults.Common;
using LormeNix.Foundation.Utilities;
using LormeNix.Modifications;

using cp = LormeNix.Camber;

namespace LormeNix.EngineeringApp
{
    [Serializable]
    public class DesInfo
    {
        // Properties

        DesignInfo _designInfo;

        public DesignInfo DesignInfo {
            get { return _designInfo; }
            set { _designInfo = (DesignInfo) value; }
        }

        private cp.CAMdeflection _camber;

        public cp.CAMdeflection Camber {
            get { return _camber; }
            set { _camber = (cp.CAMdeflection)value; }
        }

        private bool _allowSquareCutWebs;

        public bool AllowSquareCutWebs 
        {
            get { return _allowSquareCutWebs; }
            set { _allowSquareCutWebs = (bool)value; }
        }

        private Floor _floor;

        public Floor Floor 
        {
            get { return _floor; }
            set { _floor = value; }
        }

        private LormeNix.Modifications.TrimEndType _trimEndType;

        public LormeNix.Modifications.TrimEndType TrimEndType 
        { 
            get { return _trimEndType; }
            set { _trimEndType = (LormeNix.Modifications.TrimEndType)value; } 
        }

        /// <summary>
        /// An untyped ArrayList, so readers must cast its elements and nothing checks their type.
        /// </summary>
        private ArrayList _partNumberNameList;

        public ArrayList PartNumberNameList 
        {
            get { return _partNumberNameList; }
            set { _partNumberNameList = value; } 
        }

        private bool _showAlternateSpacingOption;

        public bool ShowAlternateSpacingOption 
        {
            get { return _showAlternateSpacingOption; } 
            set { _showAlternateSpacingOption = value; } 
        }

        /// <summary>
        /// MinimumSpan and the three moment factors start at 0 in Initialize.
        /// </summary>
        private float _minimumSpan;

        public float MinimumSpan 
        {
            get { return _minimumSpan; } 
            set { _minimumSpan = (float)value; } 
        }

        private AnalysisTrussOptionInfo _analysisOptions;

        public AnalysisTrussOptionInfo AnalysisOptions {
            get { return _analysisOptions; }
            set { _analysisOptions = (AnalysisTrussOptionInfo)value; }
        }

        private float _momentMagnificationFactor;

        public float MomentMagnificationFactor {
            get { return _momentMagnificationFactor; }
            set { _momentMagnificationFactor = value; }
        }

        private float _momentTensionVariabilityFactor;

        public float MomentTensionVariabilityFactor {
            get { return _momentTensionVariabilityFactor; }
            set { _momentTensionVariabilityFactor = value; }
        }

        private float _momentCompressionVariabilityFactor;

        public float MomentCompressionVariabilityFactor {
            get { return _momentCompressionVariabilityFactor; }
            set { _momentCompressionVariabilityFactor = value; }
        }

        private bool _allowZWeb;

        public bool AllowZWeb 
        {
            get { return _allowZWeb; }
            set { _allowZWeb = (bool)value; }
        }

        private bool _allowProLevelFixity;
        public bool AllowProLevelFixity
        {
            get { return _allowProLevelFixity; }
            set { _allowProLevelFixity = (bool)value; }
        }

        /// <summary>
        /// Declared as List&lt;T&gt;, but Initialize puts ExtendedList instances here; the setter
        /// accepts any List&lt;T&gt;, including null.
        /// </summary>
        private List<int> _availableDeflectionLimits;
        public List<int> AvailableDeflectionLimits
        {
            get { return _availableDeflectionLimits; }
            set { _availableDeflectionLimits = value; }
        }

        private List<float> _availableJackRabbiTWidths;

        public List<float> AvailableJackRabbiTWidths
        {
            get { return _availableJackRabbiTWidths; }
            set { _availableJackRabbiTWidths = value; }
        }
        private List<float> _availableJackRabbiTLengths;

        public List<float> AvailableJackRabbiTLengths
        {
            get { return _availableJackRabbiTLengths; }
            set { _availableJackRabbiTLengths = value; }
        }
        public DesInfo()
        {
            Initialize();
        }

        /// <summary>
        /// Replaces every member object with a new one, so references that callers got earlier no
        /// longer point into this instance.
        /// </summary>
        public virtual void Initialize()
        {
            DesignInfo = new DesignInfo();
            Camber = new cp.CAMdeflection();
            AllowSquareCutWebs = false;
            Floor = new Floor();
            // TrimEndType.None is the starting trim-end setting.
            TrimEndType = TrimEndType.None;
            PartNumberNameList = new ArrayList();
            ShowAlternateSpacingOption = false;
            AllowZWeb = false;
            AllowProLevelFixity = false;
            MinimumSpan = 0;
            // A new AnalysisTrussOptionInfo runs its own Initialize, so the analysis options start
            // at that class's defaults and not at zero.
            AnalysisOptions = new AnalysisTrussOptionInfo();
            // The magnification factor and both variability factors start at 0.
            MomentMagnificationFactor = 0;
            MomentTensionVariabilityFactor = 0;
            MomentCompressionVariabilityFactor = 0;

            // Writes the fields directly, which has the same effect as the plain setters, and
            // gives each list a new empty ExtendedList.
            _availableDeflectionLimits = new ExtendedList<int>();
            _availableJackRabbiTWidths = new ExtendedList<float>();
            _availableJackRabbiTLengths = new ExtendedList<float>();

        }


    }
}
