/*
 * Defines the member report data set. It is one flat list of column definitions covering member
 * size, footage, volume, pricing, material, cut angles and corner coordinates, plus four query
 * parameters. The class keeps no state: GetDataSetItems and every list property build a fresh list
 * on each call, so a caller can change what it receives without affecting later reads. The display
 * name, description and category are string IDs resolved elsewhere, and licensing and visibility
 * are fixed at true.
 */
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utils;

namespace LormeNix.Structure.Reporting.DataSets
{
    /// <summary>
    /// It has the same shape as the level data set, but it adds query parameters and a much wider
    /// row. Its Guid columns ID, ComponentID, LevelID, MaterialID, MFRefUnitID, ParentID and WallID
    /// hold the same type as the level set's ID column. A report can therefore match LevelID values
    /// against level rows.
    /// </summary>
    public class MasterMemberDataSet : IDataSetCreator
    {
        /// <summary>
        /// Builds and returns 64 field definitions in the order listed. The list is created anew on
        /// every call, so adding or removing a column means editing only this initializer. Each
        /// entry must keep its default value of the same CLR type it declares.
        /// </summary>
        public List<DataSetField> GetDataSetItems()
        {
            // Entries follow one pattern: a column name, two string IDs, a type, and a matching
            // default. The defaults are 0f for float, 0 for int, false for bool, Guid.Empty for
            // Guid and an empty string for string. TypeEnum is the only entry typed object, and
            // its default is null, so code reading defaults must allow a null here. Bevel, miter
            // and pitch angles are declared as string and reach a report as text, while
            // RippedStudAngle is float. The four corner columns (BottomLeft, TopLeft, BottomRight,
            // TopRight) are paired with string IDs named for start/end and near/far, so keep each
            // name with its IDs as listed.
            return new List<DataSetField>
            {
                new DataSetField("ActualBoardFootage", ReportStrings.ID.ReportField_ActualBoardFootage, ReportStrings.ID.ReportField_ActDesc_ActualBoardFootage, typeof(float), default(float)),
                new DataSetField("ActualLinearFootage", ReportStrings.ID.ReportField_ActualLinearFootage, ReportStrings.ID.ReportField_ActDesc_ActualLinearFootage, typeof(float), default(float)),
                new DataSetField("BoardFootage", ReportStrings.ID.ReportField_BoardFootage, ReportStrings.ID.ReportField_ActDesc_BoardFootage, typeof(float), default(float)),
                new DataSetField("BoardFootageActualLength", ReportStrings.ID.ReportField_BoardFootageActualLength, ReportStrings.ID.ReportField_ActDesc_BoardFootageActualLength, typeof(float), default(float)),
                new DataSetField("ComponentID", ReportStrings.ID.ReportField_ComponentId, ReportStrings.ID.ReportField_ActDesc_ComponentId, typeof(Guid), Guid.Empty),
                new DataSetField("Depth", ReportStrings.ID.ReportField_Depth, ReportStrings.ID.ReportField_ActDesc_Depth, typeof(float), default(float)),
                new DataSetField("EndBevelAngle", ReportStrings.ID.ReportField_EndBevelAngle, ReportStrings.ID.ReportField_ActDesc_EndBevelAngle, typeof(string), string.Empty),
                new DataSetField("EndMiterAngle", ReportStrings.ID.ReportField_EndMiterAngle, ReportStrings.ID.ReportField_ActDesc_EndMiterAngle, typeof(string), string.Empty),
                new DataSetField("BottomLeftX", ReportStrings.ID.ReportField_FarNearEndX, ReportStrings.ID.ReportField_ActDesc_FarNearEndX, typeof(float), default(float)),
                new DataSetField("BottomLeftY", ReportStrings.ID.ReportField_FarNearEndY, ReportStrings.ID.ReportField_ActDesc_FarNearEndY, typeof(float), default(float)),
                new DataSetField("TopLeftX", ReportStrings.ID.ReportField_FarNearStartX, ReportStrings.ID.ReportField_ActDesc_FarNearStartX, typeof(float), default(float)),
                new DataSetField("TopLeftY", ReportStrings.ID.ReportField_FarNearStartY, ReportStrings.ID.ReportField_ActDesc_FarNearStartY, typeof(float), default(float)),
                new DataSetField("Height", ReportStrings.ID.ReportField_Height, ReportStrings.ID.ReportField_ActDesc_Height, typeof(float), default(float)),
                new DataSetField("ID", ReportStrings.ID.ReportField_Id, ReportStrings.ID.ReportField_ActDesc_Id, typeof(Guid), Guid.Empty),
                new DataSetField("IsPrecut", ReportStrings.ID.ReportField_IsPrecut, ReportStrings.ID.ReportField_ActDesc_IsPrecut, typeof(bool), false),
                new DataSetField("IsFlat", ReportStrings.ID.ReportField_IsFlat, ReportStrings.ID.ReportField_ActDesc_IsFlat, typeof(bool), false),
                new DataSetField("IsLoose", ReportStrings.ID.ReportField_IsLoose, ReportStrings.ID.ReportField_ActDesc_IsLoose, typeof(bool), false),
                new DataSetField("IsThinned", ReportStrings.ID.ReportField_IsThinned, ReportStrings.ID.ReportField_ActDesc_IsThinned, typeof(bool), false),
                new DataSetField("Label", ReportStrings.ID.ReportField_Label, ReportStrings.ID.ReportField_ActDesc_Label, typeof(string), string.Empty),
                new DataSetField("LeftBevel", ReportStrings.ID.ReportField_LeftBevel, ReportStrings.ID.ReportField_ActDesc_LeftBevel, typeof(string), string.Empty),
                new DataSetField("LeftMiter", ReportStrings.ID.ReportField_LeftMiter, ReportStrings.ID.ReportField_ActDesc_LeftMiter, typeof(string), string.Empty),
                new DataSetField("Length", ReportStrings.ID.ReportField_Length, ReportStrings.ID.ReportField_ActDesc_Length, typeof(float), default(float)),
                new DataSetField("LevelID", ReportStrings.ID.ReportField_LevelId, ReportStrings.ID.ReportField_ActDesc_LevelId, typeof(Guid), Guid.Empty),
                new DataSetField("LinearFootage", ReportStrings.ID.ReportField_LinearFootage, ReportStrings.ID.ReportField_ActDesc_LinearFootage, typeof(float), default(float)),
                new DataSetField("MaterialID", ReportStrings.ID.ReportField_MaterialId, ReportStrings.ID.ReportField_ActDesc_MaterialId, typeof(Guid), Guid.Empty),
                new DataSetField("MaterialName", ReportStrings.ID.ReportField_MaterialName, ReportStrings.ID.ReportField_ActDesc_MaterialName, typeof(string), string.Empty),
                new DataSetField("MaterialType", ReportStrings.ID.ReportField_MaterialType, ReportStrings.ID.ReportField_ActDesc_MaterialType, typeof(string), string.Empty),
                new DataSetField("MemberIsVertical", ReportStrings.ID.ReportField_MemberIsVertical, ReportStrings.ID.ReportField_ActDesc_MemberIsVertical, typeof(bool), false),
                new DataSetField("MemberTypeName", ReportStrings.ID.ReportField_MemberTypeName, ReportStrings.ID.ReportField_ActDesc_MemberTypeName, typeof(string), string.Empty),
                new DataSetField("MFRefUnitID", ReportStrings.ID.ReportField_MfRefUnitId, ReportStrings.ID.ReportField_ActDesc_MfRefUnitId, typeof(Guid), Guid.Empty),
                new DataSetField("NominalBoardFootage", ReportStrings.ID.ReportField_NominalBoardFootage, ReportStrings.ID.ReportField_ActDesc_NominalBoardFootage, typeof(float), default(float)),
                new DataSetField("NominalBoardFootageActualLength", ReportStrings.ID.ReportField_NominalBoardFootageActualLength, ReportStrings.ID.ReportField_ActDesc_NominalBoardFootageActualLength, typeof(float), default(float)),
                new DataSetField("NominalLinearFootage", ReportStrings.ID.ReportField_NominalLinearFootage, ReportStrings.ID.ReportField_ActDesc_NominalLinearFootage, typeof(float), default(float)),
                new DataSetField("ParentID", ReportStrings.ID.ReportField_ParentId, ReportStrings.ID.ReportField_ActDesc_ParentId, typeof(Guid), Guid.Empty),
                new DataSetField("PartCode", ReportStrings.ID.ReportField_PartCode, ReportStrings.ID.ReportField_ActDesc_PartCode, typeof(string), string.Empty),
                new DataSetField("PitchAng", ReportStrings.ID.ReportField_PitchAng, ReportStrings.ID.ReportField_ActDesc_PitchAng, typeof(string), string.Empty),
                new DataSetField("Plies", ReportStrings.ID.ReportField_Plies, ReportStrings.ID.ReportField_ActDesc_Plies, typeof(int), default(int)),
                new DataSetField("PriceEach", ReportStrings.ID.ReportField_PriceEach, ReportStrings.ID.ReportField_ActDesc_PriceEach, typeof(float), default(float)),
                new DataSetField("PricePerCostMethod", ReportStrings.ID.ReportField_PricePerCostMethod, ReportStrings.ID.ReportField_ActDesc_PricePerCostMethod, typeof(float), default(float)),
                new DataSetField("PricingMethod", ReportStrings.ID.ReportField_PricingMethod, ReportStrings.ID.ReportField_ActDesc_PricingMethod, typeof(string), string.Empty),
                new DataSetField("RebateDistance", ReportStrings.ID.ReportField_RebateDistance, ReportStrings.ID.ReportField_ActDesc_RebateDistance, typeof(float), default(float)),
                new DataSetField("RightBevel", ReportStrings.ID.ReportField_RightBevel, ReportStrings.ID.ReportField_ActDesc_RightBevel, typeof(string), string.Empty),
                new DataSetField("RightMiter", ReportStrings.ID.ReportField_RightMiter, ReportStrings.ID.ReportField_ActDesc_RightMiter, typeof(string), string.Empty),
                new DataSetField("RippedStudAngle", ReportStrings.ID.ReportField_RippedStudAngle, ReportStrings.ID.ReportField_ActDesc_RippedStudAngle, typeof(float), default(float)),
                new DataSetField("RippedStudLongWidth", ReportStrings.ID.ReportField_RippedStudLongWidth, ReportStrings.ID.ReportField_ActDesc_RippedStudLongWidth, typeof(float), default(float)),
                new DataSetField("RippedStudShortWidth", ReportStrings.ID.ReportField_RippedStudShortWidth, ReportStrings.ID.ReportField_ActDesc_RippedStudShortWidth, typeof(float), default(float)),
                new DataSetField("StartBevelAngle", ReportStrings.ID.ReportField_StartBevelAngle, ReportStrings.ID.ReportField_ActDesc_StartBevelAngle, typeof(string), string.Empty),
                new DataSetField("StartMiterAngle", ReportStrings.ID.ReportField_StartMiterAngle, ReportStrings.ID.ReportField_ActDesc_StartMiterAngle, typeof(string), string.Empty),
                new DataSetField("BottomRightX", ReportStrings.ID.ReportField_StartnFarEndX, ReportStrings.ID.ReportField_ActDesc_StartnFarEndX, typeof(float), default(float)),
                new DataSetField("BottomRightY", ReportStrings.ID.ReportField_StartnFarEndY, ReportStrings.ID.ReportField_ActDesc_StartnFarEndY, typeof(float), default(float)),
                new DataSetField("TopRightX", ReportStrings.ID.ReportField_StartnFarStartX, ReportStrings.ID.ReportField_ActDesc_StartnFarStartX, typeof(float), default(float)),
                new DataSetField("TopRightY", ReportStrings.ID.ReportField_StartnFarStartY, ReportStrings.ID.ReportField_ActDesc_StartnFarStartY, typeof(float), default(float)),
                new DataSetField("StockLength", ReportStrings.ID.ReportField_StockLength, ReportStrings.ID.ReportField_ActDesc_StockLength, typeof(float), default(float)),
                new DataSetField("Thickness", ReportStrings.ID.ReportField_Thickness, ReportStrings.ID.ReportField_ActDesc_Thickness, typeof(float), default(float)),
                new DataSetField("TrenchDepth", ReportStrings.ID.ReportField_TrenchDepth, ReportStrings.ID.ReportField_ActDesc_TrenchDepth, typeof(float), default(float)),
                new DataSetField("TypeDisplayName", ReportStrings.ID.ReportField_TypeDisplayName, ReportStrings.ID.ReportField_ActDesc_TypeDisplayName, typeof(string), string.Empty),
                new DataSetField("TypeEnum", ReportStrings.ID.ReportField_Type, ReportStrings.ID.ReportField_ActDesc_Type, typeof(object), null),
                new DataSetField("TypeID", ReportStrings.ID.ReportField_TypeId, ReportStrings.ID.ReportField_ActDesc_TypeId, typeof(int), default(int)),
                new DataSetField("TypeName", ReportStrings.ID.ReportField_TypeName, ReportStrings.ID.ReportField_ActDesc_TypeName, typeof(string), string.Empty),
                new DataSetField("WallID", ReportStrings.ID.ReportField_WallId, ReportStrings.ID.ReportField_ActDesc_WallId, typeof(Guid), Guid.Empty),
                new DataSetField("Width", ReportStrings.ID.ReportField_Width, ReportStrings.ID.ReportField_ActDesc_Width, typeof(float), default(float)),
                new DataSetField("CubicVolume", ReportStrings.ID.ReportField_CubicVolume,ReportStrings.ID.ReportField_CubicVolume, typeof(float), default(float)),
                new DataSetField("NominalCubicVolume", ReportStrings.ID.ReportField_NominalCubicVolume,ReportStrings.ID.ReportField_NominalCubicVolume, typeof(float), default(float)),

                new DataSetField("OriginalMaterialName",ReportStrings.ID.ReportField_OriginalMaterialName,  ReportStrings.ID.GenReport_OriginalMaterialName,typeof(string), string.Empty )
            };
        }

