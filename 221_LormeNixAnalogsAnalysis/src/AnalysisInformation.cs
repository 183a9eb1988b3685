/*
 * Holds the working state of one structural analysis run: stiffness and load data, the joint and
 * member lists, load-case counters and flags for an ill-conditioned matrix or an unstable
 * structure. Joints and members are looked up by 1-based numbers mapped onto 0-based list
 * positions. Counts of joints and members come straight from those lists, so they follow any
 * change made to them.
 */
using System;
using System.Collections.Generic;
using LormeNix.Analogs;

namespace LormeNix.Analogs.Analysis
{
    [Serializable]
    public class AnalysisInformation
    {
        public int[,] piConnect;
        public double[] prStiff2, prLoadVec2;
        public int[] prStiffMax2;
        public int prStiff, prStiffMax, prLoadVec;
        public double[,] prJntBucklCompl;
        public double[][] prMbrMatlStiff, prMbrTtlStiff, prMbrGeoStiff, prMbrFEF;
        public int[] iMapMasterJnt;
        public int[,] iMbrJtCon;
        public Dictionary<int, int> dictionaryMapJointID;
        public List<IAlmedexEngrJoint> pjoints;  // points to joint structure
        public List<IAlmedexEngrMember> pembrs;  // points to member structure
        public int iMaxHBW, iNumEqn;

        /// <summary>
        /// Created in the constructor and exposed only through a getter, so callers can change its
        /// fields but cannot replace it.
        /// </summary>
        private AnalysisOptionInformation options;
        public bool bDebug;
        public IntPtr pDebugFile;
        public Dictionary<IAlmedexEngrMember, IAlmedexEngrPanel> engrMemberPanelDictionary;

        public List<SubLoadCaseInfo> subLoadCaseInfo;

        private int _iLoadCase;
        private int _nLoadCases;

        private bool _bIllConditionedMatrix;
        private bool _bUnstableStructure;
        private TrussBase.AlmedexReviewMessageCollection _reviewMessageList;
        private string modelName;

        /// <summary>
        /// Collections start empty rather than null, the load-case index starts at 0, the load-case
        /// count starts at 1, and the review message list starts null.
        /// </summary>
        public AnalysisInformation()
        {
            piConnect = null;
            prStiff = 0;
            prStiffMax = 0;
            prLoadVec = 0;
            prJntBucklCompl = null;
            iMbrJtCon = null;
            pjoints = new List<IAlmedexEngrJoint>();
            pembrs = new List<IAlmedexEngrMember>();
            iMaxHBW = 0;
            iNumEqn = 0;
            bDebug = false;
            pDebugFile = IntPtr.Zero;
            modelName = "";
            engrMemberPanelDictionary = new Dictionary<IAlmedexEngrMember, IAlmedexEngrPanel>();
            dictionaryMapJointID = new Dictionary<int, int>();
            this.subLoadCaseInfo = new List<SubLoadCaseInfo>();
            options = new AnalysisOptionInformation();
            _iLoadCase = 0;
            _nLoadCases = 1;
            this._bIllConditionedMatrix = false;
            this._bUnstableStructure = false;
            this._reviewMessageList = null;
        }


        public string ModelName
        {
            get { return modelName; }
            set { modelName = value; }
        }

        public List<SubLoadCaseInfo> SubLCInfo
        {
            get { return subLoadCaseInfo; }
            set { subLoadCaseInfo = value; }
        }

        public AnalysisOptionInformation Options => options;

        public int iLoadCase
        {
            get { return _iLoadCase; }
            set { _iLoadCase = value; }
        }

        public int nLoadCases
        {
            get { return _nLoadCases; }
            set { _nLoadCases = value; }
        }

        public bool IsIllConditionedMatrix
        {
            get { return _bIllConditionedMatrix; }
            set { _bIllConditionedMatrix = value; }
        }

        public bool IsUnstableStructure
        {
            get { return _bUnstableStructure; }
            set { _bUnstableStructure = value; }
        }

        public TrussBase.AlmedexReviewMessageCollection ReviewMsgList
        {
            get { return _reviewMessageList; }
            // A null assignment is ignored, so once a collection is set it cannot be cleared back
            // to null through this property.
            set
            {
                if (null != value)
                    _reviewMessageList = value;
            }
        }


        // Get pointer to joint structure
        public IAlmedexEngrJoint GetJntStruc(int iJnt)
        {
            // Joint numbers are 1-based, so joint 1 maps to pjoints[0]. A number of 0 or one above
            // the count throws ArgumentOutOfRangeException.
            return pjoints[iJnt - 1];
        }

        /// <summary>
        /// Same 1-based mapping for members. Member 3 is pembrs[2].
        /// </summary>
        public IAlmedexEngrMember GetMbrStruc(int iMbr)
        {
            return pembrs[iMbr - 1];
        }

        // Get x coord of the joint
        public float GetJntXCoord(int iJnt)
        {
            IAlmedexEngrJoint pjoint;

            pjoint = GetJntStruc(iJnt);

            // Goes through the same 1-based lookup and returns only the x component of the joint's
            // point.
            return pjoint.Point.x;
        }

        /// <summary>
        /// Read live from the list count, so adding joints changes this value right away.
        /// </summary>
        public int iNumJts => pjoints.Count;

        public int iNumMbr => pembrs.Count;
    }
}
