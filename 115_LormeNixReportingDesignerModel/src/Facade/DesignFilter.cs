/*
 * Wraps RDL filter nodes in designer objects that raise property-change notifications while
 * writing most edits straight through to the underlying RDL node. DesignFilter builds
 * DesignExpression and DesignFilterValues wrappers over the node's expression and value list,
 * creating them when the node lacks them, so the wrappers and the node share the same children.
 * DesignFilters and DesignFilterValues are collections whose CreateItem turns each RDL item into
 * its wrapper. DesignFilters also renders an AND-joined summary string, and ToXml writes a filter
 * back as a Filter element holding its expression, operator, values and optional external flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using RDL = LormeNix.Reporting.ReportEngine.Core;
using Integration = LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.ReportEngine.Core;
using System.Xml;
using System.Linq;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Facade
{
	/// <summary>
	/// A Filter element
	/// </summary>
	[Serializable]
	public class DesignFilter : BaseDesignItem
	{
		/// <summary>
		/// FilterOperator, FilterOperatorSingleRow and ForExternalFiltering keep no copy of their
		/// own and read and write this node directly.
		/// </summary>
		private RDL.Filter _rdlFilter;
		private DesignExpression _filterExpression;
		private DesignFilterValues _filterValues;
		/// <summary>
		/// This flag is held only in the wrapper; neither the RDL node nor ToXml sees it.
		/// </summary>
		private Boolean _externalFilterCandidate;

		internal DesignFilter(BaseDesignItem parent, RDL.Filter rdlFilter)
			: base(parent, rdlFilter)
		{
			_rdlFilter = rdlFilter;
			// A missing expression is replaced with a new String expression before wrapping, so
			// the wrapper and the node refer to the same expression object.
			if (_rdlFilter.FilterExpression == null)
				_rdlFilter.FilterExpression = CreateRDLExpression(ExpressionType.String);

			_filterExpression = new DesignExpression(this, _rdlFilter.FilterExpression);
			// A missing value list is created here, so FilterValues, IsPopulated and
			// IsValidForExternal can reach the list's items without a null check.
			if (_rdlFilter.FilterValues == null)
				_rdlFilter.FilterValues = CreateRDLFilterValues();
			_filterValues = new DesignFilterValues(this, _rdlFilter.FilterValues);
		}

		/// <summary>
		/// <see cref="RDL.Filter.FilterExpression"/>
		/// </summary>
		[Expandable(ExpansionMode.NotVisible)]
		[Comparable(ExpansionMode.VisibleOnly)]
		public DesignExpression FilterExpression
		{
			get { return _filterExpression; }
			set
			{
				// Swaps the wrapper and points _rdlFilter.FilterExpression at the new wrapper's node,
				// so ToXml and IsValidForExternal read the same expression.
				if (_filterExpression != value)
				{
					_filterExpression = value;
					_rdlFilter.FilterExpression = value == null ? null : value.Link as RDL.Expression;
					OnPropertyChanged("FilterExpression");
				}
			}
		}

		/// <summary>
		/// <see cref="RDL.Filter.FilterOperator"/>
		/// </summary>
		[Expandable(ExpansionMode.NotVisible)]
		[Comparable(ExpansionMode.VisibleOnly)]
		public Integration.FilterOperatorEnum FilterOperator
		{
			get { return _rdlFilter.FilterOperator; }
			set
			{
				// Comparing before assigning means setting the same value raises no change
				// notification.
				if (_rdlFilter.FilterOperator != value)
				{
					_rdlFilter.FilterOperator = value;
					OnPropertyChanged("FilterOperator");
				}
			}
		}
		/// <summary>
		/// <see cref="RDL.Filter.FilterValues"/>
		/// </summary>
		[Expandable(ExpansionMode.NotVisible)]
		public ObservableCollection<DesignFilterValue> FilterValues
		{
			get { return _filterValues; }
		}

		/// <summary>
		/// <see cref="RDL.Filter.FilterOperatorSingleRow"/>
		/// </summary>
		[Expandable(ExpansionMode.NotVisible)]
		public Boolean FilterOperatorSingleRow
		{
			get { return _rdlFilter.FilterOperatorSingleRow; }
			set
			{
				if (_rdlFilter.FilterOperatorSingleRow != value)
				{
					_rdlFilter.FilterOperatorSingleRow = value;
					OnPropertyChanged("FilterOperatorSingleRow");
				}
			}
		}

		/// <summary>
		/// Null means unset, and ToXml then leaves out the ForExternalFiltering element.
		/// </summary>
		[Expandable(ExpansionMode.NotVisible)]
		[Comparable(ExpansionMode.VisibleOnly)]
		public Boolean? ForExternalFiltering
		{
			get { return _rdlFilter.ForExternalFiltering; }
			set
			{
				if (_rdlFilter.ForExternalFiltering != value)
				{
					_rdlFilter.ForExternalFiltering = value;
					OnPropertyChanged("ForExternalFiltering");
				}
			}
		}

		/// <summary>
		/// Whether the field is marked as external
		/// </summary>
		[Expandable(ExpansionMode.NotVisible)]
		public Boolean ExternalFilterCandidate
		{
			get { return _externalFilterCandidate; }
			set
			{
				if (_externalFilterCandidate != value)
				{
					_externalFilterCandidate = value;
					OnPropertyChanged("ExternalFilterCandidate");
				}
			}
		}

		/// <summary>
		/// Whether the field is valid for external filtering.
		/// </summary>
		[Expandable(ExpansionMode.NotVisible)]
		public Boolean IsValidForExternal
		{
			get
			{
				// Each rejection returns early, in order: constant expression, invalid expression,
				// expression that is not a FunctionField, empty DataField or Unknown field type,
				// then operator and values. For example, a valid field expression with operator
				// Equal and no values passes every check up to HasValue, which is false, so the
				// result is false.
				if (FilterExpression.IsConstantExpression())
					return false;

				if (!FilterExpression.IsValidExpression)
					return false;

				FunctionField func = _rdlFilter.FilterExpression.Expr as FunctionField;
				if (func == null)
					return false;

				Boolean HasField = !String.IsNullOrEmpty(func.Fld.DataField) && func.Fld.Type != RDL.FieldTypeEnum.Unknown;
				if (!HasField)
					return false;

				Boolean ValidOp = _rdlFilter.FilterOperator != Integration.FilterOperatorEnum.Unknown;
				Boolean HasValue = _rdlFilter.FilterValues.Items.Count > 0;

				// HasField is already true at this point; only ValidOp and HasValue can still make
				// the result false.
				return HasField && ValidOp && HasValue;
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		internal override Boolean IsPopulated
		{
			get
			{
				// All three parts must hold; an expression and values that are populated with
				// operator Unknown still give false.
				return _filterExpression.IsPopulated &&
					_rdlFilter.FilterOperator != Integration.FilterOperatorEnum.Unknown &&
					_filterValues.IsPopulated;
			}
		}

		/// <summary>
		/// Elements are written in the order FilterExpression, Operator (the enum name from
		/// ToString), FilterValues and then ForExternalFiltering; FilterOperatorSingleRow and
		/// ExternalFilterCandidate are not written.
		/// </summary>
		internal override void ToXml(XmlWriter writer)
		{
			writer.WriteStartElement("Filter");

			RdlPersistenceHelper.Serialize(writer, "FilterExpression", _filterExpression);
			writer.WriteElementString("Operator", FilterOperator.ToString());

			_filterValues.ToXml(writer);

			if (ForExternalFiltering.HasValue)
				writer.WriteElementString("ForExternalFiltering", ForExternalFiltering.Value.ToString());

			writer.WriteEndElement();
		}
		/// <summary>
		/// Get the collection of DesignItem(s) for this element for Matching elements in the archives.
		/// </summary>
		/// <returns></returns>
		public override List<BaseDesignItem> GetComparisonChildren()
		{
			// The values are appended to the base children so that comparison matches each value
			// item separately.
			List<BaseDesignItem> collection = base.GetComparisonChildren();
			collection.AddRange(FilterValues);
			return collection;
		}

		/// <summary>
		/// Create a new DesignFilter as a Child of an existing DesignItem
		/// </summary>
		public static DesignFilter CreateInstance(BaseDesignItem parent)
		{
			// A new Filter fragment is bound to the parent's node, and the constructor then adds
			// the expression and the value list.
			XmlNode rdl = CreateRDLFragment("<Filter/>");
			RDL.Filter rdlFilter = new RDL.Filter(parent.GetOwnerReport(), parent.Link, rdl);
			return new DesignFilter(parent, rdlFilter);
		}

		public DesignFilterValue CreateDesignFilterValue()
		{
			XmlNode rdl = CreateRDLFragment("<FilterValue/>");
			// The value is created with this filter as its parent but is not added to
			// FilterValues; a caller must pass it to AddDesignFilterValue or UpdateValues.
			RDL.FilterValue rdlFilter = new RDL.FilterValue(GetOwnerReport(), Link, rdl);
			return new DesignFilterValue(this, rdlFilter);
		}

		public void AddDesignFilterValue(DesignFilterValue newFilterValue)
		{
			this.FilterValues.Add(newFilterValue);
		}

		/// <summary>
		/// Replaces the current list of values in this filter with the values in the specified list.
		/// </summary>
		public void UpdateValues(ICollection<DesignFilterValue> updatedValues)
		{
			// A new FilterValues node built from the given values replaces both the RDL list and
			// the wrapper, so a reference to the old FilterValues collection no longer changes
			// this filter.
			XmlNode rdl = CreateRDLCollection("FilterValues", updatedValues);
			FilterValues rdlFilterValues = new FilterValues(GetOwnerReport(), Link, rdl);

			_rdlFilter.FilterValues = rdlFilterValues;
			_filterValues = new DesignFilterValues(this, rdlFilterValues);
			OnPropertyChanged("FilterValues");
		}

		/// <summary>
		/// Between needs 2 values, In and NotIn return Int32.MaxValue so that any count stays
		/// within the limit, and every other operator needs 1.
		/// </summary>
		public Int32 RequiredValues()
		{
			if (this.FilterOperator == LormeNix.Reporting.ReportEngine.Integration.FilterOperatorEnum.Between)
				return 2;

			if (this.FilterOperator == LormeNix.Reporting.ReportEngine.Integration.FilterOperatorEnum.NotIn ||
				this.FilterOperator == LormeNix.Reporting.ReportEngine.Integration.FilterOperatorEnum.In)
				return Int32.MaxValue;

			return 1;
		}
	}

	/// <summary>
	/// Encapsulation of Multiple Filters.  An implicit 'AND' is used when evaluating multiple filters.
	/// </summary>
	[Serializable]
	internal class DesignFilters : ObservableFacadeCollection<DesignFilter, RDL.Filter>
	{
		private RDL.Filters _rdlFilters;
		/// <summary>
		/// The base collection is given rdlFilters.Items, so adding or removing filters goes
		/// through that item list.
		/// </summary>
		internal DesignFilters(BaseDesignItem parent, RDL.Filters rdlFilters)
			: base("Filters", parent, rdlFilters.Items)
		{
			_rdlFilters = rdlFilters;
		}
		protected internal override DesignFilter CreateItem(BaseDesignItem parent, RDL.Filter rdlItem)
		{
			return new LormeNix.Reporting.DesignerModel.Facade.DesignFilter(parent, rdlItem);
		}

		/// <summary>
		/// Returns an string suitable for displaying in the properties browser.
		/// </summary>
		public override string ToString()
		{
			StringBuilder SB = new StringBuilder();
			// An empty collection gives an empty string rather than a partial summary.
			if (this.Count == 0)
				return String.Empty;

			LormeNix.Reporting.DesignerModel.Converters.FilterOperatorConverter filterConverter = new LormeNix.Reporting.DesignerModel.Converters.FilterOperatorConverter();
			// Two filters with expressions e1 and e2, operators o1 and o2, and values v1, v2 and
			// v3 render as "e1 o1 v1, v2 AND e2 o2 v3". The AND word comes from the resource
			// string, and values with empty expression text are skipped.
			foreach (DesignFilter filter in this.Items)
			{
				if (SB.Length > 0)
					SB.Append(" " + ReportingResourceHelper.GetResourceString("DesignerModel_DesignFilters_AND") + " ");

				StringBuilder filterValues = new StringBuilder();
				if (filter.FilterValues != null)
				{
					foreach (DesignFilterValue val in filter.FilterValues)
					{
						if (val.FilterValueExpression.Expression.Length > 0)
						{
							if (filterValues.Length != 0)
								filterValues.Append(", ");

							filterValues.Append(val.FilterValueExpression.Expression);
						}
					}
				}

				SB.Append(filter.FilterExpression.Expression);
				// The operator text comes from FilterOperatorConverter rather than the enum name
				// that ToXml writes.
				SB.AppendFormat(" {0} ", filterConverter.ConvertToString(filter.FilterOperator));
				SB.Append(filterValues.ToString());
			}

			return SB.ToString();
		}
	}

	/// <summary>
	/// A value to match.
	/// </summary>
	[Serializable]
	public class DesignFilterValue : BaseDesignItem
	{
		private DesignExpression _filterValueExpression;

		internal DesignFilterValue(BaseDesignItem parent, RDL.FilterValue rdlFilterValue)
			: base(parent, rdlFilterValue)
		{
			if (rdlFilterValue.Expression == null)
				rdlFilterValue.Expression = CreateRDLExpression(ExpressionType.String);

			_filterValueExpression = new DesignExpression(this, rdlFilterValue.Expression);
		}

		/// <summary>
		/// <see cref="RDL.Filter.FilterValue"/>
		/// </summary>
		[Expandable(ExpansionMode.NotVisible)]
		[Comparable(ExpansionMode.VisibleOnly)]
		public DesignExpression FilterValueExpression
		{
			get { return _filterValueExpression; }
		}

		[Expandable(ExpansionMode.NotVisible)]
		internal override Boolean IsPopulated
		{
			get { return _filterValueExpression.IsPopulated; }
		}

		internal override void ToXml(XmlWriter writer, Boolean forceOutput)
		{
			// The value is written as a plain FilterValue element holding the expression text, and
			// only when it is populated or output is forced.
			if (forceOutput || this.IsPopulated)
				writer.WriteElementString("FilterValue", _filterValueExpression.Expression);
		}
	}

	/// <summary>
	/// Encapsulation of values to be matched for filtering
	/// </summary>
	[Serializable]
	internal class DesignFilterValues : ObservableFacadeCollection<DesignFilterValue, RDL.FilterValue>
	{
		private RDL.FilterValues _rdlFilterValues;
		internal DesignFilterValues(BaseDesignItem parent, RDL.FilterValues rdlFilterValues)
			: base("FilterValues", parent, rdlFilterValues.Items)
		{
			_rdlFilterValues = rdlFilterValues;
		}
		protected internal override DesignFilterValue CreateItem(BaseDesignItem parent, RDL.FilterValue rdlItem)
		{
			return new DesignFilterValue(parent, rdlItem);
		}
	}
}
