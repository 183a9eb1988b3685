/*
 * Holds the fixed strings, Guids and file extensions that the macro helpers compare against or
 * show in messages, so every step class reads one definition instead of repeating literals. The
 * const strings are compiled into each calling assembly, while the static readonly Guids, arrays
 * and input names are created once when the class is first used. Some of these values are used
 * elsewhere in this code: the two job-open Guids drive CommandHelper.IsJobOpenCommand, the job
 * portal type name feeds the reflection lookup in SelectVisualShortcutCommand, the library
 * extension picks the external branch in TrussLibrariesCommand, and the no-job message is reported
 * by ViewChangeCommand.
 */
using System;
using System.Drawing;

namespace MacroHelpers.Helpers
{
    /// <summary>
    /// No code changes any field at run time, but the arrays below are ordinary mutable arrays, so
    /// a write into one element by any caller is seen by every later reader.
    /// </summary>
    public static class Constants
    {
        // Test commands to use when looking at a test step that is one of these
        public const string TestHandler_NewFile = "New File";
        /// <summary>
        /// These are exact label texts; because they are consts, any change of wording only reaches
        /// other assemblies once they are rebuilt.
        /// </summary>
        public const string TestHandler_NewJob = "New Job";
        public const string TestHandler_ImportTREs = "Import TREs";
        public const string TestHandler_OpenFile = "Open";
        public const string TestHandler_Import = "Import";
        /// <summary>
        /// Not a step label, although it sits among them.
        /// </summary>
        public const string NoFileNameDefault = "Tester";
        public const string TestHandler_SaveAs = "Save As";
        public const string TestHandler_Save = "Save";
        /// <summary>
        /// The close step is keyed by the text Exit, so searching these values for the word close
        /// will not find it.
        /// </summary>
        public const string TestHandler_CloseFile = "Exit";
        public const string TestHandler_Select = "Select";
        public const string TestHandler_SelectByEntityName = "Select by Entity Name";
        public const string TestHandler_SelectByType = "Select by Type";
        public const string TestHandler_BoxSelect = "Box Select";
        public const string TestHandler_SelectByLocation = "Select by Location";
        /// <summary>
        /// Differs from the handler text above: it has no spaces and no leading verb, so the two
        /// values cannot stand in for each other.
        /// </summary>
        public const string TestHandler_SelectByLocation_LabelValue = "ByLocation";
        public const string TestHandler_NewLevel = "Create Level";
        public const string TestHandler_ChangeView = "Change View";
        public const string TestHandler_SelectVisualShortcut = "Run Visual Shortcut";
        public const string TestHandler_ModifyVisibility = "Set Visibility Switches";
        public const string TestHandler_ResetLibrary = "Reset Library Settings";
        public const string TestHandler_TrussLibrary = "Truss Library Command";
        public const string TestHandler_ImportTrussLibrary = "Import Truss Library Command";
        public const string TestHandler_OpenTrussLibrary = "Open Truss Library Command";
        public const string TestHandler_CloseTrussLibrary = "Close Truss Library Command";
        public const string TestHandler_ImportIFC = "Import IFC Command";


        // SelectBy values
        public const string HumanReadableType_Level = "Level";
        /// <summary>
        /// Unlike its neighbours this name has no HumanReadable prefix, and several values below,
        /// such as ConnectorGeom, WoodWall and SheetZone, are single words rather than spaced
        /// display text.
        /// </summary>
        public const string Type_AnyEntity = "Entity";
        public const string HumanReadableType_Wall = "Wall";
        public const string HumanReadableType_Beam = "Beam";
        public const string HumanReadableType_RoofBeam = "Roof Beam";
        public const string HumanReadableType_FloorJoist = "Floor Joist";
        public const string HumanReadableType_RoofTruss = "Roof Truss";
        public const string HumanReadableType_FloorTruss = "Floor Truss";
        public const string HumanReadableType_BasicTruss = "Basic Truss";
        public const string HumanReadableType_Connector = "ConnectorGeom";
        public const string HumanReadableType_Opening = "Opening";
        public const string HumanReadableType_WoodWall = "WoodWall";
        public const string HumanReadableType_Truss = "Truss";
        public const string HumanReadableType_SheetZone = "SheetZone";        
        public const string HumanReadableType_Rim = "Rim Entity";

