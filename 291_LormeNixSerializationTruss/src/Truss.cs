/*
 * Top-level container for one truss, linking the parts, settings, bearings, models, loads and
 * library details stored with it, plus a version string. Version starts as
 * VersionStrings.CurrentVersionString through its property initializer, which runs before either
 * constructor body. Every new instance is therefore stamped with the current version, even though
 * the long constructor takes no version parameter. Code that sets properties after construction,
 * such as a deserializer, can overwrite it with the version found in the data. All other members
 * are only assigned, never derived or validated.
 */
using System;
using System.Collections.Generic;
using LormeNix.Serialization.Truss.Versioning;

namespace LormeNix.Serialization.Truss
{
    public sealed class Truss
    {
        /// <summary>
        /// This is not a constructor parameter, so holding any other version string means setting
        /// it through this setter after construction.
        /// </summary>
        public string Version { get; set; } = VersionStrings.CurrentVersionString;

        public TrussParts Pieces { get; set; }

        public TrussInformation Information { get; set; }

        public TrussDefaults Defaults { get; set; }

        public List<Bearing> Bearings { get; set; }

        public TrussModifications Modifications { get; set; }

        public AnalogModel AnalogModel { get; set; }

        public AnalysisModel AnalysisModel { get; set; }

        public bool? HaveToAdd33GirderLoads { get; set; }

        public float? WallHeight { get; set; }

        public List<Guid> IdList { get; set; }

        public List<LoadCase> LoadCases { get; set; }

        public LoadModifications LoadModifications { get; set; }

        /// <summary>
        /// NumberOfSplices and NumberOfJoints are plain stored counts and are not computed from
        /// Pieces or any other member.
        /// </summary>
        public int? NumberOfSplices { get; set; }

        public int? NumberOfJoints { get; set; }

        public DateTime? LibraryEditDate { get; set; }

        public string LibraryEditUser { get; set; }

        public LeanStorage LeanStore { get; set; }

        public string Description { get; set; }

        public string Family { get; set; }

        public double? MaxSpan { get; set; }

        public string PosiStrutType { get; set; }

        public string MasterTruss { get; set; }

        public bool? TurboWebAuthorized { get; set; }

        public List<AnalogFixity> AnalogModifications { get; set; }

        public UserLevel UserLevel { get; set; }

        public bool? IsAutoSplice { get; set; }

        public StructureInformation StructureInformation { get; set; }

        public RepairInfo RepairInfo { get; set; }

        public bool? IsUnlinkedTruss { get; set; }

        public Guid? LibraryTrussId { get; set; }

        /// <summary>
        /// Each entry pairs a DesignCondition with its own list of Guids. Because this is a list of
        /// pairs rather than a dictionary, the same condition can appear more than once and entry
        /// order is kept.
        /// </summary>
        public List<KeyValuePair<DesignCondition, List<Guid>>> Conditions { get; set; }

        /// <summary>
        /// This value is stored as given and nothing here checks it against the length of
        /// Conditions, so null, negative or out-of-range values are accepted.
        /// </summary>
        public int? CurrentlyAppliedConditionIndex { get; set; }

        public Truss() { }

        /// <summary>
        /// Assigns all thirty-two arguments to their properties in order, without copies or checks.
        /// Version keeps the value its initializer gave it.
        /// </summary>
        public Truss(TrussParts pieces, TrussInformation information, TrussDefaults defaults, List<Bearing> bearings, TrussModifications modifications, AnalogModel analogModel, AnalysisModel analysisModel, bool? haveToAdd33GirderLoads, float? wallHeight, List<Guid> idList, List<LoadCase> loadCases, LoadModifications loadModifications, int? numberOfSplices, int? numberOfJoints, DateTime? libraryEditDate, string libraryEditUser, LeanStorage leanStore, string description, string family, double? maxSpan, string posiStrutType, string masterTruss, bool? turboWebAuthorized, List<AnalogFixity> analogModifications, UserLevel userLevel, bool? isAutoSplice, StructureInformation structureInformation, RepairInfo repairInfo, bool? isUnlinkedTruss, Guid? libraryTrussId, List<KeyValuePair<DesignCondition, List<Guid>>> conditions, int? currentlyAppliedConditionIndex)
        {
            Pieces = pieces;
            Information = information;
            Defaults = defaults;
            Bearings = bearings;
            Modifications = modifications;
            AnalogModel = analogModel;
            AnalysisModel = analysisModel;
            HaveToAdd33GirderLoads = haveToAdd33GirderLoads;
            WallHeight = wallHeight;
            IdList = idList;
            LoadCases = loadCases;
            LoadModifications = loadModifications;
            NumberOfSplices = numberOfSplices;
            NumberOfJoints = numberOfJoints;
            LibraryEditDate = libraryEditDate;
            LibraryEditUser = libraryEditUser;
            LeanStore = leanStore;
            Description = description;
            Family = family;
            MaxSpan = maxSpan;
            PosiStrutType = posiStrutType;
            MasterTruss = masterTruss;
            TurboWebAuthorized = turboWebAuthorized;
            AnalogModifications = analogModifications;
            UserLevel = userLevel;
            IsAutoSplice = isAutoSplice;
            StructureInformation = structureInformation;
            RepairInfo = repairInfo;
            IsUnlinkedTruss = isUnlinkedTruss;
            LibraryTrussId = libraryTrussId;
            Conditions = conditions;
            CurrentlyAppliedConditionIndex = currentlyAppliedConditionIndex;
        }
    }
}
