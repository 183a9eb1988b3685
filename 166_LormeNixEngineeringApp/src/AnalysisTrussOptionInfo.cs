/*
 * Holds the option values that steer a truss analysis, each as a private field behind a public
 * property whose getter and setter only read and store. The constructor calls Initialize, which
 * sets every option to its default, and callers may call it again later to reset them. The six
 * moment-coefficient properties are float arrays handed out by reference, so a caller that changes
 * their elements changes this object's state. Since Initialize is virtual, an override runs from
 * the base constructor, before the body of a derived constructor.
 */
using System.Windows.Forms;
using LormeNix.Analog.Analysis;
using LormeNix.Exceptions;
using LormeNix.Defaults;
using LormeNix.JobManSettings;
using LormeNix.Defaults.Common;
using LormeNix.Foundation.Utilities;

namespace LormeNix.EngineeringApp
{
    /// <summary>
    /// A mutable bag of analysis settings with no validation; any float, including negative values
    /// or NaN, is stored as given.
    /// </summary>
    public class AnalysisTrussOptionInfo
    {
        // Properties

        // boolean options
        private bool _bAllowMultiplePins;

        public bool bAllowMultiplePins 
        {
            get { return _bAllowMultiplePins; }
            // The cast to bool does nothing, because value already has that type; the same holds
            // for every cast in these setters.
            set { _bAllowMultiplePins = (bool)value; } 
        }

        private bool _bPanelEndZonePercent;

        private bool _bUseCornerRafterCreepFactor;

        public bool bUseCornerRafterCreepFactor
        {
            get { return _bUseCornerRafterCreepFactor; }
            set { _bUseCornerRafterCreepFactor = (bool)value; }
        }
        public bool bPanelEndZonePercent
        {
            get { return _bPanelEndZonePercent; }
            set { _bPanelEndZonePercent = (bool)value; }
        }

        private bool _bModifyPnlMom;

        public bool bModifyPnlMom 
        {
            get { return _bModifyPnlMom; }
            set { _bModifyPnlMom = (bool)value; } 
        }

        /// <summary>
        /// Initialize gives this 1.0 but leaves bUseCornerRafterCreepFactor false, so the factor
        /// has a value even while the switch is off.
        /// </summary>
        private float _fCornerRafterCreepFactor;
        public float fCornerRafterCreepFactor 
        { 
            get { return _fCornerRafterCreepFactor; } 
            set { _fCornerRafterCreepFactor = value; } 
        }

        private float _fPanelEndZone;

        public float fPanelEndZone 
        {
            get { return _fPanelEndZone; }
            set { _fPanelEndZone = (float)value; } 
        }

        private float _fWBuklLenFactor;

        public float fWBuklLenFactor
        {
            get { return _fWBuklLenFactor; }
            set { _fWBuklLenFactor = (float)value; } 
        }

        private float _fBuklLenFactor;

        public float fBuklLenFactor
        {
            get { return _fBuklLenFactor; }
            set { _fBuklLenFactor = (float)value; } 
        }

        private float _fPnlPntMomFactor;

        public float fPnlPntMomFactor
        {
            get { return _fPnlPntMomFactor; }
            set { _fPnlPntMomFactor = (float)value; } 
        }

        /// <summary>
        /// Initialize sets this to 1/32, which is 0.03125.
        /// </summary>
        private float _fTol;

        public float fTol 
        { 
            get { return _fTol; }
            set { _fTol = (float)value; } 
        }

        private bool _bSubPortionOfScarf;

         public bool bSubPortionOfScarf 
         {
             get { return _bSubPortionOfScarf; }
             set { _bSubPortionOfScarf = (bool)value; } 
         }

         private float _fScarfFac;

         public float fScarfFac
         {
             get { return _fScarfFac; }
             set { _fScarfFac = (float)value; } 
         }

         private float _fMaxScarfSub;
         public float fMaxScarfSub 
         {
             get { return _fMaxScarfSub; }
             set { _fMaxScarfSub = (float)value; } 
         }

         private float _fNodeMomentReductionFactor;

         public float fNodeMomentReductionFactor 
         {
             get { return _fNodeMomentReductionFactor; }
             set { _fNodeMomentReductionFactor = (float)value; } 
         }

         private float _fCreepFactorUsed;

