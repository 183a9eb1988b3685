/*
 * Holds one load case as a plain settable record, with a parameterless constructor and a
 * constructor that takes every value in property order and assigns each one unchanged. Nearly
 * every value is nullable, so a missing entry stays null instead of taking a default. The class
 * has no validation, computation or cross-checking of its own, so any rule between fields must be
 * kept by the code that fills it.
 */
namespace LormeNix.Serialization.Truss
{
    public class LoadCase
    {
        public LoadCase() { }
        /// <summary>
        /// Assigns each argument to its matching property, with no checks: nulls, negative numbers
        /// and enum values outside the declared members are stored as given. The list argument is
        /// kept by reference, not copied, so later changes to the caller's list show through
        /// LoadList.
        /// </summary>
        public LoadCase(string loadCaseName, int? loadCaseNumber, int? lcID, int? lcTemplateSerNo, CheckTypeEnum? checkType, int? lCombCode, int? dominLoad, double? dolWoodWet, double? dolWoodDry, double? dolNail, double? dolPlate, bool? useLCombDOL, bool? repStress, LimitedAccessLoadEnum? limitedAccessLoadAdded, string testsOn, LoadCaseOriginEnum? origin, System.Collections.Generic.List<LoadAttrib> loadList, bool? userLoadsAdded, bool? unbalanced, long? loadTypes, int? dragLoadCondition, LoadCaseChangesEnum? loadCaseChanges, bool? isTornado, bool? isPerson, int? lastDeflectionSubLoadCaseIndexOfSubLCInfoArray)
        {
            LoadCaseName = loadCaseName;
            LoadCaseNumber = loadCaseNumber;
            LCID = lcID;
            LCTemplateSerNo = lcTemplateSerNo;
            CheckType = checkType;
            LCombCode = lCombCode;
            DominLoad = dominLoad;
            DOLWoodWet = dolWoodWet;
            DOLWoodDry = dolWoodDry;
            DOLNail = dolNail;
            DOLPlate = dolPlate;
            UseLCombDOL = useLCombDOL;
            RepStress = repStress;
            LimitedAccessLoadAdded = limitedAccessLoadAdded;
            TestsOn = testsOn;
            Origin = origin;
            LoadList = loadList;
            UserLoadsAdded = userLoadsAdded;
            Unbalanced = unbalanced;
            LoadTypes = loadTypes;
            DragLoadCondition = dragLoadCondition;
            LoadCaseChanges = loadCaseChanges;
            IsTornado = isTornado;
            IsPerson = isPerson;
            LastDeflectionSubLoadCaseIndexOfSubLCInfoArray = lastDeflectionSubLoadCaseIndexOfSubLCInfoArray;
        }
        public string LoadCaseName { get; set; }
        public int? LoadCaseNumber { get; set; }
        public int? LCID { get; set; }
        public int? LCTemplateSerNo { get; set; }
        public CheckTypeEnum? CheckType { get; set; }
        public int? LCombCode { get; set; }
        public int? DominLoad { get; set; }
        public double? DOLWoodWet { get; set; }
        public double? DOLWoodDry { get; set; }
        public double? DOLNail { get; set; }
        public double? DOLPlate { get; set; }
        public bool? UseLCombDOL { get; set; }
        public bool? RepStress { get; set; }
        public LimitedAccessLoadEnum? LimitedAccessLoadAdded { get; set; }
        public string TestsOn { get; set; }
        public LoadCaseOriginEnum? Origin { get; set; }
        /// <summary>
        /// Null and an empty list are distinct states here; nothing in this class turns one into
        /// the other.
        /// </summary>
        public System.Collections.Generic.List<LoadAttrib> LoadList { get; set; }
        public bool? UserLoadsAdded { get; set; }
        public bool? Unbalanced { get; set; }
        public long? LoadTypes { get; set; }
        public int? DragLoadCondition { get; set; }
        public LoadCaseChangesEnum? LoadCaseChanges { get; set; }
        public bool? IsTornado { get; set; }
        public bool? IsPerson { get; set; }
        /// <summary>
        /// Stored as given; nothing here checks this index against any array or list length.
        /// </summary>
        public int? LastDeflectionSubLoadCaseIndexOfSubLCInfoArray { get; set; }
    }
}
