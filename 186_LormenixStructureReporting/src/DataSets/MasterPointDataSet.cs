/*
 * Describes the columns of the PointMaster reporting data set through IDataSetCreator.
 * GetDataSetItems builds a new list of twenty DataSetField entries on every call. Each entry gives
 * a column key, title and tooltip string IDs, a type and a default. The remaining members return
 * the PointMaster name, PointMaster string IDs, fresh empty lists and constant true flags. No
 * state is shared between members, so call order does not matter.
 */
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets
{
    public class MasterPointDataSet : IDataSetCreator
    {
        /// <summary>
        /// Several keys match the area set but have different types. Layer is a string here rather
        /// than an Int32. MaterialType is a string defaulting to string.Empty rather than a typed
        /// value defaulting to null. Report code that handles both sets must not assume one type
        /// per key. PerimeterRows is also stored as a string, not a number.
        /// </summary>
        public List<DataSetField> GetDataSetItems()
        {
            // Some keys differ from the names of their string IDs. EndGap uses the MemberEndGap
            // title and tooltip IDs, TypeDisplayName uses the DisplayName IDs, and PriceEach uses
            // the UnitPrice IDs. Renaming a key therefore leaves its captions unchanged, and
            // changing a caption means editing the ID, not the key.
            return new List<DataSetField>()
            {
                new DataSetField("EdgeSpacing", ReportStrings.ID.Title_EdgeSpacing, ReportStrings.ID.Tooltip_EdgeSpacing, typeof(float), 0.0f),
                new DataSetField("EndGap", ReportStrings.ID.Title_MemberEndGap, ReportStrings.ID.Tooltip_MemberEndGap, typeof(float), 0.0f),
                new DataSetField("FieldSpacing", ReportStrings.ID.Title_FieldSpacing, ReportStrings.ID.Tooltip_FieldSpacing, typeof(float), 0.0f),
                new DataSetField("Layer", ReportStrings.ID.Title_Layer, ReportStrings.ID.Tooltip_Layer, typeof(string), string.Empty),
                new DataSetField("ID", ReportStrings.ID.Title_ID, ReportStrings.ID.Tooltip_ID, typeof(Guid), Guid.Empty),
                new DataSetField("Label", ReportStrings.ID.Title_Label, ReportStrings.ID.Tooltip_Label, typeof(string), string.Empty),
                new DataSetField("LevelID", ReportStrings.ID.Title_Level, ReportStrings.ID.Tooltip_Level, typeof(Guid), Guid.Empty),
                new DataSetField("MaterialID", ReportStrings.ID.Title_MaterialID, ReportStrings.ID.Tooltip_MaterialID, typeof(Guid), Guid.Empty),
                new DataSetField("MaterialName", ReportStrings.ID.Title_MaterialName, ReportStrings.ID.Tooltip_MaterialName, typeof(string), string.Empty),
                new DataSetField("MaterialType", ReportStrings.ID.Title_MaterialCategory, ReportStrings.ID.Tooltip_MaterialCategory, typeof(string), string.Empty),
                new DataSetField("MFRefUnitID", ReportStrings.ID.Title_MFRefUnitID, ReportStrings.ID.Tooltip_MFRefUnitID, typeof(Guid), Guid.Empty),
                new DataSetField("ParentID", ReportStrings.ID.Title_ParentID, ReportStrings.ID.Tooltip_ParentID, typeof(Guid), Guid.Empty),
                new DataSetField("PartCode", ReportStrings.ID.Title_PartCode, ReportStrings.ID.Tooltip_PartCode, typeof(string), string.Empty),
                new DataSetField("PerimeterRows", ReportStrings.ID.Title_PerimeterRows, ReportStrings.ID.Tooltip_PerimeterRows, typeof(string), string.Empty),
                new DataSetField("PriceEach", ReportStrings.ID.Title_UnitPrice, ReportStrings.ID.Tooltip_UnitPrice, typeof(float), 0.0f),
                new DataSetField("PricePerCostMethod", ReportStrings.ID.Title_ActualCost, ReportStrings.ID.Tooltip_ActualCost, typeof(float), 0.0f),
                new DataSetField("PricingMethod", ReportStrings.ID.Title_PriceMethod, ReportStrings.ID.Tooltip_PriceMethod, typeof(string), string.Empty),
                new DataSetField("TypeDisplayName", ReportStrings.ID.Title_DisplayName, ReportStrings.ID.Tooltip_DisplayName, typeof(string), string.Empty),
                new DataSetField("TypeName", ReportStrings.ID.Title_TypeName, ReportStrings.ID.Tooltip_TypeName, typeof(string), string.Empty),
                new DataSetField("OriginalMaterialName", ReportStrings.ID.Title_UserMaterialName, ReportStrings.ID.Tooltip_UserMaterialName, typeof(string), string.Empty)
            };
        }


        /// <summary>
        /// PointMaster is the set's name string and differs from the class name.
        /// </summary>
        public string DataSetName { get { return "PointMaster"; } }
        public List<Type> TableInterfaces { get { return new List<Type>(); } }
        public List<Type> RowInterfaces { get { return new List<Type>(); } }
        /// <summary>
        /// A new empty list is returned on each read, so no interfaces or query parameters are
        /// declared.
        /// </summary>
        public List<QueryParameterField> QueryParameters { get { return new List<QueryParameterField>(); } }
        public ReportStrings.ID DisplayName { get { return ReportStrings.ID.Title_PointMaster; } }
        public ReportStrings.ID Description { get { return ReportStrings.ID.Tooltip_PointMaster; } }
        public ReportStrings.ID Category { get { return ReportStrings.ID.Category_PointMaster; } }

        /// <summary>
        /// Constant true, so licensing never excludes this set here.
        /// </summary>
        public bool ValidLicensing
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Constant true, matching the other master sets.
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
