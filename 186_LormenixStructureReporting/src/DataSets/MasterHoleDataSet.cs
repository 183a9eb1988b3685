/*
 * Describes the columns of the HoleMaster reporting data set. GetDataSetItems returns a newly
 * built list of ten DataSetField entries on each call. The other IDataSetCreator members return a
 * fixed name, string IDs, fresh empty lists and constant true flags. Nothing is stored between
 * calls.
 */
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets
{
    public class MasterHoleDataSet : IDataSetCreator
    {
        /// <summary>
        /// Unlike the area set, Type here is a plain string column that defaults to string.Empty.
        /// The two consolidation columns are ints that default to 0. ParentID and MFRefUnitID use
        /// the same keys, Guid type and Guid.Empty default as in the area and point master sets.
        /// </summary>
        public List<DataSetField> GetDataSetItems()
        {
            return new List<DataSetField>()
            {
                new DataSetField("HoleConsolidation", ReportStrings.ID.Title_HoleConsolidation, ReportStrings.ID.Tooltip_HoleConsolidation, typeof(int), 0),
                new DataSetField("Height", ReportStrings.ID.Title_Height, ReportStrings.ID.Tooltip_Height, typeof(float), 0.0f),
                new DataSetField("LocationFromBottom", ReportStrings.ID.Title_LocationFromBottom, ReportStrings.ID.Tooltip_LocationFromBottom, typeof(float), 0.0f),
                new DataSetField("LocationFromLeft", ReportStrings.ID.Title_LocationFromLeft, ReportStrings.ID.Tooltip_LocationFromLeft, typeof(float), 0.0f),
                new DataSetField("Name", ReportStrings.ID.Title_Name, ReportStrings.ID.Tooltip_Name, typeof(string), string.Empty),
                new DataSetField("Type", ReportStrings.ID.Title_Type, ReportStrings.ID.Tooltip_Type, typeof(string), string.Empty),
                new DataSetField("Width", ReportStrings.ID.Title_Width, ReportStrings.ID.Tooltip_Width, typeof(float), 0.0f),
                new DataSetField("ParentID", ReportStrings.ID.Title_ParentID, ReportStrings.ID.Tooltip_ParentID, typeof(Guid), Guid.Empty),
                new DataSetField("MemberHoleConsolidation", ReportStrings.ID.Title_MemberHoleConsolidation, ReportStrings.ID.Tooltip_MemberHoleConsolidation, typeof(int), 0),
                new DataSetField("MFRefUnitID", ReportStrings.ID.Title_MFRefUnitID, ReportStrings.ID.Tooltip_MFRefUnitID, typeof(Guid), Guid.Empty)
            };
        }


        /// <summary>
        /// HoleMaster is the set's name string and differs from the class name.
        /// </summary>
        public string DataSetName { get { return "HoleMaster"; } }
        /// <summary>
        /// Each read creates a new empty list, so no table or row interfaces and no query
        /// parameters are declared.
        /// </summary>
        public List<Type> TableInterfaces { get { return new List<Type>(); } }
        public List<Type> RowInterfaces { get { return new List<Type>(); } }
        public List<QueryParameterField> QueryParameters { get { return new List<QueryParameterField>(); } }
        public ReportStrings.ID DisplayName { get { return ReportStrings.ID.Title_HoleMaster; } }
        public ReportStrings.ID Description { get { return ReportStrings.ID.Tooltip_HoleMaster; } }
        public ReportStrings.ID Category { get { return ReportStrings.ID.Category_HoleMaster; } }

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
        /// Constant true, so the set is always reported as visible.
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
