/*
 * Describes the Material data set to the report engine: a fixed internal name, localized display
 * texts, a Desktop_Wall license check and six query parameters. It also creates MaterialRow
 * instances, where NewRow leaves the new row outside the table and GetNewCopiedRow adds the copy
 * to it.
 */
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using Daldaren.Security;
using LormeNix.Structure.Reporting.Panel.Utils;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    /// <summary>
    /// Because it also implements ICreateLooseMemberRows and ICreateSheathingFastenerCostingRows,
    /// this table can be passed wherever either interface type is expected.
    /// </summary>
    public class MaterialTable : BaseReportingTable, ICreateLooseMemberRows, ICreateSheathingFastenerCostingRows
    {
        #region DataSet Properties

        /// <summary>
        /// A fixed key that stays the same whatever language the localized display name below is
        /// shown in.
        /// </summary>
        public override string DataSetName
        {
            get { return "Material"; }
        }

        public override string DataSetDisplayName
        {
            get { return ReportStrings.Text(ReportStrings.ID.DSP_DSN_MATERIAL); }
        }

        public override string DataSetDescription
        {
            get { return ReportStrings.Text(ReportStrings.ID.DSP_DSD_MATERIAL); }
        }

        public override string DataSetCategory
        {
            get { return ReportStrings.Text(ReportStrings.ID.DSP_DSC_LIST); }
        }

        #region licenses
        public override bool ValidLicensing
        {
            // Licensed only when the Desktop_Wall option is selected, which is the same check
            // HeaderJackTable uses.
            get { return SecurityChecker.IsOptionSelected(LicenseCategory.Desktop_Wall); }
        }
        #endregion

        #region visibility
        public override bool IsVisible { get { return true; } }
        #endregion

        #region query parameters
        public override List<QueryParameterDescriptor> QueryParameters
        {
            // Returns a fresh list on each read, with the six keys in this order:
            // IncludeWasteFactor, WallTypes, IncludeBeams, IncludePosts, GroupByBundle,
            // OutputCostingAs.
            get
            {
                return new List<QueryParameterDescriptor>
                {
                    new QueryParameterDescriptor("IncludeWasteFactor", ReportStrings.Text(ReportStrings.ID.DSP_OPT_INCLUDE_WASTE_FACTOR), ReportStrings.Text(ReportStrings.ID.DSH_OPT_INCLUDE_WASTE_FACTOR)),
                    new QueryParameterDescriptor("WallTypes", ReportStrings.Text(ReportStrings.ID.DSP_OPT_WALL_TYPES), ReportStrings.Text(ReportStrings.ID.DSP_OPT_WALL_TYPES)),
                    new QueryParameterDescriptor("IncludeBeams", ReportStrings.Text(ReportStrings.ID.DSP_OPT_INCLUDE_BEAMS), ReportStrings.Text(ReportStrings.ID.DSH_OPT_INCLUDE_BEAMS)),
                    new QueryParameterDescriptor("IncludePosts", ReportStrings.Text(ReportStrings.ID.DSP_OPT_INCLUDE_POSTS), ReportStrings.Text(ReportStrings.ID.DSH_OPT_INCLUDE_POSTS)),
                    new QueryParameterDescriptor("GroupByBundle", ReportStrings.Text(ReportStrings.ID.DSP_OPT_GROUP_BY_BUNDLE), ReportStrings.Text(ReportStrings.ID.DSH_OPT_GROUP_BY_BUNDLE)),
                    new QueryParameterDescriptor("OutputCostingAs", ReportStrings.Text(ReportStrings.ID.DSP_OPT_OUTPUT_COSTING_AS), ReportStrings.Text(ReportStrings.ID.DSH_OPT_OUTPUT_COSTING_AS))
                };
            }
        }
        #endregion

        #endregion // DataSet Properties


        public MaterialTable() : base()
        {
        }

        #region constructor/copy methods

        /// <summary>
        /// The new row is returned without being added to this table; the caller decides whether to
        /// add it.
        /// </summary>
        public override IDataRow NewRow()
        {
            var row = new MaterialRow();
            return row;
        }

        /// <summary>
        /// Only a MaterialRow is copied, through MaterialRow's copy constructor, and the copy is
        /// added to this table before it is returned. Any other row type, or null, returns null and
        /// adds nothing.
        /// </summary>
        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            var materialRow = rowToCopy as MaterialRow;
            if (materialRow != null)
            {
                var row = new MaterialRow(materialRow);
                this.Add(row);
                return row;
            }
            return null;
        }
        #endregion
    }
}
