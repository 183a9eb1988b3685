/*
 * Turns a stored query model into a report data result that the report engine reads row by row.
 * The protected constructor runs DefineFields, which merges any saved interactive filter, fills
 * report parameter values, builds the SQL through MetadataParser and sets up the field list.
 * Create then calls ProcessCommand, which runs that SQL and post-processes the table. Schema-only
 * calls skip the query and instead collect valid values for each report parameter. The key form
 * "Name_index" links the schema pass to the later parameter matching.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Management.Common.UI.Services;
using LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.LogonComponent.Services;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using LormeNix.Infrastructure.LogonComponent;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
	public class QueryResult : LormeNixDataResult, IQueryParameterValidValueProvider
	{		
		/// <summary>
		/// Created on first access with the parameterless constructor, which binds it to
		/// ManagementOutputDataProvider.Instance without defining fields.
		/// </summary>
		internal static QueryResult Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new QueryResult();
				}
				return _instance;
			}
		}

		private static QueryResult _instance;
		private string _sql;
		private DataTable _resultSet;
		private List<IPropertyMetadata> _properties;
		/// <summary>
		/// Parse output from ParseXML; it holds the selected properties and is passed back to the
		/// query manager when the SQL runs.
		/// </summary>
		private ParseXmlOutParameters _allData;
		/// <summary>
		/// Keys are "PropertyName_index", where index is the filter's position among
		/// report-parameter filters that have a business property.
		/// </summary>
		private Dictionary<string, List<string>> _validValues = new Dictionary<string, List<string>>();

		public QueryResult()
			: base(ManagementOutputDataProvider.Instance)
		{
		}

		/// <summary>
		/// The order matters: the constructor must fill _sql, _allData and _properties before
		/// ProcessCommand runs the query with them.
		/// </summary>
		public static QueryResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection, QueryModel gadgetModel)
		{
			var queryResult = new QueryResult(dataProvider, command, gadgetModel, schemaOnly);
			queryResult.ProcessCommand(command, schemaOnly, currentDataSelection);
			return queryResult;
		}

		protected QueryResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, QueryModel gadgetModel, bool schemaOnly)
			: base(dataProvider)
		{            
			DefineFields(command, gadgetModel, schemaOnly);
		}

		/// <summary>
		/// Advances CurrentRecord before the bounds check, so each call moves one row on and
		/// returns false once past the last row or when no query ran.
		/// </summary>
		public override bool GetRecordData()
		{
			this.CurrentRecord++;
			if (_resultSet != null && this.CurrentRecord < _resultSet.Rows.Count)
			{
				// FieldData is rebuilt from the row's ItemArray, so values follow the table's
				// column order.
				this.FieldData.Clear();
				foreach (var value in _resultSet.Rows[this.CurrentRecord].ItemArray)
				{
					this.FieldData.Add(value);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// TryGetValue sets the out variable to null when the key is absent, so an unknown
		/// parameter name yields null rather than the empty list.
		/// </summary>
		public List<string> ProvideValidValues(string queryParameterName)
		{
			var validValues = new List<string>();
			_validValues.TryGetValue(queryParameterName, out validValues);
			return validValues;
		}
        
        private void DefineFields(LormeNixOutputCommand command, QueryModel queryModel, bool schemaOnly)
		{
            string userFilterContent = null;
            // Only interactive gadgets pick up the current user's saved filter, found through the
            // first UserSelectedGadget record for this query model.
            if (queryModel.GadgetModel.IsInteractive)
            {
                var user = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>().Get(LogonAPI.Instance.CurrentlyLoggedInUserId);
                var currentSelectedGadget = ManagerBCMapper.Instance.GetManagerBC<UserSelectedGadgetManagerBC, UserSelectedGadget>()
                    .GetAllByUser(user.Id).FirstOrDefault(usg => usg.QueryModelId == queryModel.Id);
                if (currentSelectedGadget != null)
                    userFilterContent = currentSelectedGadget.FilterContent;
            }


		    QueryPacket packet = MetadataParser.GetPacketFromXML(queryModel.Content, false, userFilterContent, null);
			// Every query property is marked selected, so the generated SQL returns all of them.
			packet.QueryProperties.ToList().ForEach(x => x.IsSelected = true);

			if (schemaOnly)
			{
				// The index i counts only the filtered sequence, so two report filters on "Status"
				// become "Status_0" and "Status_1".
				_validValues = packet.QueryFilters.Where(x => x.IsReportParameter && x.BusinessProperty != null).Select((x, i) => new { BusinessProperty = x.BusinessProperty, i }).ToDictionary(
										   x => x.BusinessProperty.Name + "_" + x.i, x => this.GetValidValues(x.BusinessProperty));
			}
			else
			{
				// filter values replacement
			    var reportFilters = packet.QueryFilters.Where(x => x.IsReportParameter && x.BusinessProperty != null).ToList();
			    foreach (var param in command.Parameters)
			    {
			        // i is reset for each parameter, and FirstOrDefault tests filters in order, so
			        // i++ inside the lambda rebuilds the same "Name_index" keys; "@Status_1"
			        // matches the second Status filter.
			        int i = 0;
			        var command1 = param;
			        var condition = reportFilters.FirstOrDefault(x => x.IsReportParameter && x.BusinessProperty != null && (command1.ParameterName.TrimStart('@').Equals(x.BusinessProperty.Name + "_" + i++)));
                    
                    // A DBNull parameter drops its filter entirely, and the new last filter gets
                    // Operand None because the removed filter may have been the last one.
                    if (param.Value == System.DBNull.Value)
                    {
                        packet.QueryFilters.Remove(condition);
                        if (packet.QueryFilters.Any())
                            packet.QueryFilters.Last().Operand = QueryFilterOperand.None;
                    }
                    else if (condition != null)
			        {
			            string value = string.Empty;

			            // Multi-value parameters become a comma-joined list; for enum properties
			            // each part is matched against the members' integer values and parts with
			            // no match are dropped, so parts "1" and "5" against values 1 and 2 give
			            // "1".
			            if (param.Value.GetType().IsArray)
			            {
			                var enumType = MetadataHelper.GetEnumType(condition.BusinessProperty);
                            if (enumType != null)
                            {
                                var list = new List<string>();
                                foreach (var valuePart in ((IEnumerable) param.Value).Cast<object>().Select(x => x.ToString()))
                                {
                                    var enumValue =
                                        Enum.GetValues(enumType)
                                            .OfType<Enum>()
                                            .FirstOrDefault(x => Convert.ToInt32(x).ToString() == valuePart);
                                    if (enumValue != null)
                                        list.Add(Convert.ChangeType(enumValue, typeof(int)).ToString());
                                }
                                value = String.Join(",", list);
                            }
			                else 
			                    value = String.Join(",", ((IEnumerable)param.Value).Cast<object>().Select(x => x.ToString()).ToArray());

                            // An array value given to a filter with no criterion is treated as an
                            // inclusive list.
                            if (condition.Criterion == QueryFilterCriterion.None) condition.Criterion = QueryFilterCriterion.InclusiveList;
			            }
			            else
			            {
			                // A single value stays as its string unless the property is an enum
			                // and the string equals a member's display text, in which case it
			                // becomes that member's integer value.
			                value = param.Value.ToString();

                            var enumType = MetadataHelper.GetEnumType(condition.BusinessProperty);
                            if (enumType != null)
                            {
                                var enumValue = Enum.GetValues(enumType).OfType<Enum>().FirstOrDefault(x => EnumToDisplayConverter.ToDisplayString(x) == param.Value.ToString());
                                if (enumValue != null) value = Convert.ChangeType(enumValue, typeof (int)).ToString();
                            }
			            }

                        condition.Value = value;
			        }
			    }
			}

		    // The packet is rebuilt to XML with the substituted values and parsed into SQL;
		    // _allData comes back through the out parameter.
		    var sql = MetadataParser.ParseXML(packet.BuildXML(false), queryModel.BusinessObjectMetadata, true, out _allData,
				true,
				null,
				false,
				false,
                                queryModel.IncludeHistory,
				false);
			// When parsing yields no data, no fields are defined and _sql stays null.
			if (_allData != null)
			{
				_sql = sql;
				_properties = new List<IPropertyMetadata>(_allData.SelectedProperties);

				// get source property if dynamic proxy
				foreach (var property in _allData.SelectedProperties.OfType<BusinessPropertyMetadata>().Where(x => x.SourcePropertyId != Guid.Empty).ToList())
				{
					// A dynamic proxy property is replaced by its source property at the same
					// index, so column order stays the same.
					var sourceProperty = MetadataParser.ProxyPropertyService.GetSourceProperty(property);
					if (sourceProperty != null)
					{
						int index = _properties.IndexOf(property);
						_properties.Remove(property);
						_properties.Insert(index, sourceProperty);
					}
				}

				// Selected calculated values are placed in ascending ItemOrderInQuery; -1 or an
				// index past the end appends. With A,B,C and orders -1 and 1: X is appended giving
				// A,B,C,X, then Y goes in at 1 giving A,Y,B,C,X.
				foreach (CalculatedValue cv in queryModel.CalculatedValues.Where(cv => cv.IsSelected).OrderBy(cv => cv.ItemOrderInQuery))
				{
					if (cv.ItemOrderInQuery == -1 || cv.ItemOrderInQuery >= _properties.Count)
					{
						_properties.Add(cv);
					}
					else
					{
						_properties.Insert(cv.ItemOrderInQuery, cv);
					}
				}

				// add missing properties..
				foreach (var prop in _properties)
				{
					string fieldName = null;
					var businessProperty = prop as BusinessPropertyMetadata;
					var calculatedValue = prop as CalculatedValue;

					if (businessProperty != null)
					{
						fieldName = businessProperty.Name;
					}
					else if (calculatedValue != null)
					{
						fieldName = calculatedValue.FieldName;
					}

					// The duplicate check uses the raw name, before characters other than letters,
					// digits and underscore are replaced, so "Due Date" is stored as "Due_Date".
					if (fieldName != null && !this.FieldNames.Contains(fieldName))
					{
						var pattern = @"[^a-zA-Z0-9_]";
						var regex = new Regex(pattern);
						fieldName = regex.Replace(fieldName, "_");
						// FieldNames, FieldTypes, FieldDisplayNames and FieldDescriptions are
						// appended together and must stay index-aligned.
						this.FieldNames.Add(fieldName);

						if (businessProperty != null)
						{
							// Time-only properties are declared as string because
							// ConvertDateTimesToDateOrTimeOnlyInResults turns those columns into
							// formatted text.
							if (businessProperty.IsTime)
								this.FieldTypes.Add(typeof(string));
							else
								this.FieldTypes.Add(businessProperty.DataType);

							this.FieldDisplayNames.Add(MetadataHelper.GetBusinessPropertyLocalizedName(businessProperty, true));
							this.FieldDescriptions.Add(MetadataHelper.GetBusinessPropertyLocalizedDescription(businessProperty));
						}
						else if (calculatedValue != null)
						{
							this.FieldTypes.Add(calculatedValue.TypeOfDataType);
							this.FieldDisplayNames.Add(prop.FieldName);
							this.FieldDescriptions.Add(calculatedValue.Expression);
						}
					}
				}
			}
		}

		/// <summary>
		/// Registers the property in GadgetSelectionList if not already there, then returns lookup
		/// values, enum display strings, or an empty list.
		/// </summary>
		internal List<string> GetValidValues(BusinessPropertyMetadata property)
		{
			var validValues = new List<string>();
			if (!string.IsNullOrEmpty(property.DynamicId))
			{
				// A DynamicId that fails to parse leaves dynamicId as Guid.Empty, and that key is
				// what gets registered.
				Guid dynamicId;
				Guid.TryParse(property.DynamicId, out dynamicId);
				if (!GadgetSelectionList.Instance.GadgetProperties.Any(x => x.Key == dynamicId))
				{
					GadgetSelectionList.Instance.GadgetProperties.Add(dynamicId, property);
				}
			}
			else if (!GadgetSelectionList.Instance.GadgetProperties.Any(x => x.Key == property.Id))
			{
				GadgetSelectionList.Instance.GadgetProperties.Add(property.Id, property);
			}
			// Properties with look-ahead info take their values from the lookup provider's table,
			// keeping non-blank "Value" entries; other properties fall back to enum display
			// strings.
			if (Metadata.Instance.LookAheadBusinessPropertyInfo.ContainsKey(property.Id))
			{
				var temp = BusinessPropertyLookupValuesProvider.Instance.GetBusinessPropertyValues(property) as DataTable;
				if (temp != null)
				{
					validValues = temp.AsEnumerable().Where(r => r.Table.Columns.Contains("Value")).Select(r => r["Value"].ToString()).Where(s => !string.IsNullOrWhiteSpace(s)).ToList();
				}
			}
			else
			{
				var enumType = MetadataHelper.GetEnumType(property);
				if (enumType != null)
				{
					validValues = Enum.GetValues(enumType).OfType<Enum>().Select(x => EnumToDisplayConverter.ToDisplayString(x)).ToList();
				}
			}
			return validValues;
		}

		protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
		{
			// Data is reset first, so a schema-only call leaves an empty result with the fields
			// from DefineFields.
			this.CreateEmptyData();

			if (!schemaOnly)
			{
				_resultSet = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().ExecuteSearchAndProcessResults(_sql, _allData);
				// Calculated value columns are added after the query so they can be computed from
				// the returned columns.
				DataTableUtilities.AddCalculatedValueDataColumnsToTable(_resultSet, _properties.OfType<CalculatedValue>(), CustomFunctionService.CustomFunctions);

			    // Enum replacement runs before the date conversion; each step converts only
			    // columns whose resolved metadata is in _properties.
			    ReplaceEnumValuesWithNamesInResults();

                ConvertDateTimesToDateOrTimeOnlyInResults();
            }
		}

        private void ReplaceEnumValuesWithNamesInResults()
        {
            if (_resultSet == null)
                return;

            for (int columnIndex = 0; columnIndex < _resultSet.Columns.Count; columnIndex++)
            {
                DataColumn column = _resultSet.Columns[columnIndex];
                BusinessPropertyMetadata businessMetadata = null;
                // Any failure to read column metadata is swallowed, and that column is left
                // unchanged.
                try
                {
                    businessMetadata = DataTableUtilities.GetPropertyMetadata(column);
                }
                catch
                {
                }

                if (businessMetadata != null && businessMetadata.SourcePropertyId != Guid.Empty)
                {
                    businessMetadata = MetadataParser.ProxyPropertyService.GetSourceProperty(businessMetadata);
                }

                var enumType = businessMetadata != null ? MetadataHelper.GetEnumType(businessMetadata) : null;

                // Only non-string enum columns for visible selected properties are changed; the
                // column is retyped to string and fetched again by index because the conversion
                // replaces the DataColumn object.
                if (enumType != null && column.DataType != typeof(string) && !businessMetadata.Hide && this._properties.Contains(businessMetadata))
                {
                    // Convert to string only
                    DataTableUtilities.ConvertColumnType(_resultSet, column.ColumnName, typeof(string));
                    // Update column ref
                    column = _resultSet.Columns[columnIndex];

                    // Swapp enum name to display string
                    foreach (DataRow row in _resultSet.Rows)
                    {
                        var value = row.Field<string>(column);
                        if (!string.IsNullOrWhiteSpace(value))
                        {
                            try
                            {
                                // Enum.Parse accepts a member name or a numeric string; values
                                // that fail to parse keep their original text.
                                var enumValue = (Enum)Enum.Parse(enumType, value);
                                row[column] = EnumToDisplayConverter.ToDisplayString(enumValue);
                            }
                            catch (OverflowException)
                            {
                            }
                            catch (ArgumentNullException)
                            {
                            }
                            catch (ArgumentException)
                            {
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// DateTime columns of visible selected properties are reduced either to a short time
        /// string or to the date alone.
        /// </summary>
        private void ConvertDateTimesToDateOrTimeOnlyInResults()
        {
            if (_resultSet == null)
                return;

            for (int columnIndex = 0; columnIndex < _resultSet.Columns.Count; columnIndex++)
            {
                DataColumn column = _resultSet.Columns[columnIndex];
                BusinessPropertyMetadata businessMetadata = null;
                try
                {
                    businessMetadata = DataTableUtilities.GetPropertyMetadata(column);
                }
                catch
                {
                }

                if (businessMetadata != null && businessMetadata.SourcePropertyId != Guid.Empty)
                {
                    businessMetadata = MetadataParser.ProxyPropertyService.GetSourceProperty(businessMetadata);
                }

                if (businessMetadata != null && column.DataType == typeof(DateTime) && !businessMetadata.Hide && _properties.Contains(businessMetadata))
                {
                    // Time-only columns become string columns, and the column reference is fetched
                    // again after the retyping.
                    if (businessMetadata.IsTime)
                    {
                        // Convert to string only
                        DataTableUtilities.ConvertColumnType(_resultSet, column.ColumnName, typeof(string));
                        // Update column ref
                        column = _resultSet.Columns[columnIndex];
                    }
                    foreach (DataRow row in _resultSet.Rows)
                    {
                        if (businessMetadata.IsTime)
                        {
                            var value = row.Field<string>(column);
                            DateTime resulttime;
                            if (!String.IsNullOrWhiteSpace(value) && DateTime.TryParse(value, out resulttime))
                            {
                                // The "t" format gives the short time pattern of the current
                                // culture; text that fails to parse is left as is.
                                row[column] = resulttime.ToString("t");
                            }
                        }
                        else
                        {
                            var value = row.Field<DateTime?>(column);
                            if (value.HasValue)
                            {
                                try
                                {
                                    // Other dates keep their DateTime column and just have the
                                    // time part set to midnight.
                                    row[column] = value.Value.Date;
                                }
                                catch (Exception) { }
                            }
                        }
                    }

                }
            }
        }
	}
}
