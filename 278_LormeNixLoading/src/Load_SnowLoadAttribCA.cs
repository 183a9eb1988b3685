/*
 * Holds several small loading types. SnowLoadAttribCA adds six float factors to a LoadAttrib and
 * carries them through Copy and Clone. DeflectionSubLoadCase and ReactionSubLoadCase are read-only
 * records created through NewInstance. The deflection one turns its load sets and factors into a
 * short title such as "D" or "0.5S", using Canadian or US symbol rules. HangerLoadCase keeps a
 * LoadList of attributes with a DOL value, and HangerLoadCaseList merges each case's Begin/End
 * span into one overall extent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using LormeNix.Analogs.Analysis;
using LormeNix.Defaults;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Loading
{
    /// <summary>
    /// Extends LoadAttrib with six float factors that are only stored, copied and cloned here;
    /// nothing in this class combines them.
    /// </summary>
    [Serializable]
    public class SnowLoadAttribCA : LoadAttrib
    {
        #region Public Properties
        public float Cb
        {
            get { return _Cb; }
            set { _Cb = value; }
        }

        public float Ca
        {
            get { return _Ca; }
            set { _Ca = value; }
        }

        public float Cs
        {
            get { return _Cs; }
            set { _Cs = value; }
        }

        public float Cw
        {
            get { return _Cw; }
            set { _Cw = value; }
        }

        public float Cr
        {
            get { return _Cr; }
            set { _Cr = value; }
        }
        
        public float Ce
        {
            get { return _Ce; }
            set { _Ce = value; }
        }
        #endregion Public Properties

        #region Public Methods

        public SnowLoadAttribCA()
        {
        }

        /// <summary>
        /// Deserialization constructor: the saved values come from info through
        /// SerializationHelper.SetFields, and the implicit base constructor that runs first is the
        /// parameterless one.
        /// </summary>
        public SnowLoadAttribCA(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }
        /// <summary>
        /// Copies the base LoadAttrib state first, then the six factors.
        /// </summary>
        public void Copy(SnowLoadAttribCA source)
        {
            base.Copy(source);
            Ca = source.Ca;
            Cb = source.Cb;
            Ce = source.Ce;
            Cr = source.Cr;
            Cs = source.Cs;
            Cw = source.Cw;
        }

        /// <summary>
        /// Builds a new instance and fills it through Copy, so a new field must also be added to
        /// Copy, or clones will carry its default value.
        /// </summary>
        public override object Clone()
        {
            var c = new SnowLoadAttribCA();
            c.Copy(this);
            return c;
        }
        #endregion Public Methods

        #region Private Members
        private float _Cb;
        private float _Ca;
        private float _Cs;
        private float _Cw;
        private float _Cr;
        private float _Ce;
        #endregion Private Members
    }

    [Obsolete("For Deserialization of older MMDLs only")]
    [Serializable]
    internal class SubLoadCase
    {
        public SubLoadCase()
        {
        }
    }


    /// <summary>
    /// Pairs one load set with its factor. Both fields are readonly, so one instance can be shared
    /// between sub load cases without copying.
    /// </summary>
    [Serializable]
    public class DeflectionSubLoadCaseLoadType : LormeNix.Persistence.Utilities.ISpecializedUndoRedoMementoSkip
    {
        private readonly LoadSetEnum loadType;
        private readonly float loadFactor;

        public DeflectionSubLoadCaseLoadType(LoadSetEnum type, float factor)
        {
            loadType = type;
            loadFactor = factor;
        }

        public LoadSetEnum LoadType
        {
            get { return loadType; }
        }

        public float Factor
        {
            get { return loadFactor; }
        }
    }

    /// <summary>
    /// Read-only description of one deflection sub load case: its two ids, its CombRules values,
    /// and the load sets with factors that make it up.
    /// </summary>
    [Serializable]
    public class DeflectionSubLoadCase : LormeNix.Persistence.Utilities.ISpecializedUndoRedoMementoSkip
    {
        private readonly int lcID;
        private readonly int slcID;
        private readonly List<DeflectionSubLoadCaseLoadType> loadTypes;
        private readonly int[] combRules;

        /// <summary>
        /// The only way to create an instance from outside. The inputs are copied, so later changes
        /// to the caller's collections do not reach the object.
        /// </summary>
        public static DeflectionSubLoadCase NewInstance(int _lcID, int _slcID, IEnumerable<int> _combRules, IEnumerable<DeflectionSubLoadCaseLoadType> _loadTypes)
        {
            return new DeflectionSubLoadCase(_lcID, _slcID, _combRules, _loadTypes);
        }

        private DeflectionSubLoadCase()
        {
        }

        private DeflectionSubLoadCase(int _lcID, int _slcID, IEnumerable<int> _combRules, IEnumerable<DeflectionSubLoadCaseLoadType> _loadTypes)
        {
            lcID = _lcID;
            slcID = _slcID;
            // The List constructor and ToArray take snapshots, so a lazy query passed in is
            // evaluated once, here.
            loadTypes = new List<DeflectionSubLoadCaseLoadType>(_loadTypes);
            combRules = _combRules.ToArray();
        }

        /// <summary>
        /// The title is the first load type's factor, left out when it is within 0.0001 of 1,
        /// followed by the regional symbol. For example, one SNOW entry with factor 0.5 gives
        /// "0.5S" when isCanadian is true, and one DEAD entry with factor 1 gives "D" either way.
        /// Only the first entry's factor is shown, and at least one load type is needed because
        /// loadTypes[0] is read.
        /// </summary>
        public string GetTitle(bool isCanadian)
        {
            string prefix = (LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(loadTypes[0].Factor, 1, 0.0001f)) ? string.Empty : loadTypes[0].Factor.ToString();
            return (isCanadian) ? prefix + MapToDeflectionSubLoadCaseEquationSymbolCA(loadTypes) : prefix + MapToDeflectionSubLoadCaseEquationSymbolUS(loadTypes);
        }

        /// <summary>
        /// Canadian symbols: a single load type maps directly. Exactly two map only as MTL with LC
        /// to "L" or ExW with InW to "W". Any other count or mix yields LoadCase.NONE_STRING.
        /// </summary>
        internal static string MapToDeflectionSubLoadCaseEquationSymbolCA(List<DeflectionSubLoadCaseLoadType> loadTypes)
        {
            if (loadTypes.Count == 1)
            {
                switch (loadTypes[0].LoadType)
                {
                    case LoadSetEnum.DEAD:
                        return "D";
                    case LoadSetEnum.LTL:
                        return "LTL";
                    case LoadSetEnum.E:
                        return "E";
                    case LoadSetEnum.SNOW:
                        return "S";
                    case LoadSetEnum.Soil:
                        return "Soil";
                    default:
                        return LoadCase.NONE_STRING;
                }
            }
            else if (loadTypes.Count == 2)
            {
                // The order of the two entries does not matter; each pair test only checks that
                // both sets are present.
                if (loadTypes.Any(c => c.LoadType == LoadSetEnum.MTL) && loadTypes.Any(c => c.LoadType == LoadSetEnum.LC))
                    return "L";
                if (loadTypes.Any(c => c.LoadType == LoadSetEnum.ExW) && loadTypes.Any(c => c.LoadType == LoadSetEnum.InW))
                    return "W";
                return LoadCase.NONE_STRING;
            }
            return LoadCase.NONE_STRING;
        }

        /// <summary>
        /// US symbols go by entry count first, then by which load sets are present. Eleven entries
        /// covering DEAD, LTL, MTL, LC, SNOW, ExW, InW, E, LU, DS and LR give "T". One DEAD entry
        /// gives "D". Four entries with DEAD, ExW, InW and E give "WT". Because each count equals
        /// the number of sets required, a match means each set appears exactly once.
        /// </summary>
        internal static string MapToDeflectionSubLoadCaseEquationSymbolUS(List<DeflectionSubLoadCaseLoadType> loadTypes)
        {
            if (loadTypes.Count == 11)
            {
                if (loadTypes.Any(c => c.LoadType == LoadSetEnum.DEAD))
                {
                    if (loadTypes.Any(c => c.LoadType == LoadSetEnum.LTL))
                    {
                        if (loadTypes.Any(c => c.LoadType == LoadSetEnum.MTL))
                        {
                            if (loadTypes.Any(c => c.LoadType == LoadSetEnum.LC))
                            {
                                if (loadTypes.Any(c => c.LoadType == LoadSetEnum.SNOW))
                                {
                                    if (loadTypes.Any(c => c.LoadType == LoadSetEnum.ExW))
                                    {
                                        if (loadTypes.Any(c => c.LoadType == LoadSetEnum.InW))
                                        {
                                            if (loadTypes.Any(c => c.LoadType == LoadSetEnum.E))
                                            {
                                                if (loadTypes.Any(c => c.LoadType == LoadSetEnum.LU))
                                                {
                                                    if (loadTypes.Any(c => c.LoadType == LoadSetEnum.DS))
                                                    {
                                                        if (loadTypes.Any(c => c.LoadType == LoadSetEnum.LR))
                                                            return "T";
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (loadTypes.Count == 1)
            {
                // A single entry other than DEAD falls through to NONE_STRING. Unlike the Canadian
                // map, no other lone load set has a US symbol.
                if (loadTypes.Any(c => c.LoadType == LoadSetEnum.DEAD))
                    return "D";
            }
            else if (loadTypes.Count == 4)
            {
                if (loadTypes.Any(c => c.LoadType == LoadSetEnum.DEAD))
                {
                    if (loadTypes.Any(c => c.LoadType == LoadSetEnum.ExW))
                    {
                        if (loadTypes.Any(c => c.LoadType == LoadSetEnum.InW))
                        {
                            if (loadTypes.Any(c => c.LoadType == LoadSetEnum.E))
                                return "WT";
                        }
                    }
                }
            }
            return LoadCase.NONE_STRING;
        }

        public int LCID
        {
            get { return lcID; }
        }

        public int SubLCID
        {
            get { return slcID; }
        }

        /// <summary>
        /// Returns the internal list, not a copy, so changes made through it change this object and
        /// the title it produces.
        /// </summary>
        public IList<DeflectionSubLoadCaseLoadType> LoadTypes
        {
            get { return loadTypes; }
        }

        public int[] CombRules
        {
            // Returns the internal array itself, so element writes through it change this object.
            get { return combRules; }
        }

        /// <summary>
        /// Passes its own fields back through the constructor, so the copy gets a new list and
        /// array while sharing the read-only load type entries.
        /// </summary>
        public DeflectionSubLoadCase Copy()
        {
            return new DeflectionSubLoadCase(lcID, slcID, combRules, loadTypes);
        }
    }

    /// <summary>
    /// Read-only record of one reaction sub load case with a single load set and its factor.
    /// </summary>
    [Serializable]
    public class ReactionSubLoadCase : LormeNix.Persistence.Utilities.ISpecializedUndoRedoMementoSkip
    {
        private readonly int lcID;
        private readonly int slcID;
        private readonly LoadSetEnum loadType;
        private readonly float loadTypeFactor;

        public static ReactionSubLoadCase NewInstance(int _lcID, int _slcID, LoadSetEnum _loadType, float _loadTypeFactor)
        {
            return new ReactionSubLoadCase(_lcID, _slcID, _loadType, _loadTypeFactor);
        }

        private ReactionSubLoadCase()
        {
        }

        private ReactionSubLoadCase(int _lcID, int _slcID, LoadSetEnum _loadType, float _loadTypeFactor)
        {
            lcID = _lcID;
            slcID = _slcID;
            loadType = _loadType;
            loadTypeFactor = _loadTypeFactor;
        }

        public int LCID
        {
            get { return lcID; }
        }

        public int SubLCID
        {
            get { return slcID; }
        }

        public LoadSetEnum LoadType
        {
            get { return loadType; }
        }

        public float LoadTypeFactor
        {
            get { return loadTypeFactor; }
        }

        /// <summary>
        /// Returns this same instance; every field is readonly, so the original and the copy cannot
        /// diverge.
        /// </summary>
        public ReactionSubLoadCase Copy()
        {
            return this;
        }
    }


    #region Hanger LoadCase

    /// <summary>
    /// Adds a LoadList of load attributes to the base connection load case; LCID reads and writes
    /// the base LoadCaseID.
    /// </summary>
    [Serializable]
    public class HangerLoadCase : LormeNix.Pieces.AlmedexExternalConnectionLoadCase, System.ICloneable
    {
        private LoadList _loadAttributeList;
        public int LCID
        {
            get { return LoadCaseID; }
            set { LoadCaseID = value; }
        }

        public LoadList LoadAttributeList
        {
            get { return _loadAttributeList; }
            set { _loadAttributeList = value; }
        }

        #region Constructors

        /// <summary>
        /// Default constructor HangerLoadCase
        /// </summary>
        public HangerLoadCase()
            : base()
        {
        }

        /// <summary>
        /// Initialize has to run before the assignments, because it replaces LoadAttributeList with
        /// an empty list and sets DOL to 1. Calling it afterward would drop loadAttrib and the dol
        /// argument.
        /// </summary>
        public HangerLoadCase(LoadAttrib loadAttrib, int lcID, float dol){
            Initialize();
            this.LoadAttributeList.Add(loadAttrib);
            LCID = lcID;
            DOL = dol;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets DOL to 1.0 and an empty attribute list after the base setup; any existing list is
        /// replaced, not cleared.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            DOL = 1.0F;
            LoadAttributeList = new LoadList();
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Creates a deep copy of the AlmedexExternalConnectionLoadCase object
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The base clone is cast to HangerLoadCase and given its own cloned LoadList, so the
            // two objects do not share one attribute list; a null list stays null.
            var hlc = (HangerLoadCase)base.Clone();
            hlc.LoadAttributeList = (LoadAttributeList == null) ? null : (LoadList)LoadAttributeList.Clone();
            return hlc;
        }

        /// <summary>
        /// Copies all properties of the AlmedexExternalConnectionLoadCase object passed in to this AlmedexExternalConnectionLoadCase
        /// </summary>
        /// <param name="from">Source AlmedexExternalConnectionLoadCase object</param>
        public override void Copy(LormeNix.Pieces.AlmedexExternalConnectionLoadCase from)
        {
            if (from == null || ReferenceEquals(this, from))
                return;

            base.Copy(from);

            var theFrom = from as HangerLoadCase;
            LCID = theFrom.LCID;
            DOL = theFrom.DOL;
            // Mirrors the source's null state: a null source list makes this one null. Otherwise
            // the existing list is reused, or a new one is created when this one is null, and
            // LoadList.Copy then fills it.
            LoadAttributeList = (theFrom.LoadAttributeList == null) ? null : ((LoadAttributeList == null) ? new LoadList() : LoadAttributeList);
            if (LoadAttributeList != null) LoadAttributeList.Copy(theFrom.LoadAttributeList);
        }

        #endregion ICloneable Members
        #region Serialization

        protected HangerLoadCase(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }

        #endregion Serialization

        #region Util functions

        /// <summary>
        /// Gives the smallest Begin and largest End over all attributes, each cast to float; spans
        /// 2–5 and 1–4 give 1 and 5. The method returns false at the first PANEL_NUMBER attribute,
        /// leaving the outputs at whatever was reached. With no attributes it returns true, with
        /// float.MaxValue and float.MinValue unchanged.
        /// </summary>
        public bool GetLoadCaseLoadExtents(out float fStart, out float fEnd)
        {
            fStart = float.MaxValue;
            fEnd = float.MinValue;
            foreach (var loadAttrib in LoadAttributeList)
            {
                if (loadAttrib.GetLoadingMethod() == LoadingMethodEnum.PANEL_NUMBER)
                    return false;
                if (loadAttrib.Begin < fStart)
                    fStart = (float) loadAttrib.Begin;
                if (loadAttrib.End > fEnd)
                    fEnd = (float) loadAttrib.End;
            }
            return true;
        }
        #endregion
    }

    [Serializable]
    public class HangerLoadCaseList : LormeNix.Defaults.ExtendedList<HangerLoadCase>
    {
        /// <summary>
        /// Merges every case's extents into one span, and one case that returns false makes the
        /// whole result false. A case with no attributes reports MaxValue and MinValue and so does
        /// not move the span. An empty list returns true with those starting values.
        /// </summary>
        public bool GetLoadExtents(out float fStart, out float fEnd)
        {
            fStart = float.MaxValue;
            fEnd = float.MinValue;
            float start;
            float end;
            foreach (HangerLoadCase loadCase in this)
            {
                if (!loadCase.GetLoadCaseLoadExtents(out start, out end))
                    return false;
                if (start < fStart)
                    fStart = start;
                if (end > fEnd)
                    fEnd = end;
            }
            return true;
        }
    }
    #endregion
}
