/*
 * Gives each JobDefaultsScheme enum value a fixed Guid and a string name, and lists the scheme
 * values that have such a pair. Static field initializers build the Guids first. The static
 * constructor then calls Initialize once, which fills a private dictionary from those Guids and
 * copies its keys into a list. The two public lookups index that dictionary directly, so they work
 * only for enum values that Initialize added; any other value makes the indexer throw
 * KeyNotFoundException. The map and list are not changed after type initialization by the code
 * here.
 */
using System;
using System.Collections.Generic;
using LormeNix.JobManSettings;

namespace LormeNix.Utilities.Defaults
{
    public static class JobDefaultsSchemeTypeMapper
    {
        #region GUID Definition
        /// <summary>
        /// Each Guid is parsed from its string literal when the type initializes, and Guid parsing
        /// ignores letter case. Changing a literal changes the Guid that GetJobDefaultsSchemeGuid
        /// returns for that scheme.
        /// </summary>
        private static System.Guid  _basicsShapeId                  = new System.Guid("F93DC4D1-65FD-4357-A2DD-60DBDB1C5088");
        private static System.Guid  _basicsDetailId                 = new System.Guid("0a417057-adc5-4f0f-be56-210af3581938");
        private static System.Guid  _hangerOptionsId                = new System.Guid("7C352D5E-6075-46A4-98E0-F5F9C24CB781");
        private static System.Guid  _standardNotesId                = new System.Guid("22e82cad-ab19-4513-b709-f91dc9dc4f89");
        private static System.Guid  _generalSettingsId              = new System.Guid("04b5daa3-294e-4db0-acbc-6c5497a6ce23");
        private static System.Guid  _generalPreferencesRoofId       = new System.Guid("2402a55b-c90a-4ad3-883e-3448900ce05c");
        private static System.Guid  _generalPreferencesFloorId      = new System.Guid("a5b5aab3-a2ea-4a98-bfba-e0d513879431");
        private static System.Guid  _bracingOptionsRoofId           = new System.Guid("62362e64-70dc-4420-a339-e7c60aa175b7");
        private static System.Guid  _bracingOptionsFloorId          = new System.Guid("e7b526ef-4844-4055-a29f-c7c536f5a682");
        private static System.Guid  _bearingOptionsRoofId           = new System.Guid("be1c122c-f609-4fe6-9c75-10d190614264");
        private static System.Guid  _bearingOptionsFloorId          = new System.Guid("44ba52b7-fdaa-433c-a76a-baa29b21df13");
        private static System.Guid  _buildingcodeSettingsId         = new System.Guid("e9044d5e-80b0-41df-bee2-08d8aa75002e");
        private static System.Guid  _fixityModelId                  = new System.Guid("ea769eab-1c64-423b-9540-8eab32dfea89");
        private static System.Guid  _gussetRepairOptionsRoofId      = new System.Guid("bd69c2be-da03-4ab4-9e30-1e4ab49e3c56");
        private static System.Guid  _gussetRepairOptionsFloorId     = new System.Guid("377d834f-1e06-499b-9e56-92e80508a6fd");
        private static System.Guid  _fastenerSettingsRoofId         = new System.Guid("3909f26c-5e3c-44f8-bf3a-c4c126eda866");
        private static System.Guid  _fastenerSettingsFloorId        = new System.Guid("288dd728-6e09-42ec-bef5-c3c9c51bc71a");
        private static System.Guid  _platingOptionsRoofId           = new System.Guid("126fca3b-10cb-49ab-aa38-78ddf7916350");
        private static System.Guid  _platingOptionsFloorId          = new System.Guid("6b62c440-de5a-47f1-8fb8-9ea6a02de02b");
        private static System.Guid  _heelOptionsId                  = new System.Guid("4a961ea8-b230-4fb8-a3c1-540c3e631339");
        private static System.Guid  _specialQuantitiesId            = new System.Guid("79b60922-9927-48cb-8bc5-b0e39532116a");
        private static System.Guid  _floorDetailsId                 = new System.Guid("40af3822-99d3-4143-b01e-378619f92f72");
        private static System.Guid  _masterVariantSettingsId        = new System.Guid("1a2107c3-cd67-4a71-b4f7-0553118acc0e");
        private static System.Guid  _turbOWebDefaultsId             = new System.Guid("adb268c2-c8d5-48f3-97b7-b99da5051749");
        private static System.Guid  _structuralAssemblyInfoId       = new System.Guid("a5d439ae-e40f-436f-82d8-b365277039e2");
        private static System.Guid  _materialOptionsId              = new System.Guid("a432c74a-d351-4621-b3f2-ff4cb2edcad1");
        private static System.Guid  _professionalOptionsRoofId      = new System.Guid("286269c2-6c40-4337-85fd-c43c942cbacd");
        private static System.Guid  _professionalOptionsFloorId     = new System.Guid("32759886-7be0-424d-96a9-d59e3d2b3ad7");
        #endregion GUID Definition

