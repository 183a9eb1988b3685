/*
 * Holds quick loads. Each one joins a load attribute to a load case code or a user-picked load
 * case name, a point, an apply rule and an origin, along with extra basic load values. QuickLoad
 * compares field by field, but it counts the basic loads and the wall flag only for load case
 * codes 3 and 4. It hashes on its combo load ID, so equal loads share a hash. Clone and Copy both
 * give the copy its own LoadAttrib. QuickLoadList compares two lists entry by entry in order.
 */
using System;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Defaults;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Foundation.Utilities.Logging;
using LormeNix.ModeledTruss;

namespace LormeNix.Loading
{
 	/// <summary>
 	/// The values run from 0 to 3 in steps of one, so ORIGIN_MAX is 4, one past the last real
 	/// origin.
 	/// </summary>
 	[Serializable]
	public enum QuickLoadOriginEnum
	{
		GRAPHIC_LOAD_DLG = 0,
		DALDAREN = GRAPHIC_LOAD_DLG + 1,
		KEYMARK = DALDAREN + 1,
		COMPUTRUS = KEYMARK + 1,
		ORIGIN_MAX = COMPUTRUS + 1
	}
	/// <summary>
	/// The current values sit around 112: ADD_ONLY_IF_EXIST is 111, ADD_TO_ALL is 112,
	/// ADD_ONLY_IF_MEMBER_HAS_LOAD is 113 (111 + 2) and ADD_ONLY_IF_MEMBER_CONTAINS_A_VARIABLE_LOAD
	/// is 114. The legacy values are negative, and IsAddedToSingleLoadCase relies on that when it
	/// tests for a positive value.
	/// </summary>
	[Serializable]
	public enum QuickLoadApplyEnum
	{
		ADD_ONLY_IF_MEMBER_CONTAINS_A_VARIABLE_LOAD_LEGACY =-4,
		ADD_ONLY_IF_MEMBER_HAS_LOAD_LEGACY = -3,
		ADD_TO_ALL_LEGACY = -2,
		ADD_TO_ALL = 112,
		ADD_ONLY_IF_EXIST = ADD_TO_ALL - 1,
		ADD_ONLY_IF_MEMBER_HAS_LOAD = ADD_ONLY_IF_EXIST + 2,
		ADD_ONLY_IF_MEMBER_CONTAINS_A_VARIABLE_LOAD = ADD_ONLY_IF_MEMBER_HAS_LOAD + 1
	}

	[Serializable]
	public class QuickLoad : ICloneable
	{
		private int lcCode;
		private Point2D pnt;
		private QuickLoadApplyEnum member;
        private string userSelectedLoadCaseName;
		private bool splitLoad;
		private QuickLoadOriginEnum source;
		private int faceCode;
		private int comboLoadID;
		private LoadAttrib load;
		private Guid loadID;
		/// <summary>
		/// The four basic load values and wallLoad take part in Equals only when lcCode is 3 or 4.
		/// </summary>
		private double basicConstrSnowLoad;
		private double basicFloorLoad;
        private double basicDeadLoad;
        private double basicLiveLoad;
        private bool wallLoad;
        /// <summary>
        /// Neither Equals nor Copy reads this field; Clone carries it over through MemberwiseClone.
        /// </summary>
        private ITrussUserLoadConnectionInfo hangerConnectionInfo;

        public QuickLoad()
		{
			Initialize();
		}

		/// <summary>
		/// iMbr is cast to QuickLoadApplyEnum without a range check, so any int is stored. Unlike
		/// Initialize, this constructor sets SplitLoad to false and keeps the passed point and
		/// LoadAttrib instead of making new ones.
		/// </summary>
		public QuickLoad(int iLoadCode, Guid loadID, LoadAttrib pLd, int iMbr, string loadCaseName, Point2D fptPnt, int iFaceCode, int iCombID)
		{
			LCCode = iLoadCode;
			Pnt = fptPnt;
			Member = (QuickLoadApplyEnum)iMbr;
            UserSelectedLoadCaseName = loadCaseName;
			SplitLoad = false;
			Source = QuickLoadOriginEnum.GRAPHIC_LOAD_DLG;
			FaceCode = iFaceCode;
			ComboLoadID = iCombID;
			ID = loadID;
			Load = pLd;
			BasicConstrSnowLoad = 0;
			BasicFloorLoad = 0;
			BasicDeadLoad = 0;
            BasicLiveLoad = 0;
            WallLoad = false;
            HangerConnectionInfo = null;
        }

