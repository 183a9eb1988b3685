/*
 * Describes one report data set, APLinearDesignMaster, to the reporting layer through the
 * IDataSetCreator members: a flat list of typed columns with defaults, a fixed internal name,
 * localized display strings, a category, a licensing flag and a visibility flag. GetDataSetItems
 * supplies the column schema, and the property getters supply identity and presentation details.
 * No member reads or writes instance state, so callers may use them in any order and as often as
 * they like. The only outside input is the current program configuration, which IsVisible checks
 * each time it is read. The data set declares no table interfaces, row interfaces or query
 * parameters, so those members return empty lists.
 */
using System.Collections.Generic;
using Daldaren.Utilities;

using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Settings;

namespace LormeNix.Structure.Reporting.DataSets
{
    // Inside the namespace, so that it comes before the namespace LormeNix.Configuration (part 303).
    using Configuration = LormeNix.Settings.Configuration;
    /// <summary>
    /// The class has no fields and no constructor, so every instance gives the same answers and
    /// instances can be created freely. Its single row layout mixes joint, load, surface material,
    /// panel result, reaction, timber, member and job columns side by side.
    /// </summary>
    public class MasterAPLinearDesignDataSet : IDataSetCreator
    {
        /// <summary>
        /// Builds a new list on every call, so a caller that adds, removes or reorders entries does
        /// not change what the next caller gets. Entries keep the order of the initializer, 93 in
        /// all, and no two share a column name. Each entry pairs its column name with the matching
        /// Dataset_&lt;name&gt;_Title and Dataset_&lt;name&gt;_Description IDs, a System.Type, and
        /// a default of that type. The defaults are 0 for int, 0.0f for float, false for bool and
        /// string.Empty for string. ImageData is the only column typed object, and its default is
        /// string.Empty.
        /// </summary>
        public List<DataSetField> GetDataSetItems()
        {
            //Name in dataset, ReportStrings.ID.Dataset_Name_Title, ReportStrings.ID.Dataset_Name_Description, Type, Default Value
            List<DataSetField> retList = new List<DataSetField>()
            {
                new DataSetField("JointID", ReportStrings.ID.Dataset_JointID_Title, ReportStrings.ID.Dataset_JointID_Description, typeof(int), 0),
                new DataSetField("JointLocationX", ReportStrings.ID.Dataset_JointLocationX_Title, ReportStrings.ID.Dataset_JointLocationX_Description, typeof(float), 0.0f),
                new DataSetField("JointLocationY", ReportStrings.ID.Dataset_JointLocationY_Title, ReportStrings.ID.Dataset_JointLocationY_Description, typeof(float), 0.0f),
                new DataSetField("MembersInChord", ReportStrings.ID.Dataset_MembersInChord_Title, ReportStrings.ID.Dataset_MembersInChord_Description, typeof(string), string.Empty),
                new DataSetField("MessageList", ReportStrings.ID.Dataset_MessageList_Title, ReportStrings.ID.Dataset_MessageList_Description, typeof(string), string.Empty),
                new DataSetField("BuildingClass", ReportStrings.ID.Dataset_BuildingClass_Title, ReportStrings.ID.Dataset_BuildingClass_Description, typeof(string), string.Empty),
                new DataSetField("ImportanceLevel", ReportStrings.ID.Dataset_ImportanceLevel_Title, ReportStrings.ID.Dataset_ImportanceLevel_Description, typeof(string), string.Empty),
                new DataSetField("k6", ReportStrings.ID.Dataset_k6_Title, ReportStrings.ID.Dataset_k6_Description, typeof(bool), false),
                new DataSetField("ComponentDesignType", ReportStrings.ID.Dataset_ComponentDesignType_Title, ReportStrings.ID.Dataset_ComponentDesignType_Description, typeof(string), string.Empty),
                new DataSetField("StudSpacing", ReportStrings.ID.Dataset_StudSpacing_Title, ReportStrings.ID.Dataset_StudSpacing_Description, typeof(float), 0.0f),
                new DataSetField("MemberSpan", ReportStrings.ID.Dataset_MemberSpan_Title, ReportStrings.ID.Dataset_MemberSpan_Description, typeof(float), 0.0f),
                new DataSetField("GridFactor", ReportStrings.ID.Dataset_GridFactor_Title, ReportStrings.ID.Dataset_GridFactor_Description, typeof(string), string.Empty),
                new DataSetField("LoadSet", ReportStrings.ID.Dataset_LoadSet_Title, ReportStrings.ID.Dataset_LoadSet_Description, typeof(string), string.Empty),
                new DataSetField("LoadLabel", ReportStrings.ID.Dataset_LoadLabel_Title, ReportStrings.ID.Dataset_LoadLabel_Description, typeof(string), string.Empty),
                new DataSetField("LoadLocationStart", ReportStrings.ID.Dataset_LoadLocationStart_Title, ReportStrings.ID.Dataset_LoadLocationStart_Description, typeof(float), 0.0f),
                new DataSetField("LoadMagnitudeStart", ReportStrings.ID.Dataset_LoadMagnitudeStart_Title, ReportStrings.ID.Dataset_LoadMagnitudeStart_Description, typeof(float), 0.0f),
                new DataSetField("LoadIsDistributed", ReportStrings.ID.Dataset_LoadIsDistributed_Title, ReportStrings.ID.Dataset_LoadIsDistributed_Description, typeof(bool), false),
                new DataSetField("LoadLocationEnd", ReportStrings.ID.Dataset_LoadLocationEnd_Title, ReportStrings.ID.Dataset_LoadLocationEnd_Description, typeof(float), 0.0f),
                new DataSetField("LoadMagnitudeEnd", ReportStrings.ID.Dataset_LoadMagnitudeEnd_Title, ReportStrings.ID.Dataset_LoadMagnitudeEnd_Description, typeof(float), 0.0f),
                new DataSetField("LoadDirection", ReportStrings.ID.Dataset_LoadDirection_Title, ReportStrings.ID.Dataset_LoadDirection_Description, typeof(string), string.Empty),
                new DataSetField("LoadCaseNumber", ReportStrings.ID.Dataset_LoadCaseNumber_Title, ReportStrings.ID.Dataset_LoadCaseNumber_Description, typeof(int), 0),
                new DataSetField("LoadCaseName", ReportStrings.ID.Dataset_LoadCaseName_Title, ReportStrings.ID.Dataset_LoadCaseName_Description, typeof(string), string.Empty),
                new DataSetField("DOLWoodDry", ReportStrings.ID.Dataset_DOLWoodDry_Title, ReportStrings.ID.Dataset_DOLWoodDry_Description, typeof(float), 0.0f),
                new DataSetField("RoofMaterialName", ReportStrings.ID.Dataset_RoofMaterialName_Title, ReportStrings.ID.Dataset_RoofMaterialName_Description, typeof(string), string.Empty),
                new DataSetField("RoofMaterialDeadLoad", ReportStrings.ID.Dataset_RoofMaterialDeadLoad_Title, ReportStrings.ID.Dataset_RoofMaterialDeadLoad_Description, typeof(float), 0.0f),
                new DataSetField("RoofRestraintSpacing", ReportStrings.ID.Dataset_RoofRestraintSpacing_Title, ReportStrings.ID.Dataset_RoofRestraintSpacing_Description, typeof(float), 0.0f),
                new DataSetField("RoofFixingMethod", ReportStrings.ID.Dataset_RoofFixingMethod_Title, ReportStrings.ID.Dataset_RoofFixingMethod_Description, typeof(string), string.Empty),
                new DataSetField("RoofSpacingMethod", ReportStrings.ID.Dataset_RoofSpacingMethod_Title, ReportStrings.ID.Dataset_RoofSpacingMethod_Description, typeof(string), string.Empty),
                new DataSetField("CeilingMaterialName", ReportStrings.ID.Dataset_CeilingMaterialName_Title, ReportStrings.ID.Dataset_CeilingMaterialName_Description, typeof(string), string.Empty),
                new DataSetField("CeilingMaterialDeadLoad", ReportStrings.ID.Dataset_CeilingMaterialDeadLoad_Title, ReportStrings.ID.Dataset_CeilingMaterialDeadLoad_Description, typeof(float), 0.0f),
                new DataSetField("CeilingRestraintSpacing", ReportStrings.ID.Dataset_CeilingRestraintSpacing_Title, ReportStrings.ID.Dataset_CeilingRestraintSpacing_Description, typeof(float), 0.0f),
                new DataSetField("CeilingFixingMethod", ReportStrings.ID.Dataset_CeilingFixingMethod_Title, ReportStrings.ID.Dataset_CeilingFixingMethod_Description, typeof(string), string.Empty),
                new DataSetField("CeilingSpacingMethod", ReportStrings.ID.Dataset_CeilingSpacingMethod_Title, ReportStrings.ID.Dataset_CeilingSpacingMethod_Description, typeof(string), string.Empty),
                new DataSetField("FloorMaterialName", ReportStrings.ID.Dataset_FloorMaterialName_Title, ReportStrings.ID.Dataset_FloorMaterialName_Description, typeof(string), string.Empty),
                new DataSetField("FloorMaterialDeadLoad", ReportStrings.ID.Dataset_FloorMaterialDeadLoad_Title, ReportStrings.ID.Dataset_FloorMaterialDeadLoad_Description, typeof(float), 0.0f),
                new DataSetField("FloorRestraintSpacing", ReportStrings.ID.Dataset_FloorRestraintSpacing_Title, ReportStrings.ID.Dataset_FloorRestraintSpacing_Description, typeof(float), 0.0f),
                new DataSetField("FloorFixingMethod", ReportStrings.ID.Dataset_FloorFixingMethod_Title, ReportStrings.ID.Dataset_FloorFixingMethod_Description, typeof(string), string.Empty),
                new DataSetField("FloorSpacingMethod", ReportStrings.ID.Dataset_FloorSpacingMethod_Title, ReportStrings.ID.Dataset_FloorSpacingMethod_Description, typeof(string), string.Empty),
                new DataSetField("WallMaterialName", ReportStrings.ID.Dataset_WallMaterialName_Title, ReportStrings.ID.Dataset_WallMaterialName_Description, typeof(string), string.Empty),
                new DataSetField("WallMaterialDeadLoad", ReportStrings.ID.Dataset_WallMaterialDeadLoad_Title, ReportStrings.ID.Dataset_WallMaterialDeadLoad_Description, typeof(float), 0.0f),
                new DataSetField("WallRestraintSpacing", ReportStrings.ID.Dataset_WallRestraintSpacing_Title, ReportStrings.ID.Dataset_WallRestraintSpacing_Description, typeof(float), 0.0f),
                new DataSetField("WallFixingMethod", ReportStrings.ID.Dataset_WallFixingMethod_Title, ReportStrings.ID.Dataset_WallFixingMethod_Description, typeof(string), string.Empty),
                new DataSetField("WallSpacingMethod", ReportStrings.ID.Dataset_WallSpacingMethod_Title, ReportStrings.ID.Dataset_WallSpacingMethod_Description, typeof(string), string.Empty),
                new DataSetField("PanelLoadCaseNumber", ReportStrings.ID.Dataset_PanelLoadCaseNumber_Title, ReportStrings.ID.Dataset_PanelLoadCaseNumber_Description, typeof(int), 0),
                new DataSetField("AxialForce", ReportStrings.ID.Dataset_AxialForce_Title, ReportStrings.ID.Dataset_AxialForce_Description, typeof(float), 0.0f),
                new DataSetField("k12XX", ReportStrings.ID.Dataset_k12XX_Title, ReportStrings.ID.Dataset_k12XX_Description, typeof(float), 0.0f),
                new DataSetField("k12YY", ReportStrings.ID.Dataset_k12YY_Title, ReportStrings.ID.Dataset_k12YY_Description, typeof(float), 0.0f),
                new DataSetField("Moment", ReportStrings.ID.Dataset_Moment_Title, ReportStrings.ID.Dataset_Moment_Description, typeof(float), 0.0f),
                new DataSetField("k12Bend", ReportStrings.ID.Dataset_k12Bend_Title, ReportStrings.ID.Dataset_k12Bend_Description, typeof(float), 0.0f),
                new DataSetField("CSI", ReportStrings.ID.Dataset_CSI_Title, ReportStrings.ID.Dataset_CSI_Description, typeof(float), 0.0f),
                new DataSetField("PanelDeflection", ReportStrings.ID.Dataset_PanelDeflection_Title, ReportStrings.ID.Dataset_PanelDeflection_Description, typeof(float), 0.0f),
                new DataSetField("JointDeflectionStart", ReportStrings.ID.Dataset_JointDeflectionStart_Title, ReportStrings.ID.Dataset_JointDeflectionStart_Description, typeof(float), 0.0f),
                new DataSetField("JointDeflectionEnd", ReportStrings.ID.Dataset_JointDeflectionEnd_Title, ReportStrings.ID.Dataset_JointDeflectionEnd_Description, typeof(float), 0.0f),
                new DataSetField("PanelNumber", ReportStrings.ID.Dataset_PanelNumber_Title, ReportStrings.ID.Dataset_PanelNumber_Description, typeof(int), 0),
                new DataSetField("DistanceFromJoint", ReportStrings.ID.Dataset_DistanceFromJoint_Title, ReportStrings.ID.Dataset_DistanceFromJoint_Description, typeof(int), 0),
                new DataSetField("DistanceToJoint", ReportStrings.ID.Dataset_DistanceToJoint_Title, ReportStrings.ID.Dataset_DistanceToJoint_Description, typeof(int), 0),
                new DataSetField("PanelLength", ReportStrings.ID.Dataset_PanelLength_Title, ReportStrings.ID.Dataset_PanelLength_Description, typeof(float), 0.0f),
                new DataSetField("ReactionJointID", ReportStrings.ID.Dataset_ReactionJointID_Title, ReportStrings.ID.Dataset_ReactionJointID_Description, typeof(int), 0),
                new DataSetField("ReactionLoadCaseNumber", ReportStrings.ID.Dataset_ReactionLoadCaseNumber_Title, ReportStrings.ID.Dataset_ReactionLoadCaseNumber_Description, typeof(int), 0),
                new DataSetField("ReactionLoadCaseName", ReportStrings.ID.Dataset_ReactionLoadCaseName_Title, ReportStrings.ID.Dataset_ReactionLoadCaseName_Description, typeof(string), string.Empty),
                new DataSetField("VerticalReaction", ReportStrings.ID.Dataset_VerticalReaction_Title, ReportStrings.ID.Dataset_VerticalReaction_Description, typeof(float), 0.0f),
                new DataSetField("HorizontalReaction", ReportStrings.ID.Dataset_HorizontalReaction_Title, ReportStrings.ID.Dataset_HorizontalReaction_Description, typeof(float), 0.0f),
                new DataSetField("TimberLabel", ReportStrings.ID.Dataset_TimberLabel_Title, ReportStrings.ID.Dataset_TimberLabel_Description, typeof(string), string.Empty),
                new DataSetField("TimberQuantity", ReportStrings.ID.Dataset_TimberQuantity_Title, ReportStrings.ID.Dataset_TimberQuantity_Description, typeof(int), 0),
                new DataSetField("TimberLength", ReportStrings.ID.Dataset_TimberLength_Title, ReportStrings.ID.Dataset_TimberLength_Description, typeof(float), 0.0f),
                new DataSetField("TimberSelfWeight", ReportStrings.ID.Dataset_TimberSelfWeight_Title, ReportStrings.ID.Dataset_TimberSelfWeight_Description, typeof(float), 0.0f),
                new DataSetField("TimberSpecies", ReportStrings.ID.Dataset_TimberSpecies_Title, ReportStrings.ID.Dataset_TimberSpecies_Description, typeof(string), string.Empty),
                new DataSetField("TimberSize", ReportStrings.ID.Dataset_TimberSize_Title, ReportStrings.ID.Dataset_TimberSize_Description, typeof(string), string.Empty),
                new DataSetField("TimberTreatment", ReportStrings.ID.Dataset_TimberTreatment_Title, ReportStrings.ID.Dataset_TimberTreatment_Description, typeof(string), string.Empty),
                new DataSetField("TimberGrade", ReportStrings.ID.Dataset_TimberGrade_Title, ReportStrings.ID.Dataset_TimberGrade_Description, typeof(string), string.Empty),
                new DataSetField("TimberStrengthGroup", ReportStrings.ID.Dataset_TimberStrengthGroup_Title, ReportStrings.ID.Dataset_TimberStrengthGroup_Description, typeof(string), string.Empty),
                new DataSetField("TimberCondition", ReportStrings.ID.Dataset_TimberCondition_Title, ReportStrings.ID.Dataset_TimberCondition_Description, typeof(string), string.Empty),
                new DataSetField("TimberInventory", ReportStrings.ID.Dataset_TimberInventory_Title, ReportStrings.ID.Dataset_TimberInventory_Description, typeof(string), string.Empty),
                new DataSetField("TimberUndersizeDepth", ReportStrings.ID.Dataset_TimberUndersizeDepth_Title, ReportStrings.ID.Dataset_TimberUndersizeDepth_Description, typeof(float), 0.0f),
                new DataSetField("TimberUndersizeWidth", ReportStrings.ID.Dataset_TimberUndersizeWidth_Title, ReportStrings.ID.Dataset_TimberUndersizeWidth_Description, typeof(float), 0.0f),
                new DataSetField("MemberSpacing", ReportStrings.ID.Dataset_MemberSpacing_Title, ReportStrings.ID.Dataset_MemberSpacing_Description, typeof(float), 0.0f),
                new DataSetField("MemberID", ReportStrings.ID.Dataset_MemberID_Title, ReportStrings.ID.Dataset_MemberID_Description, typeof(string), string.Empty),
                new DataSetField("MemberName", ReportStrings.ID.Dataset_MemberName_Title, ReportStrings.ID.Dataset_MemberName_Description, typeof(string), string.Empty),
                new DataSetField("MemberDepth", ReportStrings.ID.Dataset_MemberDepth_Title, ReportStrings.ID.Dataset_MemberDepth_Description, typeof(float), 0.0f),
                new DataSetField("SoftwareVersion", ReportStrings.ID.Dataset_SoftwareVersion_Title, ReportStrings.ID.Dataset_SoftwareVersion_Description, typeof(string), string.Empty),
                new DataSetField("BuildingCode", ReportStrings.ID.Dataset_BuildingCode_Title, ReportStrings.ID.Dataset_BuildingCode_Description, typeof(string), string.Empty),
                new DataSetField("FloorLiveLoadCategoryName", ReportStrings.ID.Dataset_FloorLiveLoadCategoryName_Title, ReportStrings.ID.Dataset_FloorLiveLoadCategoryName_Description, typeof(string), string.Empty),
                new DataSetField("FloorLiveLoadConcentrated", ReportStrings.ID.Dataset_FloorLiveLoadConcentrated_Title, ReportStrings.ID.Dataset_FloorLiveLoadConcentrated_Description, typeof(float), 0.0f),
                new DataSetField("FloorLiveLoadDistributed", ReportStrings.ID.Dataset_FloorLiveLoadDistributed_Title, ReportStrings.ID.Dataset_FloorLiveLoadDistributed_Description, typeof(float), 0.0f),
                new DataSetField("ImageData", ReportStrings.ID.Dataset_ImageData_Title, ReportStrings.ID.Dataset_ImageData_Description, typeof(object), string.Empty),
                new DataSetField("DesignStatus", ReportStrings.ID.Dataset_DesignStatus_Title, ReportStrings.ID.Dataset_DesignStatus_Description, typeof(string), string.Empty),
                new DataSetField("MemberType", ReportStrings.ID.Dataset_MemberType_Title, ReportStrings.ID.Dataset_MemberType_Description, typeof(string), string.Empty),
                new DataSetField("MemberMaterial", ReportStrings.ID.Dataset_MemberMaterial_Title, ReportStrings.ID.Dataset_MemberMaterial_Description, typeof(string), string.Empty),
                new DataSetField("JobLevelName", ReportStrings.ID.Dataset_JobLevelName_Title, ReportStrings.ID.Dataset_JobLevelName_Description, typeof(string), string.Empty),
                new DataSetField("UserLoadNote", ReportStrings.ID.Dataset_UserLoadNote_Title, ReportStrings.ID.Dataset_UserLoadNote_Description, typeof(string), string.Empty),
                new DataSetField("TimberSpeciesLong", ReportStrings.ID.Dataset_TimberSpeciesLong_Title, ReportStrings.ID.Dataset_TimberSpeciesLong_Description, typeof(string), string.Empty),
                new DataSetField("MaxLay", ReportStrings.ID.Dataset_MaxLay_Title, ReportStrings.ID.Dataset_MaxLay_Description, typeof(string), string.Empty),
                new DataSetField("UserLoadName", ReportStrings.ID.Dataset_UserLoadName_Title, ReportStrings.ID.Dataset_UserLoadName_Description, typeof(string), string.Empty)
            };
            // The list goes back as built, with no copy and no cache. Defaults are boxed as
            // written, so a literal 0 stays an int even if its column type is changed to float;
            // the literal has to change with the type for the two to stay alike. The roof,
            // ceiling, floor and wall blocks repeat one five-column pattern: name, dead load,
            // restraint spacing, fixing method and spacing method. In each block only dead load
            // and restraint spacing are float.
            return retList;
        }

