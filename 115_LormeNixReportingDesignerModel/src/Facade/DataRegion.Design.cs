/*
 * Designer facade over an engine DataRegion, holding what data regions share: no-rows message,
 * page breaks, filters, precalculated values, data set binding and size helpers used when a region
 * is created. The constructor fills in missing child nodes on the engine object, wraps them, and
 * then links the engine's DataSetDefn to the definition named by DataSetName. Property lists for
 * the grid, live preview, comparison and format painter all pass through
 * RemoveInappropriateProperties. That method hides NestedRowsBehaviour unless the region uses its
 * parent's data set ungrouped, and PerformSearch applies the same test. ToXml, PerformSearch and
 * GetComparisonChildren each walk the same filters and precalculated value lists.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using System.Collections.ObjectModel;
using System.ComponentModel;

using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.ReportEngine.Core;

using DataSetDefn = LormeNix.Reporting.ReportEngine.Core.DataSetDefn;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    [Serializable]
    [CategoryPriorityOverride("DesignerModel_CategoryName_Layout", (int)DesignerModelCategoryPriorities.Layout)]
    public class DesignDataRegion : LayoutDesignItem
    {
        /// <summary>
        /// Width each new child gets when there is room; CalculateDefaultChildWidth shares the
        /// available width out when there is not.
        /// </summary>
        public const double DefaultChildWidth = 96.0;
        /// <summary>
        /// Selects what GenerateLabelContent returns: the field name, its description or
        /// display-name text, or an expression that reads that property at run time.
        /// </summary>
        public enum LabelStyle{ FieldName, FieldDescriptionText, FieldDescriptionProperty, FieldDisplayNameText, FieldDisplayNameProperty }

        /// <summary>
        /// When null is passed to the constructor, all child setup is skipped and the wrapper
        /// fields below stay null.
        /// </summary>
        private DataRegion _rdlDataRegion;
        private DesignExpression _noRows;
        private DesignPageBreakVisibility _pageBreakAtStart;
        private DesignPageBreakVisibility _pageBreakAtEnd;
        private DesignFilters _filters;
        /// <summary>
        /// Two separate lists, each wrapping its own engine node.
        /// </summary>
        private DesignPrecalculatedValues _beforeCalculatedValues, _afterCalculatedValues;

        internal DesignDataRegion(BaseDesignItem parent, DataRegion rdlDataRegion)
            : base(parent, rdlDataRegion)
        {
            _rdlDataRegion = rdlDataRegion;

            if (_rdlDataRegion != null)
            {
                // A missing no-rows message is created as a string expression, so NoRows has a
                // wrapper to edit straight after loading.
                if (_rdlDataRegion.NoRowsMessage == null)
                    _rdlDataRegion.NoRowsMessage = CreateRDLExpression(ExpressionType.String);
                _noRows = new DesignExpression(this, _rdlDataRegion.NoRowsMessage);

                if (_rdlDataRegion.PageBreakAtStart == null)
                    _rdlDataRegion.PageBreakAtStart = CreateRDLPageBreakVisibility();
                _pageBreakAtStart = new DesignPageBreakVisibility(this, _rdlDataRegion.PageBreakAtStart);

                if (_rdlDataRegion.PageBreakAtEnd == null)
                    _rdlDataRegion.PageBreakAtEnd = CreateRDLPageBreakVisibility();
                _pageBreakAtEnd = new DesignPageBreakVisibility(this, _rdlDataRegion.PageBreakAtEnd);

                if (_rdlDataRegion.Filters == null)
                    _rdlDataRegion.Filters = CreateRDLFilters();
                _filters = new DesignFilters(this, _rdlDataRegion.Filters);

                if (_rdlDataRegion.BeforeCalculatedValues == null)
                    _rdlDataRegion.BeforeCalculatedValues = CreateRDLPrecalculatedValues();
                // The name given to each collection is the same string ToXml uses as its element
                // name.
                _beforeCalculatedValues = new DesignPrecalculatedValues(this, _rdlDataRegion.BeforeCalculatedValues, "BeforePrecalculatedValues");

                if (_rdlDataRegion.AfterCalculatedValues == null)
                    _rdlDataRegion.AfterCalculatedValues = CreateRDLPrecalculatedValues();
                _afterCalculatedValues = new DesignPrecalculatedValues(this, _rdlDataRegion.AfterCalculatedValues, "AfterPrecalculatedValues");

                // Runs after the child setup so the engine's DataSetDefn matches the DataSetName
                // it was loaded with.
                UpdateDataSet();
            }
        }

        [Priority((int)PropertyPriorities.KeepTogether)]
        [CategoryPriority((int)CategoryPriorities.Layout)]
        [Category("DesignerModel_CategoryName_Layout")]
        [Description("DesignerModel_DesignDataRegion_Description_KeepTogether")]
        [DefaultValue(false)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public bool KeepTogether
        {
            get
            {
                return _rdlDataRegion.KeepTogether;
            }
            set
            {
                if (_rdlDataRegion.KeepTogether != value)
                {
                    _rdlDataRegion.KeepTogether = value;
                    OnPropertyChanged("KeepTogether");
                }
            }
        }

        [Priority((int)PropertyPriorities.NoRows)]
        [CategoryPriority((int)CategoryPriorities.DataRegion)]
        [Category("DesignerModel_CategoryName_DataRegion")]
        [Description("DesignerModel_DesignDataRegion_Description_NoRows")]
        [LivePreview(LivePreviewPropertyMode.LiveUpdate)]
        public DesignExpression NoRows
        {
            get { return _noRows; }
            // Swaps the wrapper and points _rdlDataRegion.NoRowsMessage at the new wrapper's node,
            // so the engine, ToXml and search all use the same expression.
            set
            {
                if (_noRows != value)
                {
                    _noRows = value;
                    // Null clears the engine's message; a wrapper whose Link is not an Expression
                    // also leaves null there, because of the "as" cast.
                    _rdlDataRegion.NoRowsMessage = value == null ? null : value.Link as Expression;
                    OnPropertyChanged("NoRows");
                }
            }
        }

        [Priority((int)PropertyPriorities.DataSetName)]
        [Category("DesignerModel_CategoryName_DataRegion")]
        [Description("DesignerModel_DesignDataRegion_Description_DataSetName")]
        [LivePreview(LivePreviewPropertyMode.NotSupported)]
        public string DataSetName
        {
            get { return _rdlDataRegion.DataSetName; }
            set
            {
                if (_rdlDataRegion.DataSetName != value)
                {
                    _rdlDataRegion.DataSetName = value;
                    // The engine link is refreshed before notification, so change handlers already
                    // see a DataSetDefn that matches the new name.
                    UpdateDataSet();
                    OnPropertyChanged("DataSetName");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public DesignDataSetDefn DataSetDefn
        {
            get
            {
                // Looked up from the report on every read with no caching; the result is null when
                // there is no report, the name is null or empty, or no definition has that name.
                DesignDataSetDefn dataSetDefn = null;
                DesignReport report = GetDesignReport();
                if ((report != null) && (!string.IsNullOrEmpty(DataSetName)) && (report.DataSetDefinitions.TryGetByName(DataSetName, out dataSetDefn)))
                    return dataSetDefn;
                return null;
            }
        }

        [Priority((int)PropertyPriorities.NestedRowsBehaviour)]
        [Category("DesignerModel_CategoryName_DataRegion")]
        [Description("DesignerModel_DesignDataRegion_Description_NestedRowsBehaviour")]
        [DefaultValue(NestedRowsBehaviour.Auto)]
        [TypeConverter(typeof(NestedRowsBehaviourConverter))]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public NestedRowsBehaviour NestedRowsBehaviour
        {
            get { return _rdlDataRegion.NestedRowsBehaviour; }
            set
            {
                if (_rdlDataRegion.NestedRowsBehaviour != value)
                {
                    _rdlDataRegion.NestedRowsBehaviour = value;
                    OnPropertyChanged("NestedRowsBehaviour");
                }
            }
        }

        [Priority((int)PropertyPriorities.PageBreakAtStart)]
        [Category("DesignerModel_CategoryName_Layout")]
        [Description("DesignerModel_DesignDataRegion_Description_PageBreakAtStart")]
        [TypeConverter(typeof(BoolExpressionConverter))]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignExpression PageBreakAtStart
        {
            get
            {
                // Only the Visible expression of the break is exposed here, with no setter; the
                // whole wrapper is reached through PageBreakAtStartVisibility.
                return _pageBreakAtStart.Visible;
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public DesignPageBreakVisibility PageBreakAtStartVisibility
        {
            get
            {
                return _pageBreakAtStart;
            }
        }

        [Priority((int)PropertyPriorities.PageBreakAtEnd)]
        [Category("DesignerModel_CategoryName_Layout")]
        [Description("DesignerModel_DesignDataRegion_Description_PageBreakAtEnd")]
        [TypeConverter(typeof(BoolExpressionConverter))]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignExpression PageBreakAtEnd
        {
            get
            {
                // Same split as PageBreakAtStart: the expression here, the whole wrapper in
                // PageBreakAtEndVisibility.
                return _pageBreakAtEnd.Visible;
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public DesignPageBreakVisibility PageBreakAtEndVisibility
        {
            get
            {
                return _pageBreakAtEnd;
            }
        }

        [Priority((int)PropertyPriorities.Filters)]
        [Category("DesignerModel_CategoryName_DataRegion")]
        [Description("DesignerModel_DesignDataRegion_Description_Filters")]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        [Comparable(ExpansionMode.NotVisible)]
        public ObservableCollection<DesignFilter> Filters
        {
            get { return _filters; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public bool EmptyForLayout
        {
            get { return _rdlDataRegion.EmptyForLayout; }
            set
            {
                if (_rdlDataRegion.EmptyForLayout != value)
                {
                    _rdlDataRegion.EmptyForLayout = value;
                    OnPropertyChanged("EmptyForLayout");
                }
            }
        }

        [Priority((int)PropertyPriorities.RequeryOnUse)]
        [Category("DesignerModel_CategoryName_DataRegion")]
        [Description("DesignerModel_DesignDataRegion_Description_RequeryOnUse")]
        [DefaultValue(false)]
        [LivePreview(LivePreviewPropertyMode.DataRebuild)]
        public bool RequeryOnUse
        {
            get
            {
                return _rdlDataRegion.RequeryOnUse;
            }
            set
            {
                if (_rdlDataRegion.RequeryOnUse != value)
                {
                    _rdlDataRegion.RequeryOnUse = value;
                    OnPropertyChanged("RequeryOnUse");
                }
            }
        }


        [Priority((int)PropertyPriorities.RepeatContentInCsv)]
        [Category("DesignerModel_CategoryName_Behaviour")]
        [Description("DesignerModel_DesignDataRegion_Description_RepeatContentInCsv")]
        [DefaultValue(false)]
        [LivePreview(LivePreviewPropertyMode.NotSupported)]
        public bool RepeatContentInCsv
        {
            get
            {
                return _rdlDataRegion.RepeatContentInCsv;
            }
            set
            {
                if (_rdlDataRegion.RepeatContentInCsv != value)
                {
                    _rdlDataRegion.RepeatContentInCsv = value;
                    OnPropertyChanged("RepeatContentInCsv");
                }
            }
        }

        [Priority((int)PropertyPriorities.BeforePrecalculatedValues)]
        [Category("DesignerModel_CategoryName_DataRegion")]
        [Description("DesignerModel_DesignDataRegion_Description_BeforePrecalculatedValues")]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        [Comparable(ExpansionMode.NotVisible)]
        [Expandable(ExpansionMode.VisibleOnly)]
        public DesignPrecalculatedValues BeforePrecalculatedValues
        {
            get { return _beforeCalculatedValues; }
        }

        [Priority((int)PropertyPriorities.AfterPrecalculatedValues)]
        [Category("DesignerModel_CategoryName_DataRegion")]
        [Description("DesignerModel_DesignDataRegion_Description_AfterPrecalculatedValues")]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        [Comparable(ExpansionMode.NotVisible)]
        [Expandable(ExpansionMode.VisibleOnly)]
        public DesignPrecalculatedValues AfterPrecalculatedValues
        {
            get { return _afterCalculatedValues; }
        }

        internal override void ToXml(XmlWriter writer)
        {
            // The base element content goes first; the scalar properties follow in a fixed order,
            // then filters and both precalculated value collections.
            base.ToXml(writer);

            RdlPersistenceHelper.Serialize(writer, "KeepTogether", KeepTogether, false);
            RdlPersistenceHelper.Serialize(writer, "NoRows", NoRows);
            RdlPersistenceHelper.Serialize(writer, "DataSetName", DataSetName);
            RdlPersistenceHelper.Serialize(writer, "PageBreakAtStart", PageBreakAtStart);
            RdlPersistenceHelper.Serialize(writer, "PageBreakAtEnd", PageBreakAtEnd);
            RdlPersistenceHelper.Serialize(writer, "RequeryOnUse", RequeryOnUse, false);
            RdlPersistenceHelper.Serialize(writer, "RepeatContentInCsv", RepeatContentInCsv, false);
            _filters.ToXml(writer);
            RdlPersistenceHelper.SerializeCollection(writer, "BeforePrecalculatedValues", _beforeCalculatedValues);
            RdlPersistenceHelper.SerializeCollection(writer, "AfterPrecalculatedValues", _afterCalculatedValues);

            // NestedRowsBehaviour is written only when it differs from Auto, using the enum member
            // name.
            if (NestedRowsBehaviour != ReportEngine.Core.NestedRowsBehaviour.Auto)
                RdlPersistenceHelper.Serialize(writer, "NestedRowsBehaviour", NestedRowsBehaviour.ToString());
        }

        internal override void PerformSearch(BaseSearcher searcher)
        {
            // Every property the grid can show is searched under its own property name, so a match
            // can be traced back to that property.
            searcher.Search(this, "KeepTogether", KeepTogether);
            searcher.Search(this, "NoRows", NoRows);
            searcher.Search(this, "DataSetName", DataSetName);
            searcher.Search(this, "PageBreakAtStart", PageBreakAtStart);
            searcher.Search(this, "PageBreakAtEnd", PageBreakAtEnd);
            searcher.Search(this, "RequeryOnUse", RequeryOnUse);
            searcher.Search(this, "RepeatContentInCsv", RepeatContentInCsv);
            // For each precalculated value both the name and the expression are searched, and a
            // match is reported under the collection's property name rather than the item.
            foreach (DesignPrecalculatedValue item in this.BeforePrecalculatedValues)
            {
                searcher.Search(this, "BeforePrecalculatedValues", item.ValueName);
                searcher.Search(this, "BeforePrecalculatedValues", item.ValueExpression);
            }
            foreach (DesignPrecalculatedValue item in this.AfterPrecalculatedValues)
            {
                searcher.Search(this, "AfterPrecalculatedValues", item.ValueName);
                searcher.Search(this, "AfterPrecalculatedValues", item.ValueExpression);
            }
            foreach (DesignFilter filter in this.Filters)
            {
                searcher.Search(this, "Filters", filter.FilterExpression);

                // A filter may have no value list, so FilterValues is checked before it is walked;
                // the filter expression itself is searched either way.
                if (filter.FilterValues != null)
                {
                    foreach (DesignFilterValue item in filter.FilterValues)

                    { 
                        searcher.Search(this, "Filters", item.FilterValueExpression);
                    }
                }
            }

            // Same condition under which RemoveInappropriateProperties keeps the property, so
            // search never matches a property the grid hides.
            if ((_rdlDataRegion.UsesParentDataSet) && (!_rdlDataRegion.ParentDataRegionGrouped))
                searcher.Search(this, "NestedRowsBehaviour", NestedRowsBehaviour);

            // The base search runs last, after this region's own properties.
            base.PerformSearch(searcher);
        }

        public override void Delete()                       // Added to empty the LU-Aggregate Scoped if the item is deleted.
        {
            // The name is read after base.Delete has run, so Name must still be readable on a
            // deleted item.
            base.Delete();
            _rdlDataRegion.OwnerReport.LUAggrScope.Remove(Name);
        }

        public override List<DesignProperty> GetDesignProperties()
        {
            // These four overrides take their base lists and apply the same NestedRowsBehaviour
            // filtering, so grid, live preview, comparison and format painter agree.
            return RemoveInappropriateProperties(base.GetDesignProperties());
        }

        public override List<DesignProperty> GetLivePreviewProperties()
        {
            return RemoveInappropriateProperties(base.GetLivePreviewProperties());
        }
        
        internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded)
        {
            return RemoveInappropriateProperties(base.GetComparisonProperties(beingExpanded));
        }

        internal override List<DesignProperty> GetFormatPainterProperties()
        {
            return RemoveInappropriateProperties(base.GetFormatPainterProperties());
        }

        public override List<BaseDesignItem> GetComparisonChildren()
        {
            // Only populated filters and precalculated values are compared; they come in the order
            // filters, before values, after values, followed by the base children.
            List<BaseDesignItem> childList = new List<BaseDesignItem>();
            foreach (DesignFilter filter in Filters)
                if (filter.IsPopulated)
                    childList.Add(filter);

            foreach (DesignPrecalculatedValue value in BeforePrecalculatedValues)
                if (value.IsPopulated)
                    childList.Add(value);

            foreach (DesignPrecalculatedValue value in AfterPrecalculatedValues)
                if (value.IsPopulated)
                    childList.Add(value);

            childList.AddRange(base.GetComparisonChildren());
            return childList;
        }

        public void UpdateDataSet()
        {
            // Keeps the engine DataSetDefn in step with DataSetName: an empty or unknown name
            // clears it, and a definition whose Link is not a DataSetDefn also yields null.
            DesignDataSetDefn design = DataSetDefn;
            if (design == null)
                _rdlDataRegion.DataSetDefn = null;
            else
                _rdlDataRegion.DataSetDefn = design.Link as DataSetDefn;
        }

        public static bool UseDefaultSize(CreationParameters createParams)
        {
            // The default size is used only when the creation parameters carry one and the region
            // is not meant to fill its parent.
            return ((createParams.HasDefaultSize) && (!createParams.FillParentBoundaries));
        }

        public static double CalculateDefaultChildWidth(CreationParameters createParams, int numberOfChildren)
        {
            // Example: 3 children want 3 × 96 = 288; with a maximum of 240 each gets 240 / 3 = 80,
            // with a maximum of 288 or more each keeps 96. A zero or negative count returns 96
            // without asking for a maximum.
            double defaultChildWidth = DefaultChildWidth;

            if (numberOfChildren > 0)
            {
                double desiredWidth = defaultChildWidth * (double)numberOfChildren;
                double maxWidth = CalculateMaxAllowedWidth(createParams, desiredWidth);
                // The test is strictly greater than, so a desired width equal to the maximum keeps
                // the default width.
                defaultChildWidth = ((desiredWidth > maxWidth) ? (maxWidth / (double)numberOfChildren) : DefaultChildWidth);
            }

            return defaultChildWidth;
        }

        public static double CalculateDefaultChildHeight(CreationParameters createParams, int numberOfChildren)
        {
            // Same scheme as the width, starting from the textbox default height: for 4 children
            // where the maximum is half of 4 × default, each child gets half the default height.
            double result = DesignTextbox.DefaultHeight;
            if (numberOfChildren > 0)
            {
                double desiredHeight = DesignTextbox.DefaultHeight * (double)numberOfChildren;
                double maxHeight = CalculateMaxAllowedHeight(createParams, desiredHeight);
                if (maxHeight < desiredHeight)
                {
                    // allow each child a share
                    result = maxHeight / (double)numberOfChildren;
                }
            }
            return result;
        }
        protected static string GenerateLabelContent(DesignField field, DesignDataRegion.LabelStyle labelStyle)
        {
            // A null field yields an empty label instead of throwing.
            if (field == null)
                return string.Empty;

            switch (labelStyle)
            {
                case LabelStyle.FieldName: return field.Name;
                case LabelStyle.FieldDescriptionText: return field.DescriptionOrName;
                // The property styles return an expression string rather than text; a field named
                // Amount gives "=Fields!Amount.Description" or "=Fields!Amount.DisplayName".
                case LabelStyle.FieldDescriptionProperty: return string.Format("=Fields!{0}.Description", field.Name);
                case LabelStyle.FieldDisplayNameText: return field.DisplayNameOrName;
                case LabelStyle.FieldDisplayNameProperty: return string.Format("=Fields!{0}.DisplayName", field.Name);
            }
            // Reached only for a value outside the enum, which falls back to the field name.
            return field.Name;
        }

        protected List<DesignProperty> RemoveInappropriateProperties(List<DesignProperty> properties)
        {
            // This test comes down to keeping NestedRowsBehaviour only when the region uses its
            // parent's data set and that parent is not grouped. The list passed in is changed in
            // place and returned.
            if ((!_rdlDataRegion.UsesParentDataSet) || (_rdlDataRegion.UsesParentDataSet && _rdlDataRegion.ParentDataRegionGrouped))
                RemoveProperty(properties, "NestedRowsBehaviour", typeof(NestedRowsBehaviour));

            return properties;
        }
    }
}