		/// <summary>
		/// Resets the fields to defaults: ADD_TO_ALL, split on, an empty name and GUID, and new
		/// Point2D and LoadAttrib instances. The parameterless constructor calls it, so a derived
		/// override runs before the derived constructor body.
		/// </summary>
		public virtual void Initialize()
		{
			LCCode = 0;
			Pnt = new Point2D();
			Member = QuickLoadApplyEnum.ADD_TO_ALL;
			UserSelectedLoadCaseName = string.Empty;
			SplitLoad = true;
			Source = QuickLoadOriginEnum.GRAPHIC_LOAD_DLG;
			FaceCode = 0;
			ComboLoadID = 0;
			ID = Guid.Empty;
			Load = new LoadAttrib();
			BasicConstrSnowLoad = 0;
			BasicFloorLoad = 0;
			BasicDeadLoad = 0;
			BasicLiveLoad = 0;
			WallLoad = false;
            HangerConnectionInfo = null;
        }

		public int LCCode
		{
			set
			{
				lcCode = value;
			}
			get
			{
				return lcCode;
			}
		}
		public Point2D Pnt
		{
			set
			{
				pnt = value;
			}
			get
			{
				return pnt;
			}
		}
		public QuickLoadApplyEnum Member
		{
			set
			{
				member = value;
			}
			get
			{
				return member;
			}
		}
        public string UserSelectedLoadCaseName
        {
            set
            {
                userSelectedLoadCaseName = value;
            }
            // The getter never returns null, because a null name reads as an empty string, so
            // Equals treats null and empty names as the same.
            get
            {
                if (userSelectedLoadCaseName != null) 
                    return userSelectedLoadCaseName;
                else
                    return "";
            }
        }

        public ITrussUserLoadConnectionInfo HangerConnectionInfo
        {
            set
            {
                hangerConnectionInfo = value;
            }
            get
            {
                return hangerConnectionInfo;
            }
        }

		public bool SplitLoad
		{
			set
			{
				splitLoad = value;
			}
			get
			{
				return splitLoad;
			}
		}
		public Guid ID
		{
			set
			{
				loadID = value;
			}
			get
			{
				return loadID;
			}
		}
		public LoadAttrib Load
		{
			set
			{
				load = value;
			}
			get
			{
				return load;
			}
		}
		public QuickLoadOriginEnum Source
		{
			set
			{
				source = value;
			}
			get
			{
				return source;
			}
		}
		public int FaceCode
		{
			set
			{
				faceCode = value;
			}
			get
			{
				return faceCode;
			}
		}
		public int ComboLoadID
		{
			set
			{
				comboLoadID = value;
			}
			get
			{
				return comboLoadID;
			}
		}
		public double BasicConstrSnowLoad
		{
			set
			{
				basicConstrSnowLoad = value;
			}
			get
			{
				return basicConstrSnowLoad;
			}
		}
		public double BasicFloorLoad
		{
			set
			{
				basicFloorLoad = value;
			}
			get
			{
				return basicFloorLoad;
			}
		}
		public double BasicLiveLoad
		{
			set
			{
				basicLiveLoad = value;
			}
			get
			{
				return basicLiveLoad;
			}
		}
		public double BasicDeadLoad
		{
			set
			{
				basicDeadLoad = value;
			}
			get
			{
				return basicDeadLoad;
			}
		}

		public bool WallLoad
		{
			set
			{
				wallLoad = value;
			}
			get
			{
				return wallLoad;
			}
		}

