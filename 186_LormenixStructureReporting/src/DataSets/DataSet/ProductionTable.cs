/*
 * Describes the Production reporting data set, with a fixed internal name, localized display name,
 * description and category, a licensing check and the WallTypes and SortOrder query parameters.
 * Its rows are ProductionRow instances. NewRow only builds a row, while GetNewCopiedRow both
 * copies a ProductionRow and adds the copy to this table.
 */
using System.Collections.Generic;
using System.Data;
using LormeNix.Common;
using LormeNix.Foundation.Utilities.Reporting.LormeNixReporting;
using LormeNix.Persistence.Utilities;
using LormeNix.Structure.EntityManagement.BusinessEntities;
using LormeNix.Structure.ModeledBuilding;
using Daldaren;
using Daldaren.Logging;
using Daldaren.Security;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsOutputDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider.TableQuery;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
   /// <summary>
   /// Used for storing the master information pertaining to production
   /// </summary>
   public class ProductionTable : BaseReportingTable, ICreateSheathingFastenerGeneralRows
   {
      #region Properties

      #region Types of Reports this Data Set can be for
      public override string DataSetName
      {
         // This name is a fixed key for the data set, unlike the display name, description and
         // category below, which come from the localized string table.
         get { return ("Production"); }
      }

      public override string DataSetDisplayName
      {
         get { return (ReportStrings.Text(ReportStrings.ID.DATASET_DSNAME_PRODUCTION)); }
      }

      public override string DataSetDescription
      {
         get { return (ReportStrings.Text(ReportStrings.ID.DATASET_DSDESC_PRODUCTION)); }
      }

      public override string DataSetCategory
      {
         get { return (ReportStrings.Text(ReportStrings.ID.DATASET_DSCAT_PRODUCTION)); }
      }

      public override bool ValidLicensing
      {
         get
         {
            // The data set counts as validly licensed only when the PanelsProduction license
            // option is selected.
            return SecurityChecker.IsOptionSelected(LicenseCategory.PanelsProduction);
         }
      }

      public override bool IsVisible
      {
         get { return true; }
      }

      public override List<QueryParameterDescriptor> QueryParameters
      {
         get
         {
            // A new list is built on every read, so a caller that changes the returned list does
            // not change what later reads return.
            List<QueryParameterDescriptor> queryParameters = new List<QueryParameterDescriptor>()
            {
               new QueryParameterDescriptor("WallTypes",
                                            ReportStrings.Text(ReportStrings.ID.QueryParam_WallType),
                                            ReportStrings.Text(ReportStrings.ID.QueryParam_WallType_Description)),
               new QueryParameterDescriptor("SortOrder",
                                            ReportStrings.Text(ReportStrings.ID.QueryParam_SortOrder), 
                                            ReportStrings.Text(ReportStrings.ID.QueryParam_SortOrder_Description)),
            };

            return queryParameters;
         }
      }
      #endregion

      #endregion

      #region Methods

      #region Default Constructor
      public ProductionTable()
         : base()
      {
      }
      #endregion

      #region New Row Creator
      /// <summary>
      /// Creates a new production data set row
      /// </summary>
      /// <returns></returns>
      public override LormeNix.Structure.Reporting.OfsDataProvider.IDataRow NewRow()
      {
         // The new row is returned without being added to this table.
         return (new ProductionRow());
      }
      #endregion

      #region Copied Row
      /// <summary>
      /// Creates a copy of a production row and adds it to this table.
      /// </summary>
      /// <param name="rowToCopy"></param>
      /// <returns></returns>
      public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
      {
         // Only ProductionRow inputs are copied; any other row type, or null, fails the is test
         // and yields null with nothing added.
         if (rowToCopy is ProductionRow)
         {
            ProductionRow newRow = new ProductionRow(rowToCopy as ProductionRow);
            // Unlike NewRow, the copy is added to the table here before it is returned.
            base.Add(newRow);
            return (newRow);
         }

         return (null);
      }
      #endregion
      #endregion
   }
}
