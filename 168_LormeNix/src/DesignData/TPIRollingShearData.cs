/*
 * Collects the inputs and the critical case for a rolling shear check on one member: the Fv, Ctl,
 * Cd and Cm factors, a net tension force with its load case, flags for stacked and edge-loaded
 * cases, the member outline and angle, a list of block members and one design member. A caller
 * resets the critical case and then feeds load cases to StoreCriticalNetTension, which keeps the
 * one with the largest force per load duration. The caller then checks ValidCriticalCase and reads
 * the stored values. Block members are added in turn and read back by position, and the design
 * member must be assigned before its getters are used.
 */
using System;
using System.Collections.Generic;
using LormeNix.Geometry;
namespace LormeNix.DesignData
{
    public class TPIRollingShearData
    {
        #region private markers
        bool valid;
        bool stackedChord;
        bool stackedComposite;
        bool edgeLoaded;
        float netTensionForce;
        float Fv;
        float Ctl;
        float Cd;
        float Cm;
        int loadCaseIndex;
        Polygon2D mbrPolygon;
        float mbrAngle;
        List<TPIRollingShearMbr> blockMbrs;
        TPIRollingShearMbr designMbr;

        #endregion

        #region constructor
        /// <summary>
        /// Cd and Cm start at 1, so the ratio in StoreCriticalNetTension divides by a non-zero
        /// value from the start. designMbr stays null until a design member is assigned.
        /// </summary>
        public TPIRollingShearData()
        {
            valid = false;
            stackedChord = false;
            stackedComposite = false;
            edgeLoaded = false;
            netTensionForce = 0.0f;
            Fv = 0.0f;
            Ctl = 0.0f;
            Cd = 1.0f;
            Cm = 1.0f;
            loadCaseIndex = 0;
            mbrPolygon = new Polygon2D();
            blockMbrs = new List<TPIRollingShearMbr>();
        }

        #endregion

        #region public static methods
        public static TPIRollingShearData CreateTPIDefaultRollingShearData()
        {
            return new TPIRollingShearData();
        }
        #endregion

        #region public properties
        public bool ValidCheck
        {
            get
            {
                return valid;
            }
            set
            {
                valid = value;
            }
        }

        public float NetTensionForce
        {
            get
            {
                return netTensionForce;
            }
            set
            {
                netTensionForce = value;
            }
        }

        public float FV
        {
            get
            {
                return Fv;
            }
            set
            {
                Fv = value;
            }
        }

        public float CTL
        {
            get
            {
                return Ctl;
            }
            set
            {
                Ctl = value;
            }
        }

        public float CD
        {
            get
            {
                return Cd;
            }
            set
            {
                Cd = value;
            }
        }

        public float CM
        {
            get
            {
                return Cm;
            }
            set
            {
                Cm = value;
            }
        }

        /// <summary>
        /// Ci and Ct are fixed at 1 and have no setter.
        /// </summary>
        public float Ci
        {
            get
            {
                return 1.0f;
            }
        }

        public float Ct
        {
            get
            {
                return 1.0f;
            }
        }

        public int LoadCaseIndex
        {
            get
            {
                return loadCaseIndex;
            }
            set
            {
                loadCaseIndex = value;
            }
        }

        /// <summary>
        /// The setter passes the value to the held polygon's Copy rather than replacing the
        /// reference, so this property keeps the instance made by the constructor.
        /// </summary>
        public Polygon2D MbrPolygon
        {
            get
            {
                return mbrPolygon;
            }
            set
            {
                mbrPolygon.Copy(value);
            }
        }

        public float MbrAngle
        {
            get
            {
                return mbrAngle;
            }
            set
            {
                mbrAngle = value;
            }
        }

        public bool EdgeLoaded
        {
            get
            {
                return edgeLoaded;
            }
            set
            {
                edgeLoaded = value;
            }
        }

        public bool StackedChord
        {
            get
            {
                return stackedChord;
            }
            set
            {
                stackedChord = value;
            }
        }

        public bool StackedComposite
        {
            get
            {
                return stackedComposite;
            }
            set
            {
                stackedComposite = value;
            }
        }

        public List<TPIRollingShearMbr> BlockMbrs
        {
            get
            {
                return blockMbrs;
            }
        }
        #endregion
        #region public methods
        /// <summary>
        /// A memberwise copy: the clone shares the polygon, the block member list and the design
        /// member with this object.
        /// </summary>
        public Object Clone()
        {
            return (TPIRollingShearData)MemberwiseClone();
        }
        public string DataDump()
        {
            return string.Format("F={0} Fv = {1} Ctl = {2}\n",netTensionForce,Fv,Ctl);
        }
        /// <summary>
        /// Each of Fv, Ctl, Cd and Cm must be above 0.001. A Ctl left at its starting 0 fails the
        /// check, as does a value such as 0.0005.
        /// </summary>
        public bool IsDataOkay()
        {
            if(Fv  <= 0.001f)
            {
                return false;
            }
            if(Ctl <= 0.001f)
            {
                return false;
            }
            if(Cd <= 0.001f)
            {
                return false;
            }
            if(Cm <= 0.001f)
            {
                return false;
            }
            return true;
        }

