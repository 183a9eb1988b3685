/*
 * Holds one truss load and compares, copies and serializes it. StructureLoad stores load values,
 * positions, direction, loaded chord, origin, load case component and user-load metadata. It is
 * built in one of four ways: empty, from another ITrussLoad, from a LoadAttrib whose enums are
 * mapped onto the truss enums, or by deserialization. AreSame checks two loads field by field,
 * matching values with a relative tolerance and in any order. AdditionalUserLoadTypeInfoNA carries
 * extra user-load values and decides whether they fit a given context. StructureLoads keeps a list
 * of loads that it can compare as an unordered collection, copy, and scan for snow loads placed at
 * the same spot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Loading;
using LormeNix.ModeledTruss;
using LormeNix.Defaults;
using LormeNix.Foundation.Units;
using LormeNix.TrussDesignEngine.DisplayPropertiesProviders;

namespace LormeNix.Truss
{
    /// <summary>
    /// The class serializes itself through ISerializable. Both the serialization constructor and
    /// GetObjectData pass the work to SerializationHelper.
    /// </summary>
    [Serializable]
    public class StructureLoad : ITrussLoad, IModeledLoad, ISerializable
    {    
        #region Fields

        private bool isConcentratedLoad;
        private bool isFromAbove;
        /// <summary>
        /// The LoadAttrib constructor gives this array one entry for a concentrated load and two
        /// for a distributed one. AreSame rejects loads whose arrays differ in length.
        /// </summary>
        private float[] load;
        private LoadApplicationDirection loadDirection;
        private ChordTypes loadedChord;
        private LoadOrigin loadOrigin;
        private string loadSource;
        private System.Guid loadSourceID;
        /// <summary>
        /// Positions along the member, in step with the load array. The LoadAttrib constructor sets
        /// only X on each point.
        /// </summary>
        private Point2D[] location;
        /// <summary>
        /// The LoadAttrib constructor fills this and verticalLoad from the same Total value,
        /// whatever the direction. AreSame compares both with a tolerance.
        /// </summary>
        private float totalLoad;
        private LoadCaseComponent typeLoad;
        private float verticalLoad;
        /// <summary>
        /// Only a StructureTrussUserLoadInfo is kept. The property setter uses an 'as' cast, so any
        /// other implementation is stored as null.
        /// </summary>
        private StructureTrussUserLoadInfo info;
        /// <summary>
        /// Only the NA subclass is kept. A source holding another AdditionalUserLoadTypeInfo type
        /// ends up as null here when it comes through the ITrussLoad constructor.
        /// </summary>
        private AdditionalUserLoadTypeInfoNA additionaluserLoadTypeInfo;
        /// <summary>
        /// AreSame compares this segment only when the loaded chord is Web.
        /// </summary>
        private LineSeg2D webLoadSupportSegment;
        private string userLoadName;
        private string userLoadNote;
        private System.Guid userLoadID ;

        /// <summary>
        /// If null, it is from the roof view.  Otherwise, it applies.
        /// </summary>
        private bool? userLoadEnteredInPlanView = true;  //  So, it is backward compatible.
        #endregion

        #region Constructors

        /// <summary>
        /// Load and Location are left null here. They must be assigned before AreSame, Copy or the
        /// ITrussLoad constructor read their Length. Clone uses this constructor and then Copy.
        /// </summary>
        public StructureLoad()
        {
            IsFromAbove = false;
            this.userLoadEnteredInPlanView = true;
        }
        /// <summary>
        /// Builds the load from any ITrussLoad. It allocates new load and location arrays and fills
        /// them element by element from the source.
        /// </summary>
        public StructureLoad(ITrussLoad comingLoad)
        {
            IsConcentratedLoad = comingLoad.IsConcentratedLoad;
            IsFromAbove = comingLoad.IsFromAbove;
            int i = 0;
            this.load = new float[comingLoad.Load.Length];
            foreach (float load in comingLoad.Load)
            {
                this.load.SetValue(load, i);
                i++;
            }
            LoadDirection = comingLoad.LoadDirection;
            LoadedChord = comingLoad.LoadedChord;
            this.LoadOrigin = comingLoad.LoadOrigin;
            this.LoadSource = comingLoad.LoadSource;
            this.loadSourceID = comingLoad.LoadSourceID;
            i = 0;
            this.location = new Point2D[comingLoad.Location.Length];
            foreach (Point2D location in comingLoad.Location)
            {
                this.location.SetValue(location, i);
                i++;
            }
            this.totalLoad = comingLoad.TotalLoad;
            this.typeLoad = comingLoad.TypeLoad;
            this.verticalLoad = comingLoad.VerticalLoad;

            // Assigns the source's instance directly, which differs from Copy, where the object is
            // cloned. If the source holds a type other than AdditionalUserLoadTypeInfoNA, the cast
            // yields null.
            this.additionaluserLoadTypeInfo = comingLoad.AdditionalUserLoadTypeInfo as AdditionalUserLoadTypeInfoNA;

            if (comingLoad.TrussUserLoadInfo != null)
            {
                // In a freshly built object, info is still null at this point, so a new
                // StructureTrussUserLoadInfo is always created before the source's data is copied
                // into it.
                if (info == null)
                {
                    info = new StructureTrussUserLoadInfo();
                }
                info.Copy(comingLoad.TrussUserLoadInfo);
            }

            // The same segment reference as the source is stored.
            this.webLoadSupportSegment = comingLoad.WebLoadSupportSegment;

            this.userLoadEnteredInPlanView = comingLoad.UserLoadEnteredInPlanView;
            this.userLoadName = comingLoad.UserLoadName;
            this.userLoadNote = comingLoad.UserLoadNote;
            this.userLoadID = comingLoad.UserLoadID;
        }

        /// <summary>
        /// Turns a LoadAttrib into a truss load by mapping its application flag, values, direction,
        /// chord, origin, positions and load set onto this class's types.
        /// </summary>
        public StructureLoad(LoadAttrib loadAttribute)
        {
            IsConcentratedLoad = loadAttribute.IsConcentratedLoad;
            // IsFromAbove is true only when Apply is exactly LoadAttribApplyApply. Every other
            // value gives false.
            IsFromAbove = (loadAttribute.Apply == LoadAttribApplyEnum.LoadAttribApplyApply);
            // The size follows IsConcentratedLoad: one value taken from Val1, or two taken from
            // Val1 and Val2.
            this.load = new float[loadAttribute.IsConcentratedLoad ? 1 : 2];
            this.load.SetValue((float)loadAttribute.Val1, 0);
            if (!loadAttribute.IsConcentratedLoad)
            {
                this.load.SetValue((float)loadAttribute.Val2, 1);
            }
            // DIR_UNDEF and any unlisted direction both become Vertical. The left and right
            // variants of each kind collapse to a single direction.
            switch (loadAttribute.Dir)
            {
                case DirectionEnum.DIR_UNDEF:
                case DirectionEnum.DirTop:
                    this.loadDirection = LoadApplicationDirection.Vertical;
                    break;
                case DirectionEnum.DirTransLeft:
                case DirectionEnum.DirTransRight:
                    this.loadDirection = LoadApplicationDirection.Horizontal;
                    break;
                case DirectionEnum.DirPerpLeft:
                case DirectionEnum.DirPerpRight:
                    this.loadDirection = LoadApplicationDirection.Normal;
                    break;
                case DirectionEnum.P_LEFT:
                case DirectionEnum.P_RIGHT:
                    this.loadDirection = LoadApplicationDirection.Tractor;
                    break;
                default:
                    this.loadDirection = LoadApplicationDirection.Vertical;
                    break;
            }
            // An unlisted chord name falls back to default(ChordTypes), the enum's zero value.
            switch(loadAttribute.ChordName)
            {
                case ChordType.CurrentTop:
                    this.LoadedChord = ChordTypes.TopChord;
                    break;
                case ChordType.CurrentBottom:
                    this.LoadedChord = ChordTypes.BottomChord;
                    break;
                case ChordType.CurrentWeb:
                    this.LoadedChord = ChordTypes.Web;
                    break;
                default:
                    this.LoadedChord = default(ChordTypes);
                    break;
            }
            // An unlisted origin is treated as Above, the same as LoadAttribOriginAbove.
            switch (loadAttribute.Origin)
            {
                case LoadAttribOriginEnum.LoadAttribOriginAbove:
                    this.LoadOrigin = LoadOrigin.Above;
                    break;
                case LoadAttribOriginEnum.LoadAttribOriginBelow:
                    this.LoadOrigin = LoadOrigin.Below;
                    break;
                case LoadAttribOriginEnum.LoadAttribOriginBetween:
                    this.LoadOrigin = LoadOrigin.Between;
                    break;
                default:
                    this.LoadOrigin = LoadOrigin.Above;
                    break;
            }
            // loadSourceID is not assigned here, so it keeps the field's default value.
            this.LoadSource = loadAttribute.SourceEntity;
            // Only X is set from Begin and End, so Y keeps the value a new Point2D starts with.
            this.location = new Point2D[loadAttribute.IsConcentratedLoad ? 1 : 2];
            Point2D p = new Point2D();
            if (loadAttribute.IsConcentratedLoad)
            {
                p.X = (float)(loadAttribute.Begin);
                this.location.SetValue(p, 0);
            }
            else
            {
                p.X = (float)(loadAttribute.Begin);
                this.location.SetValue(p, 0);
                p.X = (float)(loadAttribute.End);
                this.location.SetValue(p, 1);

            }
            // Total feeds both the total and the vertical value, so AreSame sees them equal for
            // loads built this way.
            this.totalLoad = (float)loadAttribute.Total;
            this.verticalLoad = (float)loadAttribute.Total;
            // This outer switch has no default case. Any load set not listed, for example
            // LoadSetCustomMemberAxial, leaves typeLoad at default(LoadCaseComponent).
            switch(loadAttribute.LoadSet)
            {
                case LoadSetEnum.LS_UNDEFINED:
                    typeLoad = LoadCaseComponent.lcNone;
                    break;
                case LoadSetEnum.DEAD:
                    typeLoad = LoadCaseComponent.DeadLoad;
                    break;
                case LoadSetEnum.LoadSetInsuranceOrQualityControl:
                    typeLoad = LoadCaseComponent.RoofLive;
                    break;
                case LoadSetEnum.LoadSetCustomOnly:
                    typeLoad = LoadCaseComponent.Custom;
                    break;
                case LoadSetEnum.LoadSetAttic:
                    typeLoad = LoadCaseComponent.AtticFloorLoadCase;
                    break;
                // For the US-only set, the subset picks the snow component. An unlisted subset
                // becomes plain Snow.
                case LoadSetEnum.LoadSetUSOnly:
                    switch (loadAttribute.LoadSubSet)
                    {
                        case LoadSubSetEnum.LoadSubSetSnowBalance:
                            typeLoad = LoadCaseComponent.Snow;
                            break;
                        case LoadSubSetEnum.LoadSubSetSnowOther:
                            typeLoad = LoadCaseComponent.SnowOther;
                            break;
                        case LoadSubSetEnum.LoadSubSetSnowDrift:
                            typeLoad = LoadCaseComponent.Snow_Drift;
                            break;
                        case LoadSubSetEnum.LoadSubSetSnowSlippery:
                            typeLoad = LoadCaseComponent.SnowSlipperyUnbalanced;
                            break;
                        case LoadSubSetEnum.LoadSubSetSnowDrought:
                            typeLoad = LoadCaseComponent.SnowDrought;
                            break;
                        case LoadSubSetEnum.LoadSubSetSnowUnbalance:
                            typeLoad = LoadCaseComponent.SnowUnbalanced;
                            break;
                        default:
                            typeLoad = LoadCaseComponent.Snow;
                            break;
                    }
                    break;
                // Each numbered Top or Bottom subset maps to its matching CustomVertical
                // component. An unlisted subset becomes CustomVertical1Top.
                case LoadSetEnum.LoadSetCustomVerticalOnly:
                    switch (loadAttribute.LoadSubSet)
                    {
                        case LoadSubSetEnum.LoadSubSetCustomVertical1Top:
                            typeLoad = LoadCaseComponent.CustomVertical1Top;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomVertical1Bottom:
                            typeLoad = LoadCaseComponent.CustomVertical1Bottom;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomVertical2Top:
                            typeLoad = LoadCaseComponent.CustomVertical2Top;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomVertical2Bottom:
                            typeLoad = LoadCaseComponent.CustomVertical2Bottom;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomVertical3Top:
                            typeLoad = LoadCaseComponent.CustomVertical3Top;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomVertical3Bottom:
                            typeLoad = LoadCaseComponent.CustomVertical3Bottom;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomVertical4Top:
                            typeLoad = LoadCaseComponent.CustomVertical4Top;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomVertical4Bottom:
                            typeLoad = LoadCaseComponent.CustomVertical4Bottom;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomVertical5Top:
                            typeLoad = LoadCaseComponent.CustomVertical5Top;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomVertical5Bottom:
                            typeLoad = LoadCaseComponent.CustomVertical5Bottom;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomVertical6Top:
                            typeLoad = LoadCaseComponent.CustomVertical6Top;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomVertical6Bottom:
                            typeLoad = LoadCaseComponent.CustomVertical6Bottom;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomVertical7Top:
                            typeLoad = LoadCaseComponent.CustomVertical7Top;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomVertical7Bottom:
                            typeLoad = LoadCaseComponent.CustomVertical7Bottom;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomVertical8Top:
                            typeLoad = LoadCaseComponent.CustomVertical8Top;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomVertical8Bottom:
                            typeLoad = LoadCaseComponent.CustomVertical8Bottom;
                            break;
                        default:
                            typeLoad = LoadCaseComponent.CustomVertical1Top;
                            break;
                    }
                    break;
                // Works like the vertical mapping above, with CustomHorizontal1Top as the
                // fallback.
                case LoadSetEnum.LoadSetCustomHorizontalOnly:
                    switch (loadAttribute.LoadSubSet)
                    {
                        case LoadSubSetEnum.LoadSubSetCustomHorizontal1Top:
                            typeLoad = LoadCaseComponent.CustomHorizontal1Top;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomHorizontal1Bottom:
                            typeLoad = LoadCaseComponent.CustomHorizontal1Bottom;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomHorizontal2Top:
                            typeLoad = LoadCaseComponent.CustomHorizontal2Top;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomHorizontal2Bottom:
                            typeLoad = LoadCaseComponent.CustomHorizontal2Bottom;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomHorizontal3Top:
                            typeLoad = LoadCaseComponent.CustomHorizontal3Top;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomHorizontal3Bottom:
                            typeLoad = LoadCaseComponent.CustomHorizontal3Bottom;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomHorizontal4Top:
                            typeLoad = LoadCaseComponent.CustomHorizontal4Top;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomHorizontal4Bottom:
                            typeLoad = LoadCaseComponent.CustomHorizontal4Bottom;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomHorizontal5Top:
                            typeLoad = LoadCaseComponent.CustomHorizontal5Top;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomHorizontal5Bottom:
                            typeLoad = LoadCaseComponent.CustomHorizontal5Bottom;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomHorizontal6Top:
                            typeLoad = LoadCaseComponent.CustomHorizontal6Top;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomHorizontal6Bottom:
                            typeLoad = LoadCaseComponent.CustomHorizontal6Bottom;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomHorizontal7Top:
                            typeLoad = LoadCaseComponent.CustomHorizontal7Top;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomHorizontal7Bottom:
                            typeLoad = LoadCaseComponent.CustomHorizontal7Bottom;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomHorizontal8Top:
                            typeLoad = LoadCaseComponent.CustomHorizontal8Top;
                            break;
                        case LoadSubSetEnum.LoadSubSetCustomHorizontal8Bottom:
                            typeLoad = LoadCaseComponent.CustomHorizontal8Bottom;
                            break;
                        default:
                            typeLoad = LoadCaseComponent.CustomHorizontal1Top;
                            break;
                    }
                    break;
            }

            this.webLoadSupportSegment = null; // Since there isn't a possibility of a web loads with support.
            userLoadEnteredInPlanView = true;  // can't enter by web load spec.
        }

        #endregion

        #region Properties

        public ChordTypes LoadedChord
        {
            get { return loadedChord; }
            set { loadedChord = value; }
        }

        /// <summary>
        /// isFromAbove Do the attributes apply to the loading?
        /// </summary>
        public bool IsFromAbove
        {
            get { return this.isFromAbove; }
            set { this.isFromAbove = value; }
        }

        /// <summary>
        /// Gets or sets the Structure Truss User Load Info
        /// </summary>
        public ITrussUserLoadInfo TrussUserLoadInfo
        {
            get { return this.info; }
            // Assigning an ITrussUserLoadInfo that is not a StructureTrussUserLoadInfo stores
            // null, and the getter then returns null.
            set { this.info = value as StructureTrussUserLoadInfo; }
        }

        public AdditionalUserLoadTypeInfo AdditionalUserLoadTypeInfo
        {
            // There is no setter. The value can be changed only through the constructors, Copy or
            // deserialization.
            get { return this.additionaluserLoadTypeInfo; }
        }

        public LineSeg2D WebLoadSupportSegment
        {
            get { return this.webLoadSupportSegment; }
            set { this.webLoadSupportSegment = value; }
        }

        /// <summary>
        /// If null, it is from the roof view.  Otherwise, it applies.
        /// </summary>
        public bool? UserLoadEnteredInPlanView
        {
            get
            {
                return userLoadEnteredInPlanView;
            }
            set
            {
                userLoadEnteredInPlanView = value;
            }
        }
        #endregion

        #region ITrussLoad Members


        public bool IsConcentratedLoad
        {
            get { return this.isConcentratedLoad; }
            set { this.isConcentratedLoad = value; }
        }

        public float[] Load
        {
            get { return this.load; }
            set { this.load = value; }
        }

        public LoadApplicationDirection LoadDirection
        {
            get { return this.loadDirection; }
            set { this.loadDirection = value; }
        }

        public LoadOrigin LoadOrigin
        {
            get { return this.loadOrigin; }
            set { this.loadOrigin = value; }
        }

        public string LoadSource
        {
            get { return this.loadSource; }
            set { this.loadSource = value; }
        }

        public System.Guid LoadSourceID
        {
            get { return this.loadSourceID;}
            set { this.loadSourceID = value; }
        }
        
        public Point2D[] Location
        {
            get { return this.location; }
            set { this.location = value; }
        }

        public float TotalLoad
        {
            get { return this.totalLoad; }
            set { this.totalLoad = value; }
        }

        public LoadCaseComponent TypeLoad
        {
            get
            {
                return this.typeLoad;
            }
            set
            {
                this.typeLoad = value;
            }
        }

        public float VerticalLoad
        {
            get { return this.verticalLoad; }
            set { this.verticalLoad = value; }
        }

        public string UserLoadName
        {
            get
            {
                return userLoadName;
            }
            set
            {
                userLoadName = value;
            }
        }

        public string UserLoadNote
        {
            get
            {
                return userLoadNote;
            }
            set
            {
                userLoadNote = value;
            }
        }

        public System.Guid UserLoadID
        {
            get
            {
                return userLoadID;
            }
            set
            {
                userLoadID = value;
            }
        }
        #endregion

        #region Utility
        /// <summary>
        /// Compares two loads step by step and returns false at the first difference. Floats are
        /// compared with a tolerance, and loads and locations are paired regardless of order.
        /// Optional parts count as equal when both sides are null. The plan-view flag is skipped
        /// when either side is null.
        /// </summary>
        public bool AreSame(StructureLoad comingLoad)
        {
            // The allowed difference is max(tolerance × larger magnitude, tolerance). Example:
            // 1000 against 1000.05 gives a scale of 1000.05 and a limit of about 0.1, so they
            // match. Example: 0.00005 against 0 gives a limit of 0.0001, so they match.
            float tolerance = 0.0001f;
            float scale;
            int count = 0;
            bool found = false;

            if (this.isConcentratedLoad != comingLoad.isConcentratedLoad)
            {
                return false;
            }

            if (this.isFromAbove != comingLoad.isFromAbove)
            {
                return false;
            }

            if (this.load.Length != comingLoad.load.Length)
            {
                return false;
            }

            // Load values are matched without regard to order. Each incoming value adds to the
            // count once at most, when a not yet matched value in this load is within tolerance of
            // it. So [2, 5] matches [5, 2].
            bool[] matched = new bool[this.load.Length];
            foreach (float load in comingLoad.load)
            {
                found = false;
                for (int j = 0; j < this.load.Length; j++)
                {
                    float thisLoad = this.load[j];
                    scale = Math.Max(Math.Abs(load), Math.Abs(thisLoad));
                    if (!matched[j] && Math.Abs(load - thisLoad) < Math.Max(tolerance * scale, tolerance))
                    {
                        if (found == false)
                        {
                            count++;
                            found = true;
                            matched[j] = true;
                            // This continue only moves on to the next j. Because found is now
                            // true, later slots that are also within tolerance are not claimed for
                            // the same incoming value.
                            continue;
                        }
                    }
                }
            }

            // The arrays have the same length and each incoming value can claim at most one slot.
            // A count equal to the length therefore means every value found its own partner.
            if (count != this.load.Length)
            {
                return false;
            }

            if (this.loadDirection != comingLoad.loadDirection)
            {
                return false;
            }

            if (this.loadedChord != comingLoad.loadedChord)
            {
                return false;
            }

            if (this.loadOrigin != comingLoad.loadOrigin)
            {
                return false;
            }

            // C# compares strings by value here, and two null sources count as equal.
            if (this.loadSource != comingLoad.loadSource)
            {
                return false;
            }

            if (this.loadSourceID != comingLoad.loadSourceID)
            {
                return false;
            }

            // A null flag on either side acts as a wildcard, so only two non-null flags can cause
            // a mismatch.
            if (this.UserLoadEnteredInPlanView != null && comingLoad.UserLoadEnteredInPlanView != null)
            {
                if (this.UserLoadEnteredInPlanView != comingLoad.UserLoadEnteredInPlanView)
                {
                    return false;
                }
            }

            count = 0;
            found = false;
            if (this.location.Length != comingLoad.Location.Length)
            {
                return false;
            }

            // Locations are paired in any order, the same way as load values, but with exact
            // Equals and no tolerance.
            bool[] locationMatched = new bool[this.Location.Length];
            foreach (Point2D location in comingLoad.Location)
            {
                found = false;
                for (int j = 0; j < this.Location.Length; j++)
                {
                    Point2D thisLocation = this.Location[j];
                    if (!locationMatched[j] && thisLocation.Equals(location))
                    {
                        if (found == false)
                        {
                            count++;
                            found = true;
                            locationMatched[j] = true;
                            continue;
                        }
                    }
                }
            }

            if (count != this.Location.Length)
            {
                return false;
            }

            // Same tolerance rule as the values. Here the check is > rather than <, so a
            // difference exactly at the limit still passes.
            scale = Math.Max(Math.Abs(this.totalLoad), Math.Abs(comingLoad.totalLoad));
            if (Math.Abs(this.totalLoad - comingLoad.totalLoad) > Math.Max(tolerance * scale, tolerance))
            {
                return false;
            }

            if (this.typeLoad != comingLoad.typeLoad)
            {
                return false;
            }

            scale = Math.Max(Math.Abs(this.verticalLoad), Math.Abs(comingLoad.verticalLoad));
            if (Math.Abs(this.verticalLoad - comingLoad.verticalLoad) > Math.Max(tolerance * scale, tolerance))
            {
                return false;
            }

            // If both are present, the NA AreSame decides. If exactly one is null, the reference
            // comparison below fails. If both are null, it passes.
            if (this.additionaluserLoadTypeInfo != null && comingLoad.additionaluserLoadTypeInfo != null)
            {
                if (!additionaluserLoadTypeInfo.AreSame(comingLoad.additionaluserLoadTypeInfo))
                {
                    return false;
                }
            }
            else if (this.additionaluserLoadTypeInfo != comingLoad.additionaluserLoadTypeInfo)
            {
                return false;
            }
            // Both null counts as equal. If only one is null, the loads differ.
            if (this.info != null || comingLoad.info != null)
            {
                if (this.info == null || comingLoad.info == null)
                {
                    return false;
                }
                if (!this.info.AreSame((comingLoad.info)))
                {
                    return false;
                }
            }

            // For chords other than Web, differences in the support segment are ignored.
            if (this.loadedChord == ChordTypes.Web)
            {
                if (this.WebLoadSupportSegment != null || comingLoad.WebLoadSupportSegment != null)
                {
                    if (this.WebLoadSupportSegment == null || comingLoad.WebLoadSupportSegment == null)
                    {
                        return false;
                    }
                    if (!LineSeg2DUtils.AreSame(this.WebLoadSupportSegment, comingLoad.WebLoadSupportSegment))
                    {
                        return false;
                    }
                }
            }
            // Name, note and ID must match exactly, with null equal only to null.
            if (this.userLoadName != comingLoad.userLoadName)
            {
                return false;
            }

            if (this.userLoadNote != comingLoad.userLoadNote)
            {
                return false;
            }                
            
            if (this.userLoadID != comingLoad.userLoadID)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Overwrites every field with the values of from. It allocates new load and location
        /// arrays and clones the additional info. The web segment reference is shared with from.
        /// </summary>
        public void Copy(StructureLoad from)
        {
            this.isConcentratedLoad = from.isConcentratedLoad;
            this.isFromAbove = from.isFromAbove;
            int i = 0;
            this.load = new float[from.Load.Length];
            foreach (float load in from.load)
            {
                this.load.SetValue(load, i);
                i++;
            }
            this.loadDirection = from.loadDirection;
            this.loadedChord = from.loadedChord;
            this.LoadOrigin = from.LoadOrigin;
            this.LoadSource = from.LoadSource;
            this.loadSourceID = from.LoadSourceID;
            i = 0;
            this.location = new Point2D[from.Location.Length];
            foreach (Point2D location in from.location)
            {
                this.location.SetValue(location, i);
                i++;
            }
            this.totalLoad = from.totalLoad;
            this.typeLoad = from.typeLoad;
            this.verticalLoad = from.verticalLoad;
            // The NA Clone returns a new AdditionalUserLoadTypeInfoNA, so the cast back to that
            // type succeeds.
            this.additionaluserLoadTypeInfo = from.additionaluserLoadTypeInfo != null ? (AdditionalUserLoadTypeInfoNA)(from.additionaluserLoadTypeInfo).Clone() : null;
            if (from.info != null)
            {
                // An existing info object is reused and overwritten in place, so anyone else
                // holding this reference sees the new values. It is dropped only when from has
                // none.
                if (info == null)
                {
                    info = new StructureTrussUserLoadInfo();
                }
                info.Copy(from.info);
            }
            else
            {
                info = null;
            }
            this.webLoadSupportSegment = from.webLoadSupportSegment;
            this.userLoadEnteredInPlanView = from.UserLoadEnteredInPlanView;
            this.userLoadName = from.userLoadName;
            this.userLoadID = from.userLoadID;
            this.userLoadNote = from.userLoadNote;
        }

        /// <summary>
        /// Builds an empty load and fills it through Copy, so it follows Copy's rules for clones
        /// and shared references.
        /// </summary>
        public StructureLoad Clone()
        {
            StructureLoad newLoad = new StructureLoad();
            newLoad.Copy(this);
            return newLoad;
        }
        #endregion

        #region Serialization
        /// <summary>
        /// After the helper restores the fields, web loads have their plan-view flag forced to
        /// false, overriding any stored value.
        /// </summary>
        public StructureLoad(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
            if(this.LoadedChord == ChordTypes.Web)
            {
                this.UserLoadEnteredInPlanView = false;
            }            
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }
        #endregion
    }

    /// <summary>
    /// Extra values for a user load: a single value, start and end values for a variable load, the
    /// load set, the subset and the distribution type.
    /// </summary>
    [Serializable]
    public class AdditionalUserLoadTypeInfoNA : AdditionalUserLoadTypeInfo
    {
        private float _loadVal;
        private float _startingLoadVal;
        private float _endingLoadVal;
        private LoadSetEnum _loadType;
        private LoadSubSetEnum _loadSubSetEnum;
        private LoadDistributionType _loadDistributionType;

        public AdditionalUserLoadTypeInfoNA(
            float loadVal,
            float startingLoadVal,
            float endingLoadVal,
            LoadSetEnum loadType,
            LoadSubSetEnum loadSubSetEnum,
            LoadDistributionType loadDistributionType)
        {
            _loadVal = loadVal;
            _startingLoadVal = startingLoadVal;
            _endingLoadVal = endingLoadVal;
            _loadType = loadType;
            _loadSubSetEnum = loadSubSetEnum;
            _loadDistributionType = loadDistributionType;
        }

        public override IAdditionalLoadType Clone()
        {
            return new AdditionalUserLoadTypeInfoNA(this.LoadValue, this.StartingLoadValue, this.EndingLoadValue, this.LoadTypeEnum, this.LoadSubSetEnum,this.LoadDistributionType);
        }

        /// <summary>
        /// Negates the three numeric values and keeps the enums. For example 10, 5, 15 becomes -10,
        /// -5, -15.
        /// </summary>
        public override IAdditionalLoadType NegateAndClone()
        {
            return new AdditionalUserLoadTypeInfoNA(-this.LoadValue, -this.StartingLoadValue, -this.EndingLoadValue, this.LoadTypeEnum, this.LoadSubSetEnum, this.LoadDistributionType);
        }
        /// <summary>
        /// Unlike StructureLoad.AreSame, the three values are compared with exact float equality
        /// and no tolerance.
        /// </summary>
        public bool AreSame(AdditionalUserLoadTypeInfoNA loadTypeInfoFromTDE)
        {
            return (this.LoadValue == loadTypeInfoFromTDE.LoadValue) && (this.StartingLoadValue == loadTypeInfoFromTDE.StartingLoadValue) && (this.EndingLoadValue == loadTypeInfoFromTDE.EndingLoadValue) && (this.LoadType == loadTypeInfoFromTDE.LoadType) && (this.LoadSubSetEnum == loadTypeInfoFromTDE.LoadSubSetEnum) && (this._loadDistributionType == loadTypeInfoFromTDE.LoadDistributionType); 
        }
        /// <summary>
        /// Returns false whenever generic loads are shown. Otherwise it filters by load set.
        /// Custom-only and member-axial sets need a Vertical direction. Custom horizontal and
        /// vertical sets need Vertical only for line loads. Every other set passes.
        /// </summary>
        public bool IsValid(IUserLoadTypeContextInfo userLoadTypeContextInfo)
        {
            if (userLoadTypeContextInfo.AreGenericLoadsShown)
            {
                return false;
            }

            // Since horizontal and vertical custom loads can have direction of vertical, horizontal or appliedNormal
            // we'll grab all the loads and filter them
            switch (this._loadType)
            {
                case LoadSetEnum.LoadSetCustomOnly:
                case LoadSetEnum.LoadSetCustomMemberAxial:
                    return (userLoadTypeContextInfo.LoadDirection == LoadApplicationDirection.Vertical);

                case LoadSetEnum.LoadSetCustomHorizontalOnly:
                case LoadSetEnum.LoadSetCustomVerticalOnly:
                    if (userLoadTypeContextInfo.LoadDistributionType == LoadDistributionType.LineLoad)
                    {
                        return (userLoadTypeContextInfo.LoadDirection == LoadApplicationDirection.Vertical);
                    }
                    return true;
                default:
                    return true;
            }
        }

        #region IAdditional Load Type members

        /// <summary>
        /// The value of the user load.
        /// </summary>
        public override float LoadValue
        {
            get { return this._loadVal; }
        }

        /// <summary>
        /// These setters change the instance in place. Clones made earlier keep their own values
        /// because Clone passes values to a new object.
        /// </summary>
        public void SetLoadValue(float loadVal)
        {
            _loadVal = loadVal;
        }

        /// <summary>
        /// The value of the user load at its starting location.
        /// Used for variably distributed loads.
        /// </summary>
        public override float StartingLoadValue
        {
            get { return this._startingLoadVal; }
        }

        public void SetStartingLoadValue(float startingLoadVal)
        {
            _startingLoadVal = startingLoadVal;
        }

        /// <summary>
        /// The value of the user load at its ending location.
        /// Used for variably distributed loads.
        /// </summary>
        public override float EndingLoadValue
        {
            get { return this._endingLoadVal; }
        }

        public void SetEndingLoadVal(float endingLoadVal)
        {
            _endingLoadVal = endingLoadVal;
        }

        public LoadSetEnum LoadTypeEnum
        {
            get { return _loadType; }
        }
        public LoadSubSetEnum LoadSubSetEnum
        {
            get { return _loadSubSetEnum; }
        }

        /// <summary>
        /// Get the load distribution type: concentrated, uniformly distributed, or variably distributed...
        /// </summary>
        public override LoadDistributionType LoadDistributionType
        {
            get { return _loadDistributionType; }
        }
        #endregion



    }

    [Serializable]
    public class StructureLoads
    {
        /// <summary>
        /// GetLoads returns this same list object, so changes made through it change the
        /// collection.
        /// </summary>
        private List<StructureLoad> loads = new List<StructureLoad>();
        public StructureLoads()
        {
        }

        public List<StructureLoad> GetLoads
        {
            get { return this.loads; }
        }

        public int Count
        { get { return this.loads.Count; } }

        public void AddLoad(StructureLoad load)
        {
            loads.Add(load);
        }

        /// <summary>
        /// Treats both lists as unordered collections. Each load here must pair with a distinct,
        /// not yet used load in other that passes StructureLoad.AreSame. Two empty collections are
        /// equal.
        /// </summary>
        public bool AreSame(StructureLoads other)
        {
            if (other == null || loads.Count != other.loads.Count)
            {
                return false;
            }

            if (Object.ReferenceEquals(this, other))
            {
                return true;
            }

            // Marks loads in other that are already paired, so duplicates must occur equally often
            // on both sides. Example: [A, A] against [A, B] fails because the second A finds no
            // unused partner.
            bool[] isFound = new bool[other.loads.Count];
            foreach (StructureLoad thisLoad in this.loads)
            {
                bool found = false;
                for (int i = 0; i < isFound.Length; i++)
                {
                    if (isFound[i])
                    {
                        continue;
                    }

                    if (thisLoad.AreSame(other.loads[i]))
                    {
                        isFound[i] = true;
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Counts loads of the listed snow components, then subtracts the number of distinct
        /// positions among them. Example: three snow loads, two sharing the same start and end,
        /// gives 3 - 2 = 1. Location[0] must exist on every snow load, and Location[1] on
        /// distributed ones.
        /// </summary>
        public int NumberOfIgnoredSnowLoads()
        {
            int loadINeed = 0;
            List<StructureLoad> checkLoads = new List<StructureLoad>();

            foreach (StructureLoad load in loads)
            {
                // SnowOther is not part of this list, so loads of that component are never
                // counted.
                if (load.TypeLoad == LoadCaseComponent.Snow ||
                    load.TypeLoad == LoadCaseComponent.Snow_Drift ||
                    load.TypeLoad == LoadCaseComponent.SnowUnbalanced ||
                    load.TypeLoad == LoadCaseComponent.SnowSlipperyUnbalanced ||
                    load.TypeLoad == LoadCaseComponent.SnowDrought)
                {
                    loadINeed++;

                    bool found = false;
                    //  We have one here
                    foreach (StructureLoad checkLoad in checkLoads)
                    {
                        if (load.IsConcentratedLoad != checkLoad.IsConcentratedLoad)
                        {
                            continue;
                        }

                        // Positions are compared with exact Equals. Values, direction and chord
                        // play no part in deciding that two loads share a place.
                        if (!load.Location[0].Equals(checkLoad.Location[0]))
                        {
                            continue;
                        }

                        // A concentrated load has only one position. Only distributed loads also
                        // compare their second point.
                        if (!load.IsConcentratedLoad)
                        {
                            if (!load.Location[1].Equals(checkLoad.Location[1]))
                            {
                                continue;
                            }
                        }

                        found = true;
                        break;
                    }

                    if (!found)
                    {
                        checkLoads.Add(load);
                    }
                }
            }

            return loadINeed - checkLoads.Count;
        }

        /// <summary>
        /// The iterator reads the list lazily and checks Count on each step, so it reflects the
        /// list as it is when enumerated.
        /// </summary>
        public System.Collections.IEnumerable Loads()
        {
            for (int i = 0; i < this.loads.Count; i++)
            {
                yield return loads[i];
            }
        }

        /// <summary>
        /// Each load is rebuilt through the ITrussLoad constructor. That gives new arrays and a new
        /// info object, but the additional info and web segment instances are the same as the
        /// source's.
        /// </summary>
        public object Clone()
        {
            StructureLoads structureLoads = new StructureLoads();
            foreach (StructureLoad load in this.loads)
            {
                structureLoads.AddLoad(new StructureLoad(load));
            }

            return structureLoads;
        }

        public void Copy(StructureLoads from)
        {
            // The self check matters: clearing this list first would empty the source too, leaving
            // nothing to copy.
            if (from == null || Object.ReferenceEquals(this, from))
            {
                return;
            }

            // Existing entries are dropped and replaced by new StructureLoad objects built from
            // the source's loads.
            this.loads.Clear();
            foreach (StructureLoad load in from.loads)
            {
                StructureLoad loadTo = new StructureLoad(load);
                this.loads.Add(loadTo);
            }
        }
    }
}
