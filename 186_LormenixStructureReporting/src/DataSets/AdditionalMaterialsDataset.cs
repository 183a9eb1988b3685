/*
 * Describes to the reporting layer a flat data set of additional materials. Each row carries an
 * associated entity, floor container, level and material, each given as a label plus a Guid, along
 * with a material quantity and its units. GetDataSetItems supplies the field schema, and the
 * read-only properties supply the data set's key, display strings, category and gating. No member
 * holds state, and each builds its result on every call, so callers may use them in any order.
 */
using System;
using System.Collections.Generic;

using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utils;

namespace LormeNix.Structure.Reporting.DataSets
{
    /// <summary>
    /// Implements IDataSetCreator with no query parameters and no table or row interfaces, so the
    /// whole contract is the field list below.
    /// </summary>
    public class AdditionalMaterialsDataset : IDataSetCreator
    {
        public List<DataSetField> GetDataSetItems()
        {
            // Builds a new list of twelve fields on each call, so a caller that edits the list
            // does not change later results. Each entry passes the field key, its name and
            // description string IDs, the value type and a default. "Portal" defaults to null, and
            // "ThisRow" passes this creator instance as its default with an extra false argument.
            // Text fields default to an empty string and ID fields to Guid.Empty.
            return new List<DataSetField>()
            {
                new DataSetField("Portal", ReportStrings.ID.fldPortalName, ReportStrings.ID.fldPortalDesc, typeof(object), null),
                new DataSetField("ThisRow", ReportStrings.ID.fldThisRowName, ReportStrings.ID.fldThisRowDesc, typeof(IDataRow), this, false),
                new DataSetField("AssociatedEntityLabel", ReportStrings.ID.fldAssociatedEntityLabelName, ReportStrings.ID.fldAssociatedEntityLabelDesc, typeof(string), string.Empty),
                new DataSetField("AssociatedEntityID", ReportStrings.ID.fldAssociatedEntityIDName, ReportStrings.ID.fldAssociatedEntityIDDesc, typeof(Guid), Guid.Empty),
                new DataSetField("FloorContainerLabel", ReportStrings.ID.fldFloorContainerLabelName, ReportStrings.ID.fldFloorContainerLabelDesc, typeof(string), string.Empty),
                new DataSetField("FloorContainerID", ReportStrings.ID.fldFloorContainerIDName, ReportStrings.ID.fldFloorContainerIDDesc, typeof(Guid), Guid.Empty),
                new DataSetField("Level", ReportStrings.ID.fldLevelName, ReportStrings.ID.fldLevelDesc, typeof(string), string.Empty),
                new DataSetField("LevelID", ReportStrings.ID.fldLevelIDName, ReportStrings.ID.fldLevelIDDesc, typeof(Guid), Guid.Empty),
                new DataSetField("MaterialLabel", ReportStrings.ID.fldMaterialLabelName, ReportStrings.ID.fldMaterialLabelDesc, typeof(string), string.Empty),
                new DataSetField("MaterialID", ReportStrings.ID.fldMaterialIDName, ReportStrings.ID.fldMaterialIDDesc, typeof(Guid), Guid.Empty),
                new DataSetField("MaterialQuantity", ReportStrings.ID.fldMaterialQuantityName, ReportStrings.ID.fldMaterialQuantityDesc, typeof(Single), 0),
                new DataSetField("MaterialUnits", ReportStrings.ID.fldMaterialUnitsName, ReportStrings.ID.fldMaterialUnitsDesc, typeof(string), string.Empty)
            };
        }

        /// <summary>
        /// This is the key string code uses for this data set, distinct from the DisplayName string
        /// ID.
        /// </summary>
        public string DataSetName { get { return "AdditionalMaterials"; } }

        /// <summary>
        /// Each of these three getters returns a new empty list on every read.
        /// </summary>
        public List<Type> TableInterfaces { get { return new List<Type>(); } }

        public List<Type> RowInterfaces { get { return new List<Type>(); } }

        public List<QueryParameterField> QueryParameters { get { return new List<QueryParameterField>(); } }

        public ReportStrings.ID DisplayName { get { return ReportStrings.ID.idDatSetAdditionalMaterialsName; } }

        public ReportStrings.ID Description { get { return ReportStrings.ID.idDatSetAdditionalMaterialsDesc; } }

        public ReportStrings.ID Category { get { return ReportStrings.ID.idCatAVWMisc; } }

        /// <summary>
        /// Always true, so the licensing check never withholds this data set, and IsVisible below
        /// likewise always returns true.
        /// </summary>
        public bool ValidLicensing
        {
            get { return true; }
        }

        public bool IsVisible
        {
            get { return true; }
        }
    }
}
