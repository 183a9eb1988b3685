/*
 * Wraps an engine Query for the designer: its data source, command text, parameters and timeout,
 * plus read-only details taken from the matching command descriptor of that data source.
 * DataSourceDefn resolves the name through the owning report. CommandDescriptor finds the
 * descriptor whose name equals the command text and caches the outcome until either input changes.
 * ProcessDataSourceChange retargets the query with undo support, and ToXml writes it back as a
 * Query element.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Xml;
using System.Data;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.SystemHelper;    

namespace LormeNix.Reporting.DesignerModel.Facade
{
	/// <summary>
	/// This class represents an rdl Query with it's designer state.
	/// </summary>
	[Serializable]
	public class DesignQuery : BaseDesignItem
	{
		private LormeNix.Reporting.ReportEngine.Core.Query		_rdlQuery;

		private DesignExpression _CommandText;
		private DesignQueryParameters _QueryParameters;

		/// <summary>
		/// This field is not serialized, so after deserialization both it and the flag below start
		/// cleared and the lookup runs again on first access.
		/// </summary>
		[NonSerialized]
		private DataCommandDescriptor _commandDescriptor;

		[NonSerialized]
		private bool _descriptorLoadAttempted;

		internal DesignQuery(BaseDesignItem parent, LormeNix.Reporting.ReportEngine.Core.Query rdlQuery) : base(parent, rdlQuery)
		{
			_rdlQuery = rdlQuery;
			// A missing data source definition, command text or parameter list is created up
			// front, so the wrappers below and later getters never find them null.
			if (_rdlQuery.DataSourceDefn == null)
				_rdlQuery.DataSourceDefn = CreateRDLDataSourceDefinition();
			if (_rdlQuery.CommandText == null)
				_rdlQuery.CommandText = CreateRDLExpression(ExpressionType.String);
			_CommandText = new DesignExpression(this, _rdlQuery.CommandText);
			if (_rdlQuery.QueryParameters == null)
				_rdlQuery.QueryParameters = CreateRDLQueryParameters();
			_QueryParameters = new DesignQueryParameters(this, _rdlQuery.QueryParameters);
		}

		[Expandable(ExpansionMode.NotVisible)]
		public string DataSourceName
		{
			get { return _rdlQuery.DataSourceName; }
			set
			{
				if (_rdlQuery.DataSourceName != value)
				{
					_rdlQuery.DataSourceName = value;
					// Clearing the cache forces CommandDescriptor to search the new data source.
					// DataSourceDefn is announced as well because it is derived from this name.
					_commandDescriptor = null;
					_descriptorLoadAttempted = false;
					OnPropertyChanged("DataSourceName");
					OnPropertyChanged("DataSourceDefn");
				}
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public DesignDataSourceDefn DataSourceDefn
		{
			get
			{
				// Returns null when the owning report has no data source with this name.
				if (GetDesignReport().DataSourceDefinitions.TryGetNamedDataSource(_rdlQuery.DataSourceName, out var dataSourceDefin))
				{
					return dataSourceDefin;
				}
				else
				{
					return null;
				}
			}
			// Only the name is stored; the query keeps no reference to the definition object.
			set { DataSourceName = value.Name; }
		}
		[Expandable(ExpansionMode.NotVisible)]
		internal QueryCommandTypeEnum QueryCommandType
		{
			get { return _rdlQuery.QueryCommandType; }
			set
			{
				if (_rdlQuery.QueryCommandType != value)
				{
					_rdlQuery.QueryCommandType = value;
					OnPropertyChanged("QueryCommandType");
				}
			}
		}
		[Expandable(ExpansionMode.NotVisible), Comparable(ExpansionMode.VisibleOnly), Priority(10)]
		public DesignExpression CommandText
		{
			get { return _CommandText; }
			set
			{
				// Replacing the expression also clears the descriptor cache, since the lookup
				// matches on its text.
				if (_CommandText != value)
				{
					_CommandText = value;
					_commandDescriptor = null;
					_descriptorLoadAttempted = false;
					OnPropertyChanged("CommandText");
				}
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public System.Collections.ObjectModel.ObservableCollection<DesignQueryParameter> QueryParameters
		{
			get { return _QueryParameters; }
		}

		[Expandable(ExpansionMode.NotVisible), Comparable(ExpansionMode.VisibleOnly), Priority(20), DefaultValue(0)]
		public int Timeout
		{
			get { return _rdlQuery.Timeout; }
			set
			{
				if (_rdlQuery.Timeout != value)
				{
					_rdlQuery.Timeout = value;
					OnPropertyChanged("Timeout");
				}
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public IDictionary Columns
		{
			get { return _rdlQuery.Columns; }
		}

		[Expandable(ExpansionMode.NotVisible)]
		internal DataCommandDescriptor CommandDescriptor
		{
			get {
				// The flag makes the lookup run at most once, even when nothing matches, so a null
				// result is cached too. Setting CommandText or DataSourceName resets it.
				if (_commandDescriptor == null && !_descriptorLoadAttempted)
				{
					if (DataSourceDefn?.CommandDescriptors != null)
					{
						string commandText = this.CommandText.Expression;
						// The loop does not stop at a match, so when several descriptors share the
						// name, the last one is kept.
						foreach (DataCommandDescriptor descriptor in DataSourceDefn.CommandDescriptors)
						{
							if (commandText == descriptor.Name)
							{
								_commandDescriptor = descriptor;
							}
						}
					}
					_descriptorLoadAttempted = true;
				}
				return _commandDescriptor;
				}
		}

		[Expandable(ExpansionMode.NotVisible), Comparable(ExpansionMode.VisibleOnly), Priority(10)]
		public string Category
		{
			get {
				// Category, ResultSet and Description all return null whenever no descriptor
				// matches.
				return CommandDescriptor?.Category;
			}
		}

		[Expandable(ExpansionMode.NotVisible), Comparable(ExpansionMode.VisibleOnly), Priority(20)]
		public string ResultSet
		{
			get
			{
				return CommandDescriptor?.DisplayName;
			}
		}

		[Expandable(ExpansionMode.NotVisible), Comparable(ExpansionMode.VisibleOnly), Priority(30)]
		public string Description
		{
			get {
				return CommandDescriptor?.Description;
			}
		}
		#region DesignItem Overrides
		[Expandable(ExpansionMode.NotVisible)]
		internal override bool IsPopulated
		{
			get
			{
				// Only the data source name decides population; command text and parameters are
				// not checked.
				return !string.IsNullOrEmpty(DataSourceName);
			}
		}
		#endregion
		#region Methods
		/// <summary>
		/// Create a new DataSet query parameter
		/// </summary>
		public DesignQueryParameter CreateParameter(string name)
		{
			// Builds a minimal QueryParameter fragment with the given name and an empty Value. It
			// then wraps the fragment as an engine parameter linked to this query's node, and as a
			// designer wrapper parented to this query.
			XmlNode rdlNode = CreateRDLFragment(string.Format("<QueryParameter Name=\"{0}\"><Value/></QueryParameter>", name));
			var rdlQueryParameter = new LormeNix.Reporting.ReportEngine.Core.QueryParameter(GetOwnerReport(), Link, rdlNode);
			return new DesignQueryParameter(this, rdlQueryParameter);
		}

		internal override void ToXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("Query");
			writer.WriteElementString("DataSourceName", DataSourceName);
			// CommandType and Timeout are passed with the defaults "Text" and 0, while
			// DataSourceName is written unconditionally.
			RdlPersistenceHelper.Serialize(writer, "CommandType", this.QueryCommandType.ToString(), "Text");
			RdlPersistenceHelper.Serialize(writer, "CommandText", CommandText);
			RdlPersistenceHelper.Serialize(writer, "Timeout", Timeout, 0);
			_QueryParameters.ToXml(writer);

			writer.WriteEndElement(); 
		}
		#endregion

		public void ProcessDataSourceChange(DesignDataSourceDefn originalDataSource, DesignDataSourceDefn newDataSource)
		{
			// Only a query that points at the original data source is retargeted; any other query
			// is left unchanged.
			if (DataSourceName == originalDataSource.Name)
			{
				IDocumentChangeContext changeContext = null;
				try 
				{
					var ur = GetDesignReport().UndoRedo;
					// When undo recording is active, the DataSourceName change is registered in a
					// change context before the assignment. The finally block releases that
					// context whether or not the assignment throws.
					if (ur.IsRecording)
					{
						changeContext = ur.RecordChange(String.Empty, null, false);
						changeContext.AddPropertyChangeSource(this, "DataSourceName");
					}

					DataSourceName = newDataSource.Name;
				}

				finally
				{
					BaseDisposable.Release<IDocumentChangeContext>(ref changeContext);
				}
			}
		}

		public void RefreshColumns()
		{
			// Requires a resolvable data source definition, since DataSourceDefn is dereferenced
			// directly. A connection is built from its provider and connect string, then passed
			// with the command text to the engine query's UpdatesColumns.
			DesignConnectionProperties cp = DataSourceDefn.ConnectionProperties;
			IDbConnection cnSQL = DesignerUtility.GetConnection(cp.DataProvider, cp.ConnectString.Expression.ToString());
			_rdlQuery.UpdatesColumns(cnSQL, _CommandText.Expression.ToString());
		}
	}
}