        # region private member

        /// <summary>
        /// Holds the Guid and name for one scheme, so a single dictionary lookup yields both
        /// values.
        /// </summary>
        private class SchemeGuidName
        {
            public SchemeGuidName(System.Guid guid, string name)
            {
                Guid = guid;
                Name = name;
            }

            public System.Guid Guid { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// Keyed by scheme enum value and filled only in Initialize. Adding a new enum member needs
        /// a matching Add call there, or both public lookups throw KeyNotFoundException for that
        /// member.
        /// </summary>
        private static Dictionary<JobDefaultsScheme, SchemeGuidName> _schemeTypeMap;

        /// <summary>
        /// Holds exactly the keys of _schemeTypeMap, so every value in it can be passed safely to
        /// both lookups.
        /// </summary>
        private static List<JobDefaultsScheme> _allSchemeTypes;

        # endregion private member

        # region Static Construction
 
        /// <summary>
        /// Static construction
        /// </summary>
        static JobDefaultsSchemeTypeMapper()
        {
            // C# runs static field initializers before the static constructor body, so every Guid
            // field is already set when Initialize reads it. The runtime also runs this
            // constructor only once, even when several threads touch the type first at the same
            // time.
            Initialize();
        }

        /// <summary>
        /// Intialise the member variable
        /// </summary>
        private static void Initialize()
        {
            // Dictionary.Add throws on a duplicate key. If the same enum value were added twice
            // here, the throw would surface as a TypeInitializationException, and every later use
            // of this class would fail.
            _schemeTypeMap = new Dictionary<JobDefaultsScheme, SchemeGuidName>();
            // The string in each pair is what GetJobDefaultsSchemeName returns. In most entries it
            // is spelled the same as the enum member.
            _schemeTypeMap.Add(JobDefaultsScheme.BasicsShape, new SchemeGuidName(_basicsShapeId, "BasicsShape"));
            _schemeTypeMap.Add(JobDefaultsScheme.BasicsDetail, new SchemeGuidName(_basicsDetailId, "BasicsDetail"));
            _schemeTypeMap.Add(JobDefaultsScheme.HangerOptions, new SchemeGuidName(_hangerOptionsId, "HangerOptions"));
            _schemeTypeMap.Add(JobDefaultsScheme.StandardNotes, new SchemeGuidName(_standardNotesId, "StandardNotes"));
            _schemeTypeMap.Add(JobDefaultsScheme.GeneralSettings, new SchemeGuidName(_generalSettingsId, "GeneralSettings"));
            _schemeTypeMap.Add(JobDefaultsScheme.GeneralPreferencesRoof, new SchemeGuidName(_generalPreferencesRoofId, "GeneralPreferencesRoof"));
            _schemeTypeMap.Add(JobDefaultsScheme.GeneralPreferencesFloor, new SchemeGuidName(_generalPreferencesFloorId, "GeneralPreferencesFloor"));
            _schemeTypeMap.Add(JobDefaultsScheme.BracingOptionsRoof, new SchemeGuidName(_bracingOptionsRoofId, "BracingOptionsRoof"));
            _schemeTypeMap.Add(JobDefaultsScheme.BracingOptionsFloor, new SchemeGuidName(_bracingOptionsFloorId, "BracingOptionsFloor"));
            _schemeTypeMap.Add(JobDefaultsScheme.BearingOptionsRoof, new SchemeGuidName(_bearingOptionsRoofId, "BearingOptionsRoof"));
            _schemeTypeMap.Add(JobDefaultsScheme.BearingOptionsFloor, new SchemeGuidName(_bearingOptionsFloorId, "BearingOptionsFloor"));
            _schemeTypeMap.Add(JobDefaultsScheme.BuildingCodeSettings, new SchemeGuidName(_buildingcodeSettingsId, "BuildingCodeSettings"));
            // Here the name differs from the enum member:
            // GetJobDefaultsSchemeName(JobDefaultsScheme.FixityModel) returns "Fixity", not
            // "FixityModel".
            _schemeTypeMap.Add(JobDefaultsScheme.FixityModel, new SchemeGuidName(_fixityModelId, "Fixity"));
            _schemeTypeMap.Add(JobDefaultsScheme.GussetRepairOptionsRoof, new SchemeGuidName(_gussetRepairOptionsRoofId, "GussetRepairOptionsRoof"));
            _schemeTypeMap.Add(JobDefaultsScheme.GussetRepairOptionsFloor, new SchemeGuidName(_gussetRepairOptionsFloorId, "GussetRepairOptionsFloor"));
            _schemeTypeMap.Add(JobDefaultsScheme.FastenerSettingsRoof, new SchemeGuidName(_fastenerSettingsRoofId, "FastenerSettingsRoof"));
            _schemeTypeMap.Add(JobDefaultsScheme.FastenerSettingsFloor, new SchemeGuidName(_fastenerSettingsFloorId, "FastenerSettingsFloor"));
            _schemeTypeMap.Add(JobDefaultsScheme.PlatingOptionsRoof, new SchemeGuidName(_platingOptionsRoofId, "PlatingOptionsRoof"));
            _schemeTypeMap.Add(JobDefaultsScheme.PlatingOptionsFloor, new SchemeGuidName(_platingOptionsFloorId, "PlatingOptionsFloor"));
            _schemeTypeMap.Add(JobDefaultsScheme.HeelOptions, new SchemeGuidName(_heelOptionsId, "HeelOptions"));
            _schemeTypeMap.Add(JobDefaultsScheme.SpecialQuantities, new SchemeGuidName(_specialQuantitiesId, "SpecialQuantities"));
            _schemeTypeMap.Add(JobDefaultsScheme.FloorDetails, new SchemeGuidName(_floorDetailsId, "FloorDetails"));
            _schemeTypeMap.Add(JobDefaultsScheme.MasterVariantSettings, new SchemeGuidName(_masterVariantSettingsId, "MasterVariantSettings"));
            _schemeTypeMap.Add(JobDefaultsScheme.TurbOWebDefaults, new SchemeGuidName(_turbOWebDefaultsId, "TurbOWebDefaults"));
            _schemeTypeMap.Add(JobDefaultsScheme.StructuralAssemblyInfo, new SchemeGuidName(_structuralAssemblyInfoId, "StructuralAssemblyInfo"));
            _schemeTypeMap.Add(JobDefaultsScheme.ProfessionalOptionsRoof, new SchemeGuidName(_professionalOptionsRoofId, "ProfessionalOptionsRoof"));
            _schemeTypeMap.Add(JobDefaultsScheme.ProfessionalOptionsFloor, new SchemeGuidName(_professionalOptionsFloorId, "ProfessionalOptionsFloor"));

            // The list is built after the map is fully filled, so it holds one entry per Add call
            // above, in the dictionary's enumeration order.
            _allSchemeTypes = new List<JobDefaultsScheme>();
            foreach (var kvPair in _schemeTypeMap)
            {
                _allSchemeTypes.Add(kvPair.Key);
            }
        }

        /// <summary>
        /// Returns the same list instance that Initialize built, not a copy, so all callers share
        /// one object.
        /// </summary>
        public static IList<JobDefaultsScheme> AllJobSchemeTypes
        {
            get
            { return _allSchemeTypes; }
        }

        #endregion Static Construction

        #region public static methods

        /// <summary>
        /// Returns the Guid of the given SchemeType.
        /// </summary>
        /// <param name="schemeType">Scheme Type</param>
        /// <returns>Guid</returns>
        public static System.Guid GetJobDefaultsSchemeGuid(JobDefaultsScheme schemeType)
        { return _schemeTypeMap[schemeType].Guid; }

        /// <summary>
        /// Returns the name of the given SchemeType.
        /// </summary>
        /// <param name="schemeType">Scheme Type</param>
        /// <returns>Scheme Name</returns>
        public static string GetJobDefaultsSchemeName(JobDefaultsScheme schemeType)
        { return _schemeTypeMap[schemeType].Name; }

        #endregion public static methods
    }
}