        public void AddBlockMemberToList(TPIRollingShearMbr mbr)
        {
            blockMbrs.Add(mbr);
        }

        public void AssignDesignMember(TPIRollingShearMbr mbr)
        {
            designMbr = mbr;
        }
        public void CreateNewBlockMemberAndStore(int index, float Vi, float Vj,string name)
        {
            TPIRollingShearMbr mbr = new TPIRollingShearMbr(index, Vi, Vj,name);
            AddBlockMemberToList(mbr);
        }

        public void CreateNewDesignMemberAndStore(int index, float Vi, float Vj,string name)
        {
            TPIRollingShearMbr mbr = new TPIRollingShearMbr(index, Vi, Vj,name);
            AssignDesignMember(mbr);
        }

        public int NumBlockMembers()
        {
            return blockMbrs.Count;
        }

        /// <summary>
        /// Positions at or past the count give -1 here, and 0 from GetMbrVi and GetMbrVj. Only the
        /// upper bound is checked, so item must not be negative.
        /// </summary>
        public int GetMbrIndex(int item)
        {
            if (item < NumBlockMembers())
            {
                return blockMbrs[item].Index;
            }
            return -1;
        }

        public float GetMbrVi(int item)
        {
            if (item < NumBlockMembers())
            {
                return blockMbrs[item].vectorI;
            }
            return 0.0f;
        }

        public float GetMbrVj(int item)
        {
            if (item < NumBlockMembers())
            {
                return blockMbrs[item].vectorJ;
            }
            return 0.0f;
        }

        /// <summary>
        /// This and the other design member getters read designMbr directly, so AssignDesignMember
        /// or CreateNewDesignMemberAndStore must run first.
        /// </summary>
        public int GetDesignMbrIndex()
        {
            return designMbr.Index;
        }

        public float GetDesignVi()
        {
            return designMbr.vectorI;
        }

        public float GetDesignVj()
        {
            return designMbr.vectorJ;
        }
        // call this before real computation starts
        public void ResetCriticalCase()
        {
            netTensionForce = 0.0f;
            Cd = 1.0f;
            loadCaseIndex = 0;
            valid = false;
        }
        /// <summary>
        /// Keeps the load case whose force divided by load duration is largest, comparing it
        /// against the stored netTensionForce / Cd. Example: with 100 stored at Cd 1.0 (ratio 100),
        /// a force of 120 at duration 1.25 gives 96 and is ignored, while 120 at 1.15 gives about
        /// 104.3 and replaces it. Durations below 0.001 are skipped. After ResetCriticalCase the
        /// stored ratio is 0, so only a positive ratio is kept.
        /// </summary>
        public void StoreCriticalNetTension(float force, float loadDuration, int loadcase)
        {
            if (loadDuration < 0.001f)
            {
                return;
            }
            float newVal = force / loadDuration;
            float oldVal = netTensionForce / Cd;
            if (newVal > oldVal)
            {
                netTensionForce = force;
                Cd = loadDuration;
                loadCaseIndex = loadcase;
                valid = true;
            }
        }

        /// <summary>
        /// Stores the given case without comparing it with earlier values; only a load duration
        /// below 0.001 is skipped.
        /// </summary>
        public void StoreNetTension(float force,float loadDuration,int loadcase)
        {
            if(loadDuration < 0.001f)
            {
                return;
            }
            loadCaseIndex = loadcase;
            netTensionForce = force;
            Cd = loadDuration;
            valid = true;
        }

        /// <summary>
        /// A case counts only if one was stored and its force is above 0.01, so a stored zero or
        /// negative tension is not valid.
        /// </summary>
        public bool ValidCriticalCase()
        {
            if ((valid) && (netTensionForce > 0.01f))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null for an index at or past the count.
        /// </summary>
        public TPIRollingShearMbr GetRSMbr(int index)
        {
            if (index < blockMbrs.Count)
            {
                return blockMbrs[index];
            }
            return null;
        }

        public string DesignMbrName()
        {
            return designMbr.MbrName;
        }

        public int DesignMbrIndex()
        {
            return designMbr.Index;
        }
        #endregion
    }
}
