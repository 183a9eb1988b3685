/*
 * Describes one load applied to a truss: its direction, the chord it acts on, where it sits, its
 * magnitudes, and the user name, note and ID attached to it. Like its neighbours it is pure data
 * with nullable members and no behaviour.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss

{

    public sealed class StructureLoad
    {
        public bool? IsConcentratedLoad { get; set; }
        public bool? IsFromAbove { get; set; }
        public bool? UserLoadEnteredInPlanView { get; set; }
        /// <summary>
        /// Load and Location are independent lists. This class does not require them to have the
        /// same count or to be non-null.
        /// </summary>
        public List<float?> Load { get; set; }
        public LoadApplicationDirection? LoadDirection { get; set; }
        public ChordTypes? LoadedChord { get; set; }
        public LoadOrigin? LoadOrigin { get; set; }
        public string LoadSource { get; set; }
        /// <summary>
        /// LoadSourceID here and LoadSourceId inside Info are separate values that this class never
        /// compares or copies between.
        /// </summary>
        public System.Guid? LoadSourceID { get; set; }
        public List<Point2D> Location { get; set; }
        public float? TotalLoad { get; set; }
        public LoadCaseComponent? TypeLoad { get; set; }
        public float? VerticalLoad { get; set; }
        public StructureTrussUserLoadInfo Info { get; set; }
        public AdditionalUserLoadTypeInfoNA AdditionaluserLoadTypeInfo { get; set; }
        /// <summary>
        /// The web load support segment is held as two separate points; nothing here checks that
        /// both are set together.
        /// </summary>
        public Point2D WebLoadSupportSegmentStart { get; set; }
        public Point2D WebLoadSupportSegmentEnd { get; set; }
        public string UserLoadName { get; set; }
        public string UserLoadNote { get; set; }
        public System.Guid? UserLoadID { get; set; }

        public StructureLoad() { }

        /// <summary>
        /// Assigns every argument straight to its property. The two lists are kept by reference,
        /// not copied.
        /// </summary>
        public StructureLoad(bool? isConcentratedLoad, bool? isFromAbove, bool? userLoadEnteredInPlanView, List<float?> load, LoadApplicationDirection? loadDirection, ChordTypes? loadedChord, LoadOrigin? loadOrigin, string loadSource, System.Guid? loadSourceID, List<Point2D> location, float? totalLoad, LoadCaseComponent? typeLoad, float? verticalLoad, StructureTrussUserLoadInfo info, AdditionalUserLoadTypeInfoNA additionaluserLoadTypeInfo, Point2D webLoadSupportSegmentStart, Point2D webLoadSupportSegmentEnd, string userLoadName, string userLoadNote, System.Guid? userLoadID) {
            IsConcentratedLoad = isConcentratedLoad;
            IsFromAbove = isFromAbove;
            UserLoadEnteredInPlanView = userLoadEnteredInPlanView;
            Load = load;
            LoadDirection = loadDirection;
            LoadedChord = loadedChord;
            LoadOrigin = loadOrigin;
            LoadSource = loadSource;
            LoadSourceID = loadSourceID;
            Location = location;
            TotalLoad = totalLoad;
            TypeLoad = typeLoad;
            VerticalLoad = verticalLoad;
            Info = info;
            AdditionaluserLoadTypeInfo = additionaluserLoadTypeInfo;
            WebLoadSupportSegmentStart = webLoadSupportSegmentStart;
            WebLoadSupportSegmentEnd = webLoadSupportSegmentEnd;
            UserLoadName = userLoadName;
            UserLoadNote = userLoadNote;
            UserLoadID = userLoadID;
        }
    }
}
