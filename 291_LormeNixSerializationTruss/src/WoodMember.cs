/*
 * Carries the stored state of one wood truss member, acting as an ITrussMember and IPiece. It
 * holds solid-member data, cuts and ends, notches, bolts, damage and dado cuts, bracing choice,
 * user-modification flags and alternate-design material data. It is a passive record: values
 * arrive through setters or the constructor that takes all of them, and they are kept without
 * validation or copying. Most scalar values are nullable, so any of them can be left unset.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class WoodMember : ITrussMember, IPiece
    {
        public SolidMember SolidMember { get; set; }
        /// <summary>
        /// SquareCutStatus and IsSquareCutMember are stored separately; nothing keeps the flag
        /// consistent with the status.
        /// </summary>
        public SquareCut? SquareCutStatus { get; set; }
        public bool? IsSquareCutMember { get; set; }
        public bool? HeelMember { get; set; }
        public bool? OriginalSpliceMember { get; set; }
        /// <summary>
        /// Bolts and BoltDiameter are independent, so a count without a diameter, or a zero count
        /// with a diameter, is kept as given.
        /// </summary>
        public int? Bolts { get; set; }
        public float? BoltDiameter { get; set; }
        public NotchCollection Notches { get; set; }
        public bool? GableStud { get; set; }
        public WebOptimized? IsWebOptimized { get; set; }
        /// <summary>
        /// Being nullable, this separates not set (null) from an explicit BT_NONE (0).
        /// </summary>
        public BracingTypeFlag? ManuallySelectedBracing { get; set; }
        public bool? BearingBlock { get; set; }
        /// <summary>
        /// End1 and End2 share the CutEnd type, so swapping them in the constructor compiles but
        /// exchanges the ends.
        /// </summary>
        public CutEnd End1 { get; set; }
        public CutEnd End2 { get; set; }
        /// <summary>
        /// DamageList and DadoCutList are null after the parameterless constructor, not empty. When
        /// set, they hold the caller's list instance, so later changes through that list show up
        /// here.
        /// </summary>
        public List<Damage> DamageList { get; set; }
        public List<DadoCut> DadoCutList { get; set; }
        public bool? OverrideAnalysisType { get; set; }
        public bool? HasOutlookerInfo { get; set; }
        public bool? IsScabRepair { get; set; }
        public bool? IsManuallyHatched { get; set; }
        public bool? IsFieldInstalled { get; set; }
        /// <summary>
        /// Each IsUserModified flag sits apart from the value it refers to by name; this class does
        /// not set or clear them.
        /// </summary>
        public bool? IsUserModifiedPartNo { get; set; }
        public bool? IsUserModifiedHatch { get; set; }
        public bool? IsUserModifiedFieldInstall { get; set; }
        public bool? IsShipLoose { get; set; }
        public bool? IsSymmetricalPartNo { get; set; }
        public bool? IsBearingRelatedMaterialUpdated { get; set; }
        /// <summary>
        /// ModifiedPolygon shares the caller's list like the other lists. ModifiedPolygonFlag is
        /// set separately and is not derived from whether a polygon is present.
        /// </summary>
        public List<Point2D> ModifiedPolygon { get; set; }
        public PolygonFlag? ModifiedPolygonFlag { get; set; }
        /// <summary>
        /// AltDesignOriginalMaterialID and AltDesignMaterialFixityToken are stored independently;
        /// either can be set without the other.
        /// </summary>
        public Guid? AltDesignOriginalMaterialID { get; set; }
        public FixityToken AltDesignMaterialFixityToken { get; set; }
        public bool? HasStructralDadoCut { get; set; }
        public MitreLong MitreLong { get; set; }
        public bool? BracingReversed { get; set; }
        public bool? IsProgramGeneratedStud { get; set; }
        /// <summary>
        /// Always typeof(WoodMember), since the class is sealed. It gives code that holds the
        /// member through an interface the concrete type as a value.
        /// </summary>
        public Type Type => typeof(WoodMember);

        /// <summary>
        /// Leaves every property at its default, so all nullable values and the lists start as
        /// null.
        /// </summary>
        public WoodMember() { }

        /// <summary>
        /// Assigns each of the 35 arguments to the property of the same name, in declaration order,
        /// with no checks. Eleven bool? parameters run in a row from overrideAnalysisType to
        /// isBearingRelatedMaterialUpdated, so a shifted positional argument compiles silently.
        /// Named arguments avoid that.
        /// </summary>
        public WoodMember(SolidMember solidMember, SquareCut? squareCutStatus, bool? isSquareCutMember, bool? heelMember, bool? originalSpliceMember, int? bolts, float? boltDiameter, NotchCollection notches, bool? gableStud, WebOptimized? isWebOptimized, 
                BracingTypeFlag? manuallySelectedBracing, bool? bearingBlock, CutEnd end1, CutEnd end2, List<Damage> damageList, List<DadoCut> dadoCutList, 
                bool? overrideAnalysisType, bool? hasOutlookerInfo, bool? isScabRepair, bool? isManuallyHatched, bool? isFieldInstalled, bool? isUserModifiedPartNo, bool? isUserModifiedHatch, bool? isUserModifiedFieldInstall, 
                bool? isShipLoose, bool? isSymmetricalPartNo, bool? isBearingRelatedMaterialUpdated, List<Point2D> modifiedPolygon, PolygonFlag? modifiedPolygonFlag, Guid? altDesignOriginalMaterialID, FixityToken altDesignMaterialFixityToken, 
                bool? hasStructralDadoCut, MitreLong mitreLong, bool? bracingReversed, bool? isProgramGeneratedStud)
        {
            SolidMember = solidMember;
            SquareCutStatus = squareCutStatus;
            IsSquareCutMember = isSquareCutMember;
            HeelMember = heelMember;
            OriginalSpliceMember = originalSpliceMember;
            Bolts = bolts;
            BoltDiameter = boltDiameter;
            Notches = notches;
            GableStud = gableStud;
            IsWebOptimized = isWebOptimized;
            ManuallySelectedBracing = manuallySelectedBracing;
            BearingBlock = bearingBlock;
            End1 = end1;
            End2 = end2;
            DamageList = damageList;
            DadoCutList = dadoCutList;
            OverrideAnalysisType = overrideAnalysisType;
            HasOutlookerInfo = hasOutlookerInfo;
            IsScabRepair = isScabRepair;
            IsManuallyHatched = isManuallyHatched;
            IsFieldInstalled = isFieldInstalled;
            IsUserModifiedPartNo = isUserModifiedPartNo;
            IsUserModifiedHatch = isUserModifiedHatch;
            IsUserModifiedFieldInstall = isUserModifiedFieldInstall;
            IsShipLoose = isShipLoose;
            IsSymmetricalPartNo = isSymmetricalPartNo;
            IsBearingRelatedMaterialUpdated = isBearingRelatedMaterialUpdated;
            ModifiedPolygon = modifiedPolygon;
            ModifiedPolygonFlag = modifiedPolygonFlag;
            AltDesignOriginalMaterialID = altDesignOriginalMaterialID;
            AltDesignMaterialFixityToken = altDesignMaterialFixityToken;
            HasStructralDadoCut = hasStructralDadoCut;
            MitreLong = mitreLong;
            BracingReversed = bracingReversed;
            IsProgramGeneratedStud = isProgramGeneratedStud;
        }
    }
}
