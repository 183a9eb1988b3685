/*
 * Models one structural load case and an ordered list of such cases. A LoadCase holds
 * identification numbers, check settings and duration factors, a LoadList of loads, and two lazily
 * created lists of deflection and reaction sub-cases. Its origin is a bit-flag set that the Is...
 * properties read and the SetAs... methods change. Equality compares the settings, and compares
 * the loads as an unordered multiset; Clone and Copy give the copy its own load and sub-case
 * lists. LoadCaseList adds lookups by number, ID and name, and aggregates values over all its
 * cases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.Analogs.LoadCombination;
using LormeNix.BuildingCode;
using LormeNix.BuildingCode.NorthAmerica.DeadLoads;
using LormeNix.BuildingCode.NorthAmerica.LiveLoads;
using LormeNix.BuildingCode.NorthAmerica.Settings;
using LormeNix.BuildingCode.NorthAmerica.Wind;
using LormeNix.BuildingCode.Settings;
using LormeNix.Foundation.Utilities.LormeNixException;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry.Utilities;
using LormeNix.ModeledTruss.Interface;
using LormeNix.Objects.Analogs;
using LormeNix.Objects.Loading;
using LormeNix.Defaults;
using LormeNix.Analogs.Interface;
using LormeNix.Analogs.Analysis;
using LormeNix.Geometry.Objects;
using LormeNix.Loading;
using LormeNix.Parts.ExtendedMembers;
using LormeNix.Pieces.Objects;
using LormeNix.Truss.Model;


namespace LormeNix.Loading
{
    [Serializable]
    public class LoadCase : ICloneable, ISerializable, IDeserializationCallback
    {
        public static readonly string NONE_STRING = "<None>";

        public LoadCase()
        {
            Initialize();
            // Stamping the current version here means OnDeserialization's clamp can only act on
            // objects read back with the older version value.
            serializedVersion = (byte)FileVersion.Current;
        }

        public LoadCase(SerializationInfo info, StreamingContext context)
        {
            // Initialize is not run on this path, so field values, serializedVersion included,
            // come only from what SetFields restores; OnDeserialization then checks the version.
            SerializationHelper.SetFields(this, info, context);
        }

        #region Fields

        private string loadCaseName;
        private int loadCaseNumber;
        private int lcID;
        private int lcTemplateSerNo;
        private CheckTypeEnum checkType;
        private int lCombCode;
        private int dominLoad;
        private double dolWoodWet;
        private double dolWoodDry;
        private double dolNail;
        private double dolPlate;
        private bool useLCombDOL;
        private bool repStress;
        private LimitedAccessLoadEnum limitedAccessLoadAdded;
        private string testsOn;
        /// <summary>
        /// A bit-flag set of LoadCaseOriginEnum values: several flags can be set at once, and each
        /// Is... property tests one of them.
        /// </summary>
        private LoadCaseOriginEnum origin;
        private LoadList loadList;
        private bool userLoadsAdded;
        private bool unbalanced;
        /// <summary>
        /// Bit mask: bit n set means load subset n is present, as HasLoadSubSet reads it.
        /// </summary>
        private long loadTypes;
        private int dragLoadCondition;
        private LoadCaseChangesEnum loadCaseChanges;
        /// <summary>
        /// Both sub-case lists stay null until their getters create them; TotalSubLoadCases and
        /// TotalReactionSubLoadCases report -1 while they are null.
        /// </summary>
        private List<DeflectionSubLoadCase> deflectionSubLoadCases;
        private List<ReactionSubLoadCase> reactionSubLoadCases;
        /// <summary>
        /// Compared with FileVersion values in OnDeserialization.
        /// </summary>
        private byte serializedVersion;
        private int lastDeflectionSubLoadCaseIndexOfSubLCInfoArray;

        #endregion

        /// <summary>
        /// Resets every field to its default. LoadList is left null, so HasWind, HasSnow, the
        /// Abs... properties, CountLoad, the SetAsCreated... methods and the other members that
        /// walk or dereference the load list need a list assigned first. Origin starts as AUTO
        /// alone, and both sub-case lists start null.
        /// </summary>
        public virtual void Initialize()
        {
            LoadCaseName = "User Define";
            LoadCaseNumber = 1;
            LCID = 0;
            LCTemplateSerNo = -1;
            CheckType = CheckTypeEnum.ALLOW;
            LCombCode = -1;
            DominLoad = -1;
            DOLWoodWet = 1.00;
            DOLWoodDry = 1.00;
            DOLNail = 1.00;
            DOLPlate = 1.00;
            UseLCombDOL = true;
            RepStress = true;
            LimitedAccessLoadAdded = LimitedAccessLoadEnum.NO_LAL;
            TestsOn = "<NONE>";
            Origin = LoadCaseOriginEnum.AUTO;
            LoadList = null;
            UserLoadsAdded = false;
            Unbalanced = false;
            LoadTypes = 0;
            DragLoadCondition = -1;
            LoadCaseChanges = LoadCaseChangesEnum.NO_CHANGES;
            LastDeflectionSubLoadCaseIndexOfSubLCInfoArray = -1;
            reactionSubLoadCases = null;
            deflectionSubLoadCases = null;
        }

        public string LoadCaseName
        {
            get { return loadCaseName; }
            set { loadCaseName = value; }
        }
        public int LoadCaseNumber
        {
            get { return loadCaseNumber; }
            set { loadCaseNumber = value; }
        }
        public int LCID
        {
            get { return lcID; }
            set { lcID = value; }
        }
        public int LCTemplateSerNo
        {
            get { return lcTemplateSerNo; }
            set { lcTemplateSerNo = value; }
        }
        public CheckTypeEnum CheckType
        {
            get { return checkType; }
            set { checkType = value; }
        }
        public int LCombCode
        {
            get { return lCombCode; }
            set { lCombCode = value; }
        }
        public int DominLoad
        {
            get { return dominLoad; }
            set { dominLoad = value; }
        }
        public double DOLWoodWet
        {
            get { return dolWoodWet; }
            set { dolWoodWet = value; }
        }
        public double DOLWoodDry
        {
            get { return dolWoodDry; }
            set { dolWoodDry = value; }
        }
        public double DOLNail
        {
            get { return dolNail; }
            set { dolNail = value; }
        }
        public double DOLPlate
        {
            get { return dolPlate; }
            set { dolPlate = value; }
        }
        public bool UseLCombDOL
        {
            get { return useLCombDOL; }
            set { useLCombDOL = value; }
        }
        public bool RepStress
        {
            get { return repStress; }
            set { repStress = value; }
        }
        public LimitedAccessLoadEnum LimitedAccessLoadAdded
        {
            get { return limitedAccessLoadAdded; }
            set { limitedAccessLoadAdded = value; }
        }
        public string TestsOn
        {
            get { return testsOn; }
            set { testsOn = value; }
        }
        public LoadCaseOriginEnum Origin
        {
            get { return origin; }
            set { origin = value; }
        }
        public LoadList LoadList
        {
            get { return loadList; }
            set { loadList = value; }
        }
        public bool UserLoadsAdded
        {
            get { return userLoadsAdded; }
            set { userLoadsAdded = value; }
        }
        public bool Unbalanced
        {
            get { return unbalanced; }
            set { unbalanced = value; }
        }
        public long LoadTypes
        {
            get { return loadTypes; }
            set { loadTypes = value; }
        }
        public bool HasWind
        {
            get
            {
                // Returns true at the first load in the external or internal wind set, without
                // scanning the rest.
                foreach (LoadAttrib load in LoadList)
                {
                    if (load.LoadSet == LoadSetEnum.ExW)
                        return true;
                    if (load.LoadSet == LoadSetEnum.InW)
                        return true;
                }
                return false;
            }
        }
        public bool HasSnow
        {
            get
            {
                // The same scan as HasWind, but for the SNOW load set only.
                foreach (LoadAttrib load in LoadList)
                {
                    if (load.LoadSet == LoadSetEnum.SNOW)
                        return true;
                }
                return false;
            }
        }
        public int DragLoadCondition
        {
            get { return dragLoadCondition; }
            set { dragLoadCondition = value; }
        }
        public LoadCaseChangesEnum LoadCaseChanges
        {
            get { return loadCaseChanges; }
            set { loadCaseChanges = value; }
        }
        public bool IsAuto
        {
            get
            {
                // Each Is... flag property masks origin with one flag, so a case can be, for
                // example, AUTO and TEMP at once. Flags are removed only by assigning Origin, by
                // SetAsPermanent or SetAsNotSeed, or by the SetAsCreated... methods that reset
                // origin to NONAME.
                if ((origin & LoadCaseOriginEnum.AUTO) == 0)
                    return false;
                return true;
            }
        }
        public bool IsTemp
        {
            get
            {
                if ((origin & LoadCaseOriginEnum.TEMP) == 0)
                    return false;
                return true;
            }
        }
        public bool IsEdit
        {
            get
            {
                if ((origin & LoadCaseOriginEnum.EDIT) == 0)
                    return false;
                return true;
            }
        }
        public bool IsModified
        {
            get
            {
                if ((origin & LoadCaseOriginEnum.MODIFIED) == 0)
                    return false;
                return true;
            }
        }
        public bool IsEditIndividualLC
        {
            get
            {
                if ((origin & LoadCaseOriginEnum.EDIT_INDIVIDUAL_LC) == 0)
                    return false;
                return true;
            }
        }
        public bool IsSeed
        {
            get
            {
                if ((origin & LoadCaseOriginEnum.SEED) == 0)
                    return false;
                return true;
            }
        }
        public bool IsReadOnly
        {
            get
            {
                if ((origin & LoadCaseOriginEnum.READONLY) == 0)
                    return false;
                return true;
            }
        }
        /// <summary>
        /// Created user defined is a load case that masquerades as a freeform loadcase. It is of user defined type, and its name contains user defined
        /// </summary>
        public bool IsCreatedUserDefined
        {
            //LCIDs are user defined if less than 1000, not by iteself
            get 
            {
                // All three conditions must hold: an LCID of at least 1000, a template serial
                // number of exactly 0, and a name containing "User defined" with that exact
                // casing. For example, LCID 1005 with serial 0 and name "User defined 2" gives
                // true, while LCID 999 with the same name gives false.
                if(LCID < 1000 || LCTemplateSerNo != 0 || !LoadCaseName.Contains("User defined"))
                {
                    return false;
                }
                return true; 
            }
        }
        public bool IsReversalLC
        {
            get
            {
                if ((origin & LoadCaseOriginEnum.REVERSAL) == 0)
                    return false;
                return true;
            }
        }
        public bool IsSolarDesignLC
        {
            get
            {
                if ((origin & LoadCaseOriginEnum.SOLAR_DESIGN_LC) == 0)
                    return false;
                return true;
            }
        }
        public bool IsSnowPatternLC
        {
            get
            {
                if ((origin & LoadCaseOriginEnum.SNOW_PATTERN_LC) == 0)
                    return false;
                return true;
            }
        }
        public bool IsSnowPartialLC
        {
            get
            {
                if ((origin & LoadCaseOriginEnum.SNOW_PARTIAL_LC) == 0)
                    return false;
                return true;
            }
        }
        public PressureDirection InternalWindPressureDirection
        {
            // This property and the three below forward to loadList without a null check, so they
            // need LoadList assigned.
            get { return loadList.InternalWindPressureDirection; }
        }
        public LoadAttrib AbsMaxComp
        {
            get { return loadList.AbsMaxComp; }
        }
        public LoadAttrib AbsMinComp
        {
            get { return loadList.AbsMinComp; }
        }
        public bool IsLoadAddedByUser
        {
            get { return loadList.IsLoadAddedByUser; }
        }

        public bool LoadCaseNameContains(string szValue)
        {
            // Lower-cases both sides, so "Dead" matches a name of "DEAD + LIVE"; an empty szValue
            // matches any name.
            return (loadCaseName.ToLower().Contains(szValue.ToLower()));
        }

        public List<DeflectionSubLoadCase> DeflectionSubLoadCases
        {
            get
            {
                // Creates and stores an empty list on first read, so after any read this list
                // counts as present in TotalSubLoadCases.
                if (deflectionSubLoadCases == null)
                {
                    deflectionSubLoadCases = new List<DeflectionSubLoadCase>();
                }
                return deflectionSubLoadCases;
            }
        }

        public string GetDeflectionSubLoadCaseTitle(int deflectionSubLoadCaseIndex, bool isCanadian)
        {
            // An index equal to Count or higher returns NONE_STRING, so with 3 sub-cases indexes
            // 0, 1 and 2 give titles. A negative index is not guarded here.
            if (deflectionSubLoadCases == null || deflectionSubLoadCaseIndex >= deflectionSubLoadCases.Count)
            {
                return NONE_STRING;
            }
            // Reads the field rather than the property, so asking for a title never creates the
            // list.
            return deflectionSubLoadCases[deflectionSubLoadCaseIndex].GetTitle(isCanadian);
        }

        public int TotalSubLoadCases
        {
            get
            {
                // Returns -1 only when neither list has been created; a created empty list counts
                // as 0. With 2 deflection and 3 reaction sub-cases the result is 5, and with only
                // an empty reaction list created it is 0.
                if (deflectionSubLoadCases == null && reactionSubLoadCases == null)
                {
                    return -1;
                }

                if (deflectionSubLoadCases == null)
                {
                    return reactionSubLoadCases.Count;
                }

                if (reactionSubLoadCases == null)
                {
                    return deflectionSubLoadCases.Count;
                }

                return deflectionSubLoadCases.Count + reactionSubLoadCases.Count;
            }
        }

        public int TotalReactionSubLoadCases
        {
            get
            {
                // Tells a list that was never created (-1) apart from an empty one (0).
                if (reactionSubLoadCases != null)
                {
                    return (reactionSubLoadCases.Count);
                }
                else
                {
                    return (-1);
                }
            }
        }

        public int LastDeflectionSubLoadCaseIndexOfSubLCInfoArray
        {
            get { return lastDeflectionSubLoadCaseIndexOfSubLCInfoArray; }
            set { lastDeflectionSubLoadCaseIndexOfSubLCInfoArray = value; }
        }

        public List<ReactionSubLoadCase> ReactionSubLoadCases
        {
            get
            {
                // Created lazily, like DeflectionSubLoadCases. IsUpliftLoadCase, GetLoadsOrigin,
                // Clone and Copy read it through this getter, so calling any of them creates it.
                if (reactionSubLoadCases == null)
                {
                    reactionSubLoadCases = new List<ReactionSubLoadCase>();
                }
                return reactionSubLoadCases;
            }
        }

        public bool IsDragMinMaxLoadCase()
        {
            // Needs both the SEED origin flag and a template serial number that
            // LoadCaseTemplate.IsDragMinMaxLoadCaseTemplate accepts.
            return (IsSeed && LoadCaseTemplate.IsDragMinMaxLoadCaseTemplate(LCTemplateSerNo));
        }

        public bool IsFloorLoadCase()
        {
            return (LoadCaseTemplate.IsFloorTemplate(LCTemplateSerNo));
        }

        public bool IsUpliftLoadCase()
        {
            // True when any reaction sub-case has load type ExW, or has load type E while
            // LoadCaseTemplate.IsFloorDragWTemplate accepts this case's template. With no reaction
            // sub-cases the result is false.
            foreach (ReactionSubLoadCase reactionSubLoadCase in ReactionSubLoadCases)
            {
                if (reactionSubLoadCase.LoadType == LoadSetEnum.ExW || (reactionSubLoadCase.LoadType == LoadSetEnum.E && LoadCaseTemplate.IsFloorDragWTemplate(LCTemplateSerNo)))
                {
                    return true;
                }
            }
            return false;
        }

        public int GetLoadsOrigin()
        {
            int loadOrgin = 0;
            // ORs the Origin values of all loads into one mask, but only when at least one
            // reaction sub-case exists; otherwise the result is 0. For example, loads with origin
            // values 1 and 4 give 5, and repeated values add nothing.
            if (ReactionSubLoadCases.Count > 0)
            {
                foreach (LoadAttrib load in LoadList)
                {
                    loadOrgin |= (int)load.Origin;
                }
            }

            return loadOrgin;
        }

        public override bool Equals(Object obj)
        {
            // If parameter is null return false.
            if (obj == null)
                return false;

            // If parameter is not a LoadCase of the same type return false.
            if (this.GetType() != obj.GetType())
                return false;

            // The following are compared exactly: check type, LCombCode, DominLoad, both flags,
            // the limited-access setting, TestsOn and the load-type mask. The four duration
            // factors are cast to float and compared with a 0.1 tolerance through
            // Tolerance.IsNearEqual. LoadCaseName, LoadCaseNumber, LCID, LCTemplateSerNo, Origin
            // and the sub-case lists do not take part.
            LoadCase l2 = (LoadCase)obj;
            bool isEquals = true;

            //LoadCase
            if (this.checkType != l2.CheckType)
                return false;
            if (this.lCombCode != l2.LCombCode)
                return false;
            if (this.dominLoad != l2.DominLoad)
                return false;
            if (!Tolerance.IsNearEqual((float)this.dolWoodWet, (float)l2.DOLWoodWet, 0.1f))
                return false;
            if (!Tolerance.IsNearEqual((float)this.dolWoodDry, (float)l2.DOLWoodDry, 0.1f))
                return false;
            if (!Tolerance.IsNearEqual((float)this.dolNail, (float)l2.DOLNail, 0.1f))
                return false;
            if (!Tolerance.IsNearEqual((float)this.dolPlate, (float)l2.DOLPlate, 0.1f))
                return false;
            if (this.useLCombDOL != l2.UseLCombDOL)
                return false;
            if (this.repStress != l2.RepStress)
                return false;
            if (this.limitedAccessLoadAdded != l2.LimitedAccessLoadAdded)
                return false;
            if (this.testsOn.CompareTo(l2.TestsOn) != 0)
                return false;
            if (this.loadTypes != l2.LoadTypes)
                return false;

            //Loadlist
            if (this.loadList.Count != l2.LoadList.Count)
                return false;
            // Working on a clone leaves l2's own list untouched. Removing each matched load stops
            // one load in l2 from pairing with two equal loads here, so [A, A] against [A, B]
            // fails on the second A.
            LoadList ll2 = (LoadList)l2.loadList.Clone();
            bool bStillFound = true;
            // The outer loop stops as soon as one load finds no partner.
            for (int curIdx = 0; curIdx < this.loadList.Count && bStillFound != false; curIdx++)
            {
                LoadAttrib la1 = this.loadList[curIdx];
                bStillFound = false;
                for (int lastIdx = 0; lastIdx < ll2.Count; lastIdx++)
                {
                    LoadAttrib la2 = ll2[lastIdx];
                    // Uses LoadAttrib's == operator, with whatever equality it defines.
                    if (la1 == la2)
                    {
                        bStillFound = true;
                        ll2.RemoveAt(lastIdx);
                        break;
                    }
                }
            }

            if (!bStillFound) isEquals = false;

            return isEquals;
        }

        /// <summary>
        /// ReferenceEquals covers both-null and same-instance; the object casts keep the null tests
        /// from calling this operator again.
        /// </summary>
        public static bool operator ==(LoadCase l1, LoadCase l2)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(l1, l2))
            {
                return true;
            }
            // If one is null, but not both, return false.
            if (((object)l1 == null) || ((object)l2 == null))
            {
                return false;
            }
            // Return true if the fields match:

            return l1.Equals(l2);
        }
        /// <summary>
        /// The mirror image of ==, negating Equals for two distinct non-null cases.
        /// </summary>
        public static bool operator !=(LoadCase l1, LoadCase l2)
        {
            // If both are null, or both are same instance, return false.
            if (System.Object.ReferenceEquals(l1, l2))
            {
                return false;
            }
            // If one is null, but not both, return true.
            if (((object)l1 == null) || ((object)l2 == null))
            {
                return true;
            }
            // Return true if the fields differ:
            return !l1.Equals(l2);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void AddOrgCharact(int charact)
        {
            // ORs raw flag bits into origin: existing flags are kept, and setting a flag twice
            // changes nothing.
            origin = (LoadCaseOriginEnum)((int)origin | charact);
        }

        public void SetAsReversalLC()
        {
            AddOrgCharact((int)LoadCaseOriginEnum.REVERSAL);
        }

        public void SetAsTemp()
        {
            AddOrgCharact((int)LoadCaseOriginEnum.TEMP);
        }

        public void SetAsEdit()
        {
            AddOrgCharact((int)LoadCaseOriginEnum.EDIT);
        }

        public void SetAsModified()
        {
            AddOrgCharact((int)LoadCaseOriginEnum.MODIFIED);
        }

        public void SetAsPermanent()
        {
            // Clears only TEMP and leaves all other origin flags as they are.
            origin &= ~LoadCaseOriginEnum.TEMP;
        }

        public void SetAsEditIndividualLC()
        {
            AddOrgCharact((int)LoadCaseOriginEnum.EDIT_INDIVIDUAL_LC);
        }

        public void SetAsCreatedManual()
        {
            // Assigning NONAME first drops every earlier flag, leaving NONAME plus TEMP and EDIT;
            // making the SetAs calls first would keep stale flags. Each load is then marked as
            // well, so loadList must not be null.
            origin = LoadCaseOriginEnum.NONAME;
            SetAsTemp();
            SetAsEdit();
            for (int i = 0; i < loadList.Count; i++)
            {
                loadList[i].SetAsCreatedManual();
            }
        }

        public void SetAsCreatedUserDefined()
        {
            // The same reset as SetAsCreatedManual, plus EDIT_INDIVIDUAL_LC. It also sets
            // LCTemplateSerNo to 0, one of the three conditions IsCreatedUserDefined checks; LCID
            // and the name are left unchanged.
            origin = LoadCaseOriginEnum.NONAME;
            LCTemplateSerNo = 0;
            SetAsTemp();
            SetAsEdit();
            SetAsEditIndividualLC();
            foreach (LoadAttrib load in loadList)
            {
                load.SetAsCreatedUserDefined();
            }
        }

        public void SetAsSeed()
        {
            AddOrgCharact((int)LoadCaseOriginEnum.SEED);
        }

        public void SetAsNotSeed()
        {
            // Clears only the SEED flag.
            origin &= ~LoadCaseOriginEnum.SEED;
        }

        public bool HasLoadSubSet(int type)
        {
            // Tests bit number type of loadTypes. For example, type 3 checks mask 8, which is true
            // for a mask of 13 (binary 1101) and false for 5 (binary 0101).
            return (loadTypes & (1L << type)) > 0;
        }

        // Part 189 asks by the subset itself.
        public bool HasLoadSubSet(LoadSubSetEnum type)
        {
            return HasLoadSubSet((int)type);
        }

        public int CountLoad(LoadAttrib load)
        {
            // Counts loads equal under LoadAttrib's == operator, so each duplicate is counted.
            int cnt = 0;
            for (int i = 0; i < loadList.Count; i++)
            {
                if (loadList[i] == load)
                    cnt++;
            }
            return cnt;
        }

        public bool SystemLoadsAreTheSame(LoadCase lcToCompare, float tolerance)
        {
            // Only loads that are not user supplied are compared, and order is ignored. tempList1
            // holds a LoadList behind a List type; only tempList2 needs LoadList's HasSimilarLoad.
            List<LoadAttrib> tempList1 = new LoadList();
            LoadList tempList2 = new LoadList();

            tempList1.AddRange(LoadList.Where(load => !load.IsUserSupplied));
            tempList2.AddRange(lcToCompare.LoadList.Where(load => !load.IsUserSupplied));

            foreach (LoadAttrib load in tempList1)
            {
                // HasSimilarLoad returns an index or -1. Each claimed load is removed so it cannot
                // match a second load from this case.
                int index = tempList2.HasSimilarLoad(load, tolerance);

                //if we find a comparable load, remove it from the list
                if (index > -1)
                {
                    tempList2.RemoveAt(index);
                }
                //if we dont then theyre not the same
                else
                {
                    return false;
                }
            }

            //if we have stuff left over, theyre not the same
            if (tempList2.Any()) return false;

            return true;

        }

        #region ICloneable Members

        public virtual object Clone()
        {
            // MemberwiseClone shares every reference, so the load list and both sub-case lists are
            // replaced with copies afterwards. The sub-case lists are read through their getters,
            // so this also creates empty lists on the source case when they were null.
            LoadCase lc = (LoadCase)MemberwiseClone();
            lc.loadList = loadList == null ? null : (LoadList)loadList.Clone();
            lc.reactionSubLoadCases = CloneHelper.DeepClone<ReactionSubLoadCase>(ReactionSubLoadCases);
            lc.deflectionSubLoadCases = CloneHelper.DeepClone<DeflectionSubLoadCase>(DeflectionSubLoadCases);
            return lc;
        }

        public virtual void Copy(LoadCase from)
        {
            // Overwrites this case in place with from's values and keeps this object's identity;
            // copying from null or from itself does nothing.
            if (from == null || ReferenceEquals(this, from))
                return;

            LoadCaseName = from.LoadCaseName;
            LoadCaseNumber = from.LoadCaseNumber;
            LCID = from.LCID;
            LCTemplateSerNo = from.LCTemplateSerNo;
            CheckType = from.CheckType;
            LCombCode = from.LCombCode;
            DominLoad = from.DominLoad;
            DOLWoodWet = from.DOLWoodWet;
            DOLWoodDry = from.DOLWoodDry;
            DOLNail = from.DOLNail;
            DOLPlate = from.DOLPlate;
            UseLCombDOL = from.UseLCombDOL;
            RepStress = from.RepStress;
            LimitedAccessLoadAdded = from.LimitedAccessLoadAdded;
            TestsOn = from.TestsOn;
            Origin = from.Origin;
            UserLoadsAdded = from.UserLoadsAdded;
            Unbalanced = from.Unbalanced;
            LoadTypes = from.LoadTypes;
            DragLoadCondition = from.DragLoadCondition;
            LoadCaseChanges = from.LoadCaseChanges;
            LastDeflectionSubLoadCaseIndexOfSubLCInfoArray = from.LastDeflectionSubLoadCaseIndexOfSubLCInfoArray;
            // Keeps the existing LoadList instance when there is one and fills it through
            // LoadList.Copy, so outside references to it see the new loads. A null source list
            // makes this one null.
            LoadList = (from.LoadList == null) ? null : ((LoadList == null) ? new LoadList() : LoadList);
            if (LoadList != null)
            {
                LoadList.Copy((from.LoadList));
            }

            // Clear runs first so old entries do not remain. Each sub-case is copied through its
            // own Copy, so the two cases do not share sub-case objects.
            ReactionSubLoadCases.Clear();
            foreach (ReactionSubLoadCase reactionSubLoadCase in from.ReactionSubLoadCases)
            {
                ReactionSubLoadCases.Add(reactionSubLoadCase.Copy());
            }

            DeflectionSubLoadCases.Clear();
            foreach (DeflectionSubLoadCase deflectionSubLoadCase in from.DeflectionSubLoadCases)
            {
                DeflectionSubLoadCases.Add(deflectionSubLoadCase.Copy());
            }
        }

        #endregion

        #region ISerializable Members BECAREFUL OF VERSION

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writing is delegated to SerializationHelper.GetFieldData; reading goes through
            // SetFields in the deserialization constructor.
            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion

        #region IDeserializationCallback Members

        public void OnDeserialization(Object sender)
        {
            //Version 0 sometimes exported out plate metal duration factors that were higher than 1; clamp them when those files are reimported.
            if (serializedVersion == (byte)FileVersion.WrongPlateMetalDOL)
            {
                if (DOLPlate > 1)
                    DOLPlate = 1;
                serializedVersion = (byte)FileVersion.Current;
            }
        }

        /// <summary>
        /// The values are 0 and 1 by declaration order and are stored as a byte in
        /// serializedVersion.
        /// </summary>
        private enum FileVersion
        {
            WrongPlateMetalDOL,
            Current
        }

        #endregion
    }

    /// <summary>
    /// Adds list-wide flags and lookups to ExtendedList; the lookups scan in list order and return
    /// the first match.
    /// </summary>
    [Serializable]
    public class LoadCaseList : ExtendedList<LoadCase>
    {
        private bool isDirty;
        private bool lcDeleted;
        private long autoLoadCaseCode;

        public override void Initialize()
        {
            // Resets the three list flags after the base reset.
            base.Initialize();
            IsDirty = false;
            LCDeleted = false;
            AutoLoadCaseCode = 0;
        }

        public bool IsDirty
        {
            get { return isDirty; }
            set { isDirty = value; }
        }
        public bool LCDeleted
        {
            get { return lcDeleted; }
            set { lcDeleted = value; }
        }
        public long AutoLoadCaseCode
        {
            // A stored value only: CalculateAutoLoadCaseCode computes a code but does not assign
            // it here.
            get { return autoLoadCaseCode; }
            set { autoLoadCaseCode = value; }
        }

        #region Properties
        public bool IsLoadAddedByUser
        {
            get
            {
                // True if any case reports a user-added load; an empty list gives false.
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].IsLoadAddedByUser)
                        return true;
                }
                return false;
            }
        }

        public int NextLoadID
        {
            get
            {
                // Takes the largest CombLoadID over every load of every case, starting from 0, and
                // adds one. IDs 3, 7 and 5 give 8; an empty list, or only negative IDs, gives 1.
                int loadID = 0;
                foreach (LoadCase lc in this)
                {
                    foreach (LoadAttrib load in lc.LoadList)
                    {
                        loadID = Math.Max(loadID, load.CombLoadID);
                    }
                }
                return (++loadID);
            }
        }

        public LoadAttrib AbsMaxComp
        {
            get
            {
                // Starts from the first case's candidate, which may be null, and replaces it only
                // with a strictly larger AbsMaxComp, so a tie keeps the earlier case. An empty
                // list gives null.
                LoadAttrib max = null;
                if (Count > 0)
                {
                    max = this[0].AbsMaxComp;
                    for (int i = 1; i < Count; i++)
                    {
                        LoadAttrib absMaxComp = this[i].AbsMaxComp;
                        if (absMaxComp != null && (max == null || max.AbsMaxComp < absMaxComp.AbsMaxComp))
                            max = absMaxComp;
                    }
                }
                return (max);
            }
        }
        public LoadAttrib AbsMinComp
        {
            get
            {
                // The same scan for the smallest AbsMinComp, replaced only when strictly smaller.
                LoadAttrib min = null;
                if (Count > 0)
                {
                    min = this[0].AbsMinComp;
                    for (int i = 1; i < Count; i++)
                    {
                        LoadAttrib absMinComp = this[i].AbsMinComp;
                        if (absMinComp != null && (min == null || min.AbsMinComp > absMinComp.AbsMinComp))
                            min = absMinComp;
                    }
                }
                return (min);
            }
        }
        #endregion

        #region Finders
        public LoadCase FindNumber(int num)
        {
            // Returns the first case with that number, or null.
            for (int i = 0; i < Count; i++)
                if (this[i].LoadCaseNumber == num)
                    return (this[i]);
            return (null);
        }
        public int GetLoadCaseNumber(string selectedLoadCase)
        {
            var loadCase = GetLoadCase(selectedLoadCase);
            // Returns -1 when GetLoadCase finds nothing.
            return loadCase != null ? loadCase.LoadCaseNumber : -1;
        }

        public LoadCase GetLoadCase(string selectedLoadCase)
        {
            // An exact, case-sensitive name match wins first. Otherwise the text is split on '+',
            // and for each case the trimmed pieces found in its name are counted. The first case
            // with the highest count above 1 is returned.
            if (selectedLoadCase == null || selectedLoadCase.Length == 0) return null;

            var loadCase = this.FirstOrDefault(lc => lc.LoadCaseName.Equals(selectedLoadCase));

            if (loadCase != null) return loadCase;

            int lcIndex = -1;
            string[] selectedPieces = selectedLoadCase.Split('+');
            int bestMatch = 0;
            for (int i = 0; i < Count; i++)
            {
                var availableLC = this[i].LoadCaseName;

                // Example: "D + L + S" gives the pieces D, L and S. A case named "D+L" scores 2
                // and one named "D+L+S+W" scores 3, so the latter is chosen. A single-piece query
                // scores at most 1, so it can only match exactly.
                var newBest = selectedPieces.ToList().FindAll(selectedPiece =>
                    availableLC.Contains(selectedPiece.Trim())).Count;

                // Requiring a strictly greater count keeps the earlier case on a tie.
                if (newBest > bestMatch && newBest > 1)
                {
                    bestMatch = newBest;
                    lcIndex = i;
                }
            }

            if (lcIndex < 0) return null;

            return this[lcIndex];
        }

        public LoadCase FindID(int id)
        {
            // Returns the first case with that LCID, or null.
            for (int i = 0; i < Count; i++)
                if (this[i].LCID == id)
                    return (this[i]);
            return (null);
        }
        public int CountLoad(LoadAttrib load)
        {
            // Sums the per-case counts, so a load that appears in two cases counts twice.
            int cnt = 0;
            for (int i = 0; i < Count; i++)
                cnt += this[i].CountLoad(load);
            return (cnt);
        }
        public long CalculateAutoLoadCaseCode()
        {
            // Sums the template serial numbers of AUTO cases and adds 1,000,000 for each such
            // case. Three AUTO cases with serial numbers 10, 20 and 30 give 60 + 3,000,000 =
            // 3,000,060; with no AUTO case the result is 0.
            long sum = 0;
            long lct = 0;
            for (int i = 0; i < Count; i++)
            {
                LoadCase lc = this[i];
                if (lc.IsAuto)
                {
                    sum += lc.LCTemplateSerNo;
                    lct++;
                }
            }
            return (sum + 1000000 * lct);
        }

        public int FindLoadCaseNumber(LoadAttrib load)
        {
            // Uses LoadList.Contains, so the test is whatever equality that list applies. Returns
            // the first holding case's number, or -1.
            for (int i = 0; i < Count; i++)
            {
                LoadCase lc = this[i];
                if (lc.LoadList.Contains(load))
                    return (lc.LoadCaseNumber);
            }
            return -1;
        }
        #endregion

        public bool ContainsLoadSubSet(LoadSubSetEnum loadSubSetEnum)
        {
            // True if any case has this subset's bit set in its LoadTypes mask.
            return (this.Any(lc => lc.HasLoadSubSet((int)loadSubSetEnum)));
        }

        public override void Copy(ExtendedList<LoadCase> from)
        {
            // Copies the items through the base, then the three flags only when from is itself a
            // LoadCaseList; a plain ExtendedList leaves the flags unchanged.
            if (from == null || this == from)
                return;

            base.Copy(from);

            LoadCaseList from2 = from as LoadCaseList;
            if (from2 != null)
            {
                IsDirty = from2.IsDirty;
                LCDeleted = from2.LCDeleted;
                AutoLoadCaseCode = from2.AutoLoadCaseCode;
            }
        }
    }
}
