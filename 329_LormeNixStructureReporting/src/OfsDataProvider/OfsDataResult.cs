using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.Panel.OfsDataProvider;

namespace LormeNix.Structure.Reporting.OfsDataProvider
{
    /// <summary>
    /// DataResult represents one table of data, ie. one single report row. Columns
    /// are fields and each row gives the actual data values for those columns.
    /// This entity essentially follows the data adaptor model. 
    /// </summary>
    public class OfsDataResult : LormeNixDataResult, ILayoutDataResult
    {
        readonly IReportingTable table;

        /// <summary>
        /// Exposes this object through the layout interface without making a copy.
        /// </summary>
        public LormeNixDataResult Result => this;

        /// <summary>
        /// Constructor for the data result table.
        /// The same word "field" means two things here:
        ///  - In database world, "field" describes the name of a database column (back end)
        ///  - In report world, a field is a pointer to particular data (front end)
        ///  - Also, we can have constant data in a field
        /// </summary>
        /// <param name="table">Table whose fields and rows are provided to the report.</param>
        public OfsDataResult(IReportingTable table) : base(null)
        {
            this.table = table;

            // The four field lists are filled in the same order so that one index addresses name,
            // type, description and display name together; FieldData later uses that index too.
            foreach (DataSetInternalField field in table.DataFields)
            {
                this.FieldNames.Add(field.FieldName);
                this.FieldTypes.Add(field.FieldType);
                this.FieldDescriptions.Add(field.FieldDescription);
                this.FieldDisplayNames.Add(field.FieldDisplayName);
            }

            this.CreateEmptyData();
        }

        /// <summary>
        /// The table is read when the result is made, so a command has nothing further to fetch.
        /// </summary>
        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, System.Collections.ObjectModel.ReadOnlyCollection<LormeNix.Reporting.ReportEngine.DataContext.DataContextPart> currentDataSelection)
        {
        }

        /// <summary>
        /// Reset to the front of the data set.
        /// </summary>
        public void ResetCounter()
        {
            // -1 means no row has been read yet, so the next GetRecordData asks the table for row
            // 0.
            this.CurrentRecord = -1;

            for (int i = 0; i < FieldNames.Count; i++)
            {
                FieldData[i] = null;
            }
        }

        /// <summary>
        /// Implements the base class's action for sucking in and returning the 
        /// next row of data from the reporting table.
        /// </summary>
        /// <returns>True if successfully obtained next row of records.</returns>
        public override bool GetRecordData()
        {
            // The current position advances only when a row comes back, so a null row leaves the
            // position unchanged and the call can be repeated.
            var row = table.GetRow(CurrentRecord + 1);

            if (row != null)
            {
                CurrentRecord += 1;
                int j = 0;

                // Values are matched to columns by position, so each row must list its fields in
                // the same order as table.DataFields.
                foreach (var field in row.DataFields)
                {
                    FieldData[j] = field.Value;
                    j++;
                }
                return true;
            }
            return false;
        }
    }
}
