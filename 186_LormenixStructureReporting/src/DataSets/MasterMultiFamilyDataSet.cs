/*
 * Describes the multi-family master report data set as five field descriptors. Two are string
 * columns and three are Guid identifier columns, each with ReportStrings name and description IDs
 * and an empty default. The members hold no state and may be called in any order.
 */
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utils;
using System;
using System.Collections.Generic;


namespace LormeNix.Structure.Reporting.DataSets
{
    public class MasterMultiFamilyDataSet : IDataSetCreator
    {
        public List<DataSetField> GetDataSetItems()
        {
            // The MFRefUnitID, ParentID and LevelID keys share their names with columns in the
            // bundle and component master sets. A fresh list is returned on each call.
            return new List<DataSetField>
            {
	        new DataSetField("MFBaseUnit", ReportStrings.ID.DATASET_MF_BASE_UNIT_NAME, ReportStrings.ID.DATASET_MF_BASE_UNIT_DESC, typeof(string), string.Empty),
	        new DataSetField("MFRefUnit", ReportStrings.ID.DATASET_MF_REF_UNIT_NAME, ReportStrings.ID.DATASET_MF_REF_UNIT_DESC, typeof(string), string.Empty),
	        new DataSetField("MFRefUnitID", ReportStrings.ID.DATASET_MF_REF_UNIT_ID_NAME, ReportStrings.ID.DATASET_MF_REF_UNIT_ID_DESC, typeof(Guid), Guid.Empty),
	        new DataSetField("ParentID", ReportStrings.ID.DATASET_PARENT_ID_NAME, ReportStrings.ID.DATASET_PARENT_ID_DESC, typeof(Guid), Guid.Empty),
	        new DataSetField("LevelID", ReportStrings.ID.DATASET_LEVEL_ID_NAME, ReportStrings.ID.DATASET_LEVEL_ID_DESC, typeof(Guid), Guid.Empty)
            };
        }
        /// <summary>
        /// "MultiFamilyMaster" is this set's literal key. The empty lists below mean it declares no
        /// interfaces or query parameters.
        /// </summary>
        public string DataSetName { get { return "MultiFamilyMaster"; } }
        public List<Type> TableInterfaces { get { return new List<Type>(); } }
        public List<Type> RowInterfaces { get { return new List<Type>(); } }
        public List<QueryParameterField> QueryParameters { get { return new List<QueryParameterField>(); } }
        public ReportStrings.ID DisplayName { get { return ReportStrings.ID.DATASET_MULTI_FAMILY_MASTER_NAME; } }
        public ReportStrings.ID Description { get { return ReportStrings.ID.DATASET_MULTI_FAMILY_MASTER_DESC; } }
        public ReportStrings.ID Category { get { return ReportStrings.ID.DATASET_MULTI_FAMILY_MASTER_CATEGORY; } }
        /// <summary>
        /// Always true, so no licensing or visibility rule is applied here.
        /// </summary>
        public bool ValidLicensing { get { return true; } }
        public bool IsVisible { get { return true; } }
    }
}