        /// <summary>
        /// This is the fixed name under which this field list is published; it differs from the
        /// DisplayName string ID, which is looked up for display.
        /// </summary>
        public string DataSetName => @"MemberMaster";
        /// <summary>
        /// Both interface lists are empty, so this data set declares no table or row interfaces,
        /// just like the level data set.
        /// </summary>
        public List<Type> TableInterfaces => new List<Type>
        { };
        public List<Type> RowInterfaces => new List<Type>
        { };

        /// <summary>
        /// These are the four parameters a query for this data set accepts. Each one takes a
        /// parameter name and two string IDs, in the same order as the field definitions. The names
        /// cover the costing output mode and whether beams, wall members and floor truss
        /// accessories are included. Because the property builds a new list on every read, adding a
        /// parameter means editing this initializer only. Unlike the fields, the parameters declare
        /// no CLR type or default here.
        /// </summary>
        public List<QueryParameterField> QueryParameters => new List<QueryParameterField>
        {
            new QueryParameterField("OutputCostingAs", ReportStrings.ID.ReportField_OutputCostingAs, ReportStrings.ID.GenReport_OutputCostingAs),
            new QueryParameterField("IncludeBeams", ReportStrings.ID.ReportField_IncludeBeams, ReportStrings.ID.GenReport_IncludeBeams),
            new QueryParameterField("IncludeWallMembers", ReportStrings.ID.ReportField_IncludeWallMembers, ReportStrings.ID.GenReport_IncludeWallMembers),
            new QueryParameterField("IncludeFloorTrussAccessories", ReportStrings.ID.ReportField_IncludeFloorTrussAccessories, ReportStrings.ID.GenReport_IncludeFloorTrussAccessories)
        };

        /// <summary>
        /// The display name, description and category all resolve through ReportStrings IDs, so
        /// their text lives in the string resources and not in this class.
        /// </summary>
        public ReportStrings.ID DisplayName => ReportStrings.ID.GenReport_MasterMember;
        public ReportStrings.ID Description => ReportStrings.ID.GenReportDescription_MasterMember;
        public ReportStrings.ID Category => ReportStrings.ID.GenCategory_Member;
        /// <summary>
        /// Both flags are constant true, so nothing in this class can hide the data set or mark it
        /// unlicensed.
        /// </summary>
        public bool ValidLicensing => true;
        public bool IsVisible => true;
    }
}
