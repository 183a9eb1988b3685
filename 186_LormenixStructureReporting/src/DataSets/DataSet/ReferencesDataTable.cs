/*
 * Describes the references data set to the reporting engine with a fixed name, localized display
 * text and the create category. Unlike the other tables in this set, its ValidLicensing result
 * comes from a license check instead of being fixed to true. It declares no query parameters and
 * builds ReferencesDataRow instances, blank through NewRow or, through GetNewCopiedRow, as copies
 * added to this table.
 */
using System.Collections.Generic;
using LormeNix.Structure.Reporting.ReportFacility.Controls.Grids.Grid;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.ReportFacility;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Common;
using LormeNix.Structure.Reporting.Panel.CRIUtil;
using LormeNix.Structure.Reporting.ReportFacility.Controls;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using Daldaren.EntityIntf;
using Daldaren.ModelObject;
using LormeNix.Plugin.Entity;
using LormeNix.Reporting.ReportEngine.DataProvider;
using Daldaren.Security;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
   public class ReferencesDataTable : BaseReportingTable
   {
      public ReferencesDataTable()
      {
      }

      public override string DataSetName
      {
         get
         {
            // Note that this name cannot have spaces.
            return "ReferencesData";
         }
      }

      public override string DataSetDisplayName
      {
         get
         {
            return ReportStrings.Text( ReportStrings.ID.RefData_DataSetDisplayName );
         }
      }

      public override string DataSetDescription
      {
         get
         {
            return ReportStrings.Text( ReportStrings.ID.RefData_Desc );
         }
      }

      public override string DataSetCategory
      {
         get
         {
            return ReportStrings.Text( ReportStrings.ID.RepFac_CategoryCreate );
         }
      }

      public override bool ValidLicensing
      {
         get
         {
            // True only when SecurityChecker reports the Suite option as selected; the array lists
            // that single category.
            return SecurityChecker.IsOptionSelected( new LicenseCategory[] { LicenseCategory.Suite } );
         }
      }

      public override bool IsVisible
      {
         get
         {
            return true;
         }
      }

      // Passed Parameter Description
      public override List<QueryParameterDescriptor> QueryParameters
      {
         get
         {
            // A fresh empty list each call, since this data set takes no parameters.
            return new List<QueryParameterDescriptor>();
         }
      }

      public override IDataRow NewRow()
      {
         return new ReferencesDataRow();
      }

      public override IDataRow GetNewCopiedRow( IDataRow rowToCopy )
      {
         // Rows of any other type, and null, fail the is check, so nothing is added and null is
         // returned.
         if ( rowToCopy is ReferencesDataRow )
         {
            ReferencesDataRow newRow = new ReferencesDataRow( rowToCopy as ReferencesDataRow );
            Add( newRow );

            return newRow;
         }

         return null;

      }

   }//End ReferencesDataTable Class

}//End LormeNix.Structure.Reporting.DataSets.DataSet namespace
