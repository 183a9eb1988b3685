/*
 * Wraps an RDL Grouping object as an editable designer item. The constructor creates every child
 * the RDL object lacks (label, group expressions, page breaks, custom, filters, parent group, data
 * element output) and wraps each one in a design object, so later code can use them without null
 * checks. It then registers the grouping under its name in the report's DesignGroupingNames
 * registry. Setters write through to the RDL object and raise change notifications, and a rename
 * also passes through that registry and the report's aggregate scopes. ToXml writes the children
 * back in a fixed order, and the search, comparison and hint methods expose the same values to
 * those features.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;
using System.Xml;

using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Search;

namespace LormeNix.Reporting.DesignerModel.Facade
{
	[Serializable]
	public class DesignGrouping : BaseDesignItem
	{
		/// <summary>
		/// The RDL grouping that Name, the XML names and InMatrix read and write directly; the
		/// design wrappers below each wrap one of its children.
		/// </summary>
		private Grouping _rdlGrouping;
		private DesignExpression _label;
		private DesignGroupExpressions _groupExpressions; // guaranteed non-null
		private DesignPageBreakVisibility _pageBreakAtStart;
		private DesignPageBreakVisibility _pageBreakAtEnd;
		private DesignCustom _custom;
		private DesignFilters _filters; // guaranteed non-null
		private DesignExpression _parentGroup;
		private DesignExpression _dataElementOutput;

		/// <summary>
		/// Each missing RDL child is created before it is wrapped, so every wrapper has a live RDL
		/// node behind it and ToXml can serialize all of them without checks. Registration comes
		/// last and reads Name.Nm, so the incoming grouping must already carry a name.
		/// </summary>
		internal DesignGrouping(BaseDesignItem parent, Grouping rdlGrouping)
			: base(parent, rdlGrouping)
		{
			_rdlGrouping = rdlGrouping;

			// this must always be defined - because it is the handle to this scoping element
			if (_rdlGrouping.Label == null)
				_rdlGrouping.Label = CreateRDLExpression(ExpressionType.Variant);

			_label = new DesignExpression(this, _rdlGrouping.Label);

			if (_rdlGrouping.GroupExpressions == null)
				_rdlGrouping.GroupExpressions = CreateRDLGroupExpressions();

			_groupExpressions = new DesignGroupExpressions(this, _rdlGrouping.GroupExpressions);

			if (_rdlGrouping.PageBreakAtStart == null)
				_rdlGrouping.PageBreakAtStart = CreateRDLPageBreakVisibility();

			_pageBreakAtStart = new DesignPageBreakVisibility(this, _rdlGrouping.PageBreakAtStart);

			if (_rdlGrouping.PageBreakAtEnd == null)
				_rdlGrouping.PageBreakAtEnd = CreateRDLPageBreakVisibility();

			_pageBreakAtEnd = new DesignPageBreakVisibility(this, _rdlGrouping.PageBreakAtEnd);

			if (_rdlGrouping.Custom == null)
				_rdlGrouping.Custom = CreateRDLCustom();

			_custom = new DesignCustom(this, _rdlGrouping.Custom);

			if (_rdlGrouping.Filters == null)
				_rdlGrouping.Filters = CreateRDLFilters();

			_filters = new DesignFilters(this, _rdlGrouping.Filters);

			if (_rdlGrouping.ParentGroup == null)
				_rdlGrouping.ParentGroup = CreateRDLExpression(ExpressionType.Variant);

			_parentGroup = new DesignExpression(this, _rdlGrouping.ParentGroup);

			// The output expression is created as an Enum type and its wrapper is typed to
			// DataElementOutputEnum, which is what TryGetValidEnumValues matches on to limit the
			// choices.
			if (_rdlGrouping.DataElementOutput == null)
				_rdlGrouping.DataElementOutput = CreateRDLExpression(ExpressionType.Enum);

			_dataElementOutput = new DesignExpression(this,
											   _rdlGrouping.DataElementOutput,
											   typeof(DataElementOutputEnum));

            // The registry key is the current name; the Name setter keeps it in step through
            // TryRename.
            GetDesignReport().DesignGroupingNames.Add(_rdlGrouping.Name.Nm, this);
			}

		[Expandable(ExpansionMode.VisibleOnly)]
		[Category("DesignerModel_CategoryName_DataRegion")]
		[Description("DesignerModel_DesignGrouping_Description_Name")]
		[CategoryPriority(15)]
		[Priority(0)]
		[LivePreview(LivePreviewPropertyMode.Refresh)]
		public string Name
		{
			get { return _rdlGrouping.Name.Nm; }
			// Assigning the same name does nothing, and an empty or whitespace name throws.
			// Otherwise the registry rename must succeed before the RDL name changes; a clash
			// throws NameNotUnique and leaves everything unchanged. When no design report is
			// found, the assignment has no effect.
			set
			{
				if (_rdlGrouping.Name.Nm != value)
				{
					if (String.IsNullOrWhiteSpace(value))
						throw new ArgumentException(ReportingResourceHelper.GetResourceString("DesignGrouping_NameEmpty"));

					DesignReport designReport = GetDesignReport();

					if (designReport != null)
					{
						if (designReport.DesignGroupingNames.TryRename(_rdlGrouping.Name.Nm, value))
						{
							// The old name is captured before it is overwritten, because
							// ReplaceAggregateScope must find aggregate references that still use
							// it.
							string oldName = _rdlGrouping.Name.Nm;
							_rdlGrouping.Name.Nm = value;

							// update auxilliary structures
							designReport.ReplaceAggregateScope(oldName, this);

							OnPropertyChanged("Name");

							// The parent shows this grouping under one of its own properties, so
							// that parent is also notified: DesignName for a table group,
							// ListGrouping for a list, RowGrouping for details. Other parents get
							// no extra notification.
							DesignTableGroup tableGroup = DesignParent as DesignTableGroup;

							if (tableGroup != null)
							{
								tableGroup.OnPropertyChanged("DesignName");
							}
							else
							{
								DesignList list = DesignParent as DesignList;

								if (list != null)
								{
									list.OnPropertyChanged("ListGrouping");
								}
								else
								{
									DesignDetails details = DesignParent as DesignDetails;

									if (details != null)
									{
										details.OnPropertyChanged("RowGrouping");
									}
								}
							}
						}
						else
							throw new ArgumentException(ReportingResourceHelper.GetResourceString("DesignGrouping_NameNotUnique"));
					}
				}
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public DesignExpression Label
		{
			get
			{
				return _label;
			}
			set
			{
				if (_label != value)
				{
					_label = value;
					OnPropertyChanged("Label");
				}
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public ObservableCollection<DesignGroupExpression> GroupExpressions
		{
			get
			{
				return _groupExpressions;
			}
		}

		[Expandable(ExpansionMode.VisibleOnly)]
		[Category("DesignerModel_CategoryName_Layout")]
		[CategoryPriority(30)]
		[Description("DesignerModel_DesignGrouping_Description_PageBreakAtStart")]
		[Priority(62)]
		[TypeConverter(typeof(BoolExpressionConverter))]
		[LivePreview(LivePreviewPropertyMode.Refresh)]
		public DesignExpression PageBreakAtStart
		{
			get
			{
				// Only the Visible expression is exposed here, so the grid can edit it with the
				// bool converter; the full wrapper is reachable through
				// PageBreakAtStartVisibility.
				return _pageBreakAtStart.Visible;
			}
		}

		// for expansion of page break at start property
		[Expandable(ExpansionMode.NotVisible)]
		public DesignPageBreakVisibility PageBreakAtStartVisibility
		{
			get
			{
				return _pageBreakAtStart;
			}
		}

		[Expandable(ExpansionMode.VisibleOnly)]
		[Category("DesignerModel_CategoryName_Layout")]
		[Description("DesignerModel_DesignGrouping_Description_PageBreakAtEnd")]
		[Priority(63)]
		[TypeConverter(typeof(BoolExpressionConverter))]
		[LivePreview(LivePreviewPropertyMode.Refresh)]
		public DesignExpression PageBreakAtEnd
		{
			get
			{
				return _pageBreakAtEnd.Visible;
			}
		}

		// for expansion of page break at end property
		[Expandable(ExpansionMode.NotVisible)]
		public DesignPageBreakVisibility PageBreakAtEndVisibility
		{
			get
			{
				return _pageBreakAtEnd;
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public DesignCustom Custom
		{
			get
			{
				return _custom;
			}
			set
			{
				if (_custom != value)
				{
					_custom = value;
					OnPropertyChanged("Custom");
				}
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public ObservableCollection<DesignFilter> Filters
		{
			get
			{
				return _filters;
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public DesignExpression ParentGroup
		{
			get
			{
				return _parentGroup;
			}
			set
			{
				if (_parentGroup != value)
				{
					_parentGroup = value;
					OnPropertyChanged("ParentGroup");
				}
			}
		}

		[Expandable(ExpansionMode.VisibleOnly)]
		[Category("DesignerModel_CategoryName_XML")]
		[CategoryPriority(99)]
		[Description("DesignerModel_DesignGrouping_Description_DataElementName")]
		[Priority(0)]
		[Hint(HintMode.Dynamic, "Name")]
		[LivePreview(LivePreviewPropertyMode.NotSupported)]
		public string DataElementName
		{
			get
			{
				return _rdlGrouping.OriginalDataElementName;
			}
			set
			{
				// Validation runs only when the value actually changes, and an invalid XML tag
				// throws before the stored value is touched. An empty value falls back to a hint
				// built by SupplyDynamicHintText.
				if (_rdlGrouping.OriginalDataElementName != value)
				{
					if (!XmlUtil.IsValidXmlTag(value))
						throw new ArgumentException(ReportingResourceHelper.GetResourceString("XmlDataElementName_InvalidInput"));

					_rdlGrouping.OriginalDataElementName = value;
					OnPropertyChanged("DataElementName");
				}
			}
		}

		[Expandable(ExpansionMode.VisibleOnly)]
		[Category("DesignerModel_CategoryName_XML")]
		[Description("DesignerModel_DesignGrouping_Description_DataCollectionName")]
		[Hint(HintMode.Dynamic, "Name,DataElementName", HintFormat = "{0}_Collection")]
		[LivePreview(LivePreviewPropertyMode.NotSupported)]
		public string DataCollectionName
		{
			get
			{
				return _rdlGrouping.OriginalDataCollectionName;
			}
			set
			{
				if (_rdlGrouping.OriginalDataCollectionName != value)
				{
					if (!XmlUtil.IsValidXmlTag(value))
						throw new ArgumentException(ReportingResourceHelper.GetResourceString("XmlDataElementName_InvalidInput"));

					_rdlGrouping.OriginalDataCollectionName = value;
					OnPropertyChanged("DataCollectionName");
				}
			}
		}

		[Expandable(ExpansionMode.VisibleOnly)]
		[Category("DesignerModel_CategoryName_XML")]
		[Description("DesignerModel_DesignGrouping_Description_DataElementOutput")]
		[TypeConverter(typeof(DataElementOutputConverter))]
		[Priority(10)]
		[Hint(HintMode.FixedTextKey, "DesignerModel_DataElementOutputEnum_Output")]
		[LivePreview(LivePreviewPropertyMode.NotSupported)]
		public DesignExpression DataElementOutput
		{
			get
			{
				return _dataElementOutput;
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public bool InMatrix
		{
			get
			{
				return _rdlGrouping.InMatrix;
			}
			set
			{
				if (_rdlGrouping.InMatrix != value)
				{
					_rdlGrouping.InMatrix = value;
					OnPropertyChanged("InMatrix");
				}
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public bool IsInTableGroup
		{
			get
			{
				// PerformSearch uses this to report page-break matches under the grouping's own
				// property names.
				return DesignParent is DesignTableGroup;
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		internal override bool IsPopulated
		{
			get
			{
				return _groupExpressions.IsPopulated; // if they defined this, pretty much everything else is optional
			}
		}

		internal override void ToXml(XmlWriter writer)
		{
			// Children are written in a fixed order: Label, GroupExpressions, PageBreakAtStart,
			// PageBreakAtEnd, Custom, Filters, Parent, DataElementName, DataCollectionName,
			// DataElementOutput. The ParentGroup value is written under the element name Parent.
			writer.WriteStartElement("Grouping");
			writer.WriteAttributeString("Name", Name);

			RdlPersistenceHelper.Serialize(writer, "Label", _label);
			_groupExpressions.ToXml(writer);
			RdlPersistenceHelper.Serialize(writer, "PageBreakAtStart", _pageBreakAtStart);
			RdlPersistenceHelper.Serialize(writer, "PageBreakAtEnd", _pageBreakAtEnd);
			RdlPersistenceHelper.Serialize(writer, _custom);
			_filters.ToXml(writer); // optional element, but derived process always defines
			RdlPersistenceHelper.Serialize(writer, "Parent", _parentGroup);
			RdlPersistenceHelper.Serialize(writer, "DataElementName", DataElementName);
			RdlPersistenceHelper.Serialize(writer, "DataCollectionName", DataCollectionName);
			RdlPersistenceHelper.Serialize(writer, "DataElementOutput", _dataElementOutput);
			
			writer.WriteEndElement();
		}

		internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded)
		{
			// if expanded from Expandable attribute, then DataRegion is presenting the grouping
			// externally, and the DataRegion has the xml properties appear on itself. In that
			// case the grouping does not display the xml properties.
			List<DesignProperty> props = base.GetComparisonProperties(beingExpanded);

			if (!beingExpanded)
			{
				RemoveProperty(props, "DataElementName", typeof(string));
				RemoveProperty(props, "DataCollectionName", typeof(string));
				RemoveProperty(props, "DataElementOutput", typeof(DataElementOutputEnum));
			}

			return props;
		}

		public override List<BaseDesignItem> GetComparisonChildren()
		{
			List<BaseDesignItem> children = base.GetComparisonChildren();
			// Group expressions and filters are appended after the base children, so a comparison
			// covers each expression and filter item.
			children.AddRange(GroupExpressions);
			children.AddRange(Filters);

			return children; // this MUST return all children considered important for comparison
		}

		internal override bool TryGetValidEnumValues(Type enumType, DesignExpression expression, out List<object> validValues)
		{
			// Only this grouping's own DataElementOutput expression, matched by reference, gets
			// the three allowed values; every other request falls through to the base class.
			if (expression == DataElementOutput && enumType == typeof(DataElementOutputEnum))
			{
				validValues = new List<object>
							{
								DataElementOutputEnum.Output,
								DataElementOutputEnum.NoOutput,
								DataElementOutputEnum.ContentsOnly
							};

				return true;
			}

			return base.TryGetValidEnumValues(enumType, expression, out validValues);
		}

		public override string ToString()
		{
			// Joins the group expression texts with ", ". For example, the expressions
			// =Fields!A.Value and =Fields!B.Value give "=Fields!A.Value, =Fields!B.Value", and no
			// expressions give an empty string.
			bool first = true;
			StringBuilder groups = new StringBuilder();

			foreach (DesignGroupExpression gexpr in _groupExpressions)
			{
				if (first)
					first = false;
				else
					groups.Append(", ");

				groups.Append(gexpr.GroupExpression.Expression);
			}

			return groups.ToString();
		}

        internal void PerformSearch(VisualDesignItem parent, string parentPropertyName, BaseSearcher searcher)
        {
            // The name, group expressions and filters are searched only when IsPopulated is true.
            // The name is reported under "Name" when the parent's exact type is DesignTableGroup,
            // DesignColumnGrouping or DesignRowGrouping, and under parentPropertyName otherwise,
            // since the exact-type test does not match subclasses. Expressions and filter values
            // are always reported under parentPropertyName.
            Type parentType = parent.GetType();

            if (IsPopulated)
            {
                string namePropertyName = null;
                if (parentType == typeof(DesignTableGroup) ||
                    parentType == typeof(DesignColumnGrouping) ||
                    parentType == typeof(DesignRowGrouping))
                {
                    namePropertyName = "Name";
                }
                else
                {
                    namePropertyName = parentPropertyName;
                }
                searcher.Search(parent, namePropertyName, Name);

                foreach (DesignGroupExpression groupExpression in GroupExpressions)
                {
                    searcher.Search(parent, parentPropertyName, groupExpression.GroupExpression);
                }

                foreach (DesignFilter filter in Filters)
                {
                    searcher.Search(parent, parentPropertyName, filter.FilterExpression);

                    foreach (DesignFilterValue filterValue in filter.FilterValues)
                    {
                        searcher.Search(parent, parentPropertyName, filterValue.FilterValueExpression);
                    }
                }
            }
            // Page breaks are searched even when the grouping is not populated.
            searcher.Search(parent, IsInTableGroup ? "PageBreakAtStart" : parentPropertyName, PageBreakAtStart);
            searcher.Search(parent, IsInTableGroup ? "PageBreakAtEnd" : parentPropertyName, PageBreakAtEnd);

            // The XML properties are not searched when the parent is a DesignList, a subclass of
            // it, or exactly a DesignTable.
            if (parentType != typeof(DesignList) &&
               !parentType.IsSubclassOf(typeof(DesignList)) &&
                parentType != typeof(DesignTable))
            {
                searcher.Search(parent, "DataElementName", DataElementName);
                searcher.Search(parent, "DataElementOutput", DataElementOutput);
                searcher.Search(parent, "DataCollectionName", DataCollectionName);
            }
        }

		/// <summary>
		/// Builds an empty GroupExpression fragment linked to this grouping and wraps it. The
		/// result is not yet in GroupExpressions; AddDesignGroupExpression attaches it.
		/// </summary>
		public DesignGroupExpression CreateDesignGroupExpression()
		{
			XmlNode node = CreateRDLFragment("<GroupExpression/>");
			GroupExpression rdlGroupExpression = new GroupExpression(GetOwnerReport(),
														this.Link,
														node);

			return new DesignGroupExpression(this, rdlGroupExpression);
		}

		public void AddDesignGroupExpression(DesignGroupExpression groupExpression)
		{
			this.GroupExpressions.Add(groupExpression);
		}

		/// <summary>
		/// Creates a detached, empty filter linked to this grouping; it is not added to Filters.
		/// </summary>
		public DesignFilter CreateDesignFilter()
		{
			XmlNode node = CreateRDLFragment("<Filter/>");
			Filter filter= 
				new Filter( 				this.GetOwnerReport(),
															this.Link,
															node);

			return new DesignFilter(this, filter);
		}

		/// <summary>
		/// Replaces the whole filter set: a new Filters RDL node is built from the given design
		/// filters, and both the RDL child and the wrapper are swapped. A Filters collection
		/// obtained earlier is no longer the one this grouping uses.
		/// </summary>
		public void UpdateFilters(ICollection<DesignFilter> filters)
		{
			XmlNode node = CreateRDLCollection("Filters", filters);
			LormeNix.Reporting.ReportEngine.Core.Filters rdlFilters = 
				new LormeNix.Reporting.ReportEngine.Core.Filters(	GetOwnerReport(),
												Link,
												node);
			_rdlGrouping.Filters = rdlFilters;
			_filters = new DesignFilters(this, rdlFilters);

			// required notification
			OnPropertyChanged("Filters");
		}

		/// <summary>
		/// The DataElementName hint comes from Name. The DataCollectionName hint comes from
		/// DataElementName when it is set and from Name otherwise, and both pass through
		/// MakeValidXmlTag. Any other property gets an empty hint.
		/// </summary>
		public override string SupplyDynamicHintText(string propertyName)
		{
			if (propertyName == "DataElementName")
				return XmlUtil.MakeValidXmlTag(Name);

			if (propertyName == "DataCollectionName")
			{
				if (string.IsNullOrEmpty(DataElementName))
					return XmlUtil.MakeValidXmlTag(Name); // derivation for list and table provide Name as default
				else
					return XmlUtil.MakeValidXmlTag(DataElementName);
			}

			return string.Empty;
		}
	}
}
