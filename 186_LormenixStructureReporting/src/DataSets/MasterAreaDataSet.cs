/*
 * Describes the columns of the reporting data set named AreaMaster, as an IDataSetCreator.
 * GetDataSetItems builds a list of DataSetField entries. Each entry pairs a column key with title
 * and tooltip string IDs, a column type and a default value. The other members return fixed names,
 * string IDs, empty lists and constant flags. No state is kept between calls, so members can be
 * read in any order and as often as needed.
 */
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using System.Windows;

namespace LormeNix.Structure.Reporting.DataSets
{
    public class MasterAreaDataSet : IDataSetCreator
    {
        /// <summary>
        /// A new list is built on every call, so a caller that adds, removes or reorders entries
        /// does not change what later calls return. Each default matches the empty value of its
        /// declared type: 0.0f for floats, false for bools, 0 for ints, Guid.Empty for IDs and
        /// string.Empty for text. The exceptions are MaterialType, Type and the object-typed
        /// TypeEnum, which default to null.
        /// </summary>
        public List<DataSetField> GetDataSetItems()
        {
            // Rect defaults to Rect.Empty, which WPF defines with infinite position and negative
            // infinite size, not a zero rectangle at the origin. Code that reads this default must
            // not treat it as 0,0,0,0. Layer is an Int32 here but a string in the point master
            // set, so one key can carry different types across sets. Entries are mostly
            // alphabetical but not strictly: SquareFootage follows StartModifier, and the last
            // three keys come after Width.
            return new List<DataSetField>()
            {
                new DataSetField("Area", ReportStrings.ID.Title_Area, ReportStrings.ID.Tooltip_Area, typeof(float), 0.0f),
                new DataSetField("AreaOfFullMember", ReportStrings.ID.Title_AreaOfFullMember, ReportStrings.ID.Tooltip_AreaOfFullMember, typeof(float), 0.0f),
                new DataSetField("Full", ReportStrings.ID.Title_Full, ReportStrings.ID.Tooltip_Full, typeof(bool), false),
                new DataSetField("Height", ReportStrings.ID.Title_Height, ReportStrings.ID.Tooltip_Height, typeof(float), 0.0f),
                new DataSetField("ID", ReportStrings.ID.Title_ID, ReportStrings.ID.Tooltip_ID, typeof(Guid), Guid.Empty),
                new DataSetField("Label", ReportStrings.ID.Title_Label, ReportStrings.ID.Tooltip_Label, typeof(string), string.Empty),
                new DataSetField("Layer", ReportStrings.ID.Title_Layer, ReportStrings.ID.Tooltip_Layer, typeof(System.Int32), 0),
                new DataSetField("LevelID", ReportStrings.ID.Title_Level, ReportStrings.ID.Tooltip_Level, typeof(Guid), Guid.Empty),
                new DataSetField("MaterialID", ReportStrings.ID.Title_MaterialID, ReportStrings.ID.Tooltip_MaterialID, typeof(Guid), Guid.Empty),
                new DataSetField("MaterialName", ReportStrings.ID.Title_MaterialName, ReportStrings.ID.Tooltip_MaterialName, typeof(string), string.Empty),
                new DataSetField("MaterialType", ReportStrings.ID.Title_MaterialCategory, ReportStrings.ID.Tooltip_MaterialCategory, typeof(Daldaren.Materials.MaterialType), null),
                new DataSetField("MemberIsVertical", ReportStrings.ID.Title_MemberIsVertical, ReportStrings.ID.Tooltip_MemberIsVertical, typeof(bool), false),
                new DataSetField("MFRefUnitID", ReportStrings.ID.Title_MFRefUnitID, ReportStrings.ID.Tooltip_MFRefUnitID, typeof(Guid), Guid.Empty),
                new DataSetField("NominalBoardFootage", ReportStrings.ID.Title_NominalBoardFootage, ReportStrings.ID.Tooltip_NominalBoardFootage, typeof(float), 0.0f),
                new DataSetField("NominalLinearFootage", ReportStrings.ID.Title_NominalLinearFootage, ReportStrings.ID.Tooltip_NominalLinearFootage, typeof(float), 0.0f),
                new DataSetField("OverlapDistance", ReportStrings.ID.Title_OverlapDistance, ReportStrings.ID.Tooltip_OverlapDistance, typeof(float), 0.0f),
                new DataSetField("OverlapString", ReportStrings.ID.Title_OverlapString, ReportStrings.ID.Tooltip_OverlapString, typeof(string), string.Empty),
                new DataSetField("ParentID", ReportStrings.ID.Title_ParentID, ReportStrings.ID.Tooltip_ParentID, typeof(Guid), Guid.Empty),
                new DataSetField("PartCode", ReportStrings.ID.Title_PartCode, ReportStrings.ID.Tooltip_PartCode, typeof(string), string.Empty),
                new DataSetField("PriceEach", ReportStrings.ID.Title_UnitPrice, ReportStrings.ID.Tooltip_UnitPrice, typeof(float), 0.0f),
                new DataSetField("PricePerCostMethod", ReportStrings.ID.Title_ActualCost, ReportStrings.ID.Tooltip_ActualCost, typeof(float), 0.0f),
                new DataSetField("PricingMethod", ReportStrings.ID.Title_PriceMethod, ReportStrings.ID.Tooltip_PriceMethod, typeof(string), string.Empty),
                new DataSetField("Rect", ReportStrings.ID.Title_Rect, ReportStrings.ID.Tooltip_Rect, typeof(Rect), Rect.Empty),
                new DataSetField("SortOrder", ReportStrings.ID.Title_SortOrder, ReportStrings.ID.Tooltip_SortOrder, typeof(int), 0),
                new DataSetField("StartDistance", ReportStrings.ID.Title_StartDistance, ReportStrings.ID.Tooltip_StartDistance, typeof(float), 0.0f),
                new DataSetField("StartModifier", ReportStrings.ID.Title_StartModifier, ReportStrings.ID.Tooltip_StartModifier, typeof(string), string.Empty),
                new DataSetField("SquareFootage", ReportStrings.ID.Title_SquareFootage, ReportStrings.ID.Tooltip_SquareFootage, typeof(float), 0.0f),
                new DataSetField("Type", ReportStrings.ID.Title_MemberType, ReportStrings.ID.Tooltip_MemberType, typeof(Daldaren.Member.MemberType), null),
                new DataSetField("Thickness", ReportStrings.ID.Title_Thickness, ReportStrings.ID.Tooltip_Thickness, typeof(float), 0.0f),
                new DataSetField("TypeEnum", ReportStrings.ID.Title_TypeEnum, ReportStrings.ID.Tooltip_TypeEnum, typeof(object), null),
                new DataSetField("TypeName", ReportStrings.ID.Title_TypeName, ReportStrings.ID.Tooltip_TypeName, typeof(string), string.Empty),
                new DataSetField("Width", ReportStrings.ID.Title_Width, ReportStrings.ID.Tooltip_Width, typeof(float), 0.0f),
                new DataSetField("CubicVolume", ReportStrings.ID.Title_CubicVolume, ReportStrings.ID.Title_CubicVolume, typeof(float), 0.0f),
                new DataSetField("NominalCubicVolume", ReportStrings.ID.Title_NominalCubicVolume, ReportStrings.ID.Title_NominalCubicVolume, typeof(float), 0.0f),
                new DataSetField("OriginalMaterialName", ReportStrings.ID.Title_UserMaterialName, ReportStrings.ID.Tooltip_UserMaterialName, typeof(string), string.Empty)
            };
        }

