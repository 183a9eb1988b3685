/*
 * Represents one property of a design item in the report comparison tree. At construction it reads
 * a SortableProperty's name, category, value and mergeability, and turns the value into display
 * text with a known line count. The descriptor then takes part in mapping, where OnMappingChanged
 * pads its text to line up with the mapped side, and Reset undoes that padding.
 * CalculateMergeability decides whether the difference can be merged. DoMerge writes the mapped
 * value, or null for a delete, into a MergeTarget, and on renames swaps a cloned item into its
 * owning collection.
 */
#region using

using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.Resources;
using RSize = LormeNix.Reporting.DesignerModel.Facade.DesignRSize;

#endregion // using

namespace LormeNix.Reporting.DesignerModel.ComparisonEngine
{
    /// <summary>
    /// Contains information about a property of a <see cref="DesignItem"/>.
    /// </summary>
    public class ComparisonPropertyDescriptor : ComparisonDescriptor<ComparisonPropertyDescriptor>
    {
        #region fields

        private static readonly string _settingDefaultValuePropertyKey = "DesignerModel_PropertyName_DefaultValue";
        private static readonly string _dataProviderSettingPropertyKey = "DesignerModel_PropertyName_DataProviderSetting";
        /// <summary>
        /// Category key that gets no "category - name" full name, so FullNameCore falls back to the
        /// base implementation for these properties.
        /// </summary>
        private static readonly string _noCategoryResourceKey = "Misc";

        private readonly string _nameKey;
        private readonly string _name;
        private readonly string _fullName;
        private readonly string _category;
        private readonly bool _isMergeable;
        private object _value;
        private string _displayValue;
        private string _initialDisplayValue;
        private int _displayValueLineCount;
        private DesignProperty _property;

        #endregion // fields

        #region constructor

        /// <summary>
        /// Leaves _nameKey null, so IsEmpty is true. The empty display value still counts as one
        /// line, so WriteRichTextContent writes one blank line for it.
        /// </summary>
        internal ComparisonPropertyDescriptor()
            : base(FontWeights.Normal)
        {
            _displayValue = string.Empty;
            _displayValueLineCount = 1;
        }

        internal ComparisonPropertyDescriptor(SortableProperty property, BaseDesignItem designItem)
            : base(FontWeights.Normal)
        {
            _nameKey = property.NameKey;
            _name = property.Name;
            _category = property.Category;
            _isMergeable = property.IsMergeable;
            _property = property.Property;
            // Only categorised properties get a full name. For example, category key "Layout" and
            // name "Width" give "<localised Layout> - Width".
            if (_category != _noCategoryResourceKey)
            {
                _fullName = string.Format("{0} - {1}", ReportingResourceHelper.GetResourceString(_category), _name);
            }
            // The value must be read before InitialiseDisplayValue, which formats it into the
            // display text.
            _value = property.GetValue();
            InitialiseDisplayValue(designItem);
        }

        #endregion // constructor

        #region properties

        /// <summary>
        /// Gets the resource key for the display name of this property.
        /// </summary>
        public string NameKey
        {
            get { return _nameKey; }
        }

        /// <inheritdoc />
        protected override String NameCore
        {
            get { return _name; }
        }

        /// <inheritdoc />
        protected override String FullNameCore
        {
            get { return _fullName ?? base.FullNameCore; }
        }

        /// <inheritdoc />
        public override Object Value
        {
            get { return _value; }
            protected set { UpdateProperty("Value", ref _value, value); }
        }

        /// <inheritdoc />
        protected internal override String DisplayValueCore
        {
            get { return _displayValue; }
            set { UpdateProperty("DisplayValueCore", ref _displayValue, value); }
        }

        /// <inheritdoc />
        public override Int32 DisplayValueLineCount
        {
            get { return _displayValueLineCount; }
        }

