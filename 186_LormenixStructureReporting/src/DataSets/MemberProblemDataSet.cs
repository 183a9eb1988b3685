/*
 * Declares the MemberProblem report data set: a fixed catalogue of column definitions plus the
 * name, query parameters and display strings a reporting host reads from an IDataSetCreator.
 * GetDataSetItems builds the full column list, each entry pairing a column name with two
 * ReportStrings.ID values, a CLR type and a default value. The properties return constants or
 * freshly built lists and hold no state, so they can be read in any order and any number of times.
 * The static import of ReportStrings lets the DisplayName, Description and Category properties
 * declare their type as plain ID.
 */
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utils;
using System;
using System.Collections.Generic;
using static LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings;

namespace LormeNix.Structure.Reporting.DataSets
{
    /// <summary>
    /// Implements IDataSetCreator with no fields and no constructor logic, so every instance
    /// describes the same data set; each member below either returns a constant or builds a new
    /// list on every read.
    /// </summary>
    public class MemberProblemDataSet : IDataSetCreator
    {
        /// <summary>
        /// Returns a new list on each call, built from one collection initializer, so a caller that
        /// adds, removes or reorders entries changes only its own copy and a later call still
        /// yields the full catalogue. Entries keep the order in which they are written. A new
        /// column means adding one DataSetField line with its name, two ReportStrings.ID values, a
        /// type and a default whose literal matches that type, as the existing entries do with 0.0f
        /// for float, 0 for int, false or true for bool and string.Empty for string.
        /// </summary>
        public List<DataSetField> GetDataSetItems()
        {
            // The columns fall into loose groups: job and code settings, supports and their
            // reactions, applied loads, member identity and design status, and per-check results.
            // Moment, shear and the live, total, cantilever and bare-joist deflection checks share
            // a Design/Location/Control/Result/LDF/LoadCombo column pattern, with the numeric
            // values typed as float and the result, LDF and combination text typed as string.
            // After these come boolean RowContains columns, all defaulting to false, then
            // openings, holes, critical reactions, product notes, reinforcement, system loads,
            // supports, wind and ply-to-ply columns. The Negative reaction and load columns reuse
            // the label and description IDs of the matching plain columns, so only the column name
            // tells them apart. ShowHeader differs from the other boolean flags here because its
            // default is true.
            return new List<DataSetField>
            {
                new DataSetField("BuildingCode", ReportStrings.ID.IDS_BuildingCode, ReportStrings.ID.IDS_BuildingCodeDescription, typeof(string), string.Empty), 
                new DataSetField("DesignMethod", ReportStrings.ID.IDS_DesignMethod_DesignMethod, ReportStrings.ID.IDS_DesignMethod_DesignMethodDescription, typeof(string), string.Empty), 
                new DataSetField("MemberCutLength", ReportStrings.ID.IDS_MemberCutLength, ReportStrings.ID.IDS_MemberCutLengthDescription, typeof(float), 0.0f), 
                new DataSetField("Support", ReportStrings.ID.IDS_Support_Label, ReportStrings.ID.IDS_Support_LabelDescription, typeof(string), string.Empty), 
                new DataSetField("SupportStart", ReportStrings.ID.IDS_SupportStart, ReportStrings.ID.IDS_SupportStartDescription, typeof(float), 0.0f), 
                new DataSetField("SupportEnd", ReportStrings.ID.IDS_SupportEnd, ReportStrings.ID.IDS_SupportEndDescription, typeof(float), 0.0f), 
                new DataSetField("SupportSource", ReportStrings.ID.IDS_SupportSource, ReportStrings.ID.IDS_SupportSourceDescription, typeof(string), string.Empty), 
                new DataSetField("AnalysisReactionDead", ReportStrings.ID.IDS_AnalysisReactionDead, ReportStrings.ID.IDS_AnalysisReactionDeadDescription, typeof(float), 0.0f), 
                new DataSetField("AnalysisReactionFloorLive", ReportStrings.ID.IDS_AnalysisReactionFloorLive, ReportStrings.ID.IDS_AnalysisReactionFloorLiveDescription, typeof(float), 0.0f), 
                new DataSetField("AnalysisReactionRoofLive", ReportStrings.ID.IDS_AnalysisReactionRoofLive, ReportStrings.ID.IDS_AnalysisReactionRoofLiveDescription, typeof(float), 0.0f), 
                new DataSetField("AnalysisReactionSnow", ReportStrings.ID.IDS_AnalysisReactionSnow, ReportStrings.ID.IDS_AnalysisReactionSnowDescription, typeof(float), 0.0f), 
                new DataSetField("LoadType", ReportStrings.ID.IDS_LoadType, ReportStrings.ID.IDS_LoadTypeDescription, typeof(string), string.Empty), 
                new DataSetField("LoadStart", ReportStrings.ID.IDS_LoadStart, ReportStrings.ID.IDS_LoadStartDescription, typeof(float), 0.0f), 
                new DataSetField("LoadEnd", ReportStrings.ID.IDS_LoadEnd, ReportStrings.ID.IDS_LoadEndDescription, typeof(float), 0.0f), 
                new DataSetField("LoadSource", ReportStrings.ID.IDS_LoadSource, ReportStrings.ID.IDS_LoadSourceDescription, typeof(string), string.Empty), 
                new DataSetField("UserLoadNote", ReportStrings.ID.IDS_UserLoadNote, ReportStrings.ID.IDS_UserLoadNoteDescription, typeof(string), string.Empty), 
                new DataSetField("LoadFace", ReportStrings.ID.IDS_LoadFace, ReportStrings.ID.IDS_LoadFaceDescription, typeof(string), string.Empty), 
                new DataSetField("LoadDead", ReportStrings.ID.IDS_LoadDead, ReportStrings.ID.IDS_LoadDeadDescription, typeof(float), 0.0f), 
                new DataSetField("LoadFloorLive", ReportStrings.ID.IDS_LoadFloorLive, ReportStrings.ID.IDS_LoadFloorLiveDescription, typeof(float), 0.0f), 
                new DataSetField("LoadRoofLive", ReportStrings.ID.IDS_LoadRoofLive, ReportStrings.ID.IDS_LoadRoofLiveDescription, typeof(float), 0.0f), 
                new DataSetField("LoadSnow", ReportStrings.ID.IDS_LoadSnow, ReportStrings.ID.IDS_LoadSnowDescription, typeof(float), 0.0f), 
                new DataSetField("Disclaimer6", ReportStrings.ID.IDS_Disclaimer6, ReportStrings.ID.IDS_Disclaimer6Description, typeof(string), string.Empty), 
                new DataSetField("Disclaimer7", ReportStrings.ID.IDS_Disclaimer7, ReportStrings.ID.IDS_Disclaimer7Description, typeof(string), string.Empty), 
                new DataSetField("MaterialName", ReportStrings.ID.IDS_MemberMaterial, ReportStrings.ID.IDS_MemberMaterialDescription, typeof(string), string.Empty), 
                new DataSetField("MemberLabel", ReportStrings.ID.IDS_MemberLabel, ReportStrings.ID.IDS_MemberLabelDescription, typeof(string), string.Empty),
                new DataSetField("Pitch", ReportStrings.ID.IDS_MemberPitch, ReportStrings.ID.IDS_MemberPitchDescription, typeof(string), string.Empty),
                new DataSetField("Ply", ReportStrings.ID.IDS_MemberPly, ReportStrings.ID.IDS_MemberPlyDescription, typeof(string), string.Empty),
                new DataSetField("DesignStatus", ReportStrings.ID.IDS_DesignStatus, ReportStrings.ID.IDS_DesignStatusDescription, typeof(string), string.Empty), 
                new DataSetField("DesignStatusDescription", ReportStrings.ID.IDS_DesignStatusDescriptionText, ReportStrings.ID.IDS_DesignStatusDescriptionDescription, typeof(string), string.Empty), 
                new DataSetField("ProgramDescription", ReportStrings.ID.IDS_ProgramDescription, ReportStrings.ID.IDS_ProgramDescriptionDescription, typeof(string), string.Empty), 
                new DataSetField("UseDescription", ReportStrings.ID.IDS_UseDescription, ReportStrings.ID.IDS_UseDescriptionDescription, typeof(string), string.Empty), 
                new DataSetField("TimeStamp", ReportStrings.ID.IDS_TimeStamp, ReportStrings.ID.IDS_TimeStampDescription, typeof(string), string.Empty), 
                new DataSetField("JobName", ReportStrings.ID.IDS_JobName, ReportStrings.ID.IDS_JobNameDescription, typeof(string), string.Empty), 
                new DataSetField("LoadDescription", ReportStrings.ID.IDS_DL_Description, ReportStrings.ID.IDS_DL_DescriptionDescription, typeof(string), string.Empty), 
                new DataSetField("MemberSpacing", ReportStrings.ID.IDS_MemberSpacing, ReportStrings.ID.IDS_MemberSpacingDescription, typeof(string), string.Empty), 
                new DataSetField("SupportedCondition", ReportStrings.ID.IDS_Supported_Condition, ReportStrings.ID.IDS_Supported_ConditionDescription, typeof(string), string.Empty),
                new DataSetField("UnbracedLengthTop", ReportStrings.ID.IDS_UnbracedLengthTop, ReportStrings.ID.IDS_UnbracedLengthTopDescription, typeof(float), 0.0f), 
                new DataSetField("UnbracedLengthBottom", ReportStrings.ID.IDS_UnbracedLengthBottom, ReportStrings.ID.IDS_UnbracedLengthBottomDescription, typeof(float), 0.0f), 
                new DataSetField("CalcID", ReportStrings.ID.IDS_CalcID, ReportStrings.ID.IDS_CalcIDDescription, typeof(string), string.Empty), 
                new DataSetField("ConnectorSupportID", ReportStrings.ID.IDS_ConnectorSupportID, ReportStrings.ID.IDS_ConnectorSupportIDDescription, typeof(string), string.Empty), 
                new DataSetField("ConnectorManufacturer", ReportStrings.ID.IDS_ConnectorManufacturer, ReportStrings.ID.IDS_ConnectorManufacturerDescription, typeof(string), string.Empty), 
                new DataSetField("ConnectorModel", ReportStrings.ID.IDS_ConnectorModel, ReportStrings.ID.IDS_ConnectorModelDescription, typeof(string), string.Empty), 
                new DataSetField("ConnectorLormenixEquivalent", ReportStrings.ID.IDS_ConnectorLormenixEquivalent, ReportStrings.ID.IDS_ConnectorLormenixEquivalentDescription, typeof(string), string.Empty), 
                new DataSetField("ConnectorTop", ReportStrings.ID.IDS_ConnectorTop, ReportStrings.ID.IDS_ConnectorTopDescription, typeof(string), string.Empty), 
                new DataSetField("ConnectorFace", ReportStrings.ID.IDS_ConnectorFace, ReportStrings.ID.IDS_ConnectorFaceDescription, typeof(string), string.Empty), 
                new DataSetField("ConnectorMember", ReportStrings.ID.IDS_ConnectorMember, ReportStrings.ID.IDS_ConnectorMemberDescription, typeof(string), string.Empty), 
                new DataSetField("ConnectorMinSeatLength", ReportStrings.ID.IDS_ConnectorMinSeatLength, ReportStrings.ID.IDS_ConnectorMinSeatLengthDescription, typeof(string), string.Empty), 
                new DataSetField("ConnectorOther", ReportStrings.ID.IDS_ConnectorOther, ReportStrings.ID.IDS_ConnectorOtherDescription, typeof(string), string.Empty), 
                new DataSetField("StrongAccessEcc", ReportStrings.ID.IDS_StrongAccessEcc_Label, ReportStrings.ID.IDS_StrongAccessEcc_LabelDescription, typeof(string), string.Empty),
                new DataSetField("WeakAccessEcc", ReportStrings.ID.IDS_WeakAccessEcc_Label, ReportStrings.ID.IDS_WeakAccessEcc_LabelDescription, typeof(string), string.Empty), 
                new DataSetField("StrongAccessDepth", ReportStrings.ID.IDS_StrongAccessDepth, ReportStrings.ID.IDS_StrongAccessDepthDescription, typeof(float), 0.0f), 
                new DataSetField("WeakAccessDepth", ReportStrings.ID.IDS_WeakAccessDepth, ReportStrings.ID.IDS_WeakAccessDepthDescription, typeof(float), 0.0f), 
                new DataSetField("MomentDesign", ReportStrings.ID.IDS_MomentDesign, ReportStrings.ID.IDS_MomentDesignDescription, typeof(float), 0.0f), 
                new DataSetField("PositiveMomentDesign", ReportStrings.ID.IDS_PositiveMomentDesign, ReportStrings.ID.IDS_PositiveMomentDesignDescription, typeof(float), 0.0f), 
                new DataSetField("NegativeMomentDesign", ReportStrings.ID.IDS_NegativeMomentDesign, ReportStrings.ID.IDS_NegativeMomentDesignDescription, typeof(float), 0.0f), 
                new DataSetField("MomentLocation", ReportStrings.ID.IDS_MomentLocation, ReportStrings.ID.IDS_MomentLocationDescription, typeof(float), 0.0f), 
                new DataSetField("NegativeMomentLocation", ReportStrings.ID.IDS_NegativeMomentLocation, ReportStrings.ID.IDS_NegativeMomentLocationDescription, typeof(float), 0.0f), 
                new DataSetField("PositiveMomentLocation", ReportStrings.ID.IDS_PositiveMomentLocation, ReportStrings.ID.IDS_PositiveMomentLocationDescription, typeof(float), 0.0f), 
                new DataSetField("MomentControl", ReportStrings.ID.IDS_MomentControl, ReportStrings.ID.IDS_MomentControlDescription, typeof(float), 0.0f), 
                new DataSetField("PositiveMomentControl", ReportStrings.ID.IDS_PositiveMomentControl, ReportStrings.ID.IDS_PositiveMomentControlDescription, typeof(float), 0.0f), 
                new DataSetField("NegativeMomentControl", ReportStrings.ID.IDS_NegativeMomentControl, ReportStrings.ID.IDS_NegativeMomentControlDescription, typeof(float), 0.0f), 
                new DataSetField("MomentResult", ReportStrings.ID.IDS_MomentResult, ReportStrings.ID.IDS_MomentResultDescription, typeof(string), string.Empty), 
                new DataSetField("PositiveMomentResult", ReportStrings.ID.IDS_PositiveMomentResult, ReportStrings.ID.IDS_PositiveMomentResultDescription, typeof(string), string.Empty), 
                new DataSetField("NegativeMomentResult", ReportStrings.ID.IDS_NegativeMomentResult, ReportStrings.ID.IDS_NegativeMomentResultDescription, typeof(string), string.Empty), 
                new DataSetField("MomentLDF", ReportStrings.ID.IDS_MomentLDF, ReportStrings.ID.IDS_MomentLDFDescription, typeof(string), string.Empty), 
                new DataSetField("PositiveMomentLDF", ReportStrings.ID.IDS_PositiveMomentLDF, ReportStrings.ID.IDS_MomentLDFDescription, typeof(string), string.Empty), 
                new DataSetField("NegativeMomentLDF", ReportStrings.ID.IDS_NegativeMomentLDF, ReportStrings.ID.IDS_MomentLDFDescription, typeof(string), string.Empty), 
                new DataSetField("MomentLoadCombo", ReportStrings.ID.IDS_MomentLoadCombo, ReportStrings.ID.IDS_MomentLoadComboDescription, typeof(string), string.Empty),
                new DataSetField("PositiveMomentLoadCombo", ReportStrings.ID.IDS_PositiveMomentLoadCombo, ReportStrings.ID.IDS_PositiveMomentLoadComboDescription, typeof(string), string.Empty),
                new DataSetField("NegativeMomentLoadCombo", ReportStrings.ID.IDS_NegativeMomentLoadCombo, ReportStrings.ID.IDS_NegativeMomentLoadComboDescription, typeof(string), string.Empty), 
                new DataSetField("ShearDesign", ReportStrings.ID.IDS_ShearDesign, ReportStrings.ID.IDS_ShearDesignDescription, typeof(float), 0.0f), 
                new DataSetField("ShearLocation", ReportStrings.ID.IDS_ShearLocation, ReportStrings.ID.IDS_ShearLocationDescription, typeof(float), 0.0f), 
                new DataSetField("ShearControl", ReportStrings.ID.IDS_ShearControl, ReportStrings.ID.IDS_ShearControlDescription, typeof(float), 0.0f), 
                new DataSetField("ShearResult", ReportStrings.ID.IDS_ShearResult, ReportStrings.ID.IDS_ShearResultDescription, typeof(string), string.Empty), 
                new DataSetField("ShearLDF", ReportStrings.ID.IDS_ShearLDF, ReportStrings.ID.IDS_ShearLDFDescription, typeof(string), string.Empty), 
                new DataSetField("ShearLoadCombo", ReportStrings.ID.IDS_ShearLoadCombo, ReportStrings.ID.IDS_ShearLoadComboDescription, typeof(string), string.Empty), 
                new DataSetField("LiveLoadDeflectionDesign", ReportStrings.ID.IDS_LiveLoadDeflectionDesign, ReportStrings.ID.IDS_LiveLoadDeflectionDesignDescription, typeof(float), 0.0f), 
                new DataSetField("LiveLoadDeflectionLocation", ReportStrings.ID.IDS_LiveLoadDeflectionLocation, ReportStrings.ID.IDS_LiveLoadDeflectionLocationDescription, typeof(float), 0.0f), 
                new DataSetField("PositiveLiveLoadDeflectionLocation", ReportStrings.ID.IDS_PositiveLiveLoadDeflectionLocation, ReportStrings.ID.IDS_PositiveLiveLoadDeflectionLocationDescription, typeof(float), 0.0f), 
                new DataSetField("NegativeLiveLoadDeflectionLocation", ReportStrings.ID.IDS_NegativeLiveLoadDeflectionLocation, ReportStrings.ID.IDS_NegativeLiveLoadDeflectionLocationDescription, typeof(float), 0.0f), 
                new DataSetField("LiveLoadDeflectionControl", ReportStrings.ID.IDS_LiveLoadDeflectionControl, ReportStrings.ID.IDS_LiveLoadDeflectionControlDescription, typeof(float), 0.0f), 
                new DataSetField("LiveLoadDeflectionResult", ReportStrings.ID.IDS_LiveLoadDeflectionResult, ReportStrings.ID.IDS_LiveLoadDeflectionResultDescription, typeof(string), string.Empty), 
                new DataSetField("LiveLoadDeflectionLDF", ReportStrings.ID.IDS_LiveLoadDeflectionLDF, ReportStrings.ID.IDS_LiveLoadDeflectionLDFDescription, typeof(string), string.Empty), 
                new DataSetField("LiveLoadDeflectionLoadCombo", ReportStrings.ID.IDS_LiveLoadDeflectionLoadCombo, ReportStrings.ID.IDS_LiveLoadDeflectionLoadComboDescription, typeof(string), string.Empty), 
                new DataSetField("PositiveLiveLoadDeflectionLoadCombo", ReportStrings.ID.IDS_PositiveLiveLoadDeflectionLoadCombo, ReportStrings.ID.IDS_PositiveLiveLoadDeflectionLoadComboDescription, typeof(string), string.Empty), 
                new DataSetField("NegativeLiveLoadDeflectionLoadCombo", ReportStrings.ID.IDS_NegativeLiveLoadDeflectionLoadCombo, ReportStrings.ID.IDS_NegativeLiveLoadDeflectionLoadComboDescription, typeof(string), string.Empty), 
                new DataSetField("TotalLoadDeflectionDesign", ReportStrings.ID.IDS_TotalLoadDeflectionDesign, ReportStrings.ID.IDS_TotalLoadDeflectionDesignDescription, typeof(float), 0.0f), 
                new DataSetField("TotalLoadDeflectionLocation", ReportStrings.ID.IDS_TotalLoadDeflectionLocation, ReportStrings.ID.IDS_TotalLoadDeflectionLocationDescription, typeof(float), 0.0f), 
                new DataSetField("TotalLoadDeflectionControl", ReportStrings.ID.IDS_TotalLoadDeflectionControl, ReportStrings.ID.IDS_TotalLoadDeflectionControlDescription, typeof(float), 0.0f), 
                new DataSetField("TotalLoadDeflectionResult", ReportStrings.ID.IDS_TotalLoadDeflectionResult, ReportStrings.ID.IDS_TotalLoadDeflectionResultDescription, typeof(string), string.Empty), 
                new DataSetField("TotalLoadDeflectionLDF", ReportStrings.ID.IDS_TotalLoadDeflectionLDF, ReportStrings.ID.IDS_TotalLoadDeflectionLDFDescription, typeof(string), string.Empty), 
                new DataSetField("TotalLoadDeflectionLoadCombo", ReportStrings.ID.IDS_TotalLoadDeflectionLoadCombo, ReportStrings.ID.IDS_TotalLoadDeflectionLoadComboDescription, typeof(string), string.Empty), 
                new DataSetField("CantileverDeflectionDesign", ReportStrings.ID.IDS_CantileverDeflectionDesign, ReportStrings.ID.IDS_CantileverDeflectionDesignDescription, typeof(float), 0.0f), 
                new DataSetField("CantileverDeflectionLocation", ReportStrings.ID.IDS_CantileverDeflectionLocation, ReportStrings.ID.IDS_CantileverDeflectionLocationDescription, typeof(float), 0.0f), 
                new DataSetField("CantileverDeflectionControl", ReportStrings.ID.IDS_CantileverDeflectionControl, ReportStrings.ID.IDS_CantileverDeflectionControlDescription, typeof(float), 0.0f), 
                new DataSetField("CantileverDeflectionResult", ReportStrings.ID.IDS_CantileverDeflectionResult, ReportStrings.ID.IDS_CantileverDeflectionResultDescription, typeof(string), string.Empty), 
                new DataSetField("CantileverDeflectionLDF", ReportStrings.ID.IDS_CantileverDeflectionLDF, ReportStrings.ID.IDS_CantileverDeflectionLDFDescription, typeof(string), string.Empty), 
                new DataSetField("CantileverDeflectionLoadCombo", ReportStrings.ID.IDS_CantileverDeflectionLoadCombo, ReportStrings.ID.IDS_CantileverDeflectionLoadCombo, typeof(string), string.Empty), 
                new DataSetField("BareJoistDeflectionDesign", ReportStrings.ID.IDS_BareJoistDeflectionDesign, ReportStrings.ID.IDS_BareJoistDeflectionDesignDescription, typeof(float), 0.0f), 
                new DataSetField("BareJoistDeflectionLocation", ReportStrings.ID.IDS_BareJoistDeflectionLocation, ReportStrings.ID.IDS_BareJoistDeflectionLocationDescription, typeof(float), 0.0f), 
                new DataSetField("BareJoistDeflectionControl", ReportStrings.ID.IDS_BareJoistDeflectionControl, ReportStrings.ID.IDS_BareJoistDeflectionControlDescription, typeof(float), 0.0f), 
                new DataSetField("BareJoistDeflectionResult", ReportStrings.ID.IDS_BareJoistDeflectionResult, ReportStrings.ID.IDS_BareJoistDeflectionResultDescription, typeof(string), string.Empty), 
                new DataSetField("BareJoistDeflectionLDF", ReportStrings.ID.IDS_BareJoistDeflectionLDF, ReportStrings.ID.IDS_BareJoistDeflectionLDFDescription, typeof(string), string.Empty), 
                new DataSetField("BareJoistDeflectionLoadCombo", ReportStrings.ID.IDS_BareJoistDeflectionLoadCombo, ReportStrings.ID.IDS_BareJoistDeflectionLoadComboDescription, typeof(string), string.Empty), 
                new DataSetField("ElasticLoadDeflectionLocation", ReportStrings.ID.IDS_ElasticLoadDeflectionLocation, ReportStrings.ID.IDS_ElasticLoadDeflectionLocationDescription, typeof(float), 0.0f), 
                new DataSetField("ElasticLoadControlLOverDeflection", ReportStrings.ID.IDS_ElasticLoadControlLOverDeflection, ReportStrings.ID.IDS_ElasticLoadControlLOverDeflectionDescription, typeof(string), string.Empty), 
                new DataSetField("ElasticLoadDeflectionResult", ReportStrings.ID.IDS_ElasticLoadDeflectionResult, ReportStrings.ID.IDS_ElasticLoadDeflectionResultDescription, typeof(string), string.Empty), 
                new DataSetField("ElasticLoadDeflectionLoadCombo", ReportStrings.ID.IDS_ElasticLoadDeflectionLoadCombo, ReportStrings.ID.IDS_ElasticLoadDeflectionLoadComboDescription, typeof(string), string.Empty), 
                new DataSetField("PermanentLoadDeflectionLocation", ReportStrings.ID.IDS_PermanentLoadDeflectionLocation, ReportStrings.ID.IDS_PermanentLoadDeflectionLocationDescription, typeof(float), 0.0f), 
                new DataSetField("PermanentLoadControlLOverDeflection", ReportStrings.ID.IDS_PermanentLoadControlLOverDeflection, ReportStrings.ID.IDS_PermanentLoadControlLOverDeflectionDescription, typeof(string), string.Empty), 
                new DataSetField("PermanentLoadDeflectionResult", ReportStrings.ID.IDS_PermanentLoadDeflectionResult, ReportStrings.ID.IDS_PermanentLoadDeflectionResultDescription, typeof(string), string.Empty), 
                new DataSetField("InteractionEquationDesign", ReportStrings.ID.IDS_InteractionEquationDesign, ReportStrings.ID.IDS_InteractionEquationDesignDescription, typeof(string), string.Empty), 
                new DataSetField("InteractionEquationControl", ReportStrings.ID.IDS_InteractionEquationControl, ReportStrings.ID.IDS_InteractionEquationControlDescription, typeof(string), string.Empty), 
                new DataSetField("InteractionEquationResult", ReportStrings.ID.IDS_InteractionEquationResult, ReportStrings.ID.IDS_InteractionEquationResultDescription, typeof(string), string.Empty), 
                new DataSetField("InteractionEquationLDF", ReportStrings.ID.IDS_InteractionEquationLDF, ReportStrings.ID.IDS_InteractionEquationLDFDescription, typeof(string), string.Empty), 
                new DataSetField("InteractionEquationLoadCombo", ReportStrings.ID.IDS_InteractionEquationLoadCombo, ReportStrings.ID.IDS_InteractionEquationLoadComboDescription, typeof(string), string.Empty), 
                new DataSetField("SlendernessRatioDesign", ReportStrings.ID.IDS_SlendernessRatioDesign, ReportStrings.ID.IDS_SlendernessRatioDesignDescription, typeof(string), string.Empty), 
                new DataSetField("SlendernessRatioControl", ReportStrings.ID.IDS_SlendernessRatioControl, ReportStrings.ID.IDS_SlendernessRatioControlDescription, typeof(string), string.Empty), 
                new DataSetField("SlendernessRatioResult", ReportStrings.ID.IDS_SlendernessRatioResult, ReportStrings.ID.IDS_SlendernessRatioResultDescription, typeof(string), string.Empty), 
                new DataSetField("BearingStressControl", ReportStrings.ID.IDS_BearingStressControl, ReportStrings.ID.IDS_BearingStressControlDescription, typeof(float), 0.0f), 
                new DataSetField("BearingStressResult", ReportStrings.ID.IDS_BearingStressResult, ReportStrings.ID.IDS_BearingStressResultDescription, typeof(string), string.Empty), 
                new DataSetField("DesignTag", ReportStrings.ID.IDS_DesignTag, ReportStrings.ID.IDS_DesignTagDescription, typeof(string), string.Empty), 
                new DataSetField("UseDescription2", ReportStrings.ID.IDS_UseDescription2, ReportStrings.ID.IDS_UseDescription2Description, typeof(string), string.Empty), 
                new DataSetField("Warning", ReportStrings.ID.IDS_Warning, ReportStrings.ID.IDS_WarningDescription, typeof(string), string.Empty), 
                new DataSetField("RowContainsConnectorInfo", ReportStrings.ID.IDS_RowContainsConnectorInfo, ReportStrings.ID.IDS_RowContainsConnectorInfoDescription, typeof(bool), false), 
                new DataSetField("DistanceTolerance", ReportStrings.ID.IDS_DistanceTolerance, ReportStrings.ID.IDS_DistanceToleranceDescription, typeof(float), 0.0f), 
                new DataSetField("RowContainsSupportInfo", ReportStrings.ID.IDS_RowContainsSupportInfo, ReportStrings.ID.IDS_RowContainsSupportInfoDescription, typeof(bool), false), 
                new DataSetField("RowContainsLoadInfo", ReportStrings.ID.IDS_RowContainsLoadInfo, ReportStrings.ID.IDS_RowContainsLoadInfoDescription, typeof(bool), false), 
                new DataSetField("RowContainsDesignResults", ReportStrings.ID.IDS_RowContainsDesignResults, ReportStrings.ID.IDS_RowContainsDesignResultsDescription, typeof(bool), false), 
                new DataSetField("RowContainsDesignReactions", ReportStrings.ID.IDS_RowContainsDesignReactions, ReportStrings.ID.IDS_RowContainsDesignReactionsDescription, typeof(bool), false), 
                new DataSetField("HideSlopedInfo", ReportStrings.ID.IDS_HideSlopedInfo, ReportStrings.ID.IDS_HideSlopedInfoDescription, typeof(bool), false), 
                new DataSetField("AnalysisReactionDeadNegative", ReportStrings.ID.IDS_AnalysisReactionDead, ReportStrings.ID.IDS_AnalysisReactionDeadDescription, typeof(float), 0.0f), 
                new DataSetField("AnalysisReactionFloorLiveNegative", ReportStrings.ID.IDS_AnalysisReactionFloorLive, ReportStrings.ID.IDS_AnalysisReactionFloorLiveDescription, typeof(float), 0.0f), 
                new DataSetField("AnalysisReactionRoofLiveNegative", ReportStrings.ID.IDS_AnalysisReactionRoofLive, ReportStrings.ID.IDS_AnalysisReactionRoofLiveDescription, typeof(float), 0.0f), 
                new DataSetField("AnalysisReactionSnowNegative", ReportStrings.ID.IDS_AnalysisReactionSnow, ReportStrings.ID.IDS_AnalysisReactionSnowDescription, typeof(float), 0.0f), 
                new DataSetField("AnalysisReactionDeadNegativeEnd", ReportStrings.ID.IDS_AnalysisReactionDeadEnd, ReportStrings.ID.IDS_AnalysisReactionDeadEndDescription, typeof(float), 0.0f), 
                new DataSetField("AnalysisReactionFloorLiveNegativeEnd", ReportStrings.ID.IDS_AnalysisReactionFloorLiveEnd, ReportStrings.ID.IDS_AnalysisReactionFloorLiveEndDescription, typeof(float), 0.0f), 
                new DataSetField("AnalysisReactionRoofLiveNegativeEnd", ReportStrings.ID.IDS_AnalysisReactionRoofLiveEnd, ReportStrings.ID.IDS_AnalysisReactionRoofLiveEndDescription, typeof(float), 0.0f), 
                new DataSetField("AnalysisReactionSnowNegativeEnd", ReportStrings.ID.IDS_AnalysisReactionSnowEnd, ReportStrings.ID.IDS_AnalysisReactionSnowEndDescription, typeof(float), 0.0f), 
                new DataSetField("AnalysisReactionDeadEnd", ReportStrings.ID.IDS_AnalysisReactionDeadEnd_Label, ReportStrings.ID.IDS_AnalysisReactionDeadEndDescription, typeof(float), 0.0f), 
                new DataSetField("AnalysisReactionFloorLiveEnd", ReportStrings.ID.IDS_AnalysisReactionFloorLiveEnd_Label, ReportStrings.ID.IDS_AnalysisReactionFloorLiveEndDescription, typeof(float), 0.0f), 
                new DataSetField("AnalysisReactionRoofLiveEnd", ReportStrings.ID.IDS_AnalysisReactionRoofLiveEnd_Label, ReportStrings.ID.IDS_AnalysisReactionRoofLiveEndDescription, typeof(float), 0.0f), 
                new DataSetField("AnalysisReactionSnowEnd", ReportStrings.ID.IDS_AnalysisReactionSnowEnd_Label, ReportStrings.ID.IDS_AnalysisReactionSnowEndDescription, typeof(float), 0.0f), 
                new DataSetField("LoadDeadNegative", ReportStrings.ID.IDS_LoadDead, ReportStrings.ID.IDS_LoadDeadDescription, typeof(float), 0.0f), 
                new DataSetField("LoadFloorLiveNegative", ReportStrings.ID.IDS_LoadFloorLive, ReportStrings.ID.IDS_LoadFloorLiveDescription, typeof(float), 0.0f), 
                new DataSetField("LoadRoofLiveNegative", ReportStrings.ID.IDS_LoadRoofLive, ReportStrings.ID.IDS_LoadRoofLiveDescription, typeof(float), 0.0f), 
                new DataSetField("LoadSnowNegative", ReportStrings.ID.IDS_LoadSnow, ReportStrings.ID.IDS_LoadSnowDescription, typeof(float), 0.0f), 
                new DataSetField("LoadDeadNegativeEnd", ReportStrings.ID.IDS_LoadDeadEnd, ReportStrings.ID.IDS_LoadDeadEndDescription, typeof(float), 0.0f), 
                new DataSetField("LoadFloorLiveNegativeEnd", ReportStrings.ID.IDS_LoadFloorLiveEnd, ReportStrings.ID.IDS_LoadFloorLiveEndDescription, typeof(float), 0.0f), 
                new DataSetField("LoadRoofLiveNegativeEnd", ReportStrings.ID.IDS_LoadRoofLiveEnd, ReportStrings.ID.IDS_LoadRoofLiveEndDescription, typeof(float), 0.0f), 
                new DataSetField("LoadSnowNegativeEnd", ReportStrings.ID.IDS_LoadSnowEnd, ReportStrings.ID.IDS_LoadSnowEndDescription, typeof(float), 0.0f), 
                new DataSetField("LoadDeadEnd", ReportStrings.ID.IDS_LoadDeadEnd_Label, ReportStrings.ID.IDS_LoadDeadEndDescription, typeof(float), 0.0f), 
                new DataSetField("LoadFloorLiveEnd", ReportStrings.ID.IDS_LoadFloorLiveEnd_Label, ReportStrings.ID.IDS_LoadFloorLiveEndDescription, typeof(float), 0.0f), 
                new DataSetField("LoadRoofLiveEnd", ReportStrings.ID.IDS_LoadRoofLiveEnd_Label, ReportStrings.ID.IDS_LoadRoofLiveEndDescription, typeof(float), 0.0f), 
                new DataSetField("LoadSnowEnd", ReportStrings.ID.IDS_LoadSnowEnd_Label, ReportStrings.ID.IDS_LoadSnowEndDescription, typeof(float), 0.0f), 
                new DataSetField("DeadFormatting", ReportStrings.ID.IDS_DeadFormatting, ReportStrings.ID.IDS_DeadFormattingDescription, typeof(string), string.Empty), 
                new DataSetField("FloorLiveFormatting", ReportStrings.ID.IDS_FloorLiveFormatting, ReportStrings.ID.IDS_FloorLiveFormattingDescription, typeof(string), string.Empty), 
                new DataSetField("RoofLiveFormatting", ReportStrings.ID.IDS_RoofLiveFormatting, ReportStrings.ID.IDS_RoofLiveFormattingDescription, typeof(string), string.Empty), 
                new DataSetField("SnowFormatting", ReportStrings.ID.IDS_SnowFormatting, ReportStrings.ID.IDS_SnowFormattingDescription, typeof(string), string.Empty), 
                new DataSetField("DeadTaperingSetting", ReportStrings.ID.IDS_DeadTaperingSetting, ReportStrings.ID.IDS_DeadTaperingSettingDescription, typeof(bool), false), 
                new DataSetField("FloorLiveTaperingSetting", ReportStrings.ID.IDS_FloorLiveTaperingSetting, ReportStrings.ID.IDS_FloorLiveTaperingSettingDescription, typeof(bool), false), 
                new DataSetField("RoofLiveTaperingSetting", ReportStrings.ID.IDS_RoofLiveTaperingSetting, ReportStrings.ID.IDS_RoofLiveTaperingSettingDescription, typeof(bool), false), 
                new DataSetField("SnowTaperingSetting", ReportStrings.ID.IDS_SnowTaperingSetting, ReportStrings.ID.IDS_SnowTaperingSettingDescription, typeof(bool), false), 
                new DataSetField("ForceUnits", ReportStrings.ID.IDS_ForceUnits, ReportStrings.ID.IDS_ForceUnitsDescription, typeof(string), string.Empty), 
                new DataSetField("RowContainsWarnings", ReportStrings.ID.IDS_RowContainsWarnings, ReportStrings.ID.IDS_RowContainsWarningsDescription, typeof(bool), false), 
                new DataSetField("LiveLoadControlLOverDeflection", ReportStrings.ID.IDS_LiveLoadControlLOverDeflection, ReportStrings.ID.IDS_LiveLoadControlLOverDeflectionDescription, typeof(string), string.Empty), 
                new DataSetField("TotalLoadControlLOverDeflection", ReportStrings.ID.IDS_TotalLoadControlLOverDeflection, ReportStrings.ID.IDS_TotalLoadControlLOverDeflectionDescription, typeof(string), string.Empty), 
                new DataSetField("ImageData", ReportStrings.ID.IDS_ImageData, ReportStrings.ID.IDS_ImageDataDescription, typeof(object), string.Empty), 
                new DataSetField("OpeningLetter", ReportStrings.ID.IDS_OpeningLetter, ReportStrings.ID.IDS_OpeningLetterDescription, typeof(string), string.Empty), 
                new DataSetField("OpeningLabel", ReportStrings.ID.IDS_OpeningLabel, ReportStrings.ID.IDS_OpeningLabelDescription, typeof(string), string.Empty), 
                new DataSetField("OpeningWidth", ReportStrings.ID.IDS_OpeningWidth, ReportStrings.ID.IDS_OpeningWidthDescription, typeof(float), 0.0f), 
                new DataSetField("OpeningDepth", ReportStrings.ID.IDS_OpeningDepth, ReportStrings.ID.IDS_OpeningDepthDescription, typeof(float), 0.0f), 
                new DataSetField("RowContainsOpeningInfo", ReportStrings.ID.IDS_RowContainsOpeningInfo, ReportStrings.ID.IDS_RowContainsOpeningInfoDescription, typeof(bool), false), 
                new DataSetField("ShowHeader", ReportStrings.ID.IDS_ShowHeader, ReportStrings.ID.IDS_ShowHeaderDesc, typeof(bool), true), 
                new DataSetField("HoleID", ReportStrings.ID.IDS_HoleID, ReportStrings.ID.IDS_HoleIDDescription, typeof(string), string.Empty), 
                new DataSetField("HoleLocation", ReportStrings.ID.IDS_HoleLocation, ReportStrings.ID.IDS_HoleLocationDescription, typeof(float), 0.0f), 
                new DataSetField("HoleIsCircular", ReportStrings.ID.IDS_HoleIsCircular, ReportStrings.ID.IDS_HoleIsCircularDescription, typeof(bool), false), 
                new DataSetField("HoleWidth", ReportStrings.ID.IDS_HoleWidth, ReportStrings.ID.IDS_HoleWidthDescription, typeof(float), 0.0f), 
                new DataSetField("HoleHeight", ReportStrings.ID.IDS_HoleHeight, ReportStrings.ID.IDS_HoleHeightDescription, typeof(float), 0.0f), 
                new DataSetField("RowContainsHoleInfo", ReportStrings.ID.IDS_RowContainsHoleInfo, ReportStrings.ID.IDS_RowContainsHoleInfoDescription, typeof(bool), false), 
                new DataSetField("RowContainsCriticalReaction", ReportStrings.ID.IDS_RowContainsCriticalReaction, ReportStrings.ID.IDS_RowContainsCriticalReactionDescription, typeof(bool), false), 
                new DataSetField("CritReactionBearingStress", ReportStrings.ID.IDS_CritReactionBearingStress, ReportStrings.ID.IDS_CritReactionBearingStressDescription, typeof(float), 0.0f), 
                new DataSetField("CritReactionControl", ReportStrings.ID.IDS_CritReactionControl, ReportStrings.ID.IDS_CritReactionControlDescription, typeof(float), 0.0f), 
                new DataSetField("CritReactionDesign", ReportStrings.ID.IDS_CritReactionDesign, ReportStrings.ID.IDS_CritReactionDesignDescription, typeof(float), 0.0f), 
                new DataSetField("CritReactionLComb", ReportStrings.ID.IDS_CritReactionLComb, ReportStrings.ID.IDS_CritReactionLCombDescription, typeof(string), string.Empty), 
                new DataSetField("CritReactionLDF", ReportStrings.ID.IDS_CritReactionLDF, ReportStrings.ID.IDS_CritReactionLDFDescription, typeof(string), string.Empty), 
                new DataSetField("CritReactionSupportID", ReportStrings.ID.IDS_CritReactionSupportID, ReportStrings.ID.IDS_CritReactionSupportIDDescription, typeof(string), string.Empty), 
                new DataSetField("CritReactionLocationStart", ReportStrings.ID.IDS_CritReactionLocationStart, ReportStrings.ID.IDS_CritReactionLocationStartDescription, typeof(float), 0.0f), 
                new DataSetField("CritReactionLocationEnd", ReportStrings.ID.IDS_CritReactionLocationEnd, ReportStrings.ID.IDS_CritReactionLocationEndDescription, typeof(float), 0.0f), 
                new DataSetField("CritReactionResult", ReportStrings.ID.IDS_CritReactionResult, ReportStrings.ID.IDS_CritReactionResultDescription, typeof(string), string.Empty), 
                new DataSetField("CritReactionFormatting", ReportStrings.ID.IDS_CritReactionFormatting, ReportStrings.ID.IDS_CritReactionFormattingDescription, typeof(string), string.Empty), 
                new DataSetField("ProductDesignNoteText", ReportStrings.ID.IDS_ProductDesignNoteText, ReportStrings.ID.IDS_ProductDesignNoteTextDescription, typeof(string), string.Empty), 
                new DataSetField("ProductDesignNoteType", ReportStrings.ID.IDS_ProductDesignNoteType, ReportStrings.ID.IDS_ProductDesignNoteTypeDescription, typeof(string), string.Empty), 
                new DataSetField("RowContainsProductDesignNotes", ReportStrings.ID.IDS_RowContainsProductDesignNotes, ReportStrings.ID.IDS_RowContainsProductDesignNotesDescription, typeof(bool), false), 
                new DataSetField("ProductErrorNoteText", ReportStrings.ID.IDS_ProductErrorNoteText, ReportStrings.ID.IDS_ProductErrorNoteTextDescription, typeof(string), string.Empty), 
                new DataSetField("RowContainsProductErrorNotes", ReportStrings.ID.IDS_RowContainsProductErrorNotes, ReportStrings.ID.IDS_RowContainsProductErrorNotesDescription, typeof(bool), false), 
                new DataSetField("ProductWarningNoteText", ReportStrings.ID.IDS_ProductWarningNoteText, ReportStrings.ID.IDS_ProductWarningNoteTextDescription, typeof(string), string.Empty), 
                new DataSetField("RowContainsProductWarningNotes", ReportStrings.ID.IDS_RowContainsProductWarningNotes, ReportStrings.ID.IDS_RowContainsProductWarningNotesDescription, typeof(bool), false), 
                new DataSetField("ProductInformationalNoteText", ReportStrings.ID.IDS_ProductInformationalNoteText, ReportStrings.ID.IDS_ProductInformationalNoteTextDescription, typeof(string), string.Empty), 
                new DataSetField("RowContainsProductInformationalNotes", ReportStrings.ID.IDS_RowContainsProductInformationalNotes, ReportStrings.ID.IDS_RowContainsProductInformationalNotesDescription, typeof(bool), false), 
                new DataSetField("ProductErrorAndWarningNoteText", ReportStrings.ID.IDS_ProductErrorAndWarningNoteText, ReportStrings.ID.IDS_ProductErrorAndWarningNoteTextDescription, typeof(string), string.Empty), 
                new DataSetField("ProductErrorAndWarningNoteType", ReportStrings.ID.IDS_ProductErrorAndWarningNoteType, ReportStrings.ID.IDS_ProductErrorAndWarningNoteTypeDescription, typeof(string), string.Empty), 
                new DataSetField("RowContainsProductErrorAndWarningNotes", ReportStrings.ID.IDS_RowContainsProductErrorAndWarningNotes, ReportStrings.ID.IDS_RowContainsProductErrorAndWarningNotesDescription, typeof(bool), false), 
                new DataSetField("ReinforcementAtStartLength", ReportStrings.ID.IDS_ReinforcementAtStartLength, ReportStrings.ID.IDS_ReinforcementAtStartLengthDescription, typeof(float), 0.0f), 
                new DataSetField("ReinforcementAtStartName", ReportStrings.ID.IDS_ReinforcementAtStartName, ReportStrings.ID.IDS_ReinforcementAtStartNameDescription, typeof(string), string.Empty), 
                new DataSetField("ReinforcementAtStartType", ReportStrings.ID.IDS_ReinforcementAtStartType, ReportStrings.ID.IDS_ReinforcementAtStartTypeDescription, typeof(string), string.Empty), 
                new DataSetField("ReinforcementAtEndLength", ReportStrings.ID.IDS_ReinforcementAtEndLength, ReportStrings.ID.IDS_ReinforcementAtEndLengthDescription, typeof(float), 0.0f), 
                new DataSetField("ReinforcementAtEndName", ReportStrings.ID.IDS_ReinforcementAtEndName, ReportStrings.ID.IDS_ReinforcementAtEndNameDescription, typeof(string), string.Empty), 
                new DataSetField("ReinforcementAtEndType", ReportStrings.ID.IDS_ReinforcementAtEndType, ReportStrings.ID.IDS_ReinforcementAtEndTypeDescription, typeof(string), string.Empty), 
                new DataSetField("CvcPercentage", ReportStrings.ID.IDS_CvcPercentage, ReportStrings.ID.IDS_CvcPercentageDescription, typeof(string), string.Empty),
                new DataSetField("CvcSolutionResult", ReportStrings.ID.IDS_CvcSolutionResult, ReportStrings.ID.IDS_CvcSolutionResultDescription, typeof(string), string.Empty),
                new DataSetField("ControllingCombinationName", ReportStrings.ID.IDS_ControllingCombination, ReportStrings.ID.IDS_ControllingCombinationDescription, typeof(string), string.Empty), 
                new DataSetField("ControllingCombinationDescription", ReportStrings.ID.IDS_ControllingLoadCombo, ReportStrings.ID.IDS_ControllingLoadComboDescription, typeof(string), string.Empty), 
                new DataSetField("RowContainsWebStiffener", ReportStrings.ID.IDS_RowContainsWebStiffener, ReportStrings.ID.IDS_RowContainsWebStiffenerDescription, typeof(bool), false), 
                new DataSetField("WebStiffenerName", ReportStrings.ID.IDS_WebStiffenerName, ReportStrings.ID.IDS_WebStiffenerNameDescription, typeof(string), string.Empty), 
                new DataSetField("WebStiffenerLocation", ReportStrings.ID.IDS_WebStiffenerLocation, ReportStrings.ID.IDS_WebStiffenerLocationDescription, typeof(float), 0.0f), 
                new DataSetField("HoleDesign", ReportStrings.ID.IDS_HoleDesign, ReportStrings.ID.IDS_HoleDesignDescription, typeof(float), 0.0f), 
                new DataSetField("HoleControl", ReportStrings.ID.IDS_HoleControl, ReportStrings.ID.IDS_HoleControlDescription, typeof(float), 0.0f), 
                new DataSetField("HoleResult", ReportStrings.ID.IDS_HoleResult, ReportStrings.ID.IDS_HoleResultDescription, typeof(string), string.Empty), 
                new DataSetField("HoleLComb", ReportStrings.ID.IDS_HoleLComb, ReportStrings.ID.IDS_HoleLCombDescription, typeof(string), string.Empty), 
                new DataSetField("HoleLGroup", ReportStrings.ID.IDS_HoleLGroup, ReportStrings.ID.IDS_HoleLGroupDescription, typeof(string), string.Empty), 
                new DataSetField("RowContainsHoleDesignInfo", ReportStrings.ID.IDS_RowContainsHoleDesignInfo, ReportStrings.ID.IDS_RowContainsHoleDesignInfoDescription, typeof(bool), false), 
                new DataSetField("UsedDesignEngine", ReportStrings.ID.IDS_UsedDesignEngine, ReportStrings.ID.IDS_UsedDesignEngineDescription, typeof(string), string.Empty), 
                new DataSetField("SupportType", ReportStrings.ID.IDS_SupportType, ReportStrings.ID.IDS_SupportTypeDescription, typeof(string), string.Empty), 
                new DataSetField("HoleMomentDesign", ReportStrings.ID.IDS_HoleMomentDesign, ReportStrings.ID.IDS_HoleMomentDesignDescription, typeof(float), 0.0f), 
                new DataSetField("HoleMomentControl", ReportStrings.ID.IDS_HoleMomentControl, ReportStrings.ID.IDS_HoleMomentControlDescription, typeof(float), 0.0f), 
                new DataSetField("HoleMomentLoadCombination", ReportStrings.ID.IDS_HoleMomentLoadCombination, ReportStrings.ID.IDS_HoleMomentLoadCombinationDescription, typeof(string), string.Empty), 
                new DataSetField("SupportCapacity", ReportStrings.ID.IDS_SupportCapacity, ReportStrings.ID.IDS_SupportCapacityDescription, typeof(float), 0.0f), 
                new DataSetField("SupportLength", ReportStrings.ID.IDS_SupportLength, ReportStrings.ID.IDS_SupportLengthDescription, typeof(string), string.Empty), 
                new DataSetField("SupportRequiredLength", ReportStrings.ID.IDS_SupportRequiredLength, ReportStrings.ID.IDS_SupportRequiredLengthDescription, typeof(string), string.Empty), 
                new DataSetField("System_RoofPlaneDeadLoad", ReportStrings.ID.IDS_RoofPlaneDeadLoad, ReportStrings.ID.IDS_RoofPlaneDeadLoadDescription, typeof(float), 0.0f), 
                new DataSetField("System_RoofPlaneLiveLoad", ReportStrings.ID.IDS_RoofPlaneLiveLoad, ReportStrings.ID.IDS_RoofPlaneLiveLoadDescription, typeof(float), 0.0f), 
                new DataSetField("System_CeilingPlaneDeadLoad", ReportStrings.ID.IDS_CeilingPlaneDeadLoad, ReportStrings.ID.IDS_CeilingPlaneDeadLoadDescription, typeof(float), 0.0f), 
                new DataSetField("System_CeilingPlaneLiveLoad", ReportStrings.ID.IDS_CeilingPlaneLiveLoad, ReportStrings.ID.IDS_CeilingPlaneLiveLoadDescription, typeof(float), 0.0f), 
                new DataSetField("System_FloorTopChordDeadLoad", ReportStrings.ID.IDS_FloorTopChordDeadLoad, ReportStrings.ID.IDS_FloorTopChordDeadLoadDescription, typeof(float), 0.0f), 
                new DataSetField("System_FloorTrussBottomChordDeadLoad", ReportStrings.ID.IDS_FloorTrussBottomChordDeadLoad, ReportStrings.ID.IDS_FloorTrussBottomChordDeadLoadDescription, typeof(float), 0.0f), 
                new DataSetField("System_FloorLiveLoad", ReportStrings.ID.IDS_FloorLiveLoad, ReportStrings.ID.IDS_FloorLiveLoadDescription, typeof(float), 0.0f), 
                new DataSetField("System_AtticFloorLiveLoad", ReportStrings.ID.IDS_AtticFloorLiveLoad, ReportStrings.ID.IDS_AtticFloorLiveLoadDescription, typeof(float), 0.0f), 
                new DataSetField("System_AtticFloorDeadLoad", ReportStrings.ID.IDS_AtticFloorDeadLoad, ReportStrings.ID.IDS_AtticFloorDeadLoadDescription, typeof(float), 0.0f), 
                new DataSetField("System_AtticCeilingDeadLoad", ReportStrings.ID.IDS_AtticCeilingDeadLoad, ReportStrings.ID.IDS_AtticCeilingDeadLoadDescription, typeof(float), 0.0f), 
                new DataSetField("System_AtticWallDeadLoad", ReportStrings.ID.IDS_AtticWallDeadLoad, ReportStrings.ID.IDS_AtticWallDeadLoadDescription, typeof(float), 0.0f), 
                new DataSetField("System_GroundSnowLoad", ReportStrings.ID.IDS_GroundSnowLoad, ReportStrings.ID.IDS_GroundSnowLoadDescription, typeof(float), 0.0f), 
                new DataSetField("MomentId", ReportStrings.ID.IDS_MomentId, ReportStrings.ID.IDS_MomentIdDescription, typeof(string), string.Empty), 
                new DataSetField("RowContainsMomentInfo", ReportStrings.ID.IDS_RowContainsMomentInfo, ReportStrings.ID.IDS_RowContainsMomentInfoDescription, typeof(bool), false), 
                new DataSetField("ShearId", ReportStrings.ID.IDS_ShearId, ReportStrings.ID.IDS_ShearIdDescription, typeof(string), string.Empty), 
                new DataSetField("RowContainsShearInfo", ReportStrings.ID.IDS_RowContainsShearInfo, ReportStrings.ID.IDS_RowContainsShearInfoDescription, typeof(bool), false), 
                new DataSetField("LiveLoadDeflectionId", ReportStrings.ID.IDS_LiveLoadDeflectionId, ReportStrings.ID.IDS_LiveLoadDeflectionIdDescription, typeof(string), string.Empty), 
                new DataSetField("RowContainsCantileverDeflectionInfo", ReportStrings.ID.IDS_RowContainsCantileverDeflectionInfo, ReportStrings.ID.IDS_RowContainsCantileverDeflectionInfoDescription, typeof(bool), false), 
                new DataSetField("RowContainsLiveLoadDeflectionInfo", ReportStrings.ID.IDS_RowContainsLiveLoadDeflectionInfo, ReportStrings.ID.IDS_RowContainsLiveLoadDeflectionInfoDescription, typeof(bool), false), 
                new DataSetField("RowContainsPositiveLiveLoadDeflectionInfo", ReportStrings.ID.IDS_RowContainsPositiveLiveLoadDeflectionInfo, ReportStrings.ID.IDS_RowContainsPositiveLiveLoadDeflectionInfoDescription, typeof(bool), false), 
                new DataSetField("RowContainsNegativeLiveLoadDeflectionInfo", ReportStrings.ID.IDS_RowContainsNegativeLiveLoadDeflectionInfo, ReportStrings.ID.IDS_RowContainsNegativeLiveLoadDeflectionInfoDescription, typeof(bool), false), 
                new DataSetField("TotalLoadDeflectionId", ReportStrings.ID.IDS_TotalLoadDeflectionId, ReportStrings.ID.IDS_TotalLoadDeflectionIdDescription, typeof(string), string.Empty), 
                new DataSetField("RowContainsTotalLoadDeflectionInfo", ReportStrings.ID.IDS_RowContainsTotalLoadDeflectionInfo, ReportStrings.ID.IDS_RowContainsTotalLoadDeflectionInfoDescription, typeof(bool), false), 
                new DataSetField("RowContainsBareJoistLoadDeflectionInfo", ReportStrings.ID.IDS_RowContainsBareJoistLoadDeflectionInfo, ReportStrings.ID.IDS_RowContainsBareJoistLoadDeflectionInfoDescription, typeof(bool), false), 
                new DataSetField("RowContainsPositiveTotalLoadDeflectionInfo", ReportStrings.ID.IDS_RowContainsPositiveTotalLoadDeflectionInfo, ReportStrings.ID.IDS_RowContainsPositiveTotalLoadDeflectionInfoDescription, typeof(bool), false), 
                new DataSetField("RowContainsNegativeTotalLoadDeflectionInfo", ReportStrings.ID.IDS_RowContainsNegativeTotalLoadDeflectionInfo, ReportStrings.ID.IDS_RowContainsNegativeTotalLoadDeflectionInfoDescription, typeof(bool), false), 
                new DataSetField("HoleDesignLocation", ReportStrings.ID.IDS_HoleDesignLocation, ReportStrings.ID.IDS_HoleDesignLocationDescription, typeof(float), 0.0f), 
                new DataSetField("SupportRequiredLengthWithWebStiff", ReportStrings.ID.IDS_SupportRequiredLengthWithWebStiff, ReportStrings.ID.IDS_SupportRequiredLengthWithWebStiffDescription, typeof(string), string.Empty), 
                new DataSetField("DesignEngineKey", ReportStrings.ID.IDS_DesignEngineKey, ReportStrings.ID.IDS_DesignEngineKeyDescription, typeof(string), string.Empty), 
                new DataSetField("BuildNumber", ReportStrings.ID.IDS_BuildNumber, ReportStrings.ID.IDS_BuildNumberDescription, typeof(string), string.Empty), 
                new DataSetField("ApplicationVersionNumber", ReportStrings.ID.IDS_ApplicationVersionNumber, ReportStrings.ID.IDS_ApplicationVersionNumberDescription, typeof(string), string.Empty), 
                new DataSetField("ApplicationBuildNumber", ReportStrings.ID.IDS_ApplicationBuildNumber, ReportStrings.ID.IDS_ApplicationBuildNumberDescription, typeof(string), string.Empty), 
                new DataSetField("WallMaterial", ReportStrings.ID.IDS_WallMaterial, ReportStrings.ID.IDS_WallMaterialDescription, typeof(string), string.Empty), 
                new DataSetField("WallMaterialDeadLoad", ReportStrings.ID.IDS_WallMaterialDeadLoad, ReportStrings.ID.IDS_WallMaterialDeadLoadDescription, typeof(float), 0.0f), 
                new DataSetField("WallMaterialRestraintSpacing", ReportStrings.ID.IDS_WallMaterialRestraintSpacing, ReportStrings.ID.IDS_WallMaterialRestraintSpacingDescription, typeof(float), 0.0f), 
                new DataSetField("WallShippingWeight", ReportStrings.ID.IDS_WallShippingWeight, ReportStrings.ID.IDS_WallShippingWeightDescription, typeof(float), 0.0f), 
                new DataSetField("Decking", ReportStrings.ID.IDS_Decking, ReportStrings.ID.IDS_DeckingDescription, typeof(string), string.Empty), 
                new DataSetField("DeckingThickness", ReportStrings.ID.IDS_DeckingThickness, ReportStrings.ID.IDS_DeckingThicknessDescription, typeof(float), 0.0f), 
                new DataSetField("Ceiling", ReportStrings.ID.IDS_Ceiling, ReportStrings.ID.IDS_CeilingDescription, typeof(string), string.Empty), 
                new DataSetField("CeilingThickness", ReportStrings.ID.IDS_CeilingThickness, ReportStrings.ID.IDS_CeilingThicknessDescription, typeof(float), 0.0f), 
                new DataSetField("Blocking", ReportStrings.ID.IDS_Blocking, ReportStrings.ID.IDS_BlockingDescription, typeof(string), string.Empty), 
                new DataSetField("RowsOfBlocking", ReportStrings.ID.IDS_RowsOfBlocking, ReportStrings.ID.IDS_RowsOfBlockingDescription, typeof(int), 0), 
                new DataSetField("Strapping", ReportStrings.ID.IDS_Strapping, ReportStrings.ID.IDS_StrappingDescription, typeof(string), string.Empty), 
                new DataSetField("RowsOfStrapping", ReportStrings.ID.IDS_RowsOfStrapping, ReportStrings.ID.IDS_RowsOfStrappingDescription, typeof(int), 0), 
                new DataSetField("DeckingAttachment", ReportStrings.ID.IDS_DeckingAttachment, ReportStrings.ID.IDS_DeckingAttachmentDescription, typeof(string), string.Empty), 
                new DataSetField("SupportBearingLengthRequired", ReportStrings.ID.IDS_SupportBearingLengthRequired, ReportStrings.ID.IDS_SupportBearingLengthRequiredDescription, typeof(float), 0.0f), 
                new DataSetField("SupportControlBearingLength", ReportStrings.ID.IDS_SupportControlBearingLength, ReportStrings.ID.IDS_SupportControlBearingLengthDescription, typeof(float), 0.0f), 
                new DataSetField("SupportControlCrushingStress", ReportStrings.ID.IDS_SupportControlCrushingStress, ReportStrings.ID.IDS_SupportControlCrushingStressDescription, typeof(float), 0.0f), 
                new DataSetField("SupportControlReactionNeg", ReportStrings.ID.IDS_SupportControlReactionNeg, ReportStrings.ID.IDS_SupportControlReactionNegDescription, typeof(float), 0.0f), 
                new DataSetField("SupportControlReactionPos", ReportStrings.ID.IDS_SupportControlReactionPos, ReportStrings.ID.IDS_SupportControlReactionPosDescription, typeof(float), 0.0f), 
                new DataSetField("SupportControlReactionWebStiffener", ReportStrings.ID.IDS_SupportControlReactionWebStiffener, ReportStrings.ID.IDS_SupportControlReactionWebStiffenerDescription, typeof(float), 0.0f), 
                new DataSetField("SupportDesignCrushingStress", ReportStrings.ID.IDS_SupportDesignCrushingStress, ReportStrings.ID.IDS_SupportDesignCrushingStressDescription, typeof(float), 0.0f), 
                new DataSetField("SupportDesignReactionNegative", ReportStrings.ID.IDS_SupportDesignReactionNegative, ReportStrings.ID.IDS_SupportDesignReactionNegativeDescription, typeof(float), 0.0f), 
                new DataSetField("SupportDesignReactionNegControllingCombinationName", ReportStrings.ID.IDS_SupportDesignReactionNegControllingCombinationName, ReportStrings.ID.IDS_SupportDesignReactionNegControllingCombinationNameDescription, typeof(string), string.Empty), 
                new DataSetField("SupportDesignReactionNegControllingCombinationNameSpecific", ReportStrings.ID.IDS_SupportDesignReactionNegControllingCombinationNameSpecific, ReportStrings.ID.IDS_SupportDesignReactionNegControllingCombinationNameSpecificDescription, typeof(string), string.Empty), 
                new DataSetField("SupportDesignReactionNegLoadDurationFactor", ReportStrings.ID.IDS_SupportDesignReactionNegLoadDurationFactor, ReportStrings.ID.IDS_SupportDesignReactionNegLoadDurationFactorDescription, typeof(float), 0.0f), 
                new DataSetField("SupportDesignReactionPositive", ReportStrings.ID.IDS_SupportDesignReactionPositive, ReportStrings.ID.IDS_SupportDesignReactionPositiveDescription, typeof(float), 0.0f), 
                new DataSetField("SupportDesignReactionPosControllingCombinationName", ReportStrings.ID.IDS_SupportDesignReactionPosControllingCombinationName, ReportStrings.ID.IDS_SupportDesignReactionPosControllingCombinationNameDescription, typeof(string), string.Empty), 
                new DataSetField("SupportDesignReactionPosControllingCombinationNameSpecific", ReportStrings.ID.IDS_SupportDesignReactionPosControllingCombinationNameSpecific, ReportStrings.ID.IDS_SupportDesignReactionPosControllingCombinationNameSpecificDescription, typeof(string), string.Empty), 
                new DataSetField("SupportDesignReactionPosLoadDurationFactor", ReportStrings.ID.IDS_SupportDesignReactionPosLoadDurationFactor, ReportStrings.ID.IDS_SupportDesignReactionPosLoadDurationFactorDescription, typeof(float), 0.0f), 
                new DataSetField("SupportDesignReactionPosCombinationRoofLiveLoad", ReportStrings.ID.IDS_SupportDesignReactionPosCombinationRoofLiveLoad, ReportStrings.ID.IDS_SupportDesignReactionCombinationRoofLiveLoadDescription, typeof(float), 0.0f), 
                new DataSetField("SupportDesignReactionPosCombinationFloorLiveLoad", ReportStrings.ID.IDS_SupportDesignReactionPosCombinationFloorLiveLoad, ReportStrings.ID.IDS_SupportDesignReactionCombinationFloorLiveLoadDescription, typeof(float), 0.0f), 
                new DataSetField("SupportDesignReactionPosCombinationSnowLoad", ReportStrings.ID.IDS_SupportDesignReactionPosCombinationSnowLoad, ReportStrings.ID.IDS_SupportDesignReactionCombinationSnowLoadDescription, typeof(float), 0.0f), 
                new DataSetField("SupportDesignReactionPosCombinationDeadLoad", ReportStrings.ID.IDS_SupportDesignReactionPosCombinationDeadLoad, ReportStrings.ID.IDS_SupportDesignReactionCombinationDeadLoadDescription, typeof(float), 0.0f), 
                new DataSetField("SupportDesignReactionNegCombinationFloorLiveLoad", ReportStrings.ID.IDS_SupportDesignReactionNegCombinationFloorLiveLoad, ReportStrings.ID.IDS_SupportDesignReactionCombinationFloorLiveLoadDescription, typeof(float), 0.0f), 
                new DataSetField("SupportDesignReactionNegCombinationRoofLiveLoad", ReportStrings.ID.IDS_SupportDesignReactionNegCombinationRoofLiveLoad, ReportStrings.ID.IDS_SupportDesignReactionCombinationRoofLiveLoadDescription, typeof(float), 0.0f), 
                new DataSetField("SupportDesignReactionNegCombinationSnowLoad", ReportStrings.ID.IDS_SupportDesignReactionNegCombinationSnowLoad, ReportStrings.ID.IDS_SupportDesignReactionCombinationSnowLoadDescription, typeof(float), 0.0f), 
                new DataSetField("SupportDesignReactionNegCombinationDeadLoad", ReportStrings.ID.IDS_SupportDesignReactionNegCombinationDeadLoad, ReportStrings.ID.IDS_SupportDesignReactionCombinationDeadLoadDescription, typeof(float), 0.0f), 
                new DataSetField("SupportLocation", ReportStrings.ID.IDS_SupportLocation, ReportStrings.ID.IDS_SupportLocationDescription, typeof(float), 0.0f), 
                new DataSetField("SupportPass", ReportStrings.ID.IDS_SupportPass, ReportStrings.ID.IDS_SupportPassDescription, typeof(bool), false), 
                new DataSetField("SupportRequiredBearingLengthWithWebStiffener", ReportStrings.ID.IDS_SupportRequiredBearingLengthWithWebStiffener, ReportStrings.ID.IDS_SupportRequiredBearingLengthWithWebStiffenerDescription, typeof(float), 0.0f), 
                new DataSetField("ProductWeight", ReportStrings.ID.IDS_ProductWeight, ReportStrings.ID.IDS_ProductWeightDescription, typeof(float), 0.0f), 
                new DataSetField("FloorContainerLiveLoad", ReportStrings.ID.IDS_FloorContainerLiveLoad, ReportStrings.ID.IDS_FloorContainerLiveLoadDescription, typeof(float), 0.0f), 
                new DataSetField("FloorContainerDeadLoad", ReportStrings.ID.IDS_FloorContainerDeadLoad, ReportStrings.ID.IDS_FloorContainerDeadLoadDescription, typeof(float), 0.0f), 
                new DataSetField("EntityTypeName", ReportStrings.ID.IDS_EntityTypeName, ReportStrings.ID.IDS_EntityTypeNameDescription, typeof(string), string.Empty), 
                new DataSetField("CvcControlSpan", ReportStrings.ID.IDS_CvcControlSpan, ReportStrings.ID.IDS_CvcControlSpanDescription, typeof(float), 0.0f), 
                new DataSetField("CvcActualSpan", ReportStrings.ID.IDS_CvcActualSpan, ReportStrings.ID.IDS_CvcActualSpanDescription, typeof(float), 0.0f), 
                new DataSetField("SpecifiedSnowLoad", ReportStrings.ID.IDS_SpecifiedSnowLoad, ReportStrings.ID.IDS_SpecifiedSnowLoadDescription, typeof(float), 0.0f), 
                new DataSetField("ReferenceVelocityPressure", ReportStrings.ID.IDS_ReferenceVelocityPressure_Label, ReportStrings.ID.IDS_ReferenceVelocityPressure_LabelDescription, typeof(string), string.Empty), 
                new DataSetField("OpeningCondition", ReportStrings.ID.IDS_OpeningCondition_Label, ReportStrings.ID.IDS_OpeningCondition_LabelDescription, typeof(string), string.Empty), 
                new DataSetField("TypeOfTerrain", ReportStrings.ID.IDS_TypeOfTerrain_Label, ReportStrings.ID.IDS_TypeOfTerrain_LabelDescription, typeof(string), string.Empty), 
                new DataSetField("BuildingCodePartNumber", ReportStrings.ID.IDS_BuildingCodePartNumber_Label, ReportStrings.ID.IDS_BuildingCodePartNumber_LabelDescription, typeof(string), string.Empty), 
                new DataSetField("ImportanceCategory", ReportStrings.ID.IDS_ImportanceCategory_Label, ReportStrings.ID.IDS_ImportanceCategory_LabelDescription, typeof(string), string.Empty), 
                new DataSetField("HeightOfGround", ReportStrings.ID.IDS_HeightOfGround_Label, ReportStrings.ID.IDS_HeightOfGround_LabelDescription, typeof(string), string.Empty), 
                new DataSetField("ImportanceFactor", ReportStrings.ID.IDS_ImportanceFactor_Label, ReportStrings.ID.IDS_ImportanceFactor_LabelDescription, typeof(string), string.Empty), 
                new DataSetField("WindSpeed", ReportStrings.ID.IDS_WindSpeed_Label, ReportStrings.ID.IDS_WindSpeed_LabelDescription, typeof(string), string.Empty), 
                new DataSetField("ExposureCategory", ReportStrings.ID.IDS_ExposureCategory_Label, ReportStrings.ID.IDS_ExposureCategory_LabelDescription, typeof(string), string.Empty), 
                new DataSetField("EnclosureClassification", ReportStrings.ID.IDS_EnclosureClassification_Label, ReportStrings.ID.IDS_EnclosureClassification_LabelDescription, typeof(string), string.Empty),
                new DataSetField("SupportingMemberControlReaction", ReportStrings.ID.IDS_SupportingMemberControlReaction_Label, ReportStrings.ID.IDS_SupportingMemberControlReaction_LabelDescription, typeof(float), 0.0f), 
                new DataSetField("MaxFactoredReaction", ReportStrings.ID.IDS_MaxFactoredReaction_Label, ReportStrings.ID.IDS_MaxFactoredReaction_LabelDescription, typeof(float), 0.0f), 
                new DataSetField("HeightAboveGround", ReportStrings.ID.IDS_HeightAboveGround_Label, ReportStrings.ID.IDS_HeightAboveGround_LabelDescription, typeof(string), string.Empty), 
                new DataSetField("MaxVibrationLimit", ReportStrings.ID.IDS_MaxVibrationLimit, ReportStrings.ID.IDS_MaxVibrationLimit, typeof(string), string.Empty),
                new DataSetField("WindLoadPositiveStart", ReportStrings.ID.IDS_WindLoadPositiveStart, ReportStrings.ID.IDS_WindLoadPositiveStartDescription, typeof(float), 0.0f), 
                new DataSetField("WindLoadPositiveEnd", ReportStrings.ID.IDS_WindLoadPositiveEnd, ReportStrings.ID.IDS_WindLoadPositiveEndDescription, typeof(float), 0.0f), 
                new DataSetField("WindLoadNegativeStart", ReportStrings.ID.IDS_WindLoadNegativeStart, ReportStrings.ID.IDS_WindLoadNegativeStartDescription, typeof(float), 0.0f), 
                new DataSetField("WindLoadNegativeEnd", ReportStrings.ID.IDS_WindLoadNegativeEnd, ReportStrings.ID.IDS_WindLoadNegativeEndDescription, typeof(float), 0.0f), 
                new DataSetField("WindLoadTaperingSetting", ReportStrings.ID.IDS_WindLoadTaperingSetting, ReportStrings.ID.IDS_WindLoadTaperingSettingDescription, typeof(bool), false), 
                new DataSetField("WindLoadFormatting", ReportStrings.ID.IDS_WindLoadFormatting, ReportStrings.ID.IDS_WindLoadFormattingDescription, typeof(string), string.Empty), 
                new DataSetField("WindLoadPositiveReaction", ReportStrings.ID.IDS_WindLoadPositiveReaction, ReportStrings.ID.IDS_WindLoadPositiveReactionDescription, typeof(float), 0.0f), 
                new DataSetField("WindLoadNegativeReaction", ReportStrings.ID.IDS_WindLoadNegativeReaction, ReportStrings.ID.IDS_WindLoadNegativeReactionDescription, typeof(float), 0.0f), 
                new DataSetField("MemberDesignedForWind", ReportStrings.ID.IDS_MemberDesignedForWind, ReportStrings.ID.IDS_MemberDesignedForWindDescription, typeof(float), 0.0f), 
                new DataSetField("ProductCCMCNumber", ReportStrings.ID.IDS_ProductCcmcNumber, ReportStrings.ID.IDS_ProductCcmcNumberDescription, typeof(string), string.Empty), 
                new DataSetField("OriginalMaterialName", ReportStrings.ID.IDS_OriginalMaterialName, ReportStrings.ID.IDS_OriginalMaterialNameDescription, typeof(string), string.Empty), 
                new DataSetField("RowContainsPlyToPlyImageInformation", ReportStrings.ID.IDS_RowContainsPlyToPlyImageInformation, ReportStrings.ID.IDS_RowContainsPlyToPlyImageInformationDescription, typeof(bool), false), 
                new DataSetField("PlyToPlyImageString", ReportStrings.ID.IDS_PlyToPlyImageString, ReportStrings.ID.IDS_PlyToPlyImageStringDescription, typeof(string), string.Empty), 
                new DataSetField("PlyToPlyLoadDesignType", ReportStrings.ID.IDS_PlyToPlyLoadDesignType, ReportStrings.ID.IDS_PlyToPlyLoadDesignTypeDescription, typeof(string), string.Empty), 
                new DataSetField("PlyToPlyPointLoadNotes", ReportStrings.ID.IDS_PlyToPlyPointLoadNotes, ReportStrings.ID.IDS_PlyToPlyPointLoadNotesDescription, typeof(string), string.Empty), 
                new DataSetField("PlyToPlySolutionTypeHeader", ReportStrings.ID.IDS_PlyToPlySolutionTypeHeader, ReportStrings.ID.IDS_PlyToPlySolutionTypeHeaderDescription, typeof(string), string.Empty), 
                new DataSetField("LoadingStandard", ReportStrings.ID.IDS_LoadingStandard, ReportStrings.ID.IDS_LoadingStandardDescription, typeof(string), string.Empty), 
                new DataSetField("WindDesignMethod", ReportStrings.ID.IDS_WindDesignMethod_Label, ReportStrings.ID.IDS_WindDesignMethod_LabelDescription, typeof(string), string.Empty), 
                new DataSetField("OccupancyRiskCategory", ReportStrings.ID.IDS_OccupancyRiskCategory_Label, ReportStrings.ID.IDS_OccupancyRiskCategory_LabelDescription, typeof(string), string.Empty),
                new DataSetField("ConsiderTornadoLoad", ReportStrings.ID.IDS_ConsiderTornadoLoad_Label, ReportStrings.ID.IDS_ConsiderTornadoLoad_LabelDescription, typeof(bool), false), 
                new DataSetField("TornadoWindSpeed", ReportStrings.ID.IDS_TornadoWindSpeed_Label, ReportStrings.ID.IDS_TornadoWindSpeed_LabelDescription, typeof(string), string.Empty), 
                new DataSetField("LoadDurationFactorWind", ReportStrings.ID.IDS_LoadDurationFactorWind_Label, ReportStrings.ID.IDS_LoadDurationFactorWind_LabelDescription, typeof(string), string.Empty),
                new DataSetField("WindDesignExposureCategory", ReportStrings.ID.IDS_WindDesignExposureCategory_Label, ReportStrings.ID.IDS_WindDesignExposureCategory_LabelDescription, typeof(string), string.Empty), 
                new DataSetField("UserLoadName", ReportStrings.ID.IDS_UserLoadName, ReportStrings.ID.IDS_UserLoadNameDescription, typeof(string), string.Empty), 
            };
        }