        /// <summary>
        /// This is the internal name of the data set, separate from the localized DisplayName. It
        /// is a literal, so it is the same for every instance and every read.
        /// </summary>
        public string DataSetName
        {
            get
            {
                // The string has the same APLinearDesignMaster stem as the
                // Dataset_APLinearDesignMaster IDs returned by DisplayName, Description and
                // Category, so a rename has to touch both places to keep them aligned.
                return "APLinearDesignMaster";
            }
        }

        /// <summary>
        /// No table interfaces are declared. The getter creates a new empty list on each read, so
        /// the result is never null and anything a caller adds to it is lost on the next read.
        /// </summary>
        public List<System.Type> TableInterfaces
        {
            get
            {
                // A new instance rather than a shared static one, so callers cannot leak entries
                // into each other's results.
                return new List<System.Type>();
            }
        }

        /// <summary>
        /// No row interfaces are declared. As with TableInterfaces, each read gives a separate
        /// empty list, never null.
        /// </summary>
        public List<System.Type> RowInterfaces
        {
            get
            {
                // A fresh empty list per read keeps callers isolated, the same as the other list
                // getters.
                return new List<System.Type>();
            }
        }

        /// <summary>
        /// The data set takes no query parameters, so its rows are not filtered by any value a
        /// caller supplies through this member.
        /// </summary>
        public List<QueryParameterField> QueryParameters
        {
            get
            {
                // Returns a new empty list on each get rather than null, so callers can loop over
                // it without a null check.
                return new List<QueryParameterField>();
            }
        }