        /// <summary>
        /// Only an LCCode of 0 can give true. With a non-empty name, the result is true unless the
        /// name contains "All" (case-sensitive). With no name, it is true only for a positive
        /// Member outside 111 to 114: a Member cast from 5 gives true, while ADD_TO_ALL (112) and
        /// the negative legacy values give false.
        /// </summary>
        public bool IsAddedToSingleLoadCase()
        {
            if (LCCode == 0)
            {
                if (UserSelectedLoadCaseName != null && UserSelectedLoadCaseName.Length > 0)
                {
                    if (!UserSelectedLoadCaseName.Contains("All"))
                        return true;
                }
                else
                {
                    if ((int)Member > 0 && Member != QuickLoadApplyEnum.ADD_ONLY_IF_EXIST && Member != QuickLoadApplyEnum.ADD_ONLY_IF_MEMBER_CONTAINS_A_VARIABLE_LOAD &&
                    Member != QuickLoadApplyEnum.ADD_ONLY_IF_MEMBER_HAS_LOAD && Member != QuickLoadApplyEnum.ADD_TO_ALL)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Two null references, or the same instance, are equal. A null left side against a
        /// non-null right side is not. Otherwise Equals decides.
        /// </summary>
        public static bool operator ==(QuickLoad s1, QuickLoad s2)
        {
            if ((object)s1 == (object)s2)
                return true;
            return (object)s1 != null && s1.Equals(s2);
        }

        public static bool operator !=(QuickLoad s1, QuickLoad s2)
        {
            if ((object)s1 == (object)s2)
                return false;
            return (object)s1 == null || !s1.Equals(s2);
        }

        /// <summary>
        /// Both sides must have exactly the same runtime type. ID and HangerConnectionInfo are
        /// never compared, and Pnt is checked with Point2DUtils.AreSamePoint.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;
            QuickLoad ql = (QuickLoad)obj;
            bool same = lcCode == ql.LCCode && load.Equals(ql.Load) && member == ql.Member && UserSelectedLoadCaseName == ql.UserSelectedLoadCaseName
                        && Point2DUtils.AreSamePoint(pnt, ql.Pnt) && splitLoad == ql.SplitLoad && source == ql.Source && faceCode == ql.FaceCode && comboLoadID == ql.ComboLoadID;
            if (same)
            {
                // Code 3 also compares the wall flag and all four basic loads, and code 4 compares
                // only the live and dead ones. Any other code ignores them, so two code-1 loads
                // that differ only in BasicDeadLoad are equal.
                if (lcCode == 3)
                    same = wallLoad == ql.WallLoad && basicConstrSnowLoad == ql.BasicConstrSnowLoad && basicFloorLoad == ql.BasicFloorLoad &&
                    basicLiveLoad == ql.BasicLiveLoad && basicDeadLoad == ql.BasicDeadLoad;
                else if (lcCode == 4)
                    same = basicLiveLoad == ql.BasicLiveLoad && basicDeadLoad == ql.BasicDeadLoad;               
            }
            return same;
        }

        /// <summary>
        /// Equals always compares ComboLoadID, so equal loads share this hash. Loads with the same
        /// combo ID all get the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return ComboLoadID;
        }

        public virtual object Clone()
		{
			// MemberwiseClone copies every field as it stands. Load then gets its own clone, so
			// editing the copy's load leaves the original's load alone.
			QuickLoad obj = (QuickLoad)MemberwiseClone();
			obj.Load = (LoadAttrib)Load.Clone();
			return obj;
		}

		public virtual void Copy(QuickLoad from)
		{
			// Nothing happens for a null source or when copying onto itself. HangerConnectionInfo
			// is not copied, and a null Load stays null instead of being cloned.
			if (from == (QuickLoad)null || (object)this == (object)from)
				return;
			LCCode = from.LCCode;
			Pnt = from.Pnt;
			Member = from.Member;
			UserSelectedLoadCaseName = from.UserSelectedLoadCaseName;
			SplitLoad = from.SplitLoad;
			Source = from.Source;
			FaceCode = from.FaceCode;
			ComboLoadID = from.ComboLoadID;
			BasicConstrSnowLoad = from.BasicConstrSnowLoad;
			BasicFloorLoad = from.BasicFloorLoad;
			BasicDeadLoad = from.BasicDeadLoad;
			BasicLiveLoad = from.BasicLiveLoad;
			WallLoad = from.WallLoad;
			ID = from.ID;
			Load = from.Load == (LoadAttrib)null ? null : (LoadAttrib)from.Load.Clone();
		}
	}

	//-----------------------------------------------
	// QuickLoadList
	// This is a list of quick loads
	//-----------------------------------------------
	[Serializable]
	public class QuickLoadList : ExtendedList<QuickLoad>
	{
		public int Find(QuickLoad m)
		{
			return base.IndexOf(m);
		}

        public static bool operator ==(QuickLoadList s1, QuickLoadList s2)
        {
            if ((object)s1 == (object)s2)
                return true;
            return (object)s1 != null && s1.Equals(s2);
        }

        public static bool operator !=(QuickLoadList s1, QuickLoadList s2)
        {
            if ((object)s1 == (object)s2)
                return false;
            return (object)s1 == null || !s1.Equals(s2);
        }

        /// <summary>
        /// Two lists of the same exact type and count are equal when each entry matches the entry
        /// at the same index by QuickLoad.Equals. A null entry on this side is passed over without
        /// a comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;
            QuickLoadList qll = (QuickLoadList)obj;
            if (this.Count != qll.Count)
                return false;
            for (int i = 0; i < qll.Count; i++)
            {
                QuickLoad ql1 = this[i];
                QuickLoad ql2 = qll[i];
                if (ql1 != null)
                {
                    if (!ql1.Equals(ql2))
                        return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