        /// <summary>
        /// SelectVisualShortcutCommand passes this text to TypeMapper.GetType and then looks for a
        /// non-public AddVisualShortcutsToStep method on the type it gets back, so its reflection
        /// lookup depends on this exact text resolving to that type.
        /// </summary>
        public const string HumanReadableType_JobPortal = "Job Portal";

        // Validation formats
        public const string PropertyValidation_DisplayFormat = "Validate {0} is {1}";
        public const string CountValidation_JobDisplayFormat = "Validate Job Contains {0} - {1}";
        public const string CountValidation_SelectionDisplayFormat = "Validate Selection Contains {0} - {1}";
        /// <summary>
        /// Takes one argument only, in {0}.
        /// </summary>
        public const string ReportingFieldValidation_DisplayFormat = "Validate {0} Report Data";

        // No File Open Error During Specific Job Command Tests
        public const string NoJobErrorMessage = " The job does not appear to be open. Please be sure to record yourself either opening an existing job or creating a new job.";

        // Job Invalidation
        public const string JobInvalidationName  = @"Ensure no invalidation during job load";

        // IUserInput Properties
        public const string Input_InputEvent = "InputEvent";
        /// <summary>
        /// Shift and DoubleClick are modifier names, set apart from the InputEvent property name
        /// above.
        /// </summary>
        public const string Input_ShiftModifier = "Shift";
        public const string Input_DoubleClickModifier = "DoubleClick";

