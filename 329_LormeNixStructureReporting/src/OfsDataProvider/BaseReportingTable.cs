/*
 * Keeps an ordered list of rows plus table-level extra fields that are copied into each row as it
 * is added. Subclasses supply row creation and data-set metadata. Add, Merge and AddDefaultRow all
 * go through Add, which links each row back to this table before merging the extra fields into it.
 */
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Structure.Reporting.OfsDataProvider
{
    public abstract class BaseReportingTable : IReportingTable
    {
        private List<IDataRow> containedRows = new List<IDataRow>();
        /// <summary>
        /// Fields registered by AddInternalField reach only rows added afterwards; rows already in
        /// the table do not receive them, so register fields before adding rows.
        /// </summary>
        private List<DataSetInternalField> extraFields = new List<DataSetInternalField>();

        public abstract IDataRow NewRow();
        public abstract IDataRow GetNewCopiedRow(IDataRow rowToCopy);

        public abstract string DataSetName { get; }
        public abstract bool IsVisible { get; }
        public abstract List<QueryParameterDescriptor> QueryParameters { get; }

        public abstract string DataSetDisplayName { get; }
        public abstract string DataSetDescription { get; }
        public abstract string DataSetCategory { get; }

        public abstract bool ValidLicensing { get; }

        /// <summary>
        /// Expects a BaseReportingRow, since both setting Table and merging extraFields go through
        /// that type.
        /// </summary>
        public void Add(IDataRow rowToAdd)
        {
            containedRows.Add(rowToAdd);
            (rowToAdd as BaseReportingRow).Table = this;

            (rowToAdd as BaseReportingRow).AddExternalFields(extraFields);
        }

        /// <summary>
        /// Returns null when the index is at or past the row count.
        /// </summary>
        public IDataRow GetRow( int rowToGet )
        {
            if ( containedRows.Count > rowToGet )
            {
                return containedRows[ rowToGet ];
            }

            return null;
        }

        public IEnumerable<IDataRow> DataRows
        {
            get
            {
                foreach ( IDataRow row in containedRows )
                {
                    yield return row;
                }
            }
        }

        /// <summary>
        /// Reports the fields of the first row only, because the break ends the outer loop after
        /// it; an empty table yields no fields.
        /// </summary>
        public IEnumerable<DataSetInternalField> DataFields
        {
            get
            {
                foreach (IDataRow row in containedRows)
                {
                    foreach (DataSetInternalField ids in row.DataFields)
                    {
                        yield return ids;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Removes rows only; extra fields registered with AddInternalField stay and are merged
        /// into rows added later.
        /// </summary>
        public void Clear()
        {
            containedRows.Clear();
        }

        /// <summary>
        /// Rows go through Add, so each is relinked to this table and gains this table's extra
        /// fields; the source table's own row list is not changed here.
        /// </summary>
        public void Merge(IReportingTable tableToMerge)
        {
            foreach(IDataRow row in tableToMerge.DataRows)
            {
                Add(row);
            }
        }

        public void AddDefaultRow()
        {
            Add(NewRow());
        }

        public void AddInternalField(DataSetInternalField fieldToAdd)
        {
            extraFields.Add(fieldToAdd);
        }
    }
}
