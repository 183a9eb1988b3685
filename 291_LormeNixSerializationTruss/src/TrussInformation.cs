/*
 * Holds the saved truss information as a flat set of settable properties: creation and pricing
 * data, notes, jig-set lists, counts of cuts and setups, flags, and engineering design results
 * keyed by member. It has no logic of its own. Callers either use the parameterless constructor
 * and set properties one by one, or pass every value to the full constructor, which assigns each
 * argument to the property of the matching name. Nearly all scalar properties are nullable, so an
 * unset value stays null rather than becoming 0 or false.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections;

#endregion // Using Directives

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Serializable class for field TrussInfo of class Truss
    /// </summary>
    /// <remarks>This type is intended to be used only by the serialization library.</remarks>
    public sealed class TrussInformation
    {
        #region Constructors

        /// <summary>
        /// Constructor: TrussInformation
        /// </summary>
        public TrussInformation() { }

        /// <summary>
        /// Takes one argument per property, in the same order as the property list, and stores each
        /// one unchanged. There are no null checks, range checks or defaults, so a null list or a
        /// negative count passes straight through. Adding a property means adding both a parameter
        /// here and an assignment below.
        /// </summary>
        public TrussInformation(
            CreationInfo creationInfo,
            List<DimensionAngle> dimensionAngles,
            NotesList notes,
            List<DrawingNote> drawingNotes,
            List<JigSetInfoList> jigSetInfos,
            PricingInfo trussCost,
            double? spanCarried,
            BDimension bDimension,
            bool? componentLoads,
            int? numberOfUniquePieces,
            Dictionary<string, int> levels,
            int? numberOfCuts,
            int? numberOfSetupJoints,
            int? numberOfAngleSetups,
            int? numberOfAngleChangeChords,
            int? numberOfAngleChangeWebs,
            int? numberOfLengthChangeChords,
            int? numberOfLengthChangeWebs,
            int? numberOfWidthChangeChords,
            int? numberOfWidthChangeWebs,
            int? numberOfPitchBreakSetup,
            int? numberOfTopPitchBreakSetup,
            int? numberOfBottomPitchBreakSetup,
            int? numberOfPlateSetup,
            string trussProfileDescription,
            string pNumber,
            float? selectedTrussDiffFactor,
            string family,
            MasterVariantSettings mvSettings,
            Hashtable partNumberNameList,
            bool? useRealSpliceBlocks,
            bool? isSavedSquareCut,
            int? displayUnit,
            bool? isUserSetHabitability,
            List<LateralBrace> lateralBraces,
            SortedList<int, DesignResultMessage> failuresAndWarnings,
            Dictionary<EngrMember, MemberDesign> ecbMemberDesign,
            Dictionary<EngrMember, ECBMemberDesignQC> ecbMemberDesignQC,
            bool? isHeaderTruss,
            bool? isComponentHeaderTruss,
            DropTopOptions dropTopState,
            bool? isDropTop,
            float? dropDistance,
            TreUserFields treUserFields)
        {
            // Lists, dictionaries, the hashtable and other objects are stored by reference, not
            // copied. Later changes the caller makes to those passed collections show through
            // these properties.
            CreationInfo = creationInfo;
            DimensionAngles = dimensionAngles;
            Notes = notes;
            DrawingNotes = drawingNotes;
            JigSetInfos = jigSetInfos;
            TrussCost = trussCost;
            SpanCarried = spanCarried;
            BDimension = bDimension;
            ComponentLoads = componentLoads;
            NumberOfUniquePieces = numberOfUniquePieces;
            Levels = levels;
            NumberOfCuts = numberOfCuts;
            NumberOfSetupJoints = numberOfSetupJoints;
            NumberOfAngleSetups = numberOfAngleSetups;
            NumberOfAngleChangeChords = numberOfAngleChangeChords;
            NumberOfAngleChangeWebs = numberOfAngleChangeWebs;
            NumberOfLengthChangeChords = numberOfLengthChangeChords;
            NumberOfLengthChangeWebs = numberOfLengthChangeWebs;
            NumberOfWidthChangeChords = numberOfWidthChangeChords;
            NumberOfWidthChangeWebs = numberOfWidthChangeWebs;
            NumberOfPitchBreakSetup = numberOfPitchBreakSetup;
            NumberOfTopPitchBreakSetup = numberOfTopPitchBreakSetup;
            NumberOfBottomPitchBreakSetup = numberOfBottomPitchBreakSetup;
            NumberOfPlateSetup = numberOfPlateSetup;
            TrussProfileDescription = trussProfileDescription;
            PNumber = pNumber;
            SelectedTrussDiffFactor = selectedTrussDiffFactor;
            Family = family;
            MVSettings = mvSettings;
            PartNumberNameList = partNumberNameList;
            UseRealSpliceBlocks = useRealSpliceBlocks;
            IsSavedSquareCut = isSavedSquareCut;
            DisplayUnit = displayUnit;
            IsUserSetHabitability = isUserSetHabitability;
            LateralBraces = lateralBraces;
            FailuresAndWarnings = failuresAndWarnings;
            ECBMemberDesign = ecbMemberDesign;
            ECBMemberDesignQC = ecbMemberDesignQC;
            IsHeaderTruss = isHeaderTruss;
            IsComponentHeaderTruss = isComponentHeaderTruss;
            DropTopState = dropTopState;
            IsDropTop = isDropTop;
            DropDistance = dropDistance;
            TreUserFields = treUserFields;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Every property is an auto-property with a public setter and no validation.
        /// Reference-typed properties start as null when the parameterless constructor is used.
        /// </summary>
        public CreationInfo CreationInfo { get; set; }
        public List<DimensionAngle> DimensionAngles { get; set; }
        public NotesList Notes { get; set; }
        public List<DrawingNote> DrawingNotes { get; set; }
        public List<JigSetInfoList> JigSetInfos { get; set; }
        public PricingInfo TrussCost { get; set; }
        public double? SpanCarried { get; set; }
        public BDimension BDimension { get; set; }
        public bool? ComponentLoads { get; set; }
        public int? NumberOfUniquePieces { get; set; }
        /// <summary>
        /// Dictionary keys are unique, so a level name maps to exactly one integer. Adding a
        /// duplicate key to this dictionary throws.
        /// </summary>
        public Dictionary<string, int> Levels { get; set; }
        /// <summary>
        /// The count properties from here through NumberOfPlateSetup are int? and stay null when
        /// not given. This lets a reader tell a missing count from a real zero.
        /// </summary>
        public int? NumberOfCuts { get; set; }
        public int? NumberOfSetupJoints { get; set; }
        public int? NumberOfAngleSetups { get; set; }
        public int? NumberOfAngleChangeChords { get; set; }
        public int? NumberOfAngleChangeWebs { get; set; }
        public int? NumberOfLengthChangeChords { get; set; }
        public int? NumberOfLengthChangeWebs { get; set; }
        public int? NumberOfWidthChangeChords { get; set; }
        public int? NumberOfWidthChangeWebs { get; set; }
        public int? NumberOfPitchBreakSetup { get; set; }
        public int? NumberOfTopPitchBreakSetup { get; set; }
        public int? NumberOfBottomPitchBreakSetup { get; set; }
        public int? NumberOfPlateSetup { get; set; }
        public string TrussProfileDescription { get; set; }
        public string PNumber { get; set; }
        public float? SelectedTrussDiffFactor { get; set; }
        public string Family { get; set; }
        public MasterVariantSettings MVSettings { get; set; }
        /// <summary>
        /// Hashtable is untyped: keys and values are object. Whoever reads it must cast, and a
        /// wrong cast fails only at run time.
        /// </summary>
        public Hashtable PartNumberNameList { get; set; }
        public bool? UseRealSpliceBlocks { get; set; }
        public bool? IsSavedSquareCut { get; set; }
        public int? DisplayUnit { get; set; }
        public bool? IsUserSetHabitability { get; set; }
        public List<LateralBrace> LateralBraces { get; set; }
        /// <summary>
        /// SortedList keeps entries ordered by their int key and requires unique keys. Enumeration
        /// returns messages in ascending key order, whatever order they were added in.
        /// </summary>
        public SortedList<int, DesignResultMessage> FailuresAndWarnings { get; set; }
        /// <summary>
        /// Lookups here depend on EngrMember's Equals and GetHashCode. ECBMemberDesign and
        /// ECBMemberDesignQC share that key type but are separate maps, so a member can be present
        /// in one and absent from the other.
        /// </summary>
        public Dictionary<EngrMember, MemberDesign> ECBMemberDesign { get; set; }
        public Dictionary<EngrMember, ECBMemberDesignQC> ECBMemberDesignQC { get; set; }
        public bool? IsHeaderTruss { get; set; }
        public bool? IsComponentHeaderTruss { get; set; }
        public DropTopOptions DropTopState { get; set; }
        public bool? IsDropTop { get; set; }
        public float? DropDistance { get; set; }
        public TreUserFields TreUserFields { get; set; }

        #endregion Properties
    }
}
