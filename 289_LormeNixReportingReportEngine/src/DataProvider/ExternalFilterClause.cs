namespace LormeNix.Reporting.ReportEngine.DataProvider
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Text;
	using LormeNix.Reporting.ReportEngine.Core;
	using LormeNix.Reporting.ReportEngine.Integration;
	using LormeNix.Reporting.ReportEngine.Resources;

	/// <summary>
	/// Represents a pre-parsed clause used to pass filters to external (data provider) queries.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Data integration into the report engine is designed to limit the amount of data loaded from an external
	/// source. The design optimally will use those filters, provided in the FilterExpressions property, to
	/// explicitly limit the set of data returned by the source and optimize performance. Even if the
	/// data provider does not have optimized support for external filters they should filter data as much as
	/// possible to avoid wasted processing.
	/// </para>
	/// <para>
	/// Each ExternalFilterClause is part of the same query; in other words, the external filters should be
	/// treated as 'and'ed together. Filtering is unidirectional between the query definition and the
	/// reportfilter definition; even if a data provider cannot push a filter down into the query, the data
	/// filter should still support the filter predicate and reduce the data - the results will <i>always</i>
	/// be re-filtered as part of the overall processing pipeline.
	/// </para>
	/// </remarks>
	public class ExternalFilterClause
	{
		/// <summary>
		/// Gets the input field.
		/// </summary>
		/// <value>The input field.</value>
		public string InputField
		{
			get { return _inputField; }
		}

		/// <summary>
		/// Gets the data type of the input field.
		/// </summary>
		/// <value>The data type of the input field.</value>
		public TypeCode InputFieldType
		{
			get { return _inputFieldType; }
		}

		/// <summary>
		/// Gets the filter operator.
		/// </summary>
		/// <value>The filter operator.</value>
		public FilterOperatorEnum Operator
		{
			get { return _operator; }
		}

		/// <summary>
		/// Gets the filter value.
		/// </summary>
		/// <value>The filter value.</value>
		public object FilterValue
		{
			get { return _filterValues[0]; }
		}

		/// <summary>
		/// Gets the lower filter bounds.
		/// </summary>
		/// <value>The lower filter bounds.</value>
		public object LowerFilterBounds
		{
			get { return _filterValues[0]; }
		}

		/// <summary>
		/// Gets the upper filter bounds.
		/// </summary>
		/// <value>The upper filter bounds.</value>
		public object UpperFilterBounds
		{
			get { return _filterValues[1]; }
		}

		/// <summary>
		/// Gets the filter values.
		/// </summary>
		/// <value>The filter values.</value>
		public IList FilterValues
		{
			get { return _filterValues; }
		}

		/// <summary>
		/// Gets a value indicating whether the filter clause is structurally valid.
		/// </summary>
		/// <remarks>Used internally to optimize data providers; if a clause is structurally invalid
		/// the error will be reported to the user by the report engine. By checking here it can avoid calling
		/// a data provider with invalid filters. This is particularly useful if special SQL query handling
		/// is provided.</remarks>
		/// <value>
		/// 	<c>true</c> if this instance is valid; otherwise, <c>false</c>.
		/// </value>
		internal bool IsValid
		{
			get
			{
				return !string.IsNullOrEmpty(_inputField) &&
					_inputFieldType != TypeCode.Empty &&
					_operator != FilterOperatorEnum.Unknown &&
					_filterValues.Count > 0;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExternalFilterClause" /> class.
		/// </summary>
		/// <param name="filter">The filter.</param>
		/// <param name="report">The report.</param>
		/// <param name="row">The row.</param>
		internal ExternalFilterClause(Filter filter, Report report, Row row)
		{
			// Make sure that all of the filter fields are properly initialized
			_inputField = string.Empty;
			_inputFieldType = TypeCode.Empty;
			_operator = FilterOperatorEnum.Unknown;
			_filterValues = _emptyFilterValues;

			// Get the field definition from the filter expression; this must be
			// a reference to a simple field value - external evaluation cannot
			// handle complex expression.
			FunctionField fldExpr = filter.FilterExpression.Expr as FunctionField;
			if(fldExpr == null)
				report.Log.LogError(4, EngineResourceHelper.GetResourceString("ExternalFilterClause_SimpleFieldsOnly"));
			else
			{
				_inputField = fldExpr.Fld.DataField;
				_inputFieldType = fldExpr.Fld.Type;
			}

			// Extract out the value
			_operator = filter.FilterOperator;
			IList<FilterValue> filterValueNodes = filter.FilterValues.Items;

			if (_operator == FilterOperatorEnum.Unknown)
			{
				string logErrorRes = EngineResourceHelper.GetResourceString("ExternalFilterClause_UnsupportedFilterOperation");
				report.Log.LogError(4, string.Format(logErrorRes, _operator));
			}
			else if (_operator == FilterOperatorEnum.Between)
			{
				if (filterValueNodes.Count < 2)
					report.Log.LogError(4, EngineResourceHelper.GetResourceString("ExternalFilterClause_BetweenNeedsTwoValues"));
				else
				{
					object[] args = new object[2];
					args[0] = filterValueNodes[0].Expression.Evaluate(report, row);
					args[1] = filterValueNodes[1].Expression.Evaluate(report, row);

					_filterValues = args;
				}
			}
			else if (_operator == FilterOperatorEnum.In || _operator == FilterOperatorEnum.NotIn)
			{
				if (filterValueNodes.Count < 1)
					report.Log.LogError(4, EngineResourceHelper.GetResourceString("ExternalFilterClause_InNeedsOneOrMoreValues"));
				else
				{
					object[] args = new object[filterValueNodes.Count];
					for (int iLoop = 0; iLoop < filterValueNodes.Count; ++iLoop)
						args[iLoop] = filterValueNodes[iLoop].Expression.Evaluate(report, row);

					if (filterValueNodes.Count == 1)
					{
						ArrayList list = args[0] as ArrayList;
						if (list != null && list.Count > 0)
						{
							args = new object[list.Count];
							for (int iLoop = 0; iLoop < list.Count; ++iLoop)
								args[iLoop] = list[iLoop];
						}
					}

					_filterValues = args;
				}
			}
			else if (filterValueNodes.Count > 0)
			{
				object[] args = new object[1];
				args[0] = filterValueNodes[0].Expression.Evaluate(report, row);

				_filterValues = args;
			}
			else
				report.Log.LogError(4, EngineResourceHelper.GetResourceString("ExternalFilterClause_NoFilterValues"));
		}

		/// <summary>
		/// Returns a <see cref="string"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="string"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			if (!IsValid)
				return "[Invalid]";

			StringBuilder builder = new StringBuilder();

			builder.Append(_inputField);

			string filterOperator;
			switch (_operator)
			{
				case LormeNix.Reporting.ReportEngine.Integration.FilterOperatorEnum.Equal:
					filterOperator = "=";
					break;
				case LormeNix.Reporting.ReportEngine.Integration.FilterOperatorEnum.Like:
					filterOperator = "LIKE";
					break;
				case LormeNix.Reporting.ReportEngine.Integration.FilterOperatorEnum.NotEqual:
					filterOperator = "<>";
					break;
				case LormeNix.Reporting.ReportEngine.Integration.FilterOperatorEnum.GreaterThan:
					filterOperator = ">";
					break;
				case LormeNix.Reporting.ReportEngine.Integration.FilterOperatorEnum.GreaterThanOrEqual:
					filterOperator = ">=";
					break;
				case LormeNix.Reporting.ReportEngine.Integration.FilterOperatorEnum.LessThan:
					filterOperator = "<";
					break;
				case LormeNix.Reporting.ReportEngine.Integration.FilterOperatorEnum.LessThanOrEqual:
					filterOperator = "<=";
					break;
				case LormeNix.Reporting.ReportEngine.Integration.FilterOperatorEnum.Regex:
					filterOperator = "MATCH";
					break;
				case LormeNix.Reporting.ReportEngine.Integration.FilterOperatorEnum.TopN:
					builder.AppendFormat(" Top({0})", _filterValues[0]);
					return builder.ToString();
				case LormeNix.Reporting.ReportEngine.Integration.FilterOperatorEnum.BottomN:
					builder.AppendFormat(" Bottom({0})", _filterValues[0]);
					return builder.ToString();
				case LormeNix.Reporting.ReportEngine.Integration.FilterOperatorEnum.TopPercent:
					builder.AppendFormat(" Top({0}%)", _filterValues[0]);
					return builder.ToString();
				case LormeNix.Reporting.ReportEngine.Integration.FilterOperatorEnum.BottomPercent:
					builder.AppendFormat(" Bottom({0}%)", _filterValues[0]);
					return builder.ToString();
				case LormeNix.Reporting.ReportEngine.Integration.FilterOperatorEnum.In:
					BuildInOrNotInClause(builder, "IN");
					return builder.ToString();
				case LormeNix.Reporting.ReportEngine.Integration.FilterOperatorEnum.NotIn:
					BuildInOrNotInClause(builder, "NOT IN");
					return builder.ToString();
				case LormeNix.Reporting.ReportEngine.Integration.FilterOperatorEnum.Between:
					builder.AppendFormat(" BETWEEN {0} and {1}", _filterValues[0], _filterValues[1]);
					return builder.ToString();
				default:
					filterOperator = "?";
					break;
			}

			builder.AppendFormat(" {0} {1}", filterOperator, _filterValues[0]);
			return builder.ToString();
		}

		/// <summary>
		/// Builds the in or not in clause.
		/// </summary>
		/// <param name="clause">The clause.</param>
		/// <param name="typeText">The type text.</param>
		private void BuildInOrNotInClause(StringBuilder clause, string typeText)
		{
			clause.AppendFormat(" {0} ({1}", typeText, _filterValues[0]);

			for (int iLoop = 1; iLoop < _filterValues.Count; ++iLoop)
				clause.AppendFormat(", {0}", _filterValues[iLoop]);

			clause.Append(')');
		}

		#region Member Variables
		private string _inputField;
		private TypeCode _inputFieldType;
		private FilterOperatorEnum _operator;
		private IList _filterValues;

		private static IList _emptyFilterValues = new object[0];
		#endregion
	}
}
