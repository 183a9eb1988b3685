/*
 * Exposes production group ID rows as a report command result. Create builds the object, whose
 * constructor registers the shared integer-ID columns, and then runs ProcessCommand, which fetches
 * rows unless only the schema is wanted. The report engine then calls GetRecordData repeatedly.
 * Each call fills FieldData with the next row's ID values and returns false once the list is used
 * up.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    [CommandName("Production Group IDs")]
    [CategoryResourceKey("Command_Category_Project")]
    public class ProductionGroupIDsResult : LormeNixDataResult 
    {
        /// <summary>
        /// Rows to report. It starts as an empty list, so a schema-only result yields no records.
        /// It becomes null if the fetched data set is not an IList&lt;ProductionGroupIDData&gt;,
        /// and GetRecordData treats that as having no rows.
        /// </summary>
        private IList<ProductionGroupIDData> _data;

        #region Create Method

        /// <summary>
        /// The factory method for this Production Group ID results.
        /// </summary>
        /// <param name="dataProvider">The data provider.</param>
        /// <param name="command">The command that is being processed.</param>
        /// <param name="schemaOnly">TRUE if we are retrieving just the schema.</param>
        /// <param name="currentDataSelection">The list of current data selections - null returns all entities of given type.</param>
        /// <returns>The newly created Production Group IDs command results.</returns>
        public static ProductionGroupIDsResult Create (ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            var result = new ProductionGroupIDsResult (dataProvider, command);
            // The constructor has already defined the fields, so the schema exists even when
            // ProcessCommand skips the fetch.
            result.ProcessCommand (command, schemaOnly, currentDataSelection);

            return result;
        }

        #endregion Create Method

        #region Constructor

        private ProductionGroupIDsResult (ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
            : base (dataProvider)
        {
            _data = new List<ProductionGroupIDData> ();

            DefineFields (command);
        }

        #endregion Constructor

        #region IDataResult Members

        public override bool GetRecordData ()
        {
            // The index advances before the bounds check, so each call moves one row forward. Once
            // the index reaches _data.Count, this call and every later call return false.
            CurrentRecord++;
            if ((_data != null) && (CurrentRecord < _data.Count))
            {
                var groupData = _data[CurrentRecord];
                // FieldData is reused from row to row, so it is cleared before this row's ID
                // values are appended.
                FieldData.Clear ();
                var providerManager = DataProviderManagerBC.Instance;
                providerManager.AddCommonIntIdFieldsData (FieldData, groupData);
                return true;
            }

            return false;
        }

        #endregion IDataResult Members

        #region Private Methods

        private void DefineFields(LormeNixOutputCommand command)
        {
            var providerManager = DataProviderManagerBC.Instance;
            providerManager.AddCommonIntIdFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
        }

        #endregion Private Methods

        #region Protected Methods

        protected override void ProcessCommand (LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            CreateEmptyData ();
            if (!schemaOnly)
            {
                // The as cast yields null instead of throwing when the returned set has another
                // type.
                _data = DataProviderManagerBC.Instance.GetReportingDataSet (ReportingDataSetsEnum.ProductionGroupIDsRowData, currentDataSelection) as IList<ProductionGroupIDData>;
            }
        }

        #endregion Protected Methods
    }
}