        /// <summary>
        /// The name AreaMaster differs from the class name, so search for this string when tracing
        /// where the set is referenced.
        /// </summary>
        public string DataSetName { get { return "AreaMaster"; } }
        /// <summary>
        /// Each of the three collection properties builds a new empty list on every read, so this
        /// set declares no table or row interfaces and no query parameters.
        /// </summary>
        public List<Type> TableInterfaces { get { return new List<Type>(); } }
        public List<Type> RowInterfaces { get { return new List<Type>(); } }
        public List<QueryParameterField> QueryParameters { get { return new List<QueryParameterField>(); } }
        /// <summary>
        /// DisplayName, Description and Category return string IDs rather than text, and all three
        /// come from the AreaMaster family of IDs.
        /// </summary>
        public ReportStrings.ID DisplayName { get { return ReportStrings.ID.Title_AreaMaster; } }
        public ReportStrings.ID Description { get { return ReportStrings.ID.Tooltip_AreaMaster; } }
        public ReportStrings.ID Category { get { return ReportStrings.ID.Category_AreaMaster; } }

        /// <summary>
        /// Constant true, so no licensing condition excludes this set through this property.
        /// </summary>
        public bool ValidLicensing
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Also constant true, so this property never hides the set.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return true;
            }
        }
    }
}