        /// <inheritdoc />
        public override Boolean IsEmpty
        {
            // True only for descriptors without a name key, such as those built by the
            // parameterless constructor.
            get { return String.IsNullOrEmpty(_nameKey); }
        }

        #endregion // properties

        #region methods

        /// <inheritdoc />
        protected override void InitialiseDocumentPath()
        {
            // Fills the base document path fields from the underlying design property's path.
            _documentPath = _property.GetPath(out _documentPathRoot);
        }

        /// <inheritdoc />
        protected override Boolean CalculateMergeability()
        {
            // Only differences whose parent exists and is a matched item can be merged; everything
            // else returns false.
            if (IsDifference && Parent != null && !Parent.IsNonMatch)
            {
                // An empty descriptor has no property of its own, so the mapped descriptor's flag
                // and property are used instead.
                var isMergeable = IsEmpty ? Mapping._isMergeable : _isMergeable;
                if (isMergeable)
                {
                    if (Parent is ComparisonItemDescriptor item)
                    {
                        var designItemType = item.Node.DesignItem.GetType();

                        if (designItemType == typeof(DesignChartSeries))
                        {
                            return !IsNonMatch; // a renamed series is the same as a deleted series and new series
                        }

                        // When both sides are rectangle-derived items of different concrete types,
                        // the listed layout-specific properties are refused while all other
                        // properties remain mergeable.
                        if (Mapping.Parent is ComparisonItemDescriptor mappedItem)
                        {
                            var mappedDesignItemType = mappedItem.Node.DesignItem.GetType();
                            if (typeof(DesignRectangle).IsAssignableFrom(designItemType)
                                && typeof(DesignRectangle).IsAssignableFrom(mappedDesignItemType)
                                && designItemType != mappedDesignItemType)
                            {
                                string propertyName = IsEmpty ? Mapping._property.Property.Name : _property.Property.Name;

                                return propertyName != "CornerStyle"
                                    && propertyName != "CornerOffset"
                                    && propertyName != "StackingDirection"
                                    && propertyName != "PanelSizeMode"
                                    && propertyName != "ExcludeItemsNotOnFirstPage"
                                    && propertyName != "Columns"
                                    && propertyName != "InterColumnGap"
                                    && propertyName != "LastColumnHoldBack";
                            }
                        }
                    }

                    return true;
                }
            }
            
            return false;
        }

        /// <inheritdoc />
        protected override String BuildMergeUndoRedoDescription()
        {
            // The merge action name is inserted into the key, so MergeAction.Delete yields
            // "UndoRedo_Merge_DeletePropertyFormat".
            return BuildMergeActionDescription("UndoRedo_Merge_{0}PropertyFormat");
        }

        /// <inheritdoc />
        protected override String BuildMergeToolTip()
        {
            return BuildMergeActionDescription("ReportComparisonWindow_{0}PropertyToolTipFormat");
        }

        internal override Boolean IsValidTarget(MergeTarget target)
        {
            return target.HasValidProperty;
        }