         public float fCreepFactorUsed 
         {
             get { return _fCreepFactorUsed; }
             set { _fCreepFactorUsed = (float)value; } 
         }

         private bool _bCalcBayMomAtCenter;

         public bool bCalcBayMomAtCenter 
         {
             get { return _bCalcBayMomAtCenter; }
             set { _bCalcBayMomAtCenter = (bool)value; } 
         }
         private bool _bFixBeamEndsForHighLoad;

         public bool bFixBeamEndsForHighLoad 
         {
             get { return _bFixBeamEndsForHighLoad; }
             set { _bFixBeamEndsForHighLoad = (bool)value; } 
         }
         private float _fMinHighLoad;

         public float fMinHighLoad 
         {
             get { return _fMinHighLoad; }
             set { _fMinHighLoad = (float)value; } 
         }
         /// <summary>
         /// No setter in this group checks length or null, so a caller can store null or an array
         /// of any size, although Initialize always creates arrays of four.
         /// </summary>
         private float[] _fUnifBayMomCoef;

         /// <summary>
         /// The getter returns the stored array itself, not a copy.
         /// </summary>
         public float[] fUnifBayMomCoef 
         {
             get { return _fUnifBayMomCoef; }
             set { _fUnifBayMomCoef = value; } 
         }
         private float[] _fUnifNodeMomCoef;

         public float[] fUnifNodeMomCoef 
         {
             get { return _fUnifNodeMomCoef; }
             set { _fUnifNodeMomCoef = value; } 
         }
         private float[] _fConcBayMomCoef;

         public float[] fConcBayMomCoef 
         {
             get { return _fConcBayMomCoef; }
             set { _fConcBayMomCoef = value; } 
         }

        
         private float[] _fConcNodeMomCoef;

         public float[] fConcNodeMomCoef 
         {
             get { return _fConcNodeMomCoef; }
             set { _fConcNodeMomCoef = value; } 
         }
         private float[] _fFixBayMomCoef;

         public float[] fFixBayMomCoef 
         {
             get { return _fFixBayMomCoef; }
             set { _fFixBayMomCoef = value; } 
         }
         private float[] _fFixNodeMomCoef;

         public float[] fFixNodeMomCoef 
         {
             get { return _fFixNodeMomCoef; }
             set { _fFixNodeMomCoef = value; } 
         }

        private bool _bWebsAreOverallLengths;

        public bool bWebsAreOverallLengths
        {
            get { return _bWebsAreOverallLengths; }
            set { _bWebsAreOverallLengths = (bool)value; } 
        }

        /// <summary>
        /// Delegates to Initialize, so a new instance has the same values as one that has just been
        /// reset.
        /// </summary>
        public AnalysisTrussOptionInfo()
        {
            Initialize();
        }

        /// <summary>
        /// Reassigns every option through its property and replaces all six arrays, so after a call
        /// no option keeps a value from before.
        /// </summary>
        public virtual void Initialize()
        {
            bAllowMultiplePins = true;
            bPanelEndZonePercent = true;
            bModifyPnlMom = false;

            fPanelEndZone = 10.0f;
            fWBuklLenFactor = 1.0f;
            fBuklLenFactor = 1.0f;
            fPnlPntMomFactor = 1.0f;
            // Divides in double and then casts; 1.0 / 32.0 is 0.03125, which a float holds
            // exactly, so nothing is lost.
            fTol = (float)(1.0 / 32.0);
            bSubPortionOfScarf = false;
            fScarfFac = 0;
            fMaxScarfSub = 0;
            fNodeMomentReductionFactor = 0.0f;
            fCreepFactorUsed = 0.0f;
            bCalcBayMomAtCenter = false;
            bFixBeamEndsForHighLoad = false;
            fMinHighLoad = 0;
            // Each array is new and filled with zeros, so any array a caller got before the reset
            // is cut off from this object and keeps its old elements.
            fUnifBayMomCoef = new float[4];
            fUnifNodeMomCoef = new float[4];
            fConcBayMomCoef = new float[4];
            fConcNodeMomCoef = new float[4];
            fFixBayMomCoef = new float[4];
            fFixNodeMomCoef = new float[4];
            bWebsAreOverallLengths = false;
            bUseCornerRafterCreepFactor = false;
            fCornerRafterCreepFactor = 1.0f;
        }

    }
}
