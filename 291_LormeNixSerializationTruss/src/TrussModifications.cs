/*
 * Groups the modification settings of a truss: heel, stub, attic, valley, floor, web-set and
 * profile data, plus bearing sizes, room sizes, stud spacing, flags and a bevel list. It has no
 * behaviour. Values are set either one by one after the parameterless constructor, or all at once
 * through the full constructor, whose parameters follow the property order. Profile data is spread
 * over one ProfInfo object, four separate lists and a Point2D offset. Scalar values are nullable,
 * so an unset entry stays null.
 */
#region Using Directives

using System;
using System.Collections.Generic;


#endregion // Using Directives

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Serializable type for class TrussModifications.
    /// </summary>
    public sealed class TrussModifications
    {
        #region Properties

        /// <summary>
        /// Reference-typed properties stay null after the parameterless constructor. Nothing here
        /// creates empty lists, so check every list below for null before enumerating it.
        /// </summary>
        public HeelInfo HeelInfo { get; set; }
        public StubData StubData { get; set; }
        public List<Variable> Variables { get; set; }
        public AtticInfo AtticInfo { get; set; }
        public PiggyBackReferenceLines PiggyBackReferenceLines { get; set; }
        public ValleySettings ValleySettings { get; set; }
        public List<FloorDetail> FloorDetails { get; set; }
        public List<FloorZone> FloorZones { get; set; }
        public StandardWebSetInfo WebsetInfo { get; set; }
        public ProfInfo ProfileInfo { get; set; }
        public List<ProfSegmentInfo> ProfileSegments { get; set; }
        public List<ProfExtensionInfo> ProfileExtensions { get; set; }
        public List<ProfDropTopInfo> ProfileDropTops { get; set; }
        public List<ProfAtticInfo> ProfileAtticArray { get; set; }
        public OutlookerInfo OutlookerInfo { get; set; }
        public List<StubInformation> StubInformationList { get; set; }
        /// <summary>
        /// DadoCuts and the flags and sizes that follow are nullable, so each is null when not set
        /// rather than 0 or false.
        /// </summary>
        public int? DadoCuts { get; set; }
        public bool? ConcreteBearingSymbol { get; set; }
        public bool? AutoDoubleWebForRoof { get; set; }
        public bool? AutoDoubleWebForFloor { get; set; }
        /// <summary>
        /// MinBrgSize and MaxBrgSize are stored independently; nothing here checks that the minimum
        /// does not exceed the maximum.
        /// </summary>
        public float? MinBrgSize { get; set; }
        public float? MaxBrgSize { get; set; }
        /// <summary>
        /// These three values are double?, while the bearing sizes above are float?, so this class
        /// mixes two precisions.
        /// </summary>
        public double? AtticRoomWidth { get; set; }
        public double? AtticRoomHeight { get; set; }
        public double? StudSpacing { get; set; }
        public Point2D ProfileOffset { get; set; }
        public List<BevelsInfo> BevelsInfoCollection { get; set; }

        #endregion Properties

        #region Constructors
        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public TrussModifications() { }

        /// <summary>
        /// Assigns each of the 27 arguments to the property of the same name, without checks or
        /// copying. Passed lists stay shared with the caller, so later changes to them show through
        /// these properties.
        /// </summary>
        public TrussModifications(
            HeelInfo heelInfo,
            StubData stubData,
            List<Variable> variables,
            AtticInfo atticInfo,
            PiggyBackReferenceLines piggyBackReferenceLines,
            ValleySettings valleySettings,
            List<FloorDetail> floorDetails,
            List<FloorZone> floorZones,
            StandardWebSetInfo websetInfo,
            ProfInfo profileInfo,
            List<ProfSegmentInfo> profileSegments,
            List<ProfExtensionInfo> profileExtensions,
            List<ProfDropTopInfo> profileDropTops,
            List<ProfAtticInfo> profileAtticArray,
            OutlookerInfo outlookerInfo,
            List<StubInformation> stubInformationList,
            int? dadoCuts,
            bool? concreteBearingSymbol,
            bool? autoDoubleWebForRoof,
            bool? autoDoubleWebForFloor,
            float? minBrgSize,
            float? maxBrgSize,
            double? atticRoomWidth,
            double? atticRoomHeight,
            double? studSpacing,
            Point2D profileOffset,
            List<BevelsInfo> bevelsInfoCollection)
        {
            HeelInfo = heelInfo;
            StubData = stubData;
            Variables = variables;
            AtticInfo = atticInfo;
            PiggyBackReferenceLines = piggyBackReferenceLines;
            ValleySettings = valleySettings;
            FloorDetails = floorDetails;
            FloorZones = floorZones;
            // Here the parameter and property names differ from their type names: WebsetInfo has
            // type StandardWebSetInfo, and ProfileInfo has type ProfInfo.
            WebsetInfo = websetInfo;
            ProfileInfo = profileInfo;
            ProfileSegments = profileSegments;
            ProfileExtensions = profileExtensions;
            ProfileDropTops = profileDropTops;
            ProfileAtticArray = profileAtticArray;
            OutlookerInfo = outlookerInfo;
            StubInformationList = stubInformationList;
            DadoCuts = dadoCuts;
            ConcreteBearingSymbol = concreteBearingSymbol;
            AutoDoubleWebForRoof = autoDoubleWebForRoof;
            AutoDoubleWebForFloor = autoDoubleWebForFloor;
            MinBrgSize = minBrgSize;
            MaxBrgSize = maxBrgSize;
            AtticRoomWidth = atticRoomWidth;
            AtticRoomHeight = atticRoomHeight;
            StudSpacing = studSpacing;
            ProfileOffset = profileOffset;
            BevelsInfoCollection = bevelsInfoCollection;
        }

        #endregion Constructors
    }
}