        internal override void DoMerge(MergeTarget target, List<String> errors)
        {
            // A delete merges null; any other action copies the value held by the mapped
            // descriptor.
            var mergeValue = MergeAction == MergeAction.Delete ? null : Mapping.Value;
            // The item whose property changes; it may be replaced below by a clone when a name is
            // merged.
            var clone = target.Parent as ObservableItem;
            // for design expressions, clear the expression instead of removing it
            if (target.PropertyValue is DesignExpression sourceExpression)
            {
                // Expressions are edited in place rather than replaced, and a null or
                // non-expression merge value clears the text.
                var targetExpression = mergeValue as DesignExpression;
                if (targetExpression != null)
                {
                    sourceExpression.Expression = targetExpression.Expression;
                }
                else
                {
                    sourceExpression.Expression = String.Empty;
                }
            }
            else if (target.PropertyValue is RSize sourceRSize)
            {
                // rsizes - null is not valid
                var targetRSize = mergeValue as RSize;
                if (targetRSize != null)
                {
                    sourceRSize.Original = targetRSize.Original;
                }
                else
                {
                    // A missing size becomes zero points, because the size object is kept and only
                    // its text changes.
                    sourceRSize.Original = LormeNix.Reporting.ReportEngine.Core.RSize.Format(0, RSizeUnit.Points);
                }
            }
            else
            {
                IDocumentPathNode targetNode = target.Parent;
                IDocumentPathNode oldItem = null;

                string mergeString;

                // A name merge is checked for uniqueness first. On a conflict an error is
                // recorded, nothing is changed and IsMerged stays false.
                if (target.PropertyName == "Name" && (mergeString = mergeValue as string) != null)
                {
                    //handle the name change
                    if (!IsNameUnique(target, mergeString))
                    {
                        errors.Add(String.Format(ReportingResourceHelper.GetResourceString("DesignerModel_Merge_NameInUseErrorFormat"), target.GetParentTypeName(), mergeString));
                        return;
                    }

                    if (clone != null)
                    {
                        if (target.Parent is DesignReportParameter ||
                            target.Parent is DesignReportSettingDefinition ||
                            target.Parent is DesignDataSourceDefn ||
                            target.Parent is DesignDataSetDefn ||
                            (target.Parent is DesignStyle && ((DesignStyle)target.Parent).IsPreset))
                        {
                            // For these kinds the rename is applied to a clone. The untouched
                            // original is kept in oldItem so the clone can replace it in its
                            // collection below.
                            oldItem = targetNode;
                            clone = clone.Clone() as ObservableItem;
                            targetNode = clone;
                        }
                    }
                }

                // A null merge value is swapped for the target's default when the target supplies
                // one.
                if (mergeValue == null && target.TryGetDefaultPropertyValue(out var defaultValue))
                {
                    mergeValue = defaultValue;
                }

                targetNode.SetNamedProperty(target.PropertyName, mergeValue);

                if (oldItem != null)
                {
                    int oldItemIndex;
                    // we changed the name of a design item so we need to track this change everywhere
                    switch (oldItem)
                    {
                        case DesignReportParameter oldParameter:
                            {
                                if (targetNode is DesignReportParameter designReportParameter)
                                {
                                    DesignReportParameters parameters = target.Report.DesignReportParameters;
                                    // The position is looked up by the old name before removal, so
                                    // the renamed copy is inserted at the same index.
                                    oldItemIndex = parameters.IndexOf(oldParameter.Name);

                                    parameters.RemoveParameter(oldParameter);
                                    parameters.InsertParameter(oldItemIndex, designReportParameter);
                                }
                                break;
                            }

                        case DesignReportSettingDefinition oldSettingDefinition:
                            {
                                if (targetNode is DesignReportSettingDefinition reportSettingDefinition)
                                {
                                    DesignReportSettingDefinitions definitions = target.Report.ReportSettingDefinitions;
                                    // Same remove-and-insert pattern as for parameters, keyed by
                                    // the old definition name.
                                    oldItemIndex = definitions.IndexOf(oldSettingDefinition.Name);

                                    definitions.Remove(oldSettingDefinition.Name);
                                    definitions.InsertSetting(oldItemIndex, reportSettingDefinition);
                                }
                                break;
                            }

                        case DesignDataSourceDefn oldDataSourceDefn:
                            {
                                if (targetNode is DesignDataSourceDefn designDataSourceDefn)
                                {
                                    DesignDataSourceDefinitions dataSourceDefinitions = target.Report.DataSourceDefinitions;
                                    // Data sources and data sets are located by object and
                                    // replaced in place through the indexer.
                                    oldItemIndex = dataSourceDefinitions.IndexOf(oldDataSourceDefn);

                                    dataSourceDefinitions[oldItemIndex] = designDataSourceDefn;
                                }
                                break;
                            }

                        case DesignDataSetDefn oldDataSetDefn:
                            {
                                if (targetNode is DesignDataSetDefn designDataSetDefn)
                                {
                                    DesignDataSetDefinitions dataSetDefinitions = target.Report.DataSetDefinitions;
                                    oldItemIndex = dataSetDefinitions.IndexOf(oldDataSetDefn);

                                    dataSetDefinitions[oldItemIndex] = designDataSetDefn;
                                }
                                break;
                            }

                        case DesignStyle designStyle:
                            {
                                // Both the old and the cloned style must be presets. The old entry
                                // is removed by its old name, the clone is added under its new
                                // name, and the order is rebuilt.
                                if (targetNode is DesignStyle style && designStyle.IsPreset && style.IsPreset)
                                {
                                    DesignStyles designStyles = target.Report.LocalStyles;
                                    designStyles.Remove(designStyle.Name);
                                    designStyles.Add(style.Name, style);
                                    designStyles.UpdateStyleOrdering();
                                }
                                break;
                            }
                    }
                }
            }

            // Raises the change on the edited or cloned item, then points SelectableItem at its
            // nearest visual design item, if any.
            if (clone != null)
            {
                clone.OnPropertyChanged(target.PropertyName);
                if (clone.TryFindAncestorOrCurrent(out VisualDesignItem visualDesignItem))
                {
                    SelectableItem = visualDesignItem;
                }
            }
            IsMerged = true;
        }

