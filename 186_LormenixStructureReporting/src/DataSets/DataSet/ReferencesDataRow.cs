/*
 * Defines one row of the references data set with three columns: an entity id, an entity name and
 * an integer count. Each column is kept as a named entry in the inherited containedFields
 * collection. The parameterless constructor registers the entries with their resource labels,
 * types and initial values, and the properties read and write them by key. The copy constructor
 * chains to the parameterless one before copying all three values across.
 */
using System;
using LormeNix.Structure.Reporting.ReportFacility.Controls.Grids.Grid;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.ReportFacility;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Common;
using LormeNix.Structure.Reporting.ReportFacility.Controls;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using Daldaren.EntityIntf;
using Daldaren.ModelObject;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
	public class ReferencesDataRow : BaseReportingRow
	{
		#region Constructors

		public ReferencesDataRow()
		{
         containedFields.Add( "EntityID", new DataSetInternalField( "EntityID", ReportStrings.ID.RefData_EntityIDLabel, ReportStrings.ID.RefData_EntityIDDesc, typeof( Guid ), Guid.Empty ) );
         containedFields.Add( "EntityName", new DataSetInternalField( "EntityName", ReportStrings.ID.RefData_EntityNameLabel, ReportStrings.ID.RefData_EntityNameDesc, typeof( string ), string.Empty ) );
         // Count starts as a boxed int 0, which is the exact type the (int) unboxing in the Count
         // getter requires.
         containedFields.Add( "Count", new DataSetInternalField( "Count", ReportStrings.ID.RefData_CountLabel, ReportStrings.ID.RefData_CountDesc, typeof( int ), 0 ) );
      }

      // Copy constructor
      public ReferencesDataRow( ReferencesDataRow rowToCopy )
			: this()
		{
         // this() has already registered all three keys, so these setters write into existing
         // entries. A null rowToCopy throws on the first read.
         EntityID = rowToCopy.EntityID;
         EntityName = rowToCopy.EntityName;
         Count = rowToCopy.Count;
      }

		#endregion

		#region Internal Fields

      public Guid EntityID
      {
         get
         {
            // Throws if the entry holds anything but a boxed Guid, including null.
            return ( Guid )containedFields[ "EntityID" ].Value;
         }

         set
         {
            containedFields[ "EntityID" ].Value = value;
         }
      }

      public string EntityName
      {
         get
         {
            return ( string )containedFields[ "EntityName" ].Value;
         }

         set
         {
            containedFields[ "EntityName" ].Value = value;
         }
      }

      public int Count
      {
         get
         {
            return ( int )containedFields[ "Count" ].Value;
         }

         set
         {
            containedFields[ "Count" ].Value = value;
         }
      }

		#endregion

	}//End ReferencesDataRow Class

}//End LormeNix.Structure.Reporting.DataSets.DataSet namespace