        /// <summary>
        /// Returns a ReportStrings.ID value rather than text. The title a user sees comes from
        /// whatever turns that ID into a string, so changing the wording does not touch this class.
        /// </summary>
        public ReportStrings.ID DisplayName
        {
            get
            {
                // The title ID follows the same Dataset_<name>_Title pattern used by every column
                // in GetDataSetItems.
                return ReportStrings.ID.Dataset_APLinearDesignMaster_Title;
            }
        }

        /// <summary>
        /// Also an ID rather than text, paired with DisplayName and following the same _Description
        /// suffix pattern as the columns.
        /// </summary>
        public ReportStrings.ID Description
        {
            get
            {
                // Changing the description wording means editing the string resource behind this
                // ID; the code here stays the same.
                return ReportStrings.ID.Dataset_APLinearDesignMaster_Description;
            }
        }

        /// <summary>
        /// The category is an ID as well, so grouping follows whatever text that ID resolves to,
        /// not a literal in this class.
        /// </summary>
        public ReportStrings.ID Category
        {
            get
            {
                // Any other data set that returns this same ID shares the category.
                return ReportStrings.ID.Dataset_APLinearDesignMaster_Category;
            }
        }

        /// <summary>
        /// Always true, so licensing never hides or blocks this data set. Among these members,
        /// visibility depends only on IsVisible.
        /// </summary>
        public bool ValidLicensing
        {
            get
            {
                // A constant: no licence or configuration lookup happens here.
                return true;
            }
        }
        /// <summary>
        /// Computed on every read rather than stored, so a change of program configuration shows up
        /// the next time a caller asks.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                // Configuration here refers to the LormeNix.Settings.Configuration alias declared
                // above. The data set is visible only while the current program configuration is
                // WallPlus, and hidden under every other configuration.
                return ProgramConfiguration.IsCurrentConfiguration(Configuration.WallPlus);
            }
        }
    }
}
