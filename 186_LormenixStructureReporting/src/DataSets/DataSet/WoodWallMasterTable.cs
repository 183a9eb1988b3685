/*
 * Describes the wood wall data set to the report engine and creates its rows. It supplies a fixed
 * internal name; a localized display name, description and category; and the two query parameters
 * a report can supply. New rows are WoodWallMasterRow instances, created empty or copied from an
 * existing row.
 */
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using ReportStrings = LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class WoodWallMasterTable : BaseReportingTable
    {
        #region Properties

        public override string DataSetName
        {
            // Unlike the other descriptive properties, this name is a constant and is not
            // localized, so it stays the same in every language.
            get { return "WoodWallMaster"; }
        }

        public override string DataSetDisplayName
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.Name_Wood_Wall_Data_Set);
            }
        }

        public override string DataSetDescription
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.Description_Wood_Wall_Data_Set);
            }
        }

        public override string DataSetCategory
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.Category_Wood_Wall_Data_Set);
            }
        }

        public override bool ValidLicensing
        {
            get
            {
                return true;
            }
        }

        public override bool IsVisible
        {
            get
            {
                return true;
            }
        }

        public override List<QueryParameterDescriptor> QueryParameters
        {
            get
            {
                // A new list is built on every read, so a caller that adds to or removes from the
                // returned list does not change what the next caller sees.
                return new List<QueryParameterDescriptor>()
                    {
                        new QueryParameterDescriptor("OutputCostingAs", ReportStrings.Text(ReportStrings.ID.Input_Field_Localized_Output_costing_as_name), ReportStrings.Text(ReportStrings.ID.Input_Field_Localized_Output_costing_as_description)),
                        new QueryParameterDescriptor("IncludeWasteFactor", ReportStrings.Text(ReportStrings.ID.Input_Field_Localized_Include_waste_factor_name), ReportStrings.Text(ReportStrings.ID.Input_Field_Localized_Include_waste_factor_description))
                    };
            }
        }

        #endregion

        #region Constructors

        public WoodWallMasterTable()
        {
        }

        #endregion

        #region Methods

        public override IDataRow NewRow()
        {
            // The new row is only returned; unlike GetNewCopiedRow, it is not added to the table
            // here.
            return new WoodWallMasterRow();
        }

        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            // The is test is false both for null and for any other row type, so both cases reach
            // the null return without touching the table. A matching row is copied through the
            // WoodWallMasterRow copy constructor, and the copy is added to the table before it is
            // returned.
            if (rowToCopy is WoodWallMasterRow)
            {
                WoodWallMasterRow retVal = new WoodWallMasterRow(rowToCopy as WoodWallMasterRow);
                Add(retVal);
                return retVal;
            }
            else
            {
                return null;
            }
        }
        #endregion
    }
}
