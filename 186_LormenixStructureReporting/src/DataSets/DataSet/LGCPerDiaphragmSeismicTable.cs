/*
 * Describes a reporting data set with a fixed key, localized display text, no query parameters and
 * unconditional licensing and visibility, and produces its rows: NewRow hands back a blank row,
 * while GetNewCopiedRow builds a copy of an existing row and adds that copy to this table before
 * returning it.
 */
using System.Collections.Generic;

using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class LGCPerDiaphragmSeismicTable : BaseReportingTable
    {
        /// <summary>
        /// Unlike the three text properties below, this name is a literal rather than a
        /// ReportStrings lookup, so it does not change with the localized text.
        /// </summary>
        public override string DataSetName
        {
            get { return "LGCPerDiaphragmSeismic"; }
        }

        public override string DataSetDisplayName
        {
            get { return ReportStrings.Text( ReportStrings.ID.Dataset_LGCSiteWideSeismic_Name ); }
        }

        public override string DataSetDescription
        {
            get { return ReportStrings.Text( ReportStrings.ID.Dataset_LGCSiteWideSeismic_Description ); }
        }

        public override string DataSetCategory
        {
            get { return ReportStrings.Text( ReportStrings.ID.Dataset_Category_Seismic ); }
        }

        public override bool ValidLicensing
        {
            get { return true; }
        }

        public override bool IsVisible
        {
            get { return true; }
        }

        public override List<QueryParameterDescriptor> QueryParameters
        {
            // A new empty list is built on every read, so anything a caller adds to the returned
            // list is not kept.
            get { return new List<QueryParameterDescriptor>(); }
        }

        public LGCPerDiaphragmSeismicTable() : base() { }

        /// <summary>
        /// The row is only created here, not added to the table; GetNewCopiedRow, by contrast, adds
        /// its copy.
        /// </summary>
        public override IDataRow NewRow()
        {
            return new LGCPerDiaphragmSeismicRow();
        }

        public override IDataRow GetNewCopiedRow( IDataRow rowToCopy )
        {
            // The is test is false for null and for any other row type, so those inputs return
            // null and nothing is added.
            if( rowToCopy is LGCPerDiaphragmSeismicRow )
            {
                LGCPerDiaphragmSeismicRow newRow = new LGCPerDiaphragmSeismicRow( rowToCopy as LGCPerDiaphragmSeismicRow );

                Add( newRow );

                return newRow;
            }

            return null;
        }
    }
}