        // Command IDs
        public static readonly Guid NewFile_ID = new Guid("3f4af5bd-63b6-4a04-af56-78299bac22cb");
        public static readonly Guid JobProperties_ID = new Guid("CBC95C01-A745-4492-BEB3-3788077CC6A7");
        public static readonly Guid ProgramProperties_ID = new Guid("4e91ad3c-e225-4c43-817e-01d524c2c59b");
        public static readonly Guid MakeCurrentLevel_ID = new Guid("E24438B0-3381-4CBD-AF80-9321C746F3DC");
        public static readonly Guid ShowLevel_ID = new Guid("52CE3072-85B0-4662-8435-FA8EE697BC9C");
        public static readonly Guid HideLevel_ID = new Guid("FB27B8B5-C9C0-40F4-95ED-298E8EB42FF7");
        public static readonly Guid HideSelected_ID = new Guid("509074c1-05f9-42cc-afd7-063f0f07561a");
        public static readonly Guid ShowHidden_ID  = new Guid("897480F7-8A34-448B-95EB-709F9F43C090");
        /// <summary>
        /// CommandHelper.IsJobOpenCommand returns true only for this ID and OpenTMDLFile_ID, so
        /// another command that opens a job must also be added to that comparison.
        /// </summary>
        public static readonly Guid OpenFile_ID = new Guid("54d3c7eb-bbd3-4b86-8ddf-40c0719f2baf"); // The .OFS OpenFile file type command, not the all file type open
        public static readonly Guid OpenTMDLFile_ID = new Guid("2881d7b7-210b-4c15-8ded-f495d456024c"); // The new Truss ModelBuilder file open file type
        public static readonly Guid SaveAsFile_ID = new Guid("56dbc229-5924-4a26-987d-4f037cb129df");
        public static readonly Guid SaveFile_ID = new Guid("02e2f29f-f113-49c2-a474-ff2310dd4df3");
        public static readonly Guid InputBeam_ID = new Guid("7dda5665-e2e7-4020-8138-af06283a6705");
        public static readonly Guid InputFC_ID = new Guid("3f0bc1bc-b49a-45fb-bd6f-756dceac76bd");
        public static readonly Guid InputFCOpening_ID = new Guid("1ee4fabc-bdfb-4366-996b-1facfba6d275");
        public static readonly Guid InputWall_ID = new Guid("0303FF5A-CA57-4a5a-8C46-82D81E4687CA");
        public static readonly Guid SmartMove_ID = new Guid("b86527ef-0893-4663-8e6b-e6ea5f48b2a7");
        public static readonly Guid Move_ID = new Guid("9eb8e08b-95cf-4308-bfe4-4ab3665bccd4");
        public static readonly Guid ExtendToLine_ID = new Guid("2d194f01-0871-4b18-ac93-2f7b667e3c3e");
        public static readonly Guid TrussEndsAdjust_ID = new Guid("9353031f-20fd-4007-8076-75b5c931dabc");
        public static readonly Guid TrussLabel_ID = new Guid("b4ec43ee-2a30-4f32-80a2-653535c9a982");
        public static readonly Guid ResetAnalysisModel_ID = new Guid("6d74c68b-3b29-49ac-9dd3-51a980c61e55");
        public static readonly Guid RunStructureChecks_ID = new Guid("bafe50dc-c6e7-4fab-8f96-85b1b1bf2621");
        public static readonly Guid SelectCurrentLevelOnly_ID = new Guid("fc82c18c-e69e-4ee8-b774-2776ac4dec38");
        public static readonly Guid DeleteSelected_ID = new Guid("9565a2cc-7243-4fe0-8cad-4c6f263a032b");
        public static readonly Guid WallInputOpening_ID = new Guid("326439a7-8a29-4a31-acfc-44cf12f6317b");
        public static readonly Guid Undo_ID = new Guid("fc941199-39b8-4478-ae1f-90998147bc5f");
        public static readonly Guid Redo_ID = new Guid("18b75ba0-538e-440b-bf88-bbd67dfa520a");
        public static readonly Guid AdvSelection_ID = new Guid("f3702bae-743e-4ac7-8f88-58d7e4ec1275");
        public static readonly Guid ProgramSettings_ID = new Guid("4e91ad3c-e225-4c43-817e-01d524c2c59b");
        public static readonly Guid LibrarySettings_ID = new Guid("bbbe42eb-373f-4388-8430-1ef233fd5ae2");
        public static readonly Guid ModifyProperties_ID = new Guid("620E6FA9-84E3-4243-9F12-7852D9CF8D92");
        /// <summary>
        /// A flat list of nine IDs, one per trailing note; a membership test such as Contains does
        /// not depend on their order.
        /// </summary>
        public static readonly Guid[] UDLRCommandIDs = new[]
        {
            new Guid("A5C84BED-83C3-4895-B5B1-5C0C5B98734F"), // UDL
            new Guid("6C53477E-92ED-4798-B2FB-8ED6BD673944"), // UDL Reverse
            new Guid("84499D19-65D5-49f2-B4FD-67B01D6E4B60"), // LDL
            new Guid("4FB71E9E-C710-4f4f-8046-E52EF6DC2A30"), // LDL Reverse
            new Guid("C997D3B0-DD9F-4298-AC85-5E6179AD2248"), // UDL3
            new Guid("72D5C565-BD98-42c4-B1F1-707598BC7A08"), // UDL3 Reverse
            new Guid("C98E970E-3E70-4163-9666-CBAFC14A2453"), // LDL3
            new Guid("CDF2B81E-EABB-4adf-A712-DB8A010C4024"), // LDL3 Reverse 
            new Guid("AFD1729A-F1B6-4e69-BE7C-0DE4E494BDB6")  // Axial
        };
        public static readonly Guid ImportTREs_ID = new Guid("bbc9e0b5-8cd3-4ad1-8625-645c1699168c");
        public static readonly Guid Import_ID = new Guid("ED64E991-3D30-4A37-BB67-2E0960905858");

