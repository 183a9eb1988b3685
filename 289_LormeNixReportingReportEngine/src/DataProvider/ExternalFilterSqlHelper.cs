namespace LormeNix.Reporting.ReportEngine.DataProvider
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Text;
	using LormeNix.Reporting.ReportEngine.Integration;
	using LormeNix.Reporting.ReportEngine.Resources;

	/// <summary>
	/// Utility class used to help data providers work with filter clauses.
	/// </summary>
	public class ExternalFilterSqlHelper
	{
		#region Helper Methods
		/// <summary>
		/// Gets the SQL WHERE clause operator for a given operator.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This method only supports the few filters that map directly into SQL WHERE clauses; use
		/// the <see cref="IsSimpleWhereClauseOperator"/> method to determine if a given filter operator
		/// can be represented by a WHERE clause.
		/// </para>
		/// </remarks>
		/// <param name="operatorType">The operator type.</param>
		/// <param name="filterValue">The value of the proposed filter.</param>
		/// <returns>SQL operator to use.</returns>
		public static string GetFilterSqlOperator(FilterOperatorEnum operatorType, object filterValue)
		{
			string clauseOperator = null;

			switch (operatorType)
			{
				case FilterOperatorEnum.Equal:
					if (filterValue == null)
						clauseOperator = "IS NULL";
					else
						clauseOperator = "=";
					break;
				case FilterOperatorEnum.Like:
				case FilterOperatorEnum.Regex:
					clauseOperator = "LIKE";
					break;
				case FilterOperatorEnum.NotEqual:
					if (filterValue == null)
						clauseOperator = "IS NOT NULL";
					else
						clauseOperator = "<>";
					break;
				case FilterOperatorEnum.GreaterThan:
					clauseOperator = ">";
					break;
				case FilterOperatorEnum.GreaterThanOrEqual:
					clauseOperator = ">=";
					break;
				case FilterOperatorEnum.LessThan:
					clauseOperator = "<";
					break;
				case FilterOperatorEnum.LessThanOrEqual:
					clauseOperator = "<=";
					break;
				case FilterOperatorEnum.In:
				case FilterOperatorEnum.Between:
				case FilterOperatorEnum.NotIn:
					throw new NotSupportedException(string.Format(EngineResourceHelper.GetResourceString("ExternalFilterSqlHelper_ComplexWhereClauseOperatorFormat"), operatorType.ToString()));
				default:
					throw new NotSupportedException(string.Format(EngineResourceHelper.GetResourceString("ExternalFilterSqlHelper_NonWhereClauseOperatorFormat"), operatorType.ToString()));
			}

			return clauseOperator;
		}

		/// <summary>
		/// Determines whether the specified operator type is a basic where clause operator.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This method indicates if the given <paramref name="operatorType"/> can be processed into
		/// a WHERE clause for SQL queries. More sophisticated data providers perhaps a web service that
		/// support TOP(x) syntax or can return paged results may support other filters.
		/// </para>
		/// </remarks>
		/// <param name="operatorType">Type of the operator.</param>
		/// <returns><c>True</c> if it can be represented by a basic WHERE clause.</returns>
		public static bool IsSimpleWhereClauseOperator(FilterOperatorEnum operatorType)
		{
			if(operatorType <= FilterOperatorEnum.LessThanOrEqual || operatorType == FilterOperatorEnum.Regex)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Tries to extract the field name from the result filter expression.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Filter expressions hold a list of elements which describe the field, delimited by the
		/// "!" character. The field name is taken from the second element.
		/// </para>
		/// </remarks>
		/// <param name="expression">The expression.</param>
		/// <param name="fieldName">Name of the field.</param>
		/// <returns>True if the name was successfully extracted.</returns>
		public static bool TryExtractFieldName(string expression, out string fieldName)
		{
			string[] paths = expression.Split('!');

			if (paths.Length >= 2)
			{
				fieldName = paths[1];
				return true;
			}

			fieldName = string.Empty;
			return false;
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="ExternalFilterSqlHelper"/> class.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This generates the elements suitable for embedded queries for this data provider. The consumer
		/// should use the <code>ToString</code> method to see what it produces, while it may be nothing,
		/// returning nothing doesn't indicate it was successful - the caller can look at <see cref="SelectSuffix"/>,
		/// <see cref="FilterClause"/> and <see cref="OrderClause"/> separately though to adapt how
		/// it builds its queries.
		/// </para>
		/// </remarks>
		/// <exception cref="System.NotSupportedException"></exception>
		/// <param name="filter">The filter.</param>
		public ExternalFilterSqlHelper(IEnumerable<ExternalFilterClause> filter)
		{
			// Build a WHERE clause for all of the filters. This isn't appropriate if there is more than
			// one filter that can be represented with ORDER BY/TOP(x) constructs.
			List<string> clauses = new List<string>();
			foreach (ExternalFilterClause clause in filter)
			{
				string clauseOperator = null;
				string selectSuffix = null;
				string orderClauseSnippet = null;

				switch (clause.Operator)
				{
					// Simple WHERE clause indicators
					case FilterOperatorEnum.Equal:
					case FilterOperatorEnum.Like:
					case FilterOperatorEnum.NotEqual:
					case FilterOperatorEnum.GreaterThan:
					case FilterOperatorEnum.GreaterThanOrEqual:
					case FilterOperatorEnum.LessThan:
					case FilterOperatorEnum.LessThanOrEqual:
					case FilterOperatorEnum.Regex:
						clauseOperator = GetFilterSqlOperator(clause.Operator, clause.FilterValue);
						break;

					// TOP(N) and BOTTOM(N)
					case FilterOperatorEnum.TopN:
						selectSuffix = string.Format(CultureInfo.InvariantCulture, " TOP({0:D})", clause.FilterValue);
						orderClauseSnippet = string.Format("ORDER BY {0} DESC", clause.InputField);
						break;

					case FilterOperatorEnum.BottomN:
						selectSuffix = string.Format(CultureInfo.InvariantCulture, " TOP({0:D})", clause.FilterValue);
						orderClauseSnippet = string.Format("ORDER BY {0} ASC", clause.InputField);
						break;

					case FilterOperatorEnum.TopPercent:
						selectSuffix = string.Format(CultureInfo.InvariantCulture, " TOP({0:F}) PERCENT", clause.FilterValue);
						orderClauseSnippet = string.Format("ORDER BY {0} DESC", clause.InputField);
						break;

					case FilterOperatorEnum.BottomPercent:
						selectSuffix = string.Format(CultureInfo.InvariantCulture, " TOP({0:F}) PERCENT", clause.FilterValue);
						orderClauseSnippet = string.Format("ORDER BY {0} ASC", clause.InputField);
						break;

					case FilterOperatorEnum.In:
					case FilterOperatorEnum.NotIn:
						clauses.Add(BuildInOrNotInClause(clause));
						break;

					case FilterOperatorEnum.Between:
						clauses.Add(string.Format(CultureInfo.InvariantCulture, "({0} >= {1}) AND ({0} <= {2})", clause.InputField, ExpressValueAsSql(clause.InputFieldType, clause.LowerFilterBounds), ExpressValueAsSql(clause.InputFieldType, clause.UpperFilterBounds)));
						break;

					case FilterOperatorEnum.Unknown:
					default:
						throw new NotSupportedException();
				}

				// Did we have a simple filter value? If so apply the filter as part of the WHERE clause
				if (clauseOperator != null)
				{
					// Note we have separate because we need to use IS NULL per the T-SQL standard
					if (clause.FilterValue == null && clauseOperator.Contains("NULL"))
						clauses.Add(string.Format("{0} {1}", clause.InputField, clauseOperator));
					else
						clauses.Add(string.Format("{0} {1} {2}", clause.InputField, clauseOperator, ExpressValueAsSql(clause.InputFieldType, clause.FilterValue)));
				}
				// No, did we end up with the SELECT/ORDER BY fragments? If so, assume these are from a TOP(N)
				// style filter. Right now only one is supported.
				else if (selectSuffix != null && orderClauseSnippet != null)
				{
					if (_selectSuffix == null && _orderClause == null)
					{
						_selectSuffix = selectSuffix;
						_orderClause = orderClauseSnippet;
					}
					else
						throw new NotSupportedException(EngineResourceHelper.GetResourceString("ExternalFilterSqlHelper_MultipleOrderConditions"));
				}
			}

			// If there was no SELECT clause actions, make it an empty string
			if (_selectSuffix == null)
				_selectSuffix = string.Empty;

			// If no ORDER BY clause, make it an empty string
			if (_orderClause == null)
				_orderClause = string.Empty;

			// Finish the WHERE clause(s)
			if (clauses.Count > 0)
			{
				StringBuilder where = new StringBuilder();
				bool isFirst = true;
				foreach (string clause in clauses)
				{
					if (isFirst)
						isFirst = false;
					else
						where.Append(" AND ");

					where.Append('(');
					where.Append(clause);
					where.Append(')');
				}

				_filterClause = where.ToString();
			}
			else
				_filterClause = string.Empty;
		}

		/// <summary>
		/// Expresses the value as a SQL filter value.
		/// </summary>
		/// <param name="dataType">Type of the data.</param>
		/// <param name="value">The value.</param>
		/// <returns>Converted SQL token.</returns>
		private string ExpressValueAsSql(TypeCode dataType, object value)
		{
			switch (dataType)
			{
				case TypeCode.Boolean:
					return (Convert.ToBoolean(value) ? "1" : "0");
				case TypeCode.Char:
					return string.Format(CultureInfo.InvariantCulture, "'{0}'", Convert.ToString(Convert.ToChar(value), CultureInfo.InvariantCulture).Replace(_singleQuote, _doubleSingleQuote));
				case TypeCode.DBNull:
					return "NULL";
				case TypeCode.DateTime:
					{
						DateTime dt = Convert.ToDateTime(value);
						return string.Format(CultureInfo.InvariantCulture, "'{0:D4}-{1:D2}-{2:D2}T{3:D2}:{4:D2}:{5:D2}'", dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
					}
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					if (value == null || value is DBNull || IsNumericValue(value))
						return Convert.ToString(value, CultureInfo.InvariantCulture);
					return Convert.ToString(Convert.ChangeType(value, dataType, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
				case TypeCode.String:
					{
						string stringResult = Convert.ToString(value, CultureInfo.InvariantCulture);

						if (stringResult.Contains(_singleQuote))
							stringResult = stringResult.Replace(_singleQuote, _doubleSingleQuote);

						stringResult = _singleQuote + stringResult + _singleQuote;

						return stringResult;
					}
				default:
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Determines whether the value is of a numeric primitive type.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns><c>True</c> if the value is numeric.</returns>
		private static bool IsNumericValue(object value)
		{
			IConvertible convertible = value as IConvertible;
			if (convertible == null)
				return false;

			TypeCode typeCode = convertible.GetTypeCode();
			return typeCode >= TypeCode.SByte && typeCode <= TypeCode.Decimal;
		}

		/// <summary>
		/// Determines whether the text is already a complete, properly escaped SQL string literal.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <returns><c>True</c> if the text can be used as a literal without further quoting.</returns>
		private static bool IsQuotedSqlLiteral(string text)
		{
			if (string.IsNullOrEmpty(text) || text.Length < 2 || text[0] != _singleQuote[0] || text[text.Length - 1] != _singleQuote[0])
				return false;

			string inner = text.Substring(1, text.Length - 2).Replace(_doubleSingleQuote, string.Empty);
			return !inner.Contains(_singleQuote);
		}

		/// <summary>
		/// Builds the in or not in clause.
		/// </summary>
		/// <param name="clause">The clause.</param>
		/// <returns>The full SQL token.</returns>
		private string BuildInOrNotInClause(ExternalFilterClause clause)
		{
			StringBuilder builder = new StringBuilder();

			if (clause.Operator == FilterOperatorEnum.In)
				builder.AppendFormat("{0} IN (", clause.InputField);
			else
				builder.AppendFormat("{0} NOT IN (", clause.InputField);

			bool isFirst = true;
			foreach (object filterValue in clause.FilterValues)
			{
				if (isFirst)
					isFirst = false;
				else
					builder.Append(", ");

				builder.Append(ExpressValueAsSql(clause.InputFieldType, filterValue));
			}

			builder.Append(")");
			return builder.ToString();
		}
		/// <summary>
		/// Returns a <see cref="string" /> that represents the SQL elements defined by this helper.
		/// </summary>
		/// <returns>
		/// A <see cref="string" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();

			builder.Append("SELECT");
			if (!string.IsNullOrEmpty(_selectSuffix))
			{
				builder.Append(' ');
				builder.Append(_selectSuffix);
			}
			builder.Append(" [fields] FROM [table]");

			if (!string.IsNullOrEmpty(_filterClause))
			{
				builder.Append(" WHERE ");
				builder.Append(_filterClause);
			}

			if (!string.IsNullOrEmpty(_orderClause))
			{
				builder.Append(' ');
				builder.Append(_orderClause);
			}

			return builder.ToString();
		}
		#endregion

		#region Member Variables
		const string _singleQuote = "'";
		const string _doubleSingleQuote = "''";

		string _selectSuffix;
		string _filterClause;
		string _orderClause;
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets the select suffix.
		/// </summary>
		/// <remarks>
		/// <para>An empty string is returned if there is no suffix to generate.</para>
		/// </remarks>
		/// <value>The select suffix.</value>
		public string SelectSuffix
		{
			get { return _selectSuffix; }
		}

		/// <summary>
		/// Gets the filter clause.
		/// </summary>
		/// <value>The filter clause.</value>
		public string FilterClause
		{
			get { return _filterClause; }
		}

		/// <summary>
		/// Gets the order clause.
		/// </summary>
		/// <value>The order clause.</value>
		public string OrderClause
		{
			get { return _orderClause; }
		}
		#endregion
	}
}
