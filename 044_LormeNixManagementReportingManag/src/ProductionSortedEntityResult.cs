/*
 * Reports production sorted entities as report command rows. Each row carries the shared
 * integer-ID columns followed by twenty-two entity columns covering sort order, combinations, sort
 * schemes, cut options, workstation, quantity, span and ply. Create builds the object, whose
 * constructor defines the columns, and then runs ProcessCommand, which fetches the rows from the
 * reporting data set unless only the schema is asked for. The report engine then calls
 * GetRecordData once per row. Each call refills FieldData with the next entity's values in column
 * order and returns false after the last row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// Registered under the command name Production Sorted Entity, in the category given by the
    /// Command_Category_Project resource key.
    /// </summary>
    [CommandName("Production Sorted Entity")]
    [CategoryResourceKey("Command_Category_Project")]
    public class ProductionSortedEntityResult : LormeNixDataResult
    {
        /// <summary>
        /// Rows to report. This is an empty list from the constructor, so a schema-only result has
        /// no records. It becomes null when the fetched set is not an
        /// IList&lt;ProductionSortedEntityData&gt;, which GetRecordData also treats as having no
        /// rows.
        /// </summary>
        private IList<ProductionSortedEntityData> _data;

        #region Create Method

        /// <summary>
        /// The factory method for this Production Sorted Entity results.
        /// </summary>
        /// <param name="dataProvider">The data provider.</param>
        /// <param name="command">The command that is being processed.</param>
        /// <param name="schemaOnly">TRUE if we are retrieving just the schema.</param>
        /// <param name="currentDataSelection">The list of current data selections - null returns all entities of given type.</param>
        /// <returns>The newly created Production Sorted Entities command results.</returns>
        public static ProductionSortedEntityResult Create (ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            var result = new ProductionSortedEntityResult (dataProvider, command);
            // The constructor has already defined every column, so ProcessCommand only decides
            // whether rows are fetched. The schema is complete either way.
            result.ProcessCommand (command, schemaOnly, currentDataSelection);

            return result;
        }

        #endregion Create Method

        #region Constructor

        private ProductionSortedEntityResult (ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
            : base (dataProvider)
        {
            _data = new List<ProductionSortedEntityData> ();

            DefineFields (command);
        }

        #endregion Constructor

        #region IDataResult Members

        public override bool GetRecordData ()
        {
            // The index advances before the bounds check, so successive calls walk the list one
            // row at a time. Once the index reaches _data.Count, every further call returns false.
            CurrentRecord++;
            if ((_data != null) && (CurrentRecord < _data.Count))
            {
                var groupData = _data[CurrentRecord];
                // FieldData holds only the current row, so it is emptied before the new values are
                // appended.
                FieldData.Clear();
                var providerManager = DataProviderManagerBC.Instance;
                // ID values come first, matching AddCommonIntIdFields at the start of
                // DefineFields. The twenty-two Adds that follow must stay in the same order as the
                // AddField calls, because a value is matched to its column by position.
                providerManager.AddCommonIntIdFieldsData(FieldData, groupData);
                FieldData.Add(groupData.ProductionSortOrder);
                FieldData.Add(groupData.ShowOnTrussList);
                FieldData.Add(groupData.MVCombinationParentId);
                FieldData.Add(groupData.DORafterCombinationParentId);
                FieldData.Add(groupData.SetCombinationSetType);
                FieldData.Add(groupData.SetCombinationSetNumber);
                FieldData.Add(groupData.SetCombinationParentId);
                FieldData.Add(groupData.SetCombinationSetDefiningTrussLabel);
                FieldData.Add(groupData.ModelEntityId);
                FieldData.Add(groupData.SortName);
                FieldData.Add(groupData.SchemeName);
                FieldData.Add(groupData.MultiSchemeName);
                FieldData.Add(groupData.SortOrderInScheme);
                FieldData.Add( groupData.Reference );
                FieldData.Add( groupData.MemberCutAngleRangeOption );
                FieldData.Add( groupData.MemberBevelsSquareCutAngleIs90 );
                FieldData.Add( groupData.MemberMetracutBevelsSquareCutAngleIs90 );
                FieldData.Add( groupData.Workstation );
                FieldData.Add( groupData.WorkstationType );
                FieldData.Add( groupData.Quantity );
                FieldData.Add( groupData.Span );
                // Ply is the last column. A column added after it needs a matching AddField placed
                // after the Ply registration in DefineFields.
                FieldData.Add( groupData.Ply );

                return true;
            }

            return false;
        }

        #endregion IDataResult Members

        #region Private Methods

        /// <summary>
        /// Builds the schema by filling FieldNames, FieldTypes, FieldDescriptions and
        /// FieldDisplayNames side by side. Each AddField call gives a column type, a column name
        /// and a resource key, and the call order sets the column order that GetRecordData must
        /// follow.
        /// </summary>
        private void DefineFields(LormeNixOutputCommand command)
        {
            var providerManager = DataProviderManagerBC.Instance;
            providerManager.AddCommonIntIdFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(int), "ProductionSortOrder", "ProductionSortedEntityField_ProductionSortOrder");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(bool), "ShowOnTrussList", "ProductionSortedEntityField_ShowOnTrussList");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long), "MVCombinationParentId", "ProductionSortedEntityField_MVCombinationParentId");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long), "DORafterCombinationParentId", "ProductionSortedEntityField_DORafterCombinationParentId");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "SetCombinationSetType", "ProductionSortedEntityField_SetCombinationSetType");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(int), "SetCombinationSetNumber", "ProductionSortedEntityField_SetCombinationSetNumber");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long), "SetCombinationParentId", "ProductionSortedEntityField_SetCombinationParentId");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "SetCombinationSetDefiningTrussLabel", "ProductionSortedEntityField_SetCombinationSetDefiningTrussLabel");
            // ModelEntityId is the only Guid column and Span the only double column. The rest are
            // int, long, bool or string.
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Guid), "ModelEntityId", "ProductionSortedEntityField_ModelEntityId");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "SortName", "ProductionSortedEntityField_SortName");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "SchemeName", "ProductionSortedEntityField_SchemeName");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "MultiSchemeName", "ProductionSortedEntityField_MultiSchemeName");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(int), "SortOrderInScheme", "ProductionSortedEntityField_SortOrderInScheme");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Reference", "ProductionSortedEntityField_Reference");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(int), "MemberCutAngleRangeOption", "ProductionSortedEntityField_MemberCutAngleRangeOption");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(bool), "MemberBevelsSquareCutAngleIs90", "ProductionSortedEntityField_MemberBevelsSquareCutAngleIs90");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(bool), "MemberMetracutBevelsSquareCutAngleIs90", "ProductionSortedEntityField_MemberMetracutBevelsSquareCutAngleIs90");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Workstation", "ProductionSortedEntityField_Workstation");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "WorkstationType", "ProductionSortedEntityField_WorkstationType");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(int), "Quantity", "ProductionSortedEntityField_Quantity");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(double), "Span", "ProductionSortedEntityField_Span");
            providerManager.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(int), "Ply", "ProductionSortedEntityField_Ply");
        }

        #endregion Private Methods

        #region Protected Methods

        /// <summary>
        /// Runs once from Create, after the constructor has defined the columns. Unlike the group
        /// result, it fetches without query parameters.
        /// </summary>
        protected override void ProcessCommand (LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            CreateEmptyData ();
            // For a schema-only request the fetch is skipped and _data stays the empty list, so
            // the result exposes columns but no rows.
            if (!schemaOnly)
            {
                // The as cast gives null instead of throwing if the data set has another type, and
                // GetRecordData then returns false on its first call.
                _data = DataProviderManagerBC.Instance.GetReportingDataSet (ReportingDataSetsEnum.ProductionSortedEntityRowsData, currentDataSelection) as IList<ProductionSortedEntityData>;
            }
        }

        #endregion Protected Methods
    }
}
