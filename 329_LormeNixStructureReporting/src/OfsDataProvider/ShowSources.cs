/*
 * Builds a catalogue of the report data sources that can be run, one row per source. Run fills the
 * table from two places in order: each query type registered in OfsOutputDataProvider.Queries
 * other than this one, and then each visible LentInDataSet from LentInProviderHelper. Each row
 * carries the source's command key, display name, category, description and a list of its query
 * parameters. Structure queries are listed only when their table is both licensed and visible.
 */
using System;
using System.Collections.Generic;

using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.Panel.OfsDataProvider.LentInProviders;

namespace LormeNix.Structure.Reporting.OfsDataProvider
{
	public class ShowSources: OfsQuery
	{
		class ShowSourcesTable : BaseReportingTable
		{
			public ShowSourcesTable()
			{
			}

			public override IDataRow NewRow()
			{
				return new ShowSourcesRow();
			}

			/// <summary>
			/// A ShowSourcesRow is copied and appended to this table; a row of any other type gives
			/// null and nothing is added.
			/// </summary>
			public override IDataRow GetNewCopiedRow( IDataRow rowToCopy )
			{
				if ( rowToCopy is ShowSourcesRow )
				{
					ShowSourcesRow copyRow = new ShowSourcesRow( ( rowToCopy as ShowSourcesRow ) );
					this.Add( copyRow );
					return copyRow;
				}
				else
				{
					return null;
				}
			}

			public override String DataSetName
			{
				get { return "Show Sources"; }
			}

			public override List<QueryParameterDescriptor> QueryParameters
			{
				get { return new List< QueryParameterDescriptor >(); }
			}

			public override string DataSetDisplayName
			{
				get
				{
					return "Show available sources";
				}
			}

			public override String DataSetDescription
			{
				get { return "";}
			}

			public override String DataSetCategory
			{
				get { return ""; }
			}

			public override Boolean ValidLicensing
			{
				get { return true;}
			}

			/// <summary>
			/// Hidden, so a listing that checks IsVisible, such as PopulateStructureQueries, leaves
			/// this source out.
			/// </summary>
			public override Boolean IsVisible
			{
				get
				{
					return false;
				}
			}
		}

		public class ShowSourcesRow : BaseReportingRow
		{
			/// <summary>
			/// Text fields start as empty strings and QueryParameters as an empty list, so an
			/// optional value that a source leaves blank keeps these defaults.
			/// </summary>
			public ShowSourcesRow()
			{
				this.containedFields.Add("CommandName", new DataSetInternalField("CommandName", string.Empty, string.Empty, typeof (string), string.Empty, true));
				this.containedFields.Add("DisplayName", new DataSetInternalField("DisplayName", string.Empty, string.Empty, typeof (string), string.Empty, true));
				this.containedFields.Add("Description", new DataSetInternalField("Description", string.Empty, string.Empty, typeof (string), string.Empty, true));
				this.containedFields.Add("Category", new DataSetInternalField("Category", string.Empty, string.Empty, typeof (string), string.Empty, true));
				this.containedFields.Add("QueryParameters", new DataSetInternalField("QueryParameters", string.Empty, string.Empty, typeof (List< QueryParameterDescriptor >), new List< QueryParameterDescriptor >(), true));
			}

			/// <summary>
			/// Each field is rebuilt with the DataSetInternalField constructor that takes a field,
			/// so the new row gets its own field objects.
			/// </summary>
			public ShowSourcesRow( ShowSourcesRow rowToCopy )
			{
				foreach ( KeyValuePair<String, DataSetInternalField > item in rowToCopy.containedFields )
				{
					this.containedFields.Add( item.Key, new DataSetInternalField( item.Value ) );
				}
			}
		}



		public override IReportingTable CreateTable()
		{
			return new ShowSourcesTable();
		}

		public override string ReportingEngineKey
		{
			get { return "Show available sources"; }
		}

		protected override IEnumerable<DataContextType> PreferredReportingType
		{
			get { return new DataContextType[]{}; }
		}

		/// <summary>
		/// Structure queries are added before lent-in sources, which fixes the row order; dcp is
		/// not read.
		/// </summary>
		protected override void Run( IReportingTable table, IEnumerable<DataContextPart> dcp )
		{
			PopulateStructureQueries(table);
			PopulateLentInQueries(table);
		}

		private void PopulateLentInQueries(IReportingTable table)
		{
			foreach (LentInDataSet structureProvider in LentInProviderHelper.DataSets)
			{
				if (structureProvider.IsVisible)
				{
					// NewRow only creates the row; it joins the table at table.Add once its fields
					// are set.
					IDataRow dataRow = table.NewRow();
					dataRow.ChangeField("CommandName", structureProvider.DataSetKey);

					if (!String.IsNullOrEmpty(structureProvider.DisplayName))
						dataRow.ChangeField("DisplayName", structureProvider.DisplayName);

					if (!String.IsNullOrEmpty(structureProvider.Category))
						dataRow.ChangeField("Category", structureProvider.Category);

					if (!String.IsNullOrEmpty(structureProvider.Description))
						dataRow.ChangeField("Description", structureProvider.Description);

					// Parameters go into a new list, so the row holds a List rather than the
					// provider's own collection.
					var qps = new List<QueryParameterDescriptor>();
					foreach (var qParam in structureProvider.QueryParameters)
						qps.Add(qParam);

					dataRow.ChangeField("QueryParameters", qps);
					table.Add(dataRow);
				}
			}
		}

		private void PopulateStructureQueries(IReportingTable table)
		{
			// The registry may contain this type; comparing against it keeps the catalogue from
			// listing itself.
			Type thisType = this.GetType( );

			foreach ( KeyValuePair<string, Type> item in OfsOutputDataProvider.Queries )
			{
				if (item.Value != thisType)
				{
					// The row is made before the licensing and visibility checks; when they fail
					// it is simply never added.
					IDataRow dataRow = table.NewRow( );

					// Each registered type is instantiated only to read its table's metadata, so
					// it needs a parameterless constructor.
					OfsQuery query = Activator.CreateInstance( item.Value ) as OfsQuery;

					IReportingTable workTable = query.CreateTable( );

					if ( workTable.ValidLicensing && workTable.IsVisible )
					{
						dataRow.ChangeField( "CommandName", item.Key );
						// Unlike the lent-in path, the display name is set even when it is empty.
						dataRow.ChangeField( "DisplayName", workTable.DataSetDisplayName );

						if ( !string.IsNullOrEmpty( workTable.DataSetCategory ) )
							dataRow.ChangeField( "Category", workTable.DataSetCategory );

						if ( !string.IsNullOrEmpty( workTable.DataSetDescription ) )
							dataRow.ChangeField( "Description", workTable.DataSetDescription );

						List<QueryParameterDescriptor> qps = new List<QueryParameterDescriptor>( );
						foreach ( var qParam in workTable.QueryParameters )
							qps.Add( qParam );

						dataRow.ChangeField( "QueryParameters", qps );
						table.Add( dataRow );
					}
				}
			}
		}
	}
}