        /// <summary>
        /// These are the truss library commands.
        /// </summary>
        public static readonly Guid[] TrussLibraryCommands = new[]
        {
            new Guid("4D3720F0-02A1-4EBF-BA45-B1D0BA51D414"), // Create Library
            new Guid("5F97B51D-BAD8-4271-B4F6-1B788EBCD7DA"), // Import Library
            new Guid("D7BBAB83-75D4-4B3D-9438-CC5A3212359D"), // Lock Library
            new Guid("005002BF-7EE4-4F43-9757-3451DC5C1FEA")  // Reset Library Settings
        };
        /// <summary>
        /// Opening and importing a library each have their own ID here, separate from the four in
        /// TrussLibraryCommands above.
        /// </summary>
        public static readonly Guid OpenTrussLibrary_ID = new Guid("C386E67B-5057-47D5-B42E-49398E39B207");
        public static readonly Guid ImportTrussLibrary_ID = new Guid("c0c56ec5-d34b-4734-906b-74dc37309471");
        public static readonly Guid ImportIFC_ID = new Guid("E82F236E-103A-405D-B851-2F0D56A45D2A");
        public static readonly Guid ExportIFC_ID = new Guid("4761EAA0-F265-4A67-BCFD-49CFB9FB45C0");
        /// <summary>
        /// Holds the same six lowercase extensions, with leading dots, as the single consts below;
        /// the library extension Lsu is defined below but is not part of this array.
        /// </summary>
        public static readonly string[] FileExtensions = new[] { ".mmdl", ".ofs", ".tmdl", ".sav", ".bak", ".ifc"};

        /// <summary>
        /// Unlike the const strings these are static readonly, so they are read from the field at
        /// run time and cannot be used as switch case labels or attribute arguments.
        /// </summary>
        public static readonly string Input_MouseL = "LButton";
        public static readonly string Input_MouseR = "RButton";
        public static readonly string Input_MouseM = "MButton";
        public static readonly string Input_MoveMouse = "MouseMove";
        public static readonly string Input_Escape = "Escape";
        public const string AutoTesterAppID = "MAT";
        public const string Mmdl = ".mmdl";
        public const string Ofs = ".ofs";
        public const string Tmdl = ".tmdl";
        public const string Sav = ".sav";
        public const string Bak = ".bak";
        public const string Ifc = ".ifc";
        /// <summary>
        /// TrussLibrariesCommand checks a step's file name with EndsWith against this value to take
        /// its external library setup; every other name goes to internal setup.
        /// </summary>
        public const string Lsu = ".lsu";// Library manager file extension
        public const string TrussLibrarySelectedItemIdentifier = "DisplayTrussLibraryLayoutProperties.SelectedItem";
        /// <summary>
        /// Ends with a colon and a space, so a value appended directly reads as
        /// AdditionalSelectionInfo: 3 for a value of 3.
        /// </summary>
        public const string AdditionalSelectionInfoParameter = "AdditionalSelectionInfo: ";

        /// <summary>
        /// The root node names below come in pairs with a Help text that describes that node.
        /// </summary>
        public const string DesignMessageValidation_SectionName = "Message"; 
        public const string Validation_StructuralPlanPolygon_RootNode = "Plan Polygon";
        public const string Validation_StructuralPlanPolygon_RootNode_Help = "The Planview polygon for Structual entities (Entities that can have bearings).";
        public const string Validation_BOM_RootNode = "BOM";
        public const string Validation_BOM_RootNode_Help = "The BOM shopping cart.";
        public const string Validation_FileSize_RootNode = "File Size";
        public const string Validation_FileSize_RootNode_Help = "Save the file to disk and validate the size of the file.";
        public const string Validation_DesignMessage_RootNode = "Design Messages";
        public const string Validation_DesignMessage_RootNode_Help = "The design messages that are part of the job (Engineering errors and warnings).";
        // Used as a path value in the xml utility
        public const string MemberSolutionValidation_SectionName = "Property";
        /// <summary>
        /// Used alongside the Property section name just above as a path value.
        /// </summary>
        public const string ReportingFieldValidation_SectionName = "ReportFieldData";
        /// <summary>
        /// Each delimiter is a single non-ASCII character; splitting text on one of them also
        /// breaks apart any value that itself contains that character.
        /// </summary>
        public const string XMLDelimiter = "╠";
        public const string ValidationDelimiter = "╬";
    }
}
