using System;
using System.Xml.Serialization;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.OfsDataProvider.OfsDataTypes;
namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class BracingCheckRow : BaseReportingRow
    {
        public String JobName
        {
            get { return ((String)(containedFields["JobName"].Value)); }
            set { containedFields["JobName"].Value = value; }
        }
 
        public String LevelName
        {
            get { return ((String)(containedFields["LevelName"].Value)); }
            set { containedFields["LevelName"].Value = value; }
        }
 
        public String LineName
        {
            get { return ((String)(containedFields["LineName"].Value)); }
            set { containedFields["LineName"].Value = value; }
        }
 
        public Single LineLength
        {
            get { return ((Single)(containedFields["LineLength"].Value)); }
            set { containedFields["LineLength"].Value = value; }
        }
 
        public String SupportCondition
        {
            get { return ((String)(containedFields["SupportCondition"].Value)); }
            set { containedFields["SupportCondition"].Value = value; }
        }
 
        public Single RoofEaveToRidge
        {
            get { return ((Single)(containedFields["RoofEaveToRidge"].Value)); }
            set { containedFields["RoofEaveToRidge"].Value = value; }
        }
 
        public Single WallDeadLoad
        {
            get { return ((Single)(containedFields["WallDeadLoad"].Value)); }
            set { containedFields["WallDeadLoad"].Value = value; }
        }
 
        public Single RoofCeilingDeadLoad
        {
            get { return ((Single)(containedFields["RoofCeilingDeadLoad"].Value)); }
            set { containedFields["RoofCeilingDeadLoad"].Value = value; }
        }
 
        public Boolean CrippleWalls
        {
            get { return ((Boolean)(containedFields["CrippleWalls"].Value)); }
            set { containedFields["CrippleWalls"].Value = value; }
        }
 
        public Boolean StoneOrMasonry
        {
            get { return ((Boolean)(containedFields["StoneOrMasonry"].Value)); }
            set { containedFields["StoneOrMasonry"].Value = value; }
        }
 
        public Single ActualLength
        {
            get { return ((Single)(containedFields["ActualLength"].Value)); }
            set { containedFields["ActualLength"].Value = value; }
        }
 
        public Single RequiredLength
        {
            get { return ((Single)(containedFields["RequiredLength"].Value)); }
            set { containedFields["RequiredLength"].Value = value; }
        }
 
        public Boolean PassedCheck
        {
            get { return ((Boolean)(containedFields["PassedCheck"].Value)); }
            set { containedFields["PassedCheck"].Value = value; }
        }
 
        public Boolean CheckWasRun
        {
            get { return ((Boolean)(containedFields["CheckWasRun"].Value)); }
            set { containedFields["CheckWasRun"].Value = value; }
        }
 
        public String LineSpacingWorstCaseLine
        {
            get { return ((String)(containedFields["LineSpacingWorstCaseLine"].Value)); }
            set { containedFields["LineSpacingWorstCaseLine"].Value = value; }
        }
 
        public Boolean ContainsSpacingCheckInfo
        {
            get { return ((Boolean)(containedFields["ContainsSpacingCheckInfo"].Value)); }
            set { containedFields["ContainsSpacingCheckInfo"].Value = value; }
        }
 
        public Single ActualEndDistanceLeft
        {
            get { return ((Single)(containedFields["ActualEndDistanceLeft"].Value)); }
            set { containedFields["ActualEndDistanceLeft"].Value = value; }
        }
 
        public Single ActualEndDistanceRight
        {
            get { return ((Single)(containedFields["ActualEndDistanceRight"].Value)); }
            set { containedFields["ActualEndDistanceRight"].Value = value; }
        }
 
        public Boolean ShouldEndDistanceRightLeftCombine
        {
            get { return ((Boolean)(containedFields["ShouldEndDistanceRightLeftCombine"].Value)); }
            set { containedFields["ShouldEndDistanceRightLeftCombine"].Value = value; }
        }
 
        public Boolean ContainsEndDistanceCheckInfo
        {
            get { return ((Boolean)(containedFields["ContainsEndDistanceCheckInfo"].Value)); }
            set { containedFields["ContainsEndDistanceCheckInfo"].Value = value; }
        }
 
        public String PanelInfoPanelLabel
        {
            get { return ((String)(containedFields["PanelInfoPanelLabel"].Value)); }
            set { containedFields["PanelInfoPanelLabel"].Value = value; }
        }
 
        public String PanelInfoBracingType
        {
            get { return ((String)(containedFields["PanelInfoBracingType"].Value)); }
            set { containedFields["PanelInfoBracingType"].Value = value; }
        }
 
        public Single PanelInfoPanelLength
        {
            get { return ((Single)(containedFields["PanelInfoPanelLength"].Value)); }
            set { containedFields["PanelInfoPanelLength"].Value = value; }
        }
 
        public Single PanelInfoPanelHeight
        {
            get { return ((Single)(containedFields["PanelInfoPanelHeight"].Value)); }
            set { containedFields["PanelInfoPanelHeight"].Value = value; }
        }
 
        public Boolean IsWorstCasePanelSpacing
        {
            get { return ((Boolean)(containedFields["IsWorstCasePanelSpacing"].Value)); }
            set { containedFields["IsWorstCasePanelSpacing"].Value = value; }
        }
 
        public Boolean ContainsPanelSpacingCheckInfo
        {
            get { return ((Boolean)(containedFields["ContainsPanelSpacingCheckInfo"].Value)); }
            set { containedFields["ContainsPanelSpacingCheckInfo"].Value = value; }
        }
 
        public Single PanelSpacingDistanceBetweenPanels
        {
            get { return ((Single)(containedFields["PanelSpacingDistanceBetweenPanels"].Value)); }
            set { containedFields["PanelSpacingDistanceBetweenPanels"].Value = value; }
        }
 
        public Boolean PanelSpacingPassedSpacingCheck
        {
            get { return ((Boolean)(containedFields["PanelSpacingPassedSpacingCheck"].Value)); }
            set { containedFields["PanelSpacingPassedSpacingCheck"].Value = value; }
        }
 
        public Single PanelSpacingMaxDistanceBetweenPanels
        {
            get { return ((Single)(containedFields["PanelSpacingMaxDistanceBetweenPanels"].Value)); }
            set { containedFields["PanelSpacingMaxDistanceBetweenPanels"].Value = value; }
        }
 
        public String PanelSpacingOtherPanelLabel
        {
            get { return ((String)(containedFields["PanelSpacingOtherPanelLabel"].Value)); }
            set { containedFields["PanelSpacingOtherPanelLabel"].Value = value; }
        }
 
        public String PanelSpacingOtherPanelBracingType
        {
            get { return ((String)(containedFields["PanelSpacingOtherPanelBracingType"].Value)); }
            set { containedFields["PanelSpacingOtherPanelBracingType"].Value = value; }
        }
 
        public Single PanelSpacingOtherPanelPanelLength
        {
            get { return ((Single)(containedFields["PanelSpacingOtherPanelPanelLength"].Value)); }
            set { containedFields["PanelSpacingOtherPanelPanelLength"].Value = value; }
        }
 
        public Single PanelSpacingOtherPanelPanelHeight
        {
            get { return ((Single)(containedFields["PanelSpacingOtherPanelPanelHeight"].Value)); }
            set { containedFields["PanelSpacingOtherPanelPanelHeight"].Value = value; }
        }
 
        public Boolean ContainsBracingLengthCheckInfo
        {
            get { return ((Boolean)(containedFields["ContainsBracingLengthCheckInfo"].Value)); }
            set { containedFields["ContainsBracingLengthCheckInfo"].Value = value; }
        }
 
        public Boolean BracingLengthFailedWindCheck
        {
            get { return ((Boolean)(containedFields["BracingLengthFailedWindCheck"].Value)); }
            set { containedFields["BracingLengthFailedWindCheck"].Value = value; }
        }
 
        public Boolean BracingLengthFailedSeismicChecks
        {
            get { return ((Boolean)(containedFields["BracingLengthFailedSeismicChecks"].Value)); }
            set { containedFields["BracingLengthFailedSeismicChecks"].Value = value; }
        }
 
        public Boolean ContainsBracingMethodVariationCheckInfo
        {
            get { return ((Boolean)(containedFields["ContainsBracingMethodVariationCheckInfo"].Value)); }
            set { containedFields["ContainsBracingMethodVariationCheckInfo"].Value = value; }
        }
 
        public String BracingMethodVariations
        {
            get { return ((String)(containedFields["BracingMethodVariations"].Value)); }
            set { containedFields["BracingMethodVariations"].Value = value; }
        }
 
        public String ErrorMessage
        {
            get { return ((String)(containedFields["ErrorMessage"].Value)); }
            set { containedFields["ErrorMessage"].Value = value; }
        }
 
        public Boolean ContainsPanelInfo
        {
            get { return ((Boolean)(containedFields["ContainsPanelInfo"].Value)); }
            set { containedFields["ContainsPanelInfo"].Value = value; }
        }
 
        public Single BracingCapacityXAxis
        {
            get { return ((Single)(containedFields["BracingCapacityXAxis"].Value)); }
            set { containedFields["BracingCapacityXAxis"].Value = value; }
        }
 
        public Single BracingCapacityYAxis
        {
            get { return ((Single)(containedFields["BracingCapacityYAxis"].Value)); }
            set { containedFields["BracingCapacityYAxis"].Value = value; }
        }
 
        public Guid WallID
        {
            get { return ((Guid)(containedFields["WallID"].Value)); }
            set { containedFields["WallID"].Value = value; }
        }
 
        public String WallName
        {
            get { return ((String)(containedFields["WallName"].Value)); }
            set { containedFields["WallName"].Value = value; }
        }
 
        public Boolean IsBracing
        {
            get { return ((Boolean)(containedFields["IsBracing"].Value)); }
            set { containedFields["IsBracing"].Value = value; }
        }
 
        public String BracingLabel
        {
            get { return ((String)(containedFields["BracingLabel"].Value)); }
            set { containedFields["BracingLabel"].Value = value; }
        }
 
        public String BracingAssemblyName
        {
            get { return ((String)(containedFields["BracingAssemblyName"].Value)); }
            set { containedFields["BracingAssemblyName"].Value = value; }
        }
 
        public Single BracingResistanceX
        {
            get { return ((Single)(containedFields["BracingResistanceX"].Value)); }
            set { containedFields["BracingResistanceX"].Value = value; }
        }
 
        public Single BracingResistanceY
        {
            get { return ((Single)(containedFields["BracingResistanceY"].Value)); }
            set { containedFields["BracingResistanceY"].Value = value; }
        }
 
        public String BtmPlateFoundationWall
        {
            get { return ((String)(containedFields["BtmPlateFoundationWall"].Value)); }
            set { containedFields["BtmPlateFoundationWall"].Value = value; }
        }
 
        public String BtmPlateConnectionToNonParallelMembers
        {
            get { return ((String)(containedFields["BtmPlateConnectionToNonParallelMembers"].Value)); }
            set { containedFields["BtmPlateConnectionToNonParallelMembers"].Value = value; }
        }
 
        public String BtmPlateConnectionToParallelMembers
        {
            get { return ((String)(containedFields["BtmPlateConnectionToParallelMembers"].Value)); }
            set { containedFields["BtmPlateConnectionToParallelMembers"].Value = value; }
        }
 
        public String TopPlateConnectionToNonParallelMembers
        {
            get { return ((String)(containedFields["TopPlateConnectionToNonParallelMembers"].Value)); }
            set { containedFields["TopPlateConnectionToNonParallelMembers"].Value = value; }
        }
 
        public String TopPlateConnectionToParallelMembers
        {
            get { return ((String)(containedFields["TopPlateConnectionToParallelMembers"].Value)); }
            set { containedFields["TopPlateConnectionToParallelMembers"].Value = value; }
        }
 
        public BracingCheckRow ()
        {
            containedFields.Add("JobName", new DataSetInternalField("JobName", ReportStrings.ID.IDS_JOBNAME_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_JOB_NAME_DESCRIPTION, typeof (System.String ), String.Empty));
 
            containedFields.Add("LevelName", new DataSetInternalField("LevelName", ReportStrings.ID.IDS_LEVELNAME_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_LEVEL_NAME_DESCRIPTION, typeof (System.String ), String.Empty));
 
            containedFields.Add("LineName", new DataSetInternalField("LineName", ReportStrings.ID.IDS_LINENAME_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_LINE_NAME_DESCRIPTION, typeof (System.String ), String.Empty));
 
            containedFields.Add("LineLength", new DataSetInternalField("LineLength", ReportStrings.ID.IDS_LINE_LENGTH_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_LINE_LENGTH_DESCRIPTION, typeof (System.Single ), (Single)0f));
 
            containedFields.Add("SupportCondition", new DataSetInternalField("SupportCondition", ReportStrings.ID.IDS_SUPPORTCONDITION_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_SUPPORT_CONDITION_DESCRIPTION, typeof (System.String ), String.Empty));
 
            containedFields.Add("RoofEaveToRidge", new DataSetInternalField("RoofEaveToRidge", ReportStrings.ID.IDS_ROOF_ANGLES_EAVE_TO_RIDGE_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_ROOF_EAVE_TO_RIDGE_DESCRIPTION, typeof (System.Single ), (Single)0f));
 
            containedFields.Add("WallDeadLoad", new DataSetInternalField("WallDeadLoad", ReportStrings.ID.IDS_BRACINGCHECKREPORT_WALL_DEAD_LOAD_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_WALL_DEAD_LOAD_DESCRIPTION, typeof (System.Single ), (Single)0f));
 
            containedFields.Add("RoofCeilingDeadLoad", new DataSetInternalField("RoofCeilingDeadLoad", ReportStrings.ID.IDS_BRACINGCHECKREPORT_ROOF_CEILING_DEAD_LOAD_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_ROOF_CEILING_DEAD_LOAD_DESCRIPTION, typeof (System.Single ), (Single)0f));
 
            containedFields.Add("CrippleWalls", new DataSetInternalField("CrippleWalls", ReportStrings.ID.IDS_BRACINGCHECKREPORT_CRIPPLE_WALLS_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_CRIPPLE_WALLS_DESCRIPTION, typeof (System.Boolean ), false));
 
            containedFields.Add("StoneOrMasonry", new DataSetInternalField("StoneOrMasonry", ReportStrings.ID.IDS_BRACINGCHECKREPORT_STONE_OR_MASONRY_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_STONE_OR_MASONRY_DESCRIPTION, typeof (System.Boolean ), false));
 
            containedFields.Add("ActualLength", new DataSetInternalField("ActualLength", ReportStrings.ID.IDS_ACTUALLENGTH_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_ACTUAL_LINE_LENGTH_DESCRIPTION, typeof (System.Single ), (Single)0f));
 
            containedFields.Add("RequiredLength", new DataSetInternalField("RequiredLength", ReportStrings.ID.IDS_REQUIRED_BRACING_INSTALLED_LENGTH_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_REQUIRED_BRACING_LENGTH_DESCRIPTION, typeof (System.Single ), (Single)0f));
 
            containedFields.Add("PassedCheck", new DataSetInternalField("PassedCheck", ReportStrings.ID.IDS_BRACINGCHECKREPORT_PASSED_CHECK_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_PASSED_CHECK_DESCRIPTION, typeof (System.Boolean ), false));
 
            containedFields.Add("CheckWasRun", new DataSetInternalField("CheckWasRun", ReportStrings.ID.IDS_CHECKWASRUN_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_CHECK_WAS_RUN_DESCRIPTION, typeof (System.Boolean ), false));
 
            containedFields.Add("LineSpacingWorstCaseLine", new DataSetInternalField("LineSpacingWorstCaseLine", ReportStrings.ID.IDS_WORSTCASELINE_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_LINE_SPACING_WORST_CASE_LINE_DESCRIPTION, typeof (System.String ), String.Empty));
 
            containedFields.Add("ContainsSpacingCheckInfo", new DataSetInternalField("ContainsSpacingCheckInfo", ReportStrings.ID.IDS_BRACINGCHECKREPORT_CONTAINS_SPACING_CHECK_INFO_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_CONTAINS_SPACING_CHECK_INFO_DESCRIPTION, typeof (System.Boolean ), false));
 
            containedFields.Add("ActualEndDistanceLeft", new DataSetInternalField("ActualEndDistanceLeft", ReportStrings.ID.IDS_EDLEFT_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_ACTUAL_END_DISTANCE_LEFT_DESCRIPTION, typeof (System.Single ), (Single)0f));
 
            containedFields.Add("ActualEndDistanceRight", new DataSetInternalField("ActualEndDistanceRight", ReportStrings.ID.IDS_EDRIGHT_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_ACTUAL_END_DISTANCE_RIGHT_DESCRIPTION, typeof (System.Single ), (Single)0f));
 
            containedFields.Add("ShouldEndDistanceRightLeftCombine", new DataSetInternalField("ShouldEndDistanceRightLeftCombine", ReportStrings.ID.IDS_BRACINGCHECKREPORT_SHOULD_END_DISTANCE_RIGHT_LEFT_COMBINE_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_SHOULD_END_DISTANCE_RIGHT_LEFT_COMBINE_DESCRIPTION, typeof (System.Boolean ), false));
 
            containedFields.Add("ContainsEndDistanceCheckInfo", new DataSetInternalField("ContainsEndDistanceCheckInfo", ReportStrings.ID.IDS_BRACINGCHECKREPORT_CONTAINS_END_DIST_CHECK_INFO_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_CONTAINS_END_DIST_CHECK_INFO_DESCRIPTION, typeof (System.Boolean ), false));
 
            containedFields.Add("PanelInfoPanelLabel", new DataSetInternalField("PanelInfoPanelLabel", ReportStrings.ID.IDS_BRACINGCHECKREPORT_PANELINFO_PANEL_LABEL_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_PANELINFO_PANEL_LABEL_DESCRIPTION, typeof (System.String ), String.Empty));
 
            containedFields.Add("PanelInfoBracingType", new DataSetInternalField("PanelInfoBracingType", ReportStrings.ID.IDS_BRACINGCHECKREPORT_PANELINFO_BRACING_TYPE_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_PANELINFO_BRACING_TYPE_DESCRIPTION, typeof (System.String ), String.Empty));
 
            containedFields.Add("PanelInfoPanelLength", new DataSetInternalField("PanelInfoPanelLength", ReportStrings.ID.IDS_BRACINGCHECKREPORT_PANELINFO_PANEL_LENGTH_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_PANELINFO_PANEL_LENGTH_DESCRIPTION, typeof (System.Single ), (Single)0f));
 
            containedFields.Add("PanelInfoPanelHeight", new DataSetInternalField("PanelInfoPanelHeight", ReportStrings.ID.IDS_BRACINGCHECKREPORT_PANELINFO_PANEL_HEIGHT_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_PANELINFO_PANEL_HEIGHT_DESCRIPTION, typeof (System.Single ), (Single)0f));
 
            containedFields.Add("IsWorstCasePanelSpacing", new DataSetInternalField("IsWorstCasePanelSpacing", ReportStrings.ID.IDS_WORSTCASEPANEL_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_IS_WORST_CASE_PANEL_SPACING_DESCRIPTION, typeof (System.Boolean ), false));
 
            containedFields.Add("ContainsPanelSpacingCheckInfo", new DataSetInternalField("ContainsPanelSpacingCheckInfo", ReportStrings.ID.IDS_BRACINGCHECKREPORT_CONTAINS_PANELSPACING_CHECK_INFO_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_CONTAINS_PANELSPACING_CHECK_INFO_DESCRIPTION, typeof (System.Boolean ), false));
 
            containedFields.Add("PanelSpacingDistanceBetweenPanels", new DataSetInternalField("PanelSpacingDistanceBetweenPanels", ReportStrings.ID.IDS_BRACINGCHECKREPORT_PANELSPACING_DISTANCE_BETWEEN_PANELS_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_PANELSPACING_DISTANCE_BETWEEN_PANELS_DESCRIPTION, typeof (System.Single ), (Single)0f));
 
            containedFields.Add("PanelSpacingPassedSpacingCheck", new DataSetInternalField("PanelSpacingPassedSpacingCheck", ReportStrings.ID.IDS_BRACINGCHECKREPORT_PANELSPACING_PASSED_SPACING_CHECK_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_PANELSPACING_PASSED_SPACING_CHECK_DESCRIPTION, typeof (System.Boolean ), false));
 
            containedFields.Add("PanelSpacingMaxDistanceBetweenPanels", new DataSetInternalField("PanelSpacingMaxDistanceBetweenPanels", ReportStrings.ID.IDS_BRACINGCHECKREPORT_PANELSPACING_MAX_DISTANCE_BETWEEN_PANELS_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_PANELSPACING_MAX_DISTANCE_BETWEEN_PANELS_DESCRIPTION, typeof (System.Single ), (Single)0f));
 
            containedFields.Add("PanelSpacingOtherPanelLabel", new DataSetInternalField("PanelSpacingOtherPanelLabel", ReportStrings.ID.IDS_BRACINGCHECKREPORT_PANELSPACING_OTHERPANEL_LABEL_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_PANELSPACING_OTHERPANEL_LABEL_DESCRIPTION, typeof (System.String ), String.Empty));
 
            containedFields.Add("PanelSpacingOtherPanelBracingType", new DataSetInternalField("PanelSpacingOtherPanelBracingType", ReportStrings.ID.IDS_BRACINGCHECKREPORT_PANELSPACING_OTHERPANEL_BRACING_TYPE_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_PANELSPACING_OTHERPANEL_BRACING_TYPE_DESCRIPTION, typeof (System.String ), String.Empty));
 
            containedFields.Add("PanelSpacingOtherPanelPanelLength", new DataSetInternalField("PanelSpacingOtherPanelPanelLength", ReportStrings.ID.IDS_BRACINGCHECKREPORT_PANELSPACING_OTHERPANEL_PANEL_LENGTH_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_PANELSPACING_OTHERPANEL_PANEL_LENGTH_DESCRIPTION, typeof (System.Single ), (Single)0f));
 
            containedFields.Add("PanelSpacingOtherPanelPanelHeight", new DataSetInternalField("PanelSpacingOtherPanelPanelHeight", ReportStrings.ID.IDS_BRACINGCHECKREPORT_PANELSPACING_OTHERPANEL_PANEL_HEIGHT_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_PANELSPACING_OTHERPANEL_PANEL_HEIGHT_DESCRIPTION, typeof (System.Single ), (Single)0f));
 
            containedFields.Add("ContainsBracingLengthCheckInfo", new DataSetInternalField("ContainsBracingLengthCheckInfo", ReportStrings.ID.IDS_BRACINGCHECKREPORT_CONTAINS_BRACING_LENGTH_CHECK_INFO_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_CONTAINS_BRACING_LENGTH_CHECK_INFO_DESCRIPTION, typeof (System.Boolean ), false));
 
            containedFields.Add("BracingLengthFailedWindCheck", new DataSetInternalField("BracingLengthFailedWindCheck", ReportStrings.ID.IDS_BRACINGCHECKREPORT_BRACINGLENGTH_FAILED_WIND_CHECK_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_BRACINGLENGTH_FAILED_WIND_CHECK_DESCRIPTION, typeof (System.Boolean ), false));
 
            containedFields.Add("BracingLengthFailedSeismicChecks", new DataSetInternalField("BracingLengthFailedSeismicChecks", ReportStrings.ID.IDS_BRACINGCHECKREPORT_BRACINGLENGTH_FAILED_SEISMIC_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_BRACINGLENGTH_FAILED_SEISMIC_DESCRIPTION, typeof (System.Boolean ), false));
 
            containedFields.Add("ContainsBracingMethodVariationCheckInfo", new DataSetInternalField("ContainsBracingMethodVariationCheckInfo", ReportStrings.ID.IDS_BRACINGCHECKREPORT_CONTAINS_BRACING_METHOD_VARIATION_CHECK_INFO_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_CONTAINS_BRACING_METHOD_VARIATION_CHECK_INFO_DESCRIPTION, typeof (System.Boolean ), false));
 
            containedFields.Add("BracingMethodVariations", new DataSetInternalField("BracingMethodVariations", ReportStrings.ID.IDS_BRACINGCHECKREPORT_BRACINGLENGTH_METHOD_VARIATIONS_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_BRACINGLENGTH_METHOD_VARIATIONS_DESCRIPTION, typeof (System.String ), String.Empty));
 
            containedFields.Add("ErrorMessage", new DataSetInternalField("ErrorMessage", ReportStrings.ID.IDS_BRACINGCHECKREPORT_ERROR_MESSAGE_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_ERROR_MESSAGE_DESCRIPTION, typeof (System.String ), String.Empty));
 
            containedFields.Add("ContainsPanelInfo", new DataSetInternalField("ContainsPanelInfo", ReportStrings.ID.IDS_BRACINGCHECKREPORT_CONTAINSPANELINFO_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_CONTAINSPANELINFO_DESCRIPTION, typeof (System.Boolean ), false));
 
            containedFields.Add("BracingCapacityXAxis", new DataSetInternalField("BracingCapacityXAxis", ReportStrings.ID.IDS_REQUIRED_BRACING_CAPACITY_X_AXIS_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_BRACINGCAPACITYX_DESCRIPTION, typeof (System.Single ), (Single)0f));
 
            containedFields.Add("BracingCapacityYAxis", new DataSetInternalField("BracingCapacityYAxis", ReportStrings.ID.IDS_REQUIRED_BRACING_CAPACITY_Y_AXIS_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_BRACINGCAPACITYY_DESCRIPTION, typeof (System.Single ), (Single)0f));
 
            containedFields.Add("WallID", new DataSetInternalField("WallID", ReportStrings.ID.IDS_BRACINGCHECKREPORT_WALLID_TITLE, ReportStrings.ID.IDS_WALLSCHECKREPORT_WALLID_DESCRIPTION, typeof (System.Guid ), Guid.Empty));
 
            containedFields.Add("WallName", new DataSetInternalField("WallName", ReportStrings.ID.IDS_WALLNAME_TITLE, ReportStrings.ID.IDS_WALLSCHECKREPORT_WALLNAME_DESCRIPTION, typeof (System.String ), String.Empty));
 
            containedFields.Add("IsBracing", new DataSetInternalField("IsBracing", ReportStrings.ID.IDS_BRACINGCHECKREPORT_ISBRACING_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_ISBRACING_DESCRIPTION, typeof (System.Boolean ), false));
 
            containedFields.Add("BracingLabel", new DataSetInternalField("BracingLabel", ReportStrings.ID.IDS_BRACINGCHECKREPORT_BRACINGLABEL_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_BRACINGLABEL_DESCRIPTION, typeof (System.String ), String.Empty));
 
            containedFields.Add("BracingAssemblyName", new DataSetInternalField("BracingAssemblyName", ReportStrings.ID.IDS_ASSEMBLY_NAME_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_BRACINGASSEMBLY_DESCRIPTION, typeof (System.String ), String.Empty));
 
            containedFields.Add("BracingResistanceX", new DataSetInternalField("BracingResistanceX", ReportStrings.ID.IDS_BRACINGRESISTANCEX_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_BRACINGRESISTANCEX_DESCRIPTION, typeof (System.Single ), (Single)0f));
 
            containedFields.Add("BracingResistanceY", new DataSetInternalField("BracingResistanceY", ReportStrings.ID.IDS_BRACINGRESISTANCEY_TITLE, ReportStrings.ID.IDS_BRACINGCHECKREPORT_BRACINGRESISTANCEY_DESCRIPTION, typeof (System.Single ), (Single)0f));
 
            containedFields.Add("BtmPlateFoundationWall", new DataSetInternalField("BtmPlateFoundationWall", ReportStrings.ID.IDS_BRACINGCHECKREPORT_BOTTOMPLATEFOUNDATIONWALL_TITLE, ReportStrings.ID.IDS_DOORSCHECKREPORT_BOTTOMPLATEFOUNDATIONWALL_DESCRIPTION, typeof (System.String ), String.Empty));
 
            containedFields.Add("BtmPlateConnectionToNonParallelMembers", new DataSetInternalField("BtmPlateConnectionToNonParallelMembers", ReportStrings.ID.IDS_BRACINGCHECKREPORT_BOTTOMPLATECONNECTIONTONONPARALLELMEMBERS_TITLE, ReportStrings.ID.IDS_DOORSCHECKREPORT_BOTTOMPLATECONNECTIONTONONPARALLELMEMBERS_DESCRIPTION, typeof (System.String ), String.Empty));
 
            containedFields.Add("BtmPlateConnectionToParallelMembers", new DataSetInternalField("BtmPlateConnectionToParallelMembers", ReportStrings.ID.IDS_BRACINGCHECKREPORT_BOTTOMPLATECONNECTIONTOPARALLELMEMBERS_TITLE, ReportStrings.ID.IDS_DOORSCHECKREPORT_BOTTOMPLATECONNECTIONTOPARALLELMEMBERS_DESCRIPTION, typeof (System.String ), String.Empty));
 
            containedFields.Add("TopPlateConnectionToNonParallelMembers", new DataSetInternalField("TopPlateConnectionToNonParallelMembers", ReportStrings.ID.IDS_BRACINGCHECKREPORT_TOPPLATECONNECTIONTONONPARALLELMEMBERS_TITLE, ReportStrings.ID.IDS_DOORSCHECKREPORT_TOPPLATECONNECTIONTONONPARALLELMEMBERS_DESCRIPTION, typeof (System.String ), String.Empty));
 
            containedFields.Add("TopPlateConnectionToParallelMembers", new DataSetInternalField("TopPlateConnectionToParallelMembers", ReportStrings.ID.IDS_BRACINGCHECKREPORT_TOPPLATECONNECTIONTOPARALLELMEMBERS_TITLE, ReportStrings.ID.IDS_DOORSCHECKREPORT_TOPPLATECONNECTIONTOPARALLELMEMBERS_DESCRIPTION, typeof (System.String ), String.Empty));
        }
 
        public BracingCheckRow(BracingCheckRow rowToCopy)
            : this()
        {
            this.JobName = rowToCopy.JobName;
            this.LevelName = rowToCopy.LevelName;
            this.LineName = rowToCopy.LineName;
            this.LineLength = rowToCopy.LineLength;
            this.SupportCondition = rowToCopy.SupportCondition;
            this.RoofEaveToRidge = rowToCopy.RoofEaveToRidge;
            this.WallDeadLoad = rowToCopy.WallDeadLoad;
            this.RoofCeilingDeadLoad = rowToCopy.RoofCeilingDeadLoad;
            this.CrippleWalls = rowToCopy.CrippleWalls;
            this.StoneOrMasonry = rowToCopy.StoneOrMasonry;
            this.ActualLength = rowToCopy.ActualLength;
            this.RequiredLength = rowToCopy.RequiredLength;
            this.PassedCheck = rowToCopy.PassedCheck;
            this.CheckWasRun = rowToCopy.CheckWasRun;
            this.LineSpacingWorstCaseLine = rowToCopy.LineSpacingWorstCaseLine;
            this.ContainsSpacingCheckInfo = rowToCopy.ContainsSpacingCheckInfo;
            this.ActualEndDistanceLeft = rowToCopy.ActualEndDistanceLeft;
            this.ActualEndDistanceRight = rowToCopy.ActualEndDistanceRight;
            this.ShouldEndDistanceRightLeftCombine = rowToCopy.ShouldEndDistanceRightLeftCombine;
            this.ContainsEndDistanceCheckInfo = rowToCopy.ContainsEndDistanceCheckInfo;
            this.PanelInfoPanelLabel = rowToCopy.PanelInfoPanelLabel;
            this.PanelInfoBracingType = rowToCopy.PanelInfoBracingType;
            this.PanelInfoPanelLength = rowToCopy.PanelInfoPanelLength;
            this.PanelInfoPanelHeight = rowToCopy.PanelInfoPanelHeight;
            this.IsWorstCasePanelSpacing = rowToCopy.IsWorstCasePanelSpacing;
            this.ContainsPanelSpacingCheckInfo = rowToCopy.ContainsPanelSpacingCheckInfo;
            this.PanelSpacingDistanceBetweenPanels = rowToCopy.PanelSpacingDistanceBetweenPanels;
            this.PanelSpacingPassedSpacingCheck = rowToCopy.PanelSpacingPassedSpacingCheck;
            this.PanelSpacingMaxDistanceBetweenPanels = rowToCopy.PanelSpacingMaxDistanceBetweenPanels;
            this.PanelSpacingOtherPanelLabel = rowToCopy.PanelSpacingOtherPanelLabel;
            this.PanelSpacingOtherPanelBracingType = rowToCopy.PanelSpacingOtherPanelBracingType;
            this.PanelSpacingOtherPanelPanelLength = rowToCopy.PanelSpacingOtherPanelPanelLength;
            this.PanelSpacingOtherPanelPanelHeight = rowToCopy.PanelSpacingOtherPanelPanelHeight;
            this.ContainsBracingLengthCheckInfo = rowToCopy.ContainsBracingLengthCheckInfo;
            this.BracingLengthFailedWindCheck = rowToCopy.BracingLengthFailedWindCheck;
            this.BracingLengthFailedSeismicChecks = rowToCopy.BracingLengthFailedSeismicChecks;
            this.ContainsBracingMethodVariationCheckInfo = rowToCopy.ContainsBracingMethodVariationCheckInfo;
            this.BracingMethodVariations = rowToCopy.BracingMethodVariations;
            this.ErrorMessage = rowToCopy.ErrorMessage;
            this.ContainsPanelInfo = rowToCopy.ContainsPanelInfo;
            this.BracingCapacityXAxis = rowToCopy.BracingCapacityXAxis;
            this.BracingCapacityYAxis = rowToCopy.BracingCapacityYAxis;
            this.WallID = rowToCopy.WallID;
            this.WallName = rowToCopy.WallName;
            this.IsBracing = rowToCopy.IsBracing;
            this.BracingLabel = rowToCopy.BracingLabel;
            this.BracingAssemblyName = rowToCopy.BracingAssemblyName;
            this.BracingResistanceX = rowToCopy.BracingResistanceX;
            this.BracingResistanceY = rowToCopy.BracingResistanceY;
            this.BtmPlateFoundationWall = rowToCopy.BtmPlateFoundationWall;
            this.BtmPlateConnectionToNonParallelMembers = rowToCopy.BtmPlateConnectionToNonParallelMembers;
            this.BtmPlateConnectionToParallelMembers = rowToCopy.BtmPlateConnectionToParallelMembers;
            this.TopPlateConnectionToNonParallelMembers = rowToCopy.TopPlateConnectionToNonParallelMembers;
            this.TopPlateConnectionToParallelMembers = rowToCopy.TopPlateConnectionToParallelMembers;
        }
    }

}
