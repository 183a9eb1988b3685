/*
 * Holds the modification settings for one truss on top of the cutting-information base: attic,
 * piggyback, valley, floor, webset, profile, outlooker, stub and bevel data, plus scalar bearing,
 * dado and auto-double-web values. Every collection property creates an empty list the first time
 * it is read. Most setters ignore null, so callers can read a list without checking it first.
 * Initialize resets all fields to their defaults, and it is what fills the single-object settings
 * that Clone and Copy read. Clone builds a separate copy, Copy overwrites this instance in place,
 * and GetObjectData writes empty lists as null, which the lazy getters later turn back into empty
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using LormeNix.TrussBase;
using LormeNix.Defaults;
using LormeNix.Modifications;
using LormeNix.TrussBase.Objects;
using LormeNix.Geometry;
using LormeNix.Pieces;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Foundation.Language;

namespace LormeNix.Truss
{
    [Serializable]
    public class TrussModifications : AlmedexCuttingInformation<StubData>, ISerializable
    {
        /// <summary>
        /// The single-object settings start null and stay null until Initialize or a setter assigns
        /// them. Their getters, unlike the list getters, never create an instance.
        /// </summary>
        private LormeNix.Modifications.AtticInfo atticInfo = null;
        private LormeNix.Modifications.PiggyBackReferenceLines piggyBackReferenceLines = null;
        private LormeNix.Modifications.ValleySettings valleySettings = null;
        private LormeNix.Modifications.FloorDetailList floorDetails = null;
        private LormeNix.Modifications.FloorZoneList floorZones = null;
        private LormeNix.Modifications.StandardWebSetInfo websetInfo = null;
        private LormeNix.Modifications.ProfInfo profileInfo = null;
        private LormeNix.Modifications.ProfileSegmentInfoList profileSegments = null;
        private LormeNix.Modifications.ProfileExtensionInfoList profileExtensions = null;
        private LormeNix.Modifications.ProfileDropTopInfoList profileDropTops = null;
        private LormeNix.Modifications.ProfAtticInfoList profileAtticArray = null;
        private LormeNix.Modifications.OutlookerInfo outlookerInfo = null;
        private LormeNix.Modifications.StubInformationList stubInformationList = null;
        /// <summary>
        /// Plain value settings. Their initializer values match the ones Initialize restores, so a
        /// new instance and a re-initialized one agree.
        /// </summary>
        int dadocuts = 0;
        bool concretebearingsymbol = false;
        /// <summary>
        /// The bearing size limits default to 7.5 and 8.0. Initialize sets the same two numbers
        /// again.
        /// </summary>
        float minbrgsize = (float)7.5;
        float maxbrgsize = 8.0f;
        bool AutoDoubleWebForRoof = false;
        bool AutoDoubleWebForFloor = false;
        double _atticRoomWidth = 0.0;
        double _atticRoomHeight = 0.0;
        double _studSpacing = 0.0;
        /// <summary>
        /// A fresh Point2D rather than null, so ProfileOffset can be read without a null check.
        /// </summary>
        Point2D _profileOffset = new Point2D();
        List<BevelsInfo> bevelsInfoCollection = null;

        /// <summary>
        /// The list is created on first read, so this getter never returns null. Assigning null is
        /// ignored and the current list is kept.
        /// </summary>
        public ProfAtticInfoList ProfileAtticArray
        {
            get
            {
                if (profileAtticArray == null)
                {
                    profileAtticArray = new ProfAtticInfoList();
                }
                return profileAtticArray;
            }
            set { if (value != null) profileAtticArray = value; }
        }
        /// <summary>
        /// Returns null until Initialize or a non-null assignment sets it. Assigning null leaves
        /// the previous object in place.
        /// </summary>
        public LormeNix.Modifications.AtticInfo AtticInfo
        {
            get { return atticInfo; }
            set { if (value != null) atticInfo = value; }
        }

        public LormeNix.Modifications.PiggyBackReferenceLines PiggyBackReferenceLines
        {
            get { return piggyBackReferenceLines; }
            set { if (value != null) piggyBackReferenceLines = value; }
        }

        public LormeNix.Modifications.ValleySettings ValleySettings
        {
            get { return valleySettings; }
            set { if (value != null) valleySettings = value; }
        }

        /// <summary>
        /// Uses the same lazy pattern as ProfileAtticArray: an empty list is created on first read,
        /// and a null assignment is ignored.
        /// </summary>
        public LormeNix.Modifications.FloorDetailList FloorDetails
        {
            get
            {
                if (floorDetails == null)
                {
                    floorDetails = new FloorDetailList();
                }

                return floorDetails;
            }
            set
            {
                if (value != null)
                {
                    floorDetails = value;
                }
            }
        }

        /// <summary>
        /// Exposes the floorZones field under a different name. Clone, Copy and GetObjectData all
        /// reach this list through either the field or this property.
        /// </summary>
        public LormeNix.Modifications.FloorZoneList WebbingZones
        {
            get
            {
                if (floorZones == null)
                {
                    floorZones = new FloorZoneList();
                }

                return floorZones;
            }
            set
            {
                if (value != null)
                {
                    floorZones = value;
                }
            }
        }

        public LormeNix.Modifications.StandardWebSetInfo WebsetInfo
        {
            get { return websetInfo; }
            set { if (value != null) websetInfo = value; }
        }

        public LormeNix.Modifications.ProfInfo ProfileInfo
        {
            get { return profileInfo; }
            set { if (value != null) profileInfo = value; }
        }

        public LormeNix.Modifications.ProfileSegmentInfoList ProfileSegments
        {
            get
            {
                if (profileSegments == null)
                {
                    profileSegments = new ProfileSegmentInfoList();
                }
                return profileSegments;
            }
            set { if (value != null) profileSegments = value; }
        }

        public LormeNix.Modifications.ProfileExtensionInfoList ProfileExtensions
        {
            get
            {
                if (profileExtensions == null)
                {
                    profileExtensions = new ProfileExtensionInfoList();
                }

                return profileExtensions;
            }
            set { if (value != null) profileExtensions = value; }
        }

        public LormeNix.Modifications.ProfileDropTopInfoList ProfileDropTops
        {
            get
            {
                if (profileDropTops == null)
                {
                    profileDropTops = new ProfileDropTopInfoList();
                }
                return profileDropTops;
            }
            set { if (value != null) profileDropTops = value; }
        }

        /// <summary>
        /// Unlike the other setters, this one accepts and stores null. Initialize, Clone and Copy
        /// all treat null as a valid value for it.
        /// </summary>
        public LormeNix.Modifications.OutlookerInfo OutlookerInfo
        {
            get { return outlookerInfo; }
            set { outlookerInfo = value; }
        }

        public int DadoCuts
        {
            get { return dadocuts; }
            set { dadocuts = value; }
        }

        public bool bConcreteBrgSymbol
        {
            get { return concretebearingsymbol; }
            set { concretebearingsymbol = value; }
        }

        public bool bAutoDoubleWebForRoof
        {
            get { return AutoDoubleWebForRoof; }
            set { AutoDoubleWebForRoof = value; }
        }

        public bool bAutoDoubleWebForFloor
        {
            get { return AutoDoubleWebForFloor; }
            set { AutoDoubleWebForFloor = value; }
        }

        public float fMinBrgSize
        {
            get { return minbrgsize; }
            set { minbrgsize = value; }
        }

        public float fMaxBrgSize
        {
            get { return maxbrgsize; }
            set { maxbrgsize = value; }
        }

        /// <summary>
        /// Overrides the base property with a plain backing field. No conversion or range check is
        /// applied to the value.
        /// </summary>
        public override double AtticRoomWidth
        {
            get { return _atticRoomWidth; }
            set { _atticRoomWidth = value; }
        }

        public override double AtticRoomHeight
        {
            get { return _atticRoomHeight; }
            set { _atticRoomHeight = value; }
        }

        public override double StudSpacing
        {
            get { return _studSpacing; }
            set { _studSpacing = value; }
        }

        public Point2D ProfileOffset
        {
            get { return _profileOffset; }
            set { _profileOffset = value; }
        }

        /// <summary>
        /// Parses the text with the current culture's number rules, reads the number as inches, and
        /// converts it to the internal length unit. For example, "24" is read as 24 inches before
        /// conversion. Null or non-numeric text makes double.Parse throw. GetRoomHeight and
        /// GetStudSpacing below follow the same steps.
        /// </summary>
        internal double GetRoomWidth(string roomWidthString)
        {
            return double.Parse(roomWidthString).ConvertToInternal(LengthMeasurementUnit.Inches);
        }

        internal double GetRoomHeight(string roomHeightString)
        {
            return double.Parse(roomHeightString).ConvertToInternal(LengthMeasurementUnit.Inches);
        }

        internal double GetStudSpacing(string studSpacingString)
        {
            return double.Parse(studSpacingString).ConvertToInternal(LengthMeasurementUnit.Inches);
        }
        
        /// <summary>
        /// Created lazily like the other lists, but this setter does accept null. A null field is
        /// replaced by a new empty list on the next read.
        /// </summary>
        public StubInformationList StubInformationList
        {
            get
            {
                if (stubInformationList == null)
                {
                    stubInformationList = new StubInformationList();
                }

                return stubInformationList;
            }
            set { stubInformationList = value; }
        }

        /// <summary>
        /// Bevels are kept in a plain List. Clone and Copy fill it one element at a time with
        /// cloned BevelsInfo objects.
        /// </summary>
        public List<BevelsInfo> BevelsInfoCollection
        {
            get
            {
                if (bevelsInfoCollection == null)
                {
                    bevelsInfoCollection = new List<BevelsInfo>();
                }

                return bevelsInfoCollection;
            }
            set
            {
                if (value != null)
                {
                    bevelsInfoCollection = value;
                }
            }
        }

        //  Constructors  //
        public TrussModifications()
            : base()
        {

        }

        /// <summary>
        /// This is the deserialization constructor. Field values are restored through
        /// SerializationHelper.SetFields, and Initialize is not called here.
        /// </summary>
        public TrussModifications(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }

        //  Public Methods  //
        public override void Initialize()
        {
            // The base reset runs first. Variables is then replaced with a new collection owned by
            // this instance.
            base.Initialize();
            base.Variables = new VariableCollection();
            // Each setting object and list is replaced with a new instance rather than cleared.
            // References handed out earlier keep their old contents and are no longer attached to
            // this object.
            AtticInfo = new LormeNix.Modifications.AtticInfo();
            PiggyBackReferenceLines = new LormeNix.Modifications.PiggyBackReferenceLines();
            ValleySettings = new LormeNix.Modifications.ValleySettings();
            FloorDetails = new FloorDetailList();
            WebbingZones = new FloorZoneList();
            WebsetInfo = new LormeNix.Modifications.StandardWebSetInfo();
            ProfileInfo = new LormeNix.Modifications.ProfInfo();
            ProfileSegments = new ProfileSegmentInfoList();
            ProfileExtensions = new ProfileExtensionInfoList();
            ProfileDropTops = new ProfileDropTopInfoList();
            ProfileAtticArray = new ProfAtticInfoList();
            // Outlooker data resets to null rather than to a new object, which the OutlookerInfo
            // setter allows.
            OutlookerInfo = null;
            DadoCuts = 0;
            bConcreteBrgSymbol = false;
            bAutoDoubleWebForRoof = false;
            bAutoDoubleWebForFloor = false;
            fMinBrgSize = 7.5f;
            fMaxBrgSize = 8.0f;
            AtticRoomWidth = 0.0;
            AtticRoomHeight = 0.0;
            StudSpacing = 0.0;
            ProfileOffset = new Point2D();
            BevelsInfoCollection = new List<BevelsInfo>();
            StubInformationList = new StubInformationList();
        }
        public override object Clone()
        {
            // Starts from the base clone, then gives the copy its own clones of the nested
            // settings. atticInfo, piggyBackReferenceLines, websetInfo, profileInfo,
            // profileSegments and profileExtensions are read through their fields and dereferenced
            // directly, so they must already be set, as Initialize leaves them.
            TrussModifications other = (TrussModifications)base.Clone();
            other.AtticInfo = (LormeNix.Modifications.AtticInfo)atticInfo.Clone();
            other.PiggyBackReferenceLines = (LormeNix.Modifications.PiggyBackReferenceLines)piggyBackReferenceLines.Clone();
            other.WebsetInfo = (LormeNix.Modifications.StandardWebSetInfo)websetInfo.Clone();
            other.ProfileInfo = (LormeNix.Modifications.ProfInfo)profileInfo.Clone();
            other.ProfileSegments = (ProfileSegmentInfoList)profileSegments.Clone();
            other.ProfileExtensions = (ProfileExtensionInfoList)profileExtensions.Clone();
            other.ProfileDropTops = (ProfileDropTopInfoList)ProfileDropTops.Clone();
            // A null outlooker stays null in the copy, because the setter accepts null.
            other.OutlookerInfo = (outlookerInfo != null) ? (OutlookerInfo)outlookerInfo.Clone() : null;
            other.StubInformationList = (StubInformationList)StubInformationList.Clone();

            // The floor lists are cloned only when their fields exist. Otherwise the copy keeps
            // whatever base.Clone produced for them.
            if (floorZones != null)
            {
                other.WebbingZones = (FloorZoneList)floorZones.Clone();
            }

            if (floorDetails != null)
            {
                other.FloorDetails = (FloorDetailList)floorDetails.Clone();
            }

            // Read through the getter, so a missing attic array becomes an empty list before it is
            // cloned.
            other.ProfileAtticArray = (ProfAtticInfoList)ProfileAtticArray.Clone();

            // Each bevel is cloned on its own and appended to the copy's bevel collection.
            foreach (BevelsInfo info in BevelsInfoCollection)
            {
                other.BevelsInfoCollection.Add((BevelsInfo)info.Clone());
            }

            return other;
        }

        public override void Copy(AlmedexCuttingInformation<StubData> from)
        {
            // Null and self are ignored. For self-copy this matters because
            // BevelsInfoCollection.Clear below would empty the very list being read.
            if (from == null || this == from) { return; }
            base.Copy(from);
            // Only a TrussModifications source carries these fields. Any other subclass of the
            // base receives just the base copy.
            TrussModifications trussInfo = from as TrussModifications;
            if (trussInfo != null)
            {
                DadoCuts = trussInfo.DadoCuts;
                AtticRoomWidth = trussInfo.AtticRoomWidth;
                AtticRoomHeight = trussInfo.AtticRoomHeight;
                StudSpacing = trussInfo.StudSpacing;
                // Takes over the source's Variables object itself instead of copying into it.
                // After this, both instances refer to the same collection.
                base.Variables = trussInfo.Variables;
                bConcreteBrgSymbol = trussInfo.bConcreteBrgSymbol;
                bAutoDoubleWebForRoof = trussInfo.bAutoDoubleWebForRoof;
                bAutoDoubleWebForFloor = trussInfo.bAutoDoubleWebForFloor;
                fMinBrgSize = trussInfo.fMinBrgSize;
                fMaxBrgSize = trussInfo.fMaxBrgSize;
                // Nested settings are copied into this instance's existing objects, which keeps
                // their identity. The list getters create a target on demand, but AtticInfo,
                // PiggyBackReferenceLines, WebsetInfo and ProfileInfo must already be set.
                AtticInfo.Copy(trussInfo.AtticInfo);
                PiggyBackReferenceLines.Copy(trussInfo.PiggyBackReferenceLines);
                WebbingZones.Copy(trussInfo.WebbingZones);
                FloorDetails.Copy(trussInfo.FloorDetails);
                WebsetInfo.Copy(trussInfo.WebsetInfo);
                ProfileInfo.Copy(trussInfo.ProfileInfo);
                ProfileSegments.Copy(trussInfo.ProfileSegments);
                ProfileExtensions.Copy(trussInfo.ProfileExtensions);
                ProfileDropTops.Copy(trussInfo.ProfileDropTops);
                // The attic array is replaced by a clone of the source's list, not copied into the
                // existing one.
                ProfileAtticArray = (ProfAtticInfoList)trussInfo.ProfileAtticArray.Clone();
                // A new OutlookerInfo is made only when the source has one, and Copy then fills
                // it. A null source leaves this side null.
                OutlookerInfo = (trussInfo.OutlookerInfo != null) ? new OutlookerInfo() : null;
                if (OutlookerInfo != null)
                {
                    OutlookerInfo.Copy(trussInfo.OutlookerInfo);
                }
                ProfileOffset = trussInfo.ProfileOffset;
                StubInformationList.Copy(trussInfo.StubInformationList);

                // Bevels are cleared and rebuilt from clones, so the two instances never share
                // BevelsInfo objects.
                BevelsInfoCollection.Clear();
                foreach (BevelsInfo bevelsInfo in trussInfo.BevelsInfoCollection)
                {
                    BevelsInfoCollection.Add((BevelsInfo)bevelsInfo.Clone());
                }
            }
        }

        /// <summary>
        /// Required for ISerializable interface implementation
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Empty lists are set to null on this live object before writing, so they are stored
            // as null. The lazy getters hand out new empty lists afterwards, which means a list
            // reference obtained before serializing may no longer belong to this object.
            if (floorDetails != null && floorDetails.Count == 0) { floorDetails = null; }
            if (floorZones != null && floorZones.Count == 0) { floorZones = null; }
            if (profileSegments != null && profileSegments.Count == 0) { profileSegments = null; }
            if (profileExtensions != null && profileExtensions.Count == 0) { profileExtensions = null; }
            if (profileDropTops != null && profileDropTops.Count == 0) { profileDropTops = null; }
            if (profileAtticArray != null && profileAtticArray.Count == 0) { profileAtticArray = null; }
            if (bevelsInfoCollection != null && bevelsInfoCollection.Count == 0) { bevelsInfoCollection = null; }

            SerializationHelper.GetFieldData(this, info, context);
        }
    }
}
