/*
 * Defines a report data set of four level columns (ID, height, name, order) with no query
 * parameters and no table or row interfaces. Every member returns constants or newly built lists,
 * so an instance holds no state.
 */
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utils;

namespace LormeNix.Structure.Reporting.DataSets
{
    public class MasterLevelDataSet : IDataSetCreator
    {
        public List<DataSetField> GetDataSetItems()
        {
            // Each field pairs a column name with two string IDs, a CLR type and a default of that
            // type: Guid.Empty, 0f, an empty string and 0.
            return new List<DataSetField>
            {
                new DataSetField("ID", ReportStrings.ID.ReportField_Id, ReportStrings.ID.ReportField_ActDesc_Id, typeof(Guid), Guid.Empty),
                new DataSetField("LevelHeight", ReportStrings.ID.ReportField_LevelHeight, ReportStrings.ID.ReportField_ActDesc_LevelHeight, typeof(float), default(float)),
                new DataSetField("LevelName", ReportStrings.ID.ReportField_LevelName, ReportStrings.ID.ReportField_ActDesc_LevelName, typeof(string), string.Empty),
                new DataSetField("LevelOrder", ReportStrings.ID.ReportField_LevelOrder, ReportStrings.ID.ReportField_ActDesc_LevelOrder, typeof(int), default(int))
            };
        }

        public string DataSetName => @"LevelMaster";
        /// <summary>
        /// The property is expression-bodied, so every read builds a new empty list, as do
        /// RowInterfaces and QueryParameters.
        /// </summary>
        public List<Type> TableInterfaces => new List<Type>
        { };
        public List<Type> RowInterfaces => new List<Type>
        { };
        public List<QueryParameterField> QueryParameters => new List<QueryParameterField>
        { };

        public ReportStrings.ID DisplayName => ReportStrings.ID.GenReport_MasterLevel;
        public ReportStrings.ID Description => ReportStrings.ID.GenReportDescription_MasterLevel;
        public ReportStrings.ID Category => ReportStrings.ID.GenCategory_Level;
        public bool ValidLicensing => true;
        public bool IsVisible => true;
    }
}