        /// <inheritdoc />
        protected override void OnMappingChanged()
        {
            base.OnMappingChanged();
            // Appends newlines until this side has as many lines as the mapped side. For example,
            // 1 line against 3 gains two newlines and a count of 3. A side that is already longer
            // is left as is.
            if (Mapping != null && _displayValueLineCount < Mapping.DisplayValueLineCount)
            {
                var builder = new StringBuilder(_displayValue);
                while (_displayValueLineCount < Mapping.DisplayValueLineCount)
                {
                    builder.Append(Environment.NewLine);
                    _displayValueLineCount++;
                }
                _displayValue = builder.ToString();
            }
        }

        /// <inheritdoc />
        protected override void WriteRichTextContent(ComparisonRichTextWriter writer, String indent)
        {
            // Placeholders that were never merged print one blank line per display line, keeping
            // left and right documents row-aligned.
            if (IsMerged || !IsEmpty)
            {
                var name = Name;
                if (ReportDesignerSettings.Instance.ComparisonUseFullPropertyNames)
                {
                    name = FullName;
                }

                if (_displayValueLineCount == 1)
                {
                    writer.WriteFormat("{0}{1}: {2}", indent, name, DisplayValue);
                }
                else
                {
                    // Splitting on Environment.NewLine gives the lines counted in
                    // _displayValueLineCount, including padding added by OnMappingChanged.
                    var lines = DisplayValue.Split(new String[] { Environment.NewLine }, StringSplitOptions.None);

                    writer.WriteFormat("{0}{1}: {2}", indent, name, lines[0]);

                    // Continuation lines are indented by the name length plus the ": " separator.
                    // For example, the name "Text" gives 6 spaces, so every line starts under the
                    // value.
                    var lineIndent = new String(' ', name.Length + 2);
                    for (var i = 1; i < lines.Length; i++)
                    {
                        writer.WriteFormat("{0}{1}{2}", indent, lineIndent, lines[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < _displayValueLineCount; i++)
                {
                    writer.WriteLine();
                }
            }
        }

        /// <summary>
        /// Restores the descriptor to its state before any mapping was applied.
        /// </summary>
        internal void Reset()
        {
            // Clears the difference flag and mapping, and drops any padding by restoring the text
            // from construction and recounting its lines.
            _isDifference = false;
            Mapping = null;

            _displayValue = _initialDisplayValue;
            _displayValueLineCount = _displayValue.Split(new String[] { Environment.NewLine }, StringSplitOptions.None).Length;
        }

        #endregion // methods

        #region private methods

        private void InitialiseDisplayValue(BaseDesignItem designItem)
        {
            // Default-value and data-provider-setting properties of a setting definition with a
            // data provider setting are shown through that setting. The default value is used only
            // when it is a string.
            if ((_nameKey == _settingDefaultValuePropertyKey || _nameKey == _dataProviderSettingPropertyKey)
                && designItem is DesignReportSettingDefinition reportSettingDefinition
                && reportSettingDefinition.DataProviderSetting != null)
            {
                if (_nameKey == _settingDefaultValuePropertyKey && _value is string strValue)
                {
                    _displayValue = DesignReportSettingDefinition.GetDPSettingValueRepresentation(reportSettingDefinition.DataProviderSetting, strValue);
                }
                else if (_nameKey == _dataProviderSettingPropertyKey)
                {
                    _displayValue = reportSettingDefinition.DataProviderSetting.DisplayName;
                }
            }
            else if (_value is CacheableDataMoverEntity dataMoverEntity)
            {
                _displayValue = dataMoverEntity.EntityDisplayName;
            }
            else if (_value is List<DataContextType> dataContexts)
            {
                // Data context lists are shown as their items' text joined with ", ".
                _displayValue = String.Join(", ", dataContexts);
            }
            else
            {
                _displayValue = _value?.ToString() ?? String.Empty;
            }

            // Empty text still occupies one line. Otherwise the count is the number of
            // Environment.NewLine-separated parts, so "a" + NewLine + "b" counts 2.
            if (String.IsNullOrEmpty(_displayValue))
            {
                _displayValueLineCount = 1;
            }
            else
            {
                _displayValueLineCount = _displayValue.Split(new String[] { Environment.NewLine }, StringSplitOptions.None).Length;
            }
            // Kept so Reset can drop padding added by later mappings.
            _initialDisplayValue = _displayValue;
        }

        private String BuildMergeActionDescription(String resourceKeyFormat)
        {
            var resourceKey = String.Format(resourceKeyFormat, MergeAction);

            // Falls back to the parent's type name when the parent has no merge name.
            var parent = String.IsNullOrEmpty(Parent.MergeName) ? Parent.MergeTypeName : Parent.MergeName;

            return String.Format(ReportingResourceHelper.GetResourceString(resourceKey), parent, MergeName);
        }

        private Boolean IsNameUnique(MergeTarget target, String name)
        {
            // Each parent kind is checked against its own name collection in the target report.
            var targetReportDefn = target.Report.GetOwnerReport();
            if (target.Parent is DesignReportParameter)
            {
                return !target.Report.DesignReportParameters.ContainsReportParameter(name);
            }
            else if (target.Parent is DesignReportSettingDefinition)
            {
                return !target.Report.ReportSettingDefinitions.ContainsKey(name);
            }
            else if (target.Parent is DesignDataSourceDefn)
            {
                return !target.Report.DataSourceDefinitions.ContainsName(name);
            }
            else if (target.Parent is DesignDataSetDefn)
            {
                // A data set name must also not appear in the owner report's LUAggrScope.
                return !target.Report.DataSetDefinitions.ContainsNamedDataSet(name) && !targetReportDefn.LUAggrScope.Contains(name);
            }
            else if (target.Parent is DesignStyle style && style.IsPreset)
            {
                return !target.Report.LocalStyles.ContainsKey(name);
            }
            else if (target.Parent is DesignEmbeddedImage)
            {
                return !targetReportDefn.LUEmbeddedImages.Contains(name);
            }

            // Any other parent must be a LayoutDesignItem whose name is unused; every other type
            // is treated as not unique, so its rename is refused.
            return target.Parent is LayoutDesignItem
                && !target.Report.DesignItemNames.ContainsName(name, target.Parent is DesignDataRegion);
        }

        #endregion // private methods
    }
}