        /// <summary>
        /// Fixed key for this data set. It is a string literal rather than a ReportStrings ID, so
        /// changing it renames the data set itself and not just its displayed text, unlike
        /// DisplayName below.
        /// </summary>
        public string DataSetName => "MemberProblem";

        /// <summary>
        /// Both interface lists are empty, and each read builds a new empty List&lt;Type&gt;, so
        /// callers get zero entries and can fill their copy without affecting later reads.
        /// </summary>
        public List<Type> TableInterfaces => new List<Type>
        {
        };

        /// <summary>
        /// Like TableInterfaces, this returns a new, empty list on every read.
        /// </summary>
        public List<Type> RowInterfaces => new List<Type>
        {
        };

        /// <summary>
        /// Exposes two query parameters, MemberProblemReportType and RunAllEntities, each with a
        /// label ID and a description ID from ReportStrings. No type or default is passed here,
        /// unlike the DataSetField entries. The list is rebuilt on every read, so adding a
        /// parameter means adding a QueryParameterField line to this initializer.
        /// </summary>
        public List<QueryParameterField> QueryParameters => new List<QueryParameterField>
        {
            new QueryParameterField("MemberProblemReportType", ReportStrings.ID.IDS_MemberProblemReportTypeLabel, ReportStrings.ID.IDS_MemberProblemReportTypeDescription),
            new QueryParameterField("RunAllEntities", ReportStrings.ID.IDS_MemberProblemRunAllEntitiesLabel, ReportStrings.ID.IDS_MemberProblemRunAllEntitiesDescription), 
        };

        /// <summary>
        /// DisplayName, Description and Category are resource IDs, not literal text, so the words
        /// shown for the data set come from the ReportStrings tables and can change there without
        /// touching this class.
        /// </summary>
        public ID DisplayName => ReportStrings.ID.IDS_PanelMemberProblemDataSet;

        public ID Description => ReportStrings.ID.IDS_PanelMemberProblemDataSetDescription;

        public ID Category => ReportStrings.ID.IDS_PanelDatasetCategory;

        /// <summary>
        /// Returns true unconditionally, so this data set has no licence check of its own.
        /// </summary>
        public bool ValidLicensing => true;

        /// <summary>
        /// Also a constant true, so there is no condition under which this data set reports itself
        /// as hidden.
        /// </summary>
        public bool IsVisible => true;
    }
}
