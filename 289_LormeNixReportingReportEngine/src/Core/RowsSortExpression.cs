/*
 * Holds one row sort key as an expression and a direction, with extra handling when the expression
 * is a context sort function. ResolveContextSort has to run before ApplyContextSort can order
 * anything. It finds a DataSort through the context manager, evaluates the configuration and
 * prepares the sort with the rows' context parts. Until a sort instance is found, any two rows
 * that both have context parts compare equal.
 */
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LormeNix.Reporting.ReportEngine.Core
{
	internal class RowsSortExpression
	{
		private Expression _sortExpression;

		private bool _isAscending;

		private DataSort _sortInstance;

		private string _sortConfiguration;

		public Expression SortExpression => _sortExpression;

		public bool IsAscending => _isAscending;

		public bool IsContextSort
		{
			get
			{
				if (SortExpression.Expr is FunctionContextSort)
				{
					return true;
				}
				return false;
			}
		}

		internal RowsSortExpression(Expression sortExpression, bool isAscending)
		{
			_sortExpression = sortExpression;
			_isAscending = isAscending;
			_sortInstance = null;
			_sortConfiguration = string.Empty;
		}

		internal RowsSortExpression(Expression sortExpression)
			: this(sortExpression, isAscending: true)
		{
		}

		/// <summary>
		/// Evaluates the context part for each row. A row without one sorts before a row with one,
		/// and two rows without one compare equal. An expression that is not a context sort always
		/// gives 0. The result is clamped to -1, 0 or 1, so a Compare result of 7 becomes 1.
		/// </summary>
		public int ApplyContextSort(Report report, Row firstRow, Row secondRow)
		{
			FunctionContextSort functionContextSort = SortExpression.Expr as FunctionContextSort;
			int num = 0;
			if (functionContextSort != null)
			{
				DataContextPart dataContextPart = functionContextSort.ContextPartExpression.Evaluate(report, firstRow) as DataContextPart;
				DataContextPart dataContextPart2 = functionContextSort.ContextPartExpression.Evaluate(report, secondRow) as DataContextPart;
				if (dataContextPart == null)
				{
					if (dataContextPart2 != null)
					{
						num = -1;
					}
				}
				else if (dataContextPart2 == null)
				{
					num = 1;
				}
				else if (_sortInstance != null)
				{
					num = _sortInstance.Compare(dataContextPart, dataContextPart2);
				}
			}
			return Math.Max(Math.Min(num, 1), -1);
		}

		/// <summary>
		/// Returns whether a sort instance is available. The sort id and the configuration are
		/// evaluated once, with no row. Only the first sort returned is used. A failed parse or an
		/// empty lookup keeps any instance set by an earlier call.
		/// </summary>
		public bool ResolveContextSort(Report report, IContextManager contextManager, ICollection<Row> rows)
		{
			FunctionContextSort functionContextSort = _sortExpression.Expr as FunctionContextSort;
			if (contextManager != null && functionContextSort != null)
			{
				Guid result;
				bool flag = Guid.TryParse(functionContextSort.SortIdExpression.EvaluateString(report, null), out result);
				if (flag)
				{
					ReadOnlyCollection<Guid> contextIds = new ReadOnlyCollection<Guid>(new Guid[1]
					{
						result
					});
					ReadOnlyCollection<DataSort> sorts = contextManager.GetSorts(contextIds);
					if (sorts != null && sorts.Count > 0)
					{
						_sortInstance = sorts[0];
					}
				}
				if (functionContextSort.Configuration != null)
				{
					_sortConfiguration = functionContextSort.Configuration.EvaluateString(report, null);
					// A configuration that is only whitespace is turned into an empty string.
					if (string.IsNullOrWhiteSpace(_sortConfiguration))
					{
						_sortConfiguration = string.Empty;
					}
				}
				if (_sortInstance != null)
				{
					// Rows whose part is not a DataContextPart are left out, so the prepared list
					// can be shorter than rows.
					List<DataContextPart> list = new List<DataContextPart>(rows.Count);
					foreach (Row row in rows)
					{
						if (functionContextSort.ContextPartExpression.Evaluate(report, row) is DataContextPart item)
						{
							list.Add(item);
						}
					}
					_sortInstance.Prepare(list.AsReadOnly(), _sortConfiguration);
				}
			}
			return _sortInstance != null;
		}
	}
}
