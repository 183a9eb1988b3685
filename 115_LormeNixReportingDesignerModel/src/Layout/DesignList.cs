/*
 * Wraps an RDL List report item for a report designer, exposing its grouping, sorting, repeat
 * count, precalculated values and XML output settings as editable properties, and turning it back
 * into RDL. The constructor fills in any missing RDL parts so that each design wrapper has an
 * underlying object to work on. CreateInstance builds new lists either from a bare named fragment
 * or from wizard options. For wizard options, ApplyListOptions, OrganizeFields,
 * CalculateExtensionsFromOptions and CreateFieldTextBoxes lay out one textbox per field, with an
 * optional label textbox for each. ToXml, PerformSearch and GetComparisonChildren walk the same
 * parts for saving, searching and comparing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;

#pragma warning disable 1591

namespace LormeNix.Reporting.DesignerModel.Layout
{
	/// <summary>
	/// Design-time view of an RDL List; every property reads from or writes to the wrapped RDL
	/// object, so edits show up when it is serialised.
	/// </summary>
	[Serializable]
	public class DesignList : DesignDataRegion
	{
		#region Fields

		/// <summary>
		/// Underlying RDL object; its Grouping, Sorting, RepeatCount and precalc members are never
		/// null once the constructor has run.
		/// </summary>
		private readonly List _rdlList;
		/// <summary>
		/// Replaced by UpdateGrouping and set to null by Delete, so code that may run after Delete
		/// has to check for null.
		/// </summary>
		private DesignGrouping _Grouping;
		private DesignSorting _Sorting;
		private DesignExpression _repeatCount;
		private DesignPrecalculatedValues _beforeRowPrecalcValues;
		private DesignPrecalculatedValues _afterRowPrecalcValues;

		#endregion

		#region Constructors

		/// <summary>
		/// The constructor changes the passed RDL object itself: each missing part is created and
		/// stored back on it before being wrapped, so the list later serialises with those parts
		/// present.
		/// </summary>
		internal DesignList(BaseDesignItem parent, List rdlList)
			: base(parent, rdlList)
		{
			_rdlList = rdlList;
			if (_rdlList.ReportItems == null)
			{
				_rdlList.ReportItems = CreateRDLReportItems();
			}
			InitialiseReportItems(_rdlList.ReportItems);

			if (_rdlList.Grouping == null)
			{
				_rdlList.Grouping = CreateRDLGrouping();
			}
			_Grouping = new DesignGrouping(this, _rdlList.Grouping);

			if (_rdlList.Sorting == null)
			{
				_rdlList.Sorting = CreateRDLSorting();
			}
			_Sorting = new DesignSorting(this, _rdlList.Sorting);

			if (_rdlList.RepeatCount == null)
			{
				_rdlList.RepeatCount = CreateRDLExpression(ExpressionType.Integer);
			}
			_repeatCount = new DesignExpression(this, _rdlList.RepeatCount);

			// Note: BeforeRowPrecalcValues and AfterRowPrecalcValues may be null because we don't create them when
			// there are no values. When they are null, it just means the report author hasn't added any precalc
			// values, which is legal RDL.
			if (_rdlList.BeforeRowPrecalcValues == null)
			{
				_rdlList.BeforeRowPrecalcValues = CreateRDLPrecalculatedValues();
			}
			_beforeRowPrecalcValues = new DesignPrecalculatedValues(this, _rdlList.BeforeRowPrecalcValues, "BeforeRowPrecalcValues");

			if (_rdlList.AfterRowPrecalcValues == null)
			{
				_rdlList.AfterRowPrecalcValues = CreateRDLPrecalculatedValues();
			}
			_afterRowPrecalcValues = new DesignPrecalculatedValues(this, _rdlList.AfterRowPrecalcValues, "AfterRowPrecalcValues");
		}

		#endregion

		#region Design Properties

		/// <summary>
		/// The grouping object is only replaced through SetNamedProperty or UpdateGrouping, which
		/// also keep the report's grouping name registry in step.
		/// </summary>
		[Category("DesignerModel_CategoryName_DataRegion")]
		[Description("DesignerModel_DesignList_Description_GroupingSorting")]
		[Expandable(ExpansionMode.VisibleOnly)]
		[Priority(15)]
		[LivePreview(LivePreviewPropertyMode.Refresh)]
		[Comparable(ExpansionMode.NotVisible)]
		public DesignGrouping ListGrouping
		{
			get
			{
				return _Grouping;
			}
		}

		/// <summary>
		/// Returns the DesignSorting wrapper as its collection of sort criteria; UpdateSorting
		/// swaps in a new wrapper, so a collection read earlier is no longer the list's sorting
		/// afterwards.
		/// </summary>
		[Category("DesignerModel_CategoryName_DataRegion")]
		[Description("DesignerModel_DesignList_Description_Sorting")]
		[Expandable(ExpansionMode.VisibleOnly)]
		[Priority(16)]
		[LivePreview(LivePreviewPropertyMode.Refresh)]
		[Comparable(ExpansionMode.NotVisible)]
		public ObservableCollection<DesignSortBy> Sorting
		{
			get
			{
				return _Sorting;
			}
		}

		[Priority(69)]
		[CategoryPriority(15)]
		[Category("DesignerModel_CategoryName_Layout")]
		[Description("DesignerModel_DesignList_Description_CanShrink")]
		[DefaultValue(false)]
		[LivePreview(LivePreviewPropertyMode.Refresh)]
		public bool CanShrink
		{
			get
			{
				return _rdlList.CanShrink;
			}
			set
			{
				// Change notification fires only when the value really changes, so setting the
				// same value raises no event.
				if (_rdlList.CanShrink != value)
				{
					_rdlList.CanShrink = value;
					OnPropertyChanged("CanShrink");
				}
			}
		}

        [Priority(40)]
		[Category("DesignerModel_CategoryName_XML")]
		[Description("DesignerModel_DesignList_Description_DataInstanceElementOutput")]
		[TypeConverter(typeof(DataInstanceElementOutputConverter))]
		[Expandable(ExpansionMode.NotVisible)]
		public DataInstanceElementOutputEnum DataInstanceElementOutput
		{
			get
			{
				return _rdlList.DataInstanceElementOutput;
			}
			set
			{
				if (_rdlList.DataInstanceElementOutput != value)
				{
					_rdlList.DataInstanceElementOutput = value;
					OnPropertyChanged("DataInstanceElementOutput");
				}
			}
		}

		[Priority(50)]
		[Category("DesignerModel_CategoryName_DataRegion")]
		[Description("DesignerModel_DesignList_Description_RepeatCount")]
		[LivePreview(LivePreviewPropertyMode.Refresh)]
		public DesignExpression RepeatCount
		{
			get
			{
				return _repeatCount;
			}
		}

		[Priority(70)]
		[Category("DesignerModel_CategoryName_DataRegion")]
		[Description("DesignerModel_DesignList_Description_BeforeRowPrecalcValues")]
		[Expandable(ExpansionMode.VisibleOnly)]
		[LivePreview(LivePreviewPropertyMode.Refresh)]
		[Comparable(ExpansionMode.NotVisible)]
		public DesignPrecalculatedValues BeforeRowPrecalcValues
		{
			get
			{
				return _beforeRowPrecalcValues;
			}
		}

		[Priority(71)]
		[Category("DesignerModel_CategoryName_DataRegion")]
		[Description("DesignerModel_DesignList_Description_AfterRowPrecalcValues")]
		[Expandable(ExpansionMode.VisibleOnly)]
		[LivePreview(LivePreviewPropertyMode.Refresh)]
		[Comparable(ExpansionMode.NotVisible)]
		public DesignPrecalculatedValues AfterRowPrecalcValues
		{
			get
			{
				return _afterRowPrecalcValues;
			}
		}

		/// <summary>
		/// The hint text shown when no name is set comes from SupplyDynamicHintText, which depends
		/// on the grouping.
		/// </summary>
		[Priority(30)]
		[Category("DesignerModel_CategoryName_XML")]
		[Description("DesignerModel_DesignList_Description_DataInstanceName")]
		[Hint(HintMode.Dynamic, "ListGrouping")]
		[LivePreview(LivePreviewPropertyMode.NotSupported)]
		public string DataInstanceName
		{
			get
			{
				return _rdlList.OriginalDataInstanceName;
			}
			set
			{
				if (_rdlList.OriginalDataInstanceName != value)
				{
					// Validation runs only for a new value; an invalid tag throws
					// ArgumentException and leaves the stored name unchanged.
					if (!XmlUtil.IsValidXmlTag(value))
					{
						throw new ArgumentException(
							ReportingResourceHelper.GetResourceString("XmlDataElementName_InvalidInput"));
					}

					_rdlList.OriginalDataInstanceName = value;
					OnPropertyChanged("DataInstanceName");
				}
			}
		}

		#endregion

		#region Specialisation of DesignItem class

		[Expandable(ExpansionMode.NotVisible)]
		public override ICollection<DrawCommand> DrawingCommands
		{
			get
			{
				// A new command list is built on each read, holding only the background and then
				// the border from the resolved style.
				var commands = new List<DrawCommand>();
				StyleInfo style = ResolvedStyle;

				DrawingHelper.AppendBackgroundCommands(commands, this, style);
				DrawingHelper.AppendBorderCommands(commands, this, style);

				return commands;
			}
		}

		#endregion

		#region Create instance
		public static DesignList CreateInstance(CreationParameters createParams)
		{
			// Options come from ExtraParameters; anything that is not a ListCreationOptions, null
			// included, takes the plain named-list path.
			ListCreationOptions options = createParams.ExtraParameters as ListCreationOptions;

			XmlNode rdlFragment;
			if (options == null)
			{
				string baseName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignList_DefaultName");

				// With no design report the untouched resource name is used, and it may clash with
				// an existing item.
				var report = createParams.VisualParent.GetDesignReport();
				if (report != null)
				{
					// Ensure we have an available name (user may have created a list in the past)
					baseName = report.DesignItemNames.GenerateName(baseName, true);
				}

				string fragment = "<List Name=\"{0}\"/>";
				rdlFragment = CreateRDLFragment(string.Format(fragment, baseName));
			}
			else
			{
				// This is a named definition, e.g from List Wizard
				rdlFragment = CreateListRdlFromOptions(createParams, options);
			}
			// The RDL object is built from the fragment first, and the design wrapper is built
			// around it, so the constructor's defaults fill whatever the fragment left out.
			var list = new List(createParams.VisualParent.GetOwnerReport(), createParams.VisualParent.Link, rdlFragment);
			var designList = new DesignList(createParams.VisualParent, list);
			designList.InitialiseCreatedItem(createParams);

			#region Special treatment when list options are passed from List Wizard step
			// Canvas size is set here, after InitialiseCreatedItem, so these values are the last
			// ones this method leaves on the item. Width is left alone when the list fills its
			// parent.
			if (createParams.HasDefaultSize && (options != null) && options.Fields.Count > 0)
			{
				// calculate width and height based on options prior to setting
				Rect extensions = CalculateExtensionsFromOptions(createParams, options);

				designList.CanvasHeight = extensions.Height;

				if (!createParams.FillParentBoundaries)
				{
					designList.CanvasWidth = extensions.Width;
				}
			}
			#endregion

			return designList;
		}

		/// <summary>
		/// Writes one List element: attributes and options first, then the ReportItems with the
		/// field textboxes, then Height and optionally Width.
		/// </summary>
		private static XmlNode CreateListRdlFromOptions(CreationParameters createParams, ListCreationOptions options)
		{
			StringBuilder rdlFragment = new StringBuilder();

			using (var writer = XmlWriter.Create(rdlFragment))
			{
				writer.WriteStartElement("List");

				ApplyListOptions(writer, options);

				CreateFieldTextBoxes(writer, createParams, options);

				// now we are ready to apply the size
				if (createParams.HasDefaultSize)
				{
					Rect extensions = CalculateExtensionsFromOptions(createParams, options);

					RdlPersistenceHelper.WriteWpfSizeAsPoints(writer, "Height", extensions.Height);
					if (!createParams.FillParentBoundaries)
					{
						RdlPersistenceHelper.WriteWpfSizeAsPoints(writer, "Width", extensions.Width);
					}
				}

				writer.WriteEndElement();
			}

			// The StringBuilder is read only after the using block has disposed the writer, which
			// flushes any buffered output into it.
			return CreateRDLFragment(rdlFragment.ToString());
		}

		internal static void ApplyListOptions(XmlWriter writer, ListCreationOptions options)
		{
			// The Name attribute has to be written before any child element, because XmlWriter
			// only accepts attributes straight after the start tag.
			writer.WriteAttributeString("Name", options.Name);

			if (!string.IsNullOrEmpty(options.DataSetName))
			{
				writer.WriteElementString("DataSetName", options.DataSetName);
			}

			if (options.Sorts.Count > 0)
			{
				writer.WriteStartElement("Sorting");
				foreach (var criterion in options.Sorts)
				{
					criterion.ToXml(writer);
				}
				writer.WriteEndElement();
			}

			if (options.Filters.Count > 0)
			{
				writer.WriteStartElement("Filters");
				foreach (var criterion in options.Filters)
				{
					criterion.ToXml(writer);
				}
				writer.WriteEndElement();
			}

			// Grouping
			if (!string.IsNullOrEmpty(options.GroupingName))
			{
				writer.WriteStartElement("Grouping");
				writer.WriteAttributeString("Name", options.GroupingName);
				if (options.GroupingPageBreakAtStart.IsPopulated)
				{
					writer.WriteStartElement("PageBreakAtStart");
					options.GroupingPageBreakAtStart.ToXml(writer);
					writer.WriteEndElement();
				}
				if (options.GroupingPageBreakAtEnd.IsPopulated)
				{
					writer.WriteStartElement("PageBreakAtEnd");
					options.GroupingPageBreakAtEnd.ToXml(writer);
					writer.WriteEndElement();
				}
				// GroupExpressions is always written once a grouping name is given, even when
				// there are no expressions.
				writer.WriteStartElement("GroupExpressions");
				foreach (var criterion in options.GroupingExpressions)
				{
					criterion.ToXml(writer);
				}
				writer.WriteEndElement();
				if (options.GroupingFilters.Count > 0)
				{
					writer.WriteStartElement("Filters");
					foreach (var criterion in options.GroupingFilters)
					{
						criterion.ToXml(writer);
					}
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Works out the textbox grid. Vertical with labels and 3 fields gives 2 per line and 3 per
		/// column; horizontal with labels gives 3 per line and 2 per column. With no fields it
		/// falls back to 1 by 1.
		/// </summary>
		internal static void OrganizeFields(CreationParameters createParams, ListCreationOptions options, out int numberFieldsInLine, out int numberFieldsInColumn)
		{
			if (options.Fields.Count > 0)
			{
				if (options.ApplyVerticalOrientation)
				{
					numberFieldsInLine = options.AddLabels ? 2 : 1;
					numberFieldsInColumn = options.Fields.Count;
				}
				else
				{
					numberFieldsInLine = options.Fields.Count;
					numberFieldsInColumn = options.AddLabels ? 2 : 1;
				}
			}
			else
			{
				numberFieldsInLine = 1;
				numberFieldsInColumn = 1;
			}
		}

		internal static Rect CalculateExtensionsFromOptions(CreationParameters createParams, ListCreationOptions options)
		{
			if (createParams.HasDefaultSize && (options.Fields.Count > 0))
			{
				int numberFieldsInLine;
				int numberFieldsInColumn;
				OrganizeFields(createParams, options, out numberFieldsInLine, out numberFieldsInColumn);

				// Grid width is the number of cells times one child's default width; height is
				// worked out the same way from the column count.
				double width = numberFieldsInLine * CalculateDefaultChildWidth(createParams, numberFieldsInLine);
				double height = numberFieldsInColumn * CalculateDefaultChildHeight(createParams, numberFieldsInColumn);

				#region Adjust width and height based on visual parent bounds
				// Each side is at least 96, so a single small textbox still gets a usable list;
				// the clamp that follows can bring it under 96 again.
				var extensions = new Rect(0, 0, Math.Max(width, 96), Math.Max(height, 96));
				// Clamping applies when the parent may not grow or the item is held to the page;
				// otherwise the grid size is kept even if it overflows the parent.
				if (!createParams.ExpandParentBoundaries || createParams.IsConstrainedToPage)
				{
					double maxWidth = CalculateMaxAllowedWidth(createParams, width);
					double maxHeight = CalculateMaxAllowedHeight(createParams, height);

					// Don't allow the textboxes to exceed the max width or height
					if (extensions.Width > maxWidth) extensions.Width = maxWidth;
					if (extensions.Height > maxHeight) extensions.Height = maxHeight;
				}

				// Special case, if we fill the entire width, keep the existing width of the list
				if (createParams.FillParentBoundaries)
				{
					extensions.Width = createParams.Bounds.Width;
				}
				#endregion

				return extensions;
			}

			// Without a default size or without fields, the requested bounds are used as they are.
			return new Rect(0, 0, createParams.Bounds.Width, createParams.Bounds.Height);
		}

		internal static void CreateFieldTextBoxes(XmlWriter writer, CreationParameters createParams, ListCreationOptions options)
		{
			if (options.Fields.Count > 0)
			{
				int numberFieldsInLine;
				int numberFieldsInColumn;
				OrganizeFields(createParams, options, out numberFieldsInLine, out numberFieldsInColumn);

				// Without a default size the parent width is split evenly, e.g. a width of 300
				// with 3 fields per line gives 100 each.
				double defaultWidth = UseDefaultSize(createParams)
					? CalculateDefaultChildWidth(createParams, numberFieldsInLine)
					: createParams.Bounds.Width / numberFieldsInLine;

				// Height without a default size is the parent height shared among the rows, but
				// never more than the default textbox height.
				double defaultHeight = createParams.HasDefaultSize
					? CalculateDefaultChildHeight(createParams, numberFieldsInColumn)
					: Math.Min(DesignTextbox.DefaultHeight, createParams.Bounds.Height / numberFieldsInColumn);

				Rect bounds = new Rect(0, 0, defaultWidth, defaultHeight);

				#region Create the textboxes
				LayoutItemNames namer = createParams.VisualParent.GetDesignReport().DesignItemNames;
				// Names given out during this loop are tracked here, so labels and fields created
				// together do not take the same name before any of them is in the report.
				var usedNames = new HashSet<string>();
				writer.WriteStartElement("ReportItems");
				string labelSuffix = ReportingResourceHelper.GetResourceString("DesignerModel_DesignList_LabelName");
				foreach (var field in options.Fields)
				{
					string labelNameString;
					string labelContent;
					if (options.AddLabels)
					{
						// Textbox names do not contain index in GenerateVirtualName
						labelNameString = namer.GenerateVirtualNameNoIndex(field.Name + labelSuffix, false, usedNames);
						// The label name is recorded before the field name is generated, so the
						// field cannot reuse it.
						usedNames.Add(labelNameString);
						labelContent = GenerateLabelContent(field, options.LabelStyle);
					}
					else
					{
						labelNameString = string.Empty;
						labelContent = string.Empty;
					}

					// Textbox names do not contain index in GenerateVirtualName
					string fieldNameString = namer.GenerateVirtualNameNoIndex(field.Name, false, usedNames);
					usedNames.Add(fieldNameString);

					// Vertical orientation puts label and field side by side and moves down a row;
					// otherwise each field gets its own column with the label above it.
					if (options.ApplyVerticalOrientation)
					{
						bounds = DrawFieldLabelInLine(writer, bounds, fieldNameString, "=Fields!" + field.Name, options.AddLabels, labelNameString, labelContent);
					}
					else
					{
						bounds = DrawFieldLabelInColumn(writer, bounds, fieldNameString, "=Fields!" + field.Name, options.AddLabels, labelNameString, labelContent);
					}
				}

				writer.WriteEndElement();
				#endregion
			}
		}

		/// <summary>
		/// With bounds (0,0,100,20) and a label, the label goes at X 0 and the field at X 100; the
		/// returned bounds are (0,20), the start of the next row.
		/// </summary>
		internal static Rect DrawFieldLabelInLine(XmlWriter writer, Rect bounds, string fieldtextboxName,
			string fieldContent, bool addLabel, string labelTextboxName, string labelContent)
		{
			// Add the field label
			if (addLabel)
			{
				DesignTextbox.WriteTextBoxXml(writer, labelTextboxName, bounds, labelContent);
				bounds.X += bounds.Width;
			}

			// Add the field textbox itself
			DesignTextbox.WriteTextBoxXml(writer, fieldtextboxName, bounds, fieldContent);

			// Move to next line
			bounds.X = 0;
			bounds.Y += bounds.Height;
			return bounds;
		}

		/// <summary>
		/// With bounds (0,0,100,20) and a label, the label goes at Y 0 and the field at Y 20; the
		/// returned bounds are (100,0), the top of the next column.
		/// </summary>
		internal static Rect DrawFieldLabelInColumn(XmlWriter writer, Rect bounds, string fieldtextboxName,
			string fieldContent, bool addLabel, string labelTextboxName, string labelContent)
		{
			// Add the field label
			if (addLabel)
			{
				DesignTextbox.WriteTextBoxXml(writer, labelTextboxName, bounds, labelContent);
				bounds.Y += bounds.Height;
			}

			// Add the field textbox itself
			DesignTextbox.WriteTextBoxXml(writer, fieldtextboxName, bounds, fieldContent);

			// Move to next column
			bounds.X += bounds.Width;
			bounds.Y = 0;
			return bounds;
		}

		#endregion

		#region Overrides of DesignItem

		/// <summary>
		/// Wraps the inner content in a List element; ToInnerXml is kept separate so the content
		/// can be written inside another element name.
		/// </summary>
		internal override void ToXml(XmlWriter writer)
		{
			writer.WriteStartElement("List");
			ToInnerXml(writer);
			writer.WriteEndElement();
		}

		protected internal void ToInnerXml(XmlWriter writer)
		{
			// Inherited elements come first, followed by the list-specific ones in a fixed order.
			base.ToXml(writer);

			#region Persist Grouping
			// While grouping name restrictions are suspended, the grouping is written directly
			// even if incomplete; otherwise it goes through the persistence helper.
			if (GetDesignReport().DesignGroupingNames.AreNameRestrictionsSuspended)
			{
				// Some partial information is OK because it's useful to the user
				_Grouping.ToXml(writer);
			}
			else
			{
				RdlPersistenceHelper.Serialize(writer, _Grouping);
			}
			#endregion

			_Sorting.ToXml(writer);

			// "Item" is passed as the default, the same text SupplyDynamicHintText gives when the
			// grouping has no expressions.
			RdlPersistenceHelper.Serialize(writer, "DataInstanceName", DataInstanceName, "Item");
			// Output is the value an omitted element is read as, so it is not written.
			if (DataInstanceElementOutput != DataInstanceElementOutputEnum.Output)
			{
				writer.WriteElementString("DataInstanceElementOutput", DataInstanceElementOutput.ToString());
			}
			RdlPersistenceHelper.Serialize(writer, "CanShrink", CanShrink, false);
			RdlPersistenceHelper.Serialize(writer, "RepeatCount", _repeatCount);
			RdlPersistenceHelper.SerializeCollection(writer, "BeforeRowPrecalculatedValues", _beforeRowPrecalcValues);
			RdlPersistenceHelper.SerializeCollection(writer, "AfterRowPrecalculatedValues", _afterRowPrecalcValues);
		}

		/// <summary>
		/// Sends each searchable list value to the searcher under its property name, then lets the
		/// base class search the inherited values and children.
		/// </summary>
		internal override void PerformSearch(BaseSearcher searcher)
		{
			searcher.Search(this, "CanShrink", CanShrink);
			searcher.Search(this, "RepeatCount", RepeatCount);
			searcher.Search(this, "DataInstanceName", DataInstanceName);

			if (BeforePrecalculatedValues.IsPopulated)
			{
				foreach (var precalc in BeforeRowPrecalcValues)
				{
					searcher.Search(this, "BeforeRowPrecalcValues", precalc.ValueName);
					searcher.Search(this, "BeforeRowPrecalcValues", precalc.ValueExpression);
				}
			}
			if (AfterPrecalculatedValues.IsPopulated)
			{
				foreach (var precalc in AfterRowPrecalcValues)
				{
					searcher.Search(this, "AfterRowPrecalcValues", precalc.ValueName);
					searcher.Search(this, "AfterRowPrecalcValues", precalc.ValueExpression);
				}
			}

			// Every sort criterion is searched, populated or not.
			foreach (var sort in this.Sorting)
			{
				searcher.Search(this, "Sorting", sort.SortExpression);
			}

			if (ListGrouping.IsPopulated)
			{
				this.ListGrouping.PerformSearch(this, "ListGrouping", searcher);
			}

			base.PerformSearch(searcher);
		}

		public override List<BaseDesignItem> GetComparisonChildren()
		{
			var children = base.GetComparisonChildren();

			// add list-specific stuff at the top 
			int index = 0;

			// The list's own parts go at the front. For example, base children [F1, F2, T1] with a
			// populated grouping G and one sort S1 become [G, S1, F1, F2, T1]. The index then
			// skips from 2 to 4, past F1 and F2, and the before-row and after-row values go in
			// ahead of T1.
			if (ListGrouping.IsPopulated)
			{
				children.Insert(index++, ListGrouping);
			}
			foreach (var criteria in Sorting)
			{
				if (criteria.IsPopulated)
				{
					children.Insert(index++, criteria);
				}
			}

			// Skip past the existing filters and precalculated values
			while ((index < children.Count) &&
				((children[index] is DesignFilter) || (children[index] is DesignPrecalculatedValue)))
			{
				index++;
			}

			// Insert BeforeRowPrecalcValues before AfterRowPrecalcValues
			foreach (var precalc in BeforeRowPrecalcValues)
			{
				if (precalc.IsPopulated)
				{
					children.Insert(index++, precalc);
				}
			}

			foreach (var precalc in AfterRowPrecalcValues)
			{
				if (precalc.IsPopulated)
				{
					children.Insert(index++, precalc);
				}
			}

			return children;
		}

		/// <summary>
		/// For the DataElementOutput expression with that enum, the four values are offered; any
		/// other request goes to the base class.
		/// </summary>
		internal override bool TryGetValidEnumValues(Type enumType, DesignExpression expression, out List<object> validValues)
		{
			if ((expression == DataElementOutput) &&
				(enumType == typeof(DataElementOutputEnum)))
			{
				validValues = new List<object>
				{
					DataElementOutputEnum.Auto, DataElementOutputEnum.Output,
					DataElementOutputEnum.NoOutput, DataElementOutputEnum.ContentsOnly
				};
				return true;
			}
			return base.TryGetValidEnumValues(enumType, expression, out validValues);
		}

		#endregion

		#region Update Display

		/// <summary>
		/// The old name is taken out of the report registry before the new grouping is added, and
		/// the RDL link is replaced, so both the design and RDL sides point at the new grouping.
		/// </summary>
		public void UpdateGrouping(DesignGrouping newGrouping)
		{
			DesignReport report = GetDesignReport();
			string oldGroupingName = _Grouping.Name;

			// Forget oldest grouping
			report.DesignGroupingNames.Remove(oldGroupingName);

			// Save new one
			_Grouping = newGrouping;
			_rdlList.Grouping = newGrouping.Link as Grouping;
			report.DesignGroupingNames.Add(newGrouping.Name, newGrouping);

			// In case sorting expressions include Aggregates, fix those up to avoid errors
			report.ReplaceAggregateScope(oldGroupingName, newGrouping);

			// Update relative to aggregation change
			OnPropertyChanged("ListGrouping");
		}

		public void UpdateSorting(ICollection<DesignSortBy> newSortCriteria)
		{
			var sortingNode = ObservableItem.CreateRDLCollection("Sorting", newSortCriteria);
			var rdlSorting = new Sorting(GetOwnerReport(), Link, sortingNode);
			_rdlList.Sorting = rdlSorting;
			// Builds a new RDL Sorting node from the criteria and a new wrapper around it, so the
			// RDL object and the Sorting property stay in step.
			_Sorting = new DesignSorting(this, rdlSorting);

			OnPropertyChanged("Sorting");
		}

		/// <summary>
		/// The grouping name is freed in the report registry before the item is deleted, so the
		/// name can be reused.
		/// </summary>
		public override void Delete()
		{
			DesignReport report = GetDesignReport();
			if (report != null)
			{
				report.DesignGroupingNames.Remove(_Grouping.Name);
			}

			_Grouping = null;
			base.Delete();
		}

		#endregion

		#region Dynamic hint text
		public override string SupplyDynamicHintText(string propertyName)
		{
			if (propertyName == "DataInstanceName")
			{
				// Need to return something that is a valid XML tag
				if ((_Grouping != null) && (_Grouping.GroupExpressions != null) && (_Grouping.GroupExpressions.Count > 0))
				{
					// Once the grouping has at least one expression, its name, turned into a valid
					// XML tag, is used as the suggested instance name.
					return XmlUtil.MakeValidXmlTag(_Grouping.Name);
				}

				return "Item";
			}

			return base.SupplyDynamicHintText(propertyName);
		}
		#endregion

		#region Advanced Named and Indexed Property support
		public override void SetNamedProperty(string name, object value)
		{
			// Only ListGrouping and Sorting are handled here; they raise the extra non-design
			// change notice on top of the OnPropertyChanged from the update methods. Any other
			// name goes to the base class with no extra notice.
			bool changed = true;
			switch (name)
			{
				case "ListGrouping":
					UpdateGrouping(value as DesignGrouping);
					break;

				case "Sorting":
					UpdateSorting(value as ICollection<DesignSortBy>);
					break;

				default:
					changed = false;
					base.SetNamedProperty(name, value);
					break;
			}

			if (changed)
			{
				// Ensure the design environment picks up that our property changed.
				OnNonDesignPropertyChanged(name);
			}
		}
		#endregion
	}
}
#pragma warning restore 1591
