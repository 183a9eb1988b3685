using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.BusinessManagers.Module;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.Settings;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.Utilities.GraphicsHelper;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// Property model for one property exposed by a design item.
    /// </summary>
    public class DesignItemPropertyModel : CachedPropertyModelBase, IDataErrorInfo
    {
        private const string _dynamicDescriptionPrefix = "?~";

        private static Dictionary<Type, ResourceKey> _editorKeys;

        // Store named booleans that implement ToString.
        private static NamedSelectFromValue _trueValue;
        private static NamedSelectFromValue _falseValue;
        private static NamedSelectFromValue _nullValue;

        private DesignerMainViewModel _viewModel;
        private TypeConverter _converter;

        // Descriptor of the property being edited/displayed.
        private PropertyDescriptor _propertyDescriptor;
        // Item whose value is being edited/displayed.
        private BaseDesignItem _designItem;

        // Standard values of the property, keyed by their display names.
        private Dictionary<string, NamedSelectFromValue> _selectFromValues;
        private IEnumerable _cachedSelectFromValues;

        // Named styles do not provide access to property values but do determine editors
        // and default values.
        private bool _namedStyleItem;

        // Used to set a value in the Hint property, updated if hint is dynamic.
        protected string _hintText;

        // Values used to change some features of the model.
        private LivePreviewPropertyMode _livePreviewPropertyMode;
        private int _priority;
        private int _sequence;

        // Value and state indicating if the value can ever be reset.
        private bool _hasDefaultValue;
        private object _defaultValue;
        private bool _wasValueChanged;

        // Localized metadata.
        private string _name;
        private string _nameKey;
        private string _category;
        private string _categoryKey;
        private string _categoryDescriptionKey;
        private HintMode _hintMode = HintMode.FixedTextKey;
        private HintAttribute _hintAttribute;
        private List<DesignItemPropertyModel> _hintValueRequestorPropertyModels;
        private string[] _propertyPaths;

        // Property of the design item whose value overrides the inherited hint text.
        private string _overrideHintTextPropertyName;
        private bool _overrideInheritHintText;

        // Other filtered metadata accepted from attributes
        protected bool _hasLimits;
        protected double _minimumValue;
        protected double _maximumValue;
        protected double _incrementValue;

        // Set true if the value should not be changeable.
        protected bool _isReadOnly;

        // Set if the value was invalid text.
        protected string _errorMessage;

        private bool _isFormatPaintingEnabled;
        /// <summary>
        /// Gets the parent view model.
        /// </summary>
        protected internal DesignerMainViewModel ViewModel
        {
            get { return _viewModel; }
        }

        /// <summary>
        /// Gets the PropertyDescriptor. Only used when saving and loading member to/from layout file.
        /// </summary>
        internal PropertyDescriptor PropertyDescriptor
        {
            get { return _propertyDescriptor; }
        }

        public virtual int Priority
        {
            get { return _priority; }
        }

        public virtual int Sequence
        {
            get { return _sequence; }
        }

        public string NameKey
        {
            get { return _nameKey; }
        }

        public string CategoryKey
        {
            get { return _categoryKey; }
        }

        public string CategoryDescriptionKey
        {
            get { return _categoryDescriptionKey; }
        }

        public HintMode HintMode
        {
            get { return _hintMode; }
        }

        /// <summary>
        /// Gets the value of the associated report item's Hint property.
        /// </summary>
        public virtual string HintText
        {
            get
            {
                // If a dynamic or inherited hint text has the Hint property should have that value, view the current value and return it.
                if (_hintMode == HintMode.Dynamic || _hintMode == HintMode.Inhertit || _hintMode == HintMode.OverrideInherited && !_overrideInheritHintText)
                    return UpdateHintText();
                else
                    return _hintText;
            }

            set
            {
                if (value != _hintText)
                {
                    _hintText = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HintText"));
                }
            }
        }

        public string HintSupplierPropertyName
        {
            // Only valid when a HintAttribute in a dynamic or override mode was found; otherwise
            // _hintAttribute is null and this throws.
            get { return _hintAttribute.HintFromPropertyName; }
        }

        /// <summary>
        /// Gets if the value was actually changed.
        /// </summary>
        /// <remarks>
        /// The user may select a different value, a value that can not be converted
        /// or any even add an undo/redo item for the value.
        /// This property may be used to avoid updates when no change occurred.
        /// </remarks>
        public bool WasValueChanged
        {
            get { return _wasValueChanged; }
        }

        /// <summary>
        /// Get the property value.
        /// </summary>
        public virtual object RawValue
        {
            get { return InnerGetPropertyValue(); }
        }

        /// <summary>
        /// The item whose property value is being edited/displayed.
        /// </summary>
        public virtual BaseDesignItem ParentDesignItem
        {
            get { return _designItem; }
        }

        /// <summary>
        /// Gets the item whose property value is being edited/displayed.
        /// </summary>
        public override object Target
        {
            get { return _designItem; }
        }

        /// <summary>
        /// All the names of data sets in the attached design report
        /// </summary>
        /// <remarks>
        /// The found sets could be used to provide the valid values in a control on the
        /// DataSetReferenceEditorTemplateKey editor template.
        /// </remarks>
        public List<string> DataSetNames
        {
            get
            {
                List<string> dataSetNames = null;
                if (_designItem != null)
                {
                    DesignReport mainReport = _designItem.GetDesignReport();
                    if (mainReport != null)
                    {
                        dataSetNames = new List<string>(mainReport.DataSetNames.Names);
                        dataSetNames.Sort();
                    }
                }

                return dataSetNames;
            }
        }

        /// <summary>
        /// Get property paths used to identify the document location of a property.
        /// </summary>
        public virtual IList<string> PropertyPaths
        {
            get { return _propertyPaths; }
        }

        public bool HasLimits
        {
            get { return _hasLimits; }
        }

        public double MinimumValue
        {
            get { return _minimumValue; }
        }

        public double MaximumValue
        {
            get { return _maximumValue; }
        }

        public double IncrementValue
        {
            get { return _incrementValue; }
        }

        public LivePreviewPropertyMode LivePreviewPropertyMode
        {
            get
            {
                return _livePreviewPropertyMode;
            }

            set
            {
                _livePreviewPropertyMode = value;
            }
        }

        public bool IsFormatPaintingEnabled
        {
            get
            {
                // If this property is part of a group, use the parent category setting, which may be true or false.
                DesignItemCategoryModel categoryModel = Parent as DesignItemCategoryModel;
                if (categoryModel != null)
                {
                    if (categoryModel.IsFormatPaintingEnabled.HasValue)
                        return categoryModel.IsFormatPaintingEnabled.Value;
                }

                // This property not part of a group, or no groups have values set.
                return _isFormatPaintingEnabled;
            }

            set
            {
                // The internal setter persists the state through FormatPainterManager; the
                // category is then told so sibling properties can update their cached state.
                IsFormatPaintingEnabledInternal = value;

                // If part of a category set all other members.
                DesignItemCategoryModel categoryModel = Parent as DesignItemCategoryModel;
                if (categoryModel != null)
                {
                    categoryModel.OnChildFormatPaintingStateChanged(this);
                }
            }
        }

        /// <summary>
        /// This internal version will be called when the group value is changed so that only the grid's cached
        /// values for the child properties need to be set, not the expected preferences property.
        /// </summary>
        internal bool IsFormatPaintingEnabledInternal
        {
            get
            {
                return _isFormatPaintingEnabled;
            }

            set
            {
                _isFormatPaintingEnabled = value;
                FormatPainterManager.SetPropertyEnabledState(CategoryKey, NameKey, _isFormatPaintingEnabled);
                OnPropertyChanged(new PropertyChangedEventArgs("IsFormatPaintingEnabled"));
            }
        }

        /// <summary>
        /// Provide the mapping from some common design item property types to their special purpose edit UI.
        /// </summary>
        /// <remarks>
        /// If a property type is not found here the ValueTemplateKey include another possible type determined
        /// by additional attributes.
        /// </remarks>
        static DesignItemPropertyModel()
        {
            _editorKeys = new Dictionary<Type, ResourceKey>();

            _editorKeys.Add(typeof(DesignRSize), DesignerKeys.DesignRSizeEditorTemplateKey);
            _editorKeys.Add(typeof(DesignReportParameters), DesignerKeys.DesignReportParametersEditorTemplateKey);
            _editorKeys.Add(typeof(DesignReportSettingDefinitions), DesignerKeys.DesignReportSettingDefinitionsEditorTemplateKey);
            _editorKeys.Add(typeof(DesignStyles), DesignerKeys.DesignStylesEditorTemplateKey);
            _editorKeys.Add(typeof(IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings>), DesignerKeys.ReportSettingsEditorTemplateKey);
            _editorKeys.Add(typeof(BusinessEntities.ImageLibrary.SharedImage), DesignerKeys.SharedImageEditorTemplateKey);
            _editorKeys.Add(typeof(DesignCode), DesignerKeys.DesignCodeEditorTemplateKey);
            _editorKeys.Add(typeof(DesignModulesClasses), DesignerKeys.DesignModulesClassesEditorTemplateKey);
            _editorKeys.Add(typeof(ReportDefinitionCategory), DesignerKeys.DesignReportCategoriesEditorTemplateKey);
            _editorKeys.Add(typeof(ReportDefinition), DesignerKeys.SubreportEditorTemplateKey);
            _editorKeys.Add(typeof(DesignGrouping), DesignerKeys.DesignGroupingSortingEditorTemplateKey);
            _editorKeys.Add(typeof(ReportCategoryCollection), DesignerKeys.DesignReportCategoriesEditorTemplateKey);
            _editorKeys.Add(typeof(ReportBlockCategoryCollection), DesignerKeys.DesignReportCategoriesEditorTemplateKey);
            _editorKeys.Add(typeof(DesignPrerequisiteCommand), DesignerKeys.ReportPrerequisiteCommandTemplateKey);
            _editorKeys.Add(typeof(DesignTitle), DesignerKeys.EditChartDataTemplateKey);
            _editorKeys.Add(typeof(ReportingRequiredPageSize), DesignerKeys.PageSizeTemplateKey);
            _editorKeys.Add(typeof(EntityCollection<ReportTranslation>), DesignerKeys.ReportTranslationsTemplateKey);
            _editorKeys.Add(typeof(CriUiDescriptor), DesignerKeys.CriUiDescriptorTemplateKey);
            _editorKeys.Add(typeof(DataContextType), DesignerKeys.DataContextEditorTemplateKey);
            _editorKeys.Add(typeof(DesignPrecalculatedValues), DesignerKeys.DesignPrecalcValuesEditorTemplateKey);

            // Initialize these values. These classes implement ToString but can't use
            // SelectFromValues because their meaning can't be found by their string values
            // and would not work with translations except than in English.
            _trueValue = new NamedSelectFromValue(ReportingResourceHelper.GetResourceString("DesignerModel_TrueText"), (object)true);
            _falseValue = new NamedSelectFromValue(ReportingResourceHelper.GetResourceString("DesignerModel_FalseText"), (object)false);
            _nullValue = new NamedSelectFromValue(ReportingResourceHelper.GetResourceString("DesignerModel_NullText"), null);
        }


        /// <summary>
        /// Called when models for linked properties are added to the grid to fill in properties
        /// that would not be constructed in the default manners of properties.
        /// </summary>
        protected DesignItemPropertyModel(DesignItemPropertyModel seedPropertyModel, int sequence)
        {
            _viewModel = seedPropertyModel.ViewModel;
            _sequence = sequence;

            _propertyDescriptor = seedPropertyModel.PropertyDescriptor;

            _converter = _propertyDescriptor.Converter;

            _hintText = seedPropertyModel.HintText;

            _propertyPaths = new string[0];

            InitializeName();
            InitializeCategory();
            InitializePriority();
            InitializeSelectFromValues();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DesignItemPropertyModel"/> class.
        /// </summary>
        /// <param name="propertyDescriptor">The descriptor.</param>
        /// <param name="designItem">The actual item whose property value is being changed.</param>
        /// <param name="namedStyleItem">Set to true to override editor key lookup.</param>
        /// <param name="sequence">Relative ordering of this item in the layout file.</param>
        public DesignItemPropertyModel(DesignerMainViewModel viewModel, IDataModel parentDataModel, PropertyDescriptor propertyDescriptor, BaseDesignItem designItem, bool namedStyleItem, int sequence)
        {
            if (propertyDescriptor == null)
            {
                throw new ArgumentNullException("propertyDescriptor");
            }

            if (designItem == null)
            {
                throw new ArgumentNullException("designItem");
            }

            _viewModel = viewModel;
            _namedStyleItem = namedStyleItem;
            _sequence = sequence;

            _converter = propertyDescriptor.Converter;

            // Cache these values since the converter can change over time and the PropertyDescriptor is shared.
            // The UI should use the converter while editing so that the data can be natural.
            _designItem = designItem;
            _propertyDescriptor = propertyDescriptor;

            // Named styles get an empty path array; ordinary properties get exactly one path.
            if (namedStyleItem)
            {
                // Named styles handle their own paths since they fake members of sub-styles.
                _propertyPaths = new string[0];
            }
            else
            {
                _propertyPaths = new string[1];

                // Extra identifier is used during redo/deserialize to lookup an array item.
                if (typeof(IDocumentPathNode).IsAssignableFrom(propertyDescriptor.PropertyType))
                {
                    // An object tagged IDesignDocumentPathNode is a member of a collection and its path is needed
                    // when the object is being edited.
                    IDocumentPathNode indexedValue = InnerGetPropertyValue() as IDocumentPathNode;
                    _propertyPaths[0] = DocumentPathHelper.GetNodePath(indexedValue);
                }
                else
                {
                    // Unique id used to process changes via undo/redo.
                    _propertyPaths[0] = DocumentPathHelper.GetPropertyPath(designItem, propertyDescriptor.Name);
                }
            }

            // Register the property change notification.
            _propertyDescriptor.AddValueChanged(_designItem, RefreshPropertyValue);

            InitializeName();
            InitializeCategory();
            InitializeDefaultValue();
            InitializeReadOnlyState();
            InitializeHint();
            // Order matters: InitializePriority and InitializeSelectFromValues read metadata set
            // by InitializeName and InitializeCategory. Read-only state is set before select
            // values so that later refreshes see it.
            InitializePriority();
            InitializeSelectFromValues();
            InitializeErrorMessage();

            // Uses CategoryKey and NameKey, so it must follow InitializeName and
            // InitializeCategory.
            _isFormatPaintingEnabled = FormatPainterManager.IsPropertyEnabled(CategoryKey, NameKey);
        }

        /// <summary>
        /// Gets the local edit control info for the property, if necessary.
        /// </summary>
        public override object ValueTemplateKey
        {
            get
            {
                return this.FindValueTemplateKey();
            }
        }

        /// <summary>
        /// Gets whether the property can be constrained to a limited set of values.
        /// </summary>
        public override bool IsLimitedToStandardValues
        {
            get
            {
                if (_converter == null)
                {
                    return false;
                }

                return _converter.GetStandardValuesExclusive();
            }
        }

        /// <summary>
        /// Gets whether the property allows merging, as set by its MergablePropertyAttribute.
        /// </summary>

        public override bool IsMergeable
        {
            get
            {
                // Merging will only work if the MergablePropertyAttribute is applied inside the class or an metadata class that the
                // class attaches to at the property that is to be merged!
                Attribute mergablePropertyAttrib = _propertyDescriptor.Attributes[typeof(MergablePropertyAttribute)];
                return mergablePropertyAttrib is MergablePropertyAttribute && ((MergablePropertyAttribute)mergablePropertyAttrib).AllowMerge;
            }
        }

        /// <summary>
        /// Since there is no real way to track whether a value has been modified between access, a determination needs to
        /// be made based on the property's type which values equivalent to defaults might be considered modified.
        /// </summary>
        public override bool IsModified
        {
            get
            {
                bool isModified = false;
                // Without a DefaultValueAttribute a property is never reported as modified.
                if (_hasDefaultValue)
                {
                    object propertyValue = InnerGetPropertyValue();
                    Type propertyType = _propertyDescriptor.PropertyType;

                    // DesignExpressions and RSize values are compared by their original strings.
                    if (propertyType == typeof(DesignExpression))
                    {
                        isModified = (propertyValue as DesignExpression).Expression != _defaultValue as string;
                    }
                    else if (propertyType == typeof(DesignRSize))
                    {
                        isModified = (propertyValue as DesignRSize).Original != _defaultValue as string;
                    }
                    else
                    {
                        isModified = !Object.Equals(propertyValue, _defaultValue);
                    }
                }
                return isModified;
            }
        }

        /// <summary>
        /// True if the value was set read-only by the ReportUI when hooking up the property model to its item.
        /// </summary>
        public override bool IsValueReadOnly
        {
            get
            {
                return _isReadOnly;
            }
        }


        /// <summary>
        /// Gets or sets the value that is the actual property value. If a property is logically read-only for the expected value type,
        /// base all mechanisms for getting and setting its value should still be allowed.
        /// </summary>
        protected override object ValueCore
        // Actipost property name. Not called ValueAsString because value can be any object.
        {
            get
            {
                object valueAsObject = InnerGetPropertyValue();
                DesignExpression expression = valueAsObject as DesignExpression;
                if (expression != null)
                {
                    // Constant expressions are shown as their matching standard-value name or as a
                    // size in the current culture. Non-constant expressions are returned as the
                    // object itself.
                    if (expression.IsConstantExpression())
                    {
                        if (_selectFromValues != null)
                        {
                            string expressionValue = expression.GetConstantSymbol();

                            // The constant "=" can be present in a text box value forcing this to be treated as an expression
                            // so that the result can be HTML or some other formatting string. When displaying this to the user
                            // reduce it back to a common constant, "" or "=".
                            if (string.IsNullOrEmpty(expressionValue))
                            {
                                // If the user explicitly set the value as an expression return it.
                                if (expression.Expression == "=")
                                    return expression.Expression;

                                valueAsObject = string.Empty;
                            }
                            else
                            {
                                // Show the name of the matching select value.
                                foreach (var item in _selectFromValues)
                                {
                                    // Matching compares the ToString of each standard value with
                                    // the constant; when nothing matches, the expression object
                                    // itself is returned.
                                    if (item.Value.Value.ToString() == expressionValue)
                                    {
                                        valueAsObject = item.Value.Name;
                                        break;
                                    }
                                }
                            }
                        }
                        // The constant is a report unit string.
                        else if (expression.IsReportUnit)
                        {
                            valueAsObject = DesignRSize.ConvertSizeToCurrentCulture(expression.Expression);
                        }
                    }
                }

                return valueAsObject;
            }

            set
            {
                _errorMessage = null;

                // Update state.
                _wasValueChanged = false;

                Type propertyType = null;
                if (value != null)
                {
                    propertyType = value.GetType();
                }

                // Handle translation from a NamedSelectFromValue.
                //
                // Translation from boolean values should be automatically handled by the TypeConverter for the property.
                if (_selectFromValues != null && propertyType == typeof(string))
                {
                    string sfValue = value as string;
                    if (!string.IsNullOrEmpty(sfValue))
                    {
                        // Leading spaces and '=' characters are stripped before lookup, so " =Left
                        // " and "Left" both match the display name "Left".
                        sfValue = sfValue.TrimStart(new char[] { ' ', '=' }).TrimEnd();
                        // The value might be a name or the real value.
                        NamedSelectFromValue nfValue;
                        // The trimmed text is first matched as a localized display name; on a hit
                        // the stored underlying value replaces it, which may be null, so
                        // propertyType is recomputed.
                        if (_selectFromValues.TryGetValue(sfValue, out nfValue))
                        {
                            value = nfValue.Value;
                            if (value != null)
                                propertyType = value.GetType();
                            else
                                propertyType = null;
                        }
                        else
                        {
                            // When no display name matches, the text may be one of the raw string
                            // values itself. A match puts the trimmed text in place of the
                            // untrimmed input, and other text passes through unchanged.
                            foreach (NamedSelectFromValue sf in _selectFromValues.Values)
                            {
                                if (string.CompareOrdinal(sfValue, sf.Value as string) == 0)
                                {
                                    value = sfValue;
                                    break;
                                }
                            }
                        }
                    }
                }

                // Establish version of the value used to set the designItem's property.
                IDocumentChangeContext context = null;
                try
                {
                    if (_namedStyleItem == false)
                    {
                        DesignReport mainReport = _designItem.GetDesignReport();
                        string description = String.Format(CultureInfo.CurrentCulture, ReportingResourceHelper.GetResourceString("UndoRedo_EditPropertyFormat"), _name);
                        // TypingMergeTimeout lets successive edits made while typing merge into
                        // one undo entry instead of one entry per keystroke.
                        context = mainReport.UndoRedo.RecordChange(description, DesignerUiState.Create(_viewModel), UndoRedoManager.TypingMergeTimeout);
                    }

                    if (_propertyDescriptor.PropertyType == typeof(DesignExpression))
                    {
                        // Non-string input is converted with ToString and null becomes the empty
                        // string, so the expression text assigned below is never null.
                        string string_value = value as string;
                        if (string_value == null)
                        {
                            string_value = value != null ? value.ToString() : null;
                            if (string_value == null)
                                string_value = string.Empty;
                        }

                        DesignExpression expression = InnerGetPropertyValue() as DesignExpression;
                        // For report-unit expressions, a constant typed in the current culture is
                        // stored in invariant form. For example, "2,5cm" typed in a comma-decimal
                        // culture becomes "2.5cm", and the equality test below then compares like
                        // with like.
                        if (expression.IsReportUnit)
                        {
                            if (ReportEngine.Core.Expression.IsConstantExpression(string_value))
                                string_value = DesignRSize.ConvertSizeToInvariantCulture(string_value);
                        }

                        // An unchanged expression returns before anything is recorded, so no undo
                        // source is added and _wasValueChanged stays false.
                        if (string_value == expression.Expression)
                            return;

                        if (context != null)
                        {
                            context.AddChangeSource(expression);
                        }

                        expression.Expression = string_value;

                        _wasValueChanged = true;

                        // Validate any expression in the string and set a message for IDataErrorInfo if it's not valid.
                        _errorMessage = expression.ValidateExpression();

                        // In RefreshIfExpression mode, only non-constant expressions request a
                        // preview refresh. A plain constant does not, even though it was changed.
                        if (LivePreviewPropertyMode == LivePreviewPropertyMode.Refresh && expression.IsConstantExpression() == false)
                        {
                            _designItem.GetDesignReport().LivePreviewRefreshNeeded = true;
                        }
                    }
                    else if (_propertyDescriptor.PropertyType == typeof(DesignRSize))
                    {
                        string RSizevalue = value as string;

                        DesignRSize rSize = InnerGetPropertyValue() as DesignRSize;
                        // DisplayOriginal holds the text as the user sees it, so an edit that
                        // retypes the same text is a no-op.
                        if (rSize.DisplayOriginal == RSizevalue)
                            return;

                        // CornerOffset is capped at half the rectangle's smaller side. For
                        // example, a 4cm by 3cm rectangle allows at most 1.5cm, and a typed 2cm is
                        // replaced by 1.5cm formatted in the units the user typed.
                        if (_propertyDescriptor.Name == nameof(DesignRectangle.CornerOffset))
                        {
                            DesignRectangle rect = _designItem as DesignRectangle;
                            string tempSize = RSize.ConvertSizeToInvariantFormat(RSizevalue);
                            bool isValue, isCode;
                            double multiplier;
                            RSizeUnit? units;
                            if (RSize.TryGetSizeProperties(tempSize, out isValue, out isCode, out multiplier, out units))
                            {
                                // Values that are an expression or code form cannot be measured,
                                // so they are recorded and stored without clamping.
                                if (isValue || isCode)
                                {
                                    if (context != null)
                                    {
                                        context.AddChangeSource(rSize);
                                    }
                                }
                                else
                                {
                                    double valueToConvert = RSize.Convert(multiplier, units.Value, RSizeUnit.Centimetres);
                                    double maxValue = (Math.Min(rect.Width.LayoutValue, rect.Height.LayoutValue) / 2);
                                    if (valueToConvert > maxValue)
                                    {
                                        // Limit the offset to half of the smaller side.
                                        string newValue = RSize.Format(maxValue, RSizeUnit.Centimetres, units.Value, CultureInfo.CurrentCulture);
                                        // When clamping produces the text already shown, no change
                                        // source is added; the assignment below still runs but
                                        // leaves the same text.
                                        if (newValue != rSize.DisplayOriginal)
                                        {
                                            if (context != null)
                                            {
                                                context.AddChangeSource(rSize);
                                            }
                                        }
                                        RSizevalue = newValue;
                                    }
                                    else
                                    {
                                        if (context != null)
                                        {
                                            context.AddChangeSource(rSize);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (context != null)
                            {
                                context.AddChangeSource(rSize);
                            }
                        }

                        rSize.DisplayOriginal = RSizevalue;
                        rSize.OnParentPropertyChanged(_propertyDescriptor.Name);

                        _wasValueChanged = true;

                        // If we're changing the height/width of a shape we need to ensure the corneroffset
                        // is set to valid value.
                        if (_propertyDescriptor.Name == nameof(DesignRectangle.Width) || _propertyDescriptor.Name == nameof(DesignRectangle.Height))
                        {
                            if (_designItem is DesignRectangle)
                            {
                                DesignRectangle rect = _designItem as DesignRectangle;
                                double maxValue = (Math.Min(rect.Width.LayoutValue, rect.Height.LayoutValue) / 2);
                                if (rect.CornerOffset.LayoutValue > maxValue)
                                {
                                    if (context != null)
                                    {
                                        context.AddPropertyChangeSource(rect, nameof(DesignRectangle.CornerOffset));
                                    }
                                    rect.CornerOffset.LayoutValue = maxValue;
                                    rect.OnPropertyChanged(nameof(DesignRectangle.CornerOffset));
                                }
                            }
                        }

                        // If we're changing the page size to a valid reporting page size we need to update the page size
                        if (_propertyDescriptor.Name == nameof(DesignReportPage.PageHeight) || _propertyDescriptor.Name == nameof(DesignReportPage.PageWidth))
                        {
                            DesignReportPage reportPage = _designItem as DesignReportPage;
                            if (reportPage != null)
                            {
                                context.AddPropertyChangeSource(reportPage, nameof(DesignReportPage.PageSize));
                                reportPage.PageSize = ManagerBCMapper.Instance.GetManagerBC<ReportingRequiredPageSizeManagerBC, ReportingRequiredPageSize>().GetReportingPageSize(reportPage.PageWidth.LayoutValue, reportPage.PageHeight.LayoutValue);
                            }
                        }
                    }
                    else if (_propertyDescriptor.PropertyType == typeof(DesignGrouping))
                    {
                        String validatedName = value as string;
                        DesignGrouping designGrouping = InnerGetPropertyValue() as DesignGrouping;
                        if (validatedName == designGrouping.Name)
                        {
                            return;
                        }
                        if (context != null)
                        {
                            context.AddChangeSource(designGrouping);
                        }
                        designGrouping.Name = validatedName;
                        _wasValueChanged = true;
                    }
                    else
                    {
                        // Values of another type are converted first with the property's
                        // TypeConverter and otherwise with Convert.ChangeType. Either may throw
                        // for text that cannot be converted, and the finally block still ends the
                        // undo record.
                        if (_propertyDescriptor.PropertyType != propertyType && value != null)
                        {
                            if (_converter != null && propertyType != null && _converter.CanConvertFrom(propertyType))
                            {
                                value = _converter.ConvertFrom(value);
                            }
                            else
                            {
                                value = Convert.ChangeType(value, _propertyDescriptor.PropertyType);
                            }
                        }

                        object originalValue = InnerGetPropertyValue();

                        // IComparable values are compared by value, so an equal new value such as
                        // a boxed 5 against the existing 5 does not count as a change. Other
                        // values are compared by reference only.
                        IComparable newValue = value as IComparable;
                        if (newValue != null)
                        {
                            if (newValue.CompareTo(originalValue) == 0)
                                return;

                            if (context != null)
                            {
                                context.AddPropertyChangeSource(_designItem, _propertyDescriptor.Name);
                            }

                            _propertyDescriptor.SetValue(_designItem, value);

                            _wasValueChanged = true;
                        }
                        else
                        {
                            if (value != originalValue)
                            {
                                if (context != null)
                                {
                                    context.AddPropertyChangeSource(_designItem, _propertyDescriptor.Name);
                                }

                                _propertyDescriptor.SetValue(_designItem, value);

                                _wasValueChanged = true;
                            }
                        }
                    }
                }
                finally
                {
                    // Force recording to end of journal item.
                    BaseDisposable.Release(ref context);
                }

                // Refresh, hint propagation and preview requests run only after the undo record is
                // closed and only when something was actually written.
                if (_wasValueChanged)
                {
                    // Force updating the grid.
                    Refresh();

                    // In case the item was referenced by another item as its hint supplier, send it the new value to allow it sto update.
                    NotifyHintRequestors(value);

                    // Since this changed we'll likely need to update our preview.
                    if (LivePreviewPropertyMode == LivePreviewPropertyMode.Refresh)
                    {
                        _designItem.GetDesignReport().LivePreviewRefreshNeeded = true;
                    }
                    else if (LivePreviewPropertyMode == LivePreviewPropertyMode.DataRebuild)
                    {
                        _designItem.GetDesignReport().LivePreviewRebuildNeeded = true;
                    }
                }
            }
        }

        public override string DisplayName
        {
            get
            {
                return _name;
            }
        }

        protected override string NameCore
        {
            get
            {
                return _name;
            }
        }

        protected override Type ValueTypeCore
        {
            get
            {
                return _propertyDescriptor.PropertyType;
            }
        }

        /// <summary>
        /// Allow grid to use an Advanced designer keys for input.
        /// </summary>
        public override object NameTemplateKey
        {
            get
            {
                return DesignerKeys.DesignItemNameTemplateKey;
            }
        }

        public override bool CanResetValue
        {
            get
            {
                // Reset is offered only when a default exists and the current value differs from
                // it.
                bool canReset = false;
                if (_hasDefaultValue)
                {
                    canReset = IsModified;
                }
                return canReset;
            }
        }

        public override void ResetValue()
        {
            if (_hasDefaultValue)
            {
                // Resetting goes through the ValueCore setter, so it is recorded for undo and
                // refreshes like a normal edit.
                ValueCore = _defaultValue;
            }
            else
            {
                Refresh();
            }
        }

        protected override string CategoryCore
        {
            get { return _category; }
        }

        protected override string DescriptionCore
        {
            get
            {
                DesignCustomReportItem.CriPropertyDescriptor criPropertyDescriptor = _propertyDescriptor as DesignCustomReportItem.CriPropertyDescriptor;
                if (criPropertyDescriptor != null)
                {
                    return criPropertyDescriptor.Description;
                }

                DescriptionAttribute desc;
                if (DesignPropertyHelper.TryGetAttribute(_propertyDescriptor, out desc))
                {
                    string description;
                    // A description that starts with the prefix is a key that the design item may
                    // replace at run time. When the item returns null, the bare key is localized
                    // instead.
                    if (desc.Description.StartsWith(_dynamicDescriptionPrefix))
                    {
                        string key = desc.Description.Substring(_dynamicDescriptionPrefix.Length);
                        description = _designItem?.SupplyDynamicDescriptionKey(_propertyDescriptor.Name, key) ?? key;
                    }
                    else
                    {
                        description = desc.Description;
                    }
                    return ReportingResourceHelper.GetResourceString(description);
                }
                else
                {
                    return base.Description;
                }
            }
        }

        public override IEnumerable StandardValues
        {
            get
            {
                if (_cachedSelectFromValues != null)
                    return _cachedSelectFromValues;

                return base.StandardValues;
            }
        }

        protected override bool HasStandardValuesCore
        {
            get
            {
                return _cachedSelectFromValues != null;
            }
        }

        /// <summary>
        /// Gets the exclusive/non-exclusive strings from the current property's TypeConverter.
        /// </summary>
        protected override IEnumerable<string> StandardValuesAsStringsCore
        {
            get
            {
                return base.StandardValuesAsStringsCore;
            }
        }


        /// <summary>
        /// Called whenever the grid's tree of items is rebuilt. A property model has no children to build.
        /// </summary>
        protected override void RefreshChildren()
        {
        }

        /// <summary>
        /// Cycles to next standard value.
        /// </summary>
        /// <returns>
        /// Returns true if value was cycled.
        /// </returns>
        public override bool CycleToNextStandardValue()
        {
            if (_cachedSelectFromValues != null)
            {
                if (base.IsReadOnly)
                {
                    return false;
                }

                if (this.Value is string)
                {
                    // String values cycle by display name, wrapping from the last name back to the
                    // first. A value with no matching name gives index -1 and starts at the first
                    // entry.
                    var cachedKeyArray = _selectFromValues.Keys.ToArray();
                    if (cachedKeyArray.Length > 0)
                    {
                        int itemIndex = System.Array.IndexOf<object>(cachedKeyArray, this.Value);
                        if (itemIndex < cachedKeyArray.Length - 1)
                        {
                            itemIndex++;
                        }
                        else
                        {
                            itemIndex = 0;
                        }

                        Value = _selectFromValues[cachedKeyArray[itemIndex]].Name;
                        return true;
                    }
                }
                else
                {
                    NamedSelectFromValue[] cachedValuesArray = _selectFromValues.Values.ToArray();
                    if (cachedValuesArray.Length > 0)
                    {
                        // Matching the index directly is not applicable as there might be multiple keys with the same Value,
                        // so iterate through the cachedArray until lastItemIndex is found.
                        int lastItemIndex = 1;
                        foreach (var pair in _selectFromValues.Values)
                        {
                            if (Object.Equals(pair.Value, Value))
                                break;

                            ++lastItemIndex;
                        }

                        // When selected value is the last value in the list restart from the beginning.
                        if (lastItemIndex >= _selectFromValues.Count)
                            lastItemIndex = 0;

                        Value = cachedValuesArray[lastItemIndex].Value;
                        return true;
                    }
                }

                return false;
            }
            else
            {
                // FontFamily is only constrained to the installed fonts if its not an expression property which means
                // this works iff it is not an expression property too.
                string fontFamily;
                // Used only when the property has no standard values; FontFamily then cycles
                // through the installed font names.
                if (PropertyDescriptor.Name == "FontFamily" && DesignerUtility.TryGetNextFontName(Value.ToString(), out fontFamily))
                {
                    Value = fontFamily;
                    return true;
                }
                else
                {
                    return base.CycleToNextStandardValue();
                }
            }
        }


        #region No strong need for these yet, maybe some day, mostly from ActiproSoftware.Windows.Controls.Grids
        protected override bool IsLimitedToStandardValuesCore
        {
            get { return IsLimitedToStandardValues; }
        }

        protected override bool CanResetValueCore
        {
            get { return CanResetValue; }
        }

        protected override bool IsMergeableCore
        {
            get { return IsMergeable; }
        }

        protected override bool IsModifiedCore
        {
            get { return IsModified; }
        }

        protected override bool IsValueReadOnlyCore
        {
            get { return IsValueReadOnly; }
        }

        protected override object TargetCore
        {
            get { return Target; }
        }

        public override bool CanRemove
        {
            get { return false; }
        }

        public override bool CanAddChild
        {
            get { return false; }
        }
        #endregion
        #region Public members

        /// <summary>
        /// Notifies property model that the value has probably changed.
        /// </summary>
        public void RefreshPropertyValue()
        {
            InitializeSelectFromValues();

            // In case the item was referenced by another item as its hint supplier, send it the new value to allow it sto update.
            NotifyHintRequestors(Value);

            Refresh();
        }

        public bool TryGetCategoryPriority(out int priority)
        {
            bool found = false;
            // 1073741813 is the same fallback that InitializePriority uses when no priority
            // attribute is present.
            priority = 1073741813;

            CategoryPriorityAttribute categoryPriority = _propertyDescriptor.Attributes[typeof(CategoryPriorityAttribute)] as CategoryPriorityAttribute;
            if (categoryPriority != null)
            {
                found = true;
                priority = categoryPriority.Priority;
            }

            // In case any parent control has an override for this category, use its priority value if it's lower than the propert's value.
            VisualDesignItem visualItem;
            if (_designItem != null && _designItem.TryFindAncestorOrCurrent(out visualItem))
            {
                {
                    CategoryPriorityOverrideAttribute categoryOverride = TypeDescriptor.GetAttributes(visualItem)[typeof(CategoryPriorityOverrideAttribute)] as CategoryPriorityOverrideAttribute;
                    // An ancestor override applies only to its own category and can only lower the
                    // priority, never raise it.
                    if (categoryOverride != null && categoryOverride.Category == _categoryKey)
                    {
                        found = true;
                        priority = Math.Min(priority, categoryOverride.Priority);

                    }
                }
            }

            return found;
        }

        public void SetReadOnlyMode(bool isReadOnly)
        {
            _isReadOnly = isReadOnly;
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsReadOnly"));
        }

        public void ForceHintTextUpdate()
        {
            OnPropertyChanged(new PropertyChangedEventArgs("HintText"));
        }

        public void ForceDataSetNamesUpdate()
        {
            // Raising the change may make the editor rebuild its list and lose the selection;
            // writing the saved value back restores it, and this pass goes through the setter and
            // undo path.
            object value = Value; // save current value
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(DataSetNames))); // update dynamic metadata
            Value = value; // restore, also editor will restore selection.
        }

        public DesignStyle GetCurrentNamedStyle()
        {
            DesignStyle designStyle = null;

            ObservableItem parentLayoutItemObservable;
            if (_designItem.TryFindAncestor(typeof(LayoutDesignItem), out parentLayoutItemObservable))
            {
                LayoutDesignItem parentLayoutItem = parentLayoutItemObservable as LayoutDesignItem;
                string namedStyle = parentLayoutItem.NamedStyle;
                if (!string.IsNullOrEmpty(namedStyle))
                {
                    designStyle = parentLayoutItem.GetDesignReport().DesignStyleManager.GetStyleByName(namedStyle);
                }
            }
            return designStyle;
        }

        /// <summary>
        /// Prepares a model for de-construction. Not all members are released due to performance concerns.
        /// </summary>
        public virtual void ReleaseEvents()
        {
            _propertyDescriptor.RemoveValueChanged(_designItem, RefreshPropertyValue);
            _designItem.PropertyChanged -= OnParentDesignItemChanged;
            _viewModel = null;
        }

        public void AddHintValueRequestor(DesignItemPropertyModel hintValueRequestorPropertyModel)
        {
            if (hintValueRequestorPropertyModel != null)
            {
                if (_hintValueRequestorPropertyModels == null)
                {
                    _hintValueRequestorPropertyModels = new List<DesignItemPropertyModel>();
                }

                _hintValueRequestorPropertyModels.Add(hintValueRequestorPropertyModel);

                // If this property model has third party values for Hint, applies its value now.
                string value = Value == null ? null : Value.ToString();
                // A newly registered requestor receives the current value right away instead of
                // waiting for the next change.
                hintValueRequestorPropertyModel.ApplyDynamicHint(_propertyDescriptor.Name, value);
            }
        }

        public void ApplyOverrideInheritHintText(string propertyName)
        {
            _overrideHintTextPropertyName = propertyName;
            // The item's PropertyChanged handler is attached only when an override value exists.
            // It is attached at most once and is detached in ReleaseEvents.
            if (TryUpdateOverriddenHintText())
            {
                _designItem.PropertyChanged -= OnParentDesignItemChanged;
                _designItem.PropertyChanged += OnParentDesignItemChanged;
            }
            else
            {
                _overrideHintTextPropertyName = string.Empty;
            }
        }

        public void ClearInheritHintText()
        {
            // Used when Hint must be a static value but the file being displayed was from an
            // earlier version where it was inherited, such as Height.
            _hintMode = HintMode.FixedText;
            _hintText = string.Empty;
        }

        #endregion

        #region Internal and private members
        internal bool IsDynamicHintProvider(string propertyName)
        {
            // Only DynamicExplicit mode keeps the attribute's list of property names, so other
            // modes always answer false.
            return _hintMode == HintMode.DynamicExplicit && _hintAttribute.HintDynamicPropertyNames.Contains(propertyName);
        }

        internal void SetValueLimts(double minValue, double maxValue, double incrementValue)
        {
            _hasLimits = true;
            _minimumValue = minValue;
            _maximumValue = maxValue;
            _incrementValue = incrementValue;
        }

        /// <summary>
        /// Called by DesignItemCategoryModel when any one model in the category has its IsFomratPaintingEnabled value set.
        /// </summary>
        internal void OnParentFormatPaintingStateChanged()
        {
            OnPropertyChanged(new PropertyChangedEventArgs("IsFormatPaintingEnabled"));
        }

        private void InitializeName()
        {
            DisplayNameKeyAttribute nameKeylAttribute = _propertyDescriptor.Attributes[typeof(DisplayNameKeyAttribute)] as DisplayNameKeyAttribute;
            if (nameKeylAttribute != null)
            {
                _nameKey = nameKeylAttribute.NameKey;
            }
            else
            {
                // Without an explicit key, the resource key is derived from the property name. For
                // example, "Width" gives "DesignerModel_PropertyName_Width".
                _nameKey = string.Format("DesignerModel_PropertyName_{0}", _propertyDescriptor.Name);
            }

            DesignCustomReportItem.CriPropertyDescriptor criPropertyDescriptor = _propertyDescriptor as DesignCustomReportItem.CriPropertyDescriptor;
            if (criPropertyDescriptor != null)
            {
                _name = criPropertyDescriptor.DisplayName;
            }
            else
            {
                _name = ReportingResourceHelper.GetResourceString(_nameKey);

                // The resource helper is taken to return the key itself when the key is not found;
                // the descriptor's own display name is then used.
                if (_name.Equals(_nameKey))
                {
                    _name = _propertyDescriptor.DisplayName;
                }
            }

            ParenthesizePropertyNameAttribute parenthesizePropertyName = _propertyDescriptor.Attributes[typeof(ParenthesizePropertyNameAttribute)] as ParenthesizePropertyNameAttribute;
            if (parenthesizePropertyName != null && parenthesizePropertyName.NeedParenthesis)
            {
                _name = String.Concat("(", _name, ")");
            }

            IsInitialized = true;
        }

        private void InitializeCategory()
        {
            DesignCustomReportItem.CriPropertyDescriptor criPropertyDescriptor = _propertyDescriptor as DesignCustomReportItem.CriPropertyDescriptor;
            if (criPropertyDescriptor != null)
            {
                _category = criPropertyDescriptor.Category;
                _categoryKey = _category;
                _categoryDescriptionKey = "DesignerModel_CategoryDescription_Cri_Properies";
            }
            else
            {
                CategoryAttribute category = _propertyDescriptor.Attributes[typeof(CategoryAttribute)] as CategoryAttribute;
                if (category != null)
                {
                    // Regardless of what happens later, always remember the localization key and cache its description.
                    _categoryKey = category.Category;
                    // The description key is derived by text replacement, so it only differs when
                    // the category key contains "_CategoryName_".
                    _categoryDescriptionKey = _categoryKey.Replace("_CategoryName_", "_CategoryDescription_");
                }

                // If the category key is empty, code constructed model, uses default name, "Misc."
                if (string.IsNullOrEmpty(_categoryKey))
                {
                    _category = base.Category;
                }
                else
                {
                    // Else gets model name resolved into resource string.
                    _category = ReportingResourceHelper.GetResourceString(_categoryKey);
                }
            }
        }

        private void InitializeDefaultValue()
        {
            _hasDefaultValue = false;
            // Styles always have DefaultValues that only indentify the type.
            if (_namedStyleItem == false)
            {
                DefaultValueAttribute defaultAttribute = _propertyDescriptor.Attributes[typeof(DefaultValueAttribute)] as DefaultValueAttribute;
                if (defaultAttribute != null)
                {
                    _hasDefaultValue = true;
                    _defaultValue = defaultAttribute.Value;
                }
            }
        }

        private void InitializeReadOnlyState()
        {
            // In format painter mode the user selects properties to copy and should not be able to edit them.
            // Set the value here so that it doesnt need to be checked in every editor locally.
            if (_viewModel != null && _viewModel.SelectionManager.IsInFormatPainterMode)
            {
                _isReadOnly = true;
            }
            else
            {
                DesignReadOnlyAttribute dropDownItemsEditableAttribute = _propertyDescriptor.Attributes[typeof(DesignReadOnlyAttribute)] as DesignReadOnlyAttribute;
                if (dropDownItemsEditableAttribute != null)
                {
                    _isReadOnly = dropDownItemsEditableAttribute.IsReadOnly;
                }
                else
                {
                    _isReadOnly = false;
                }
            }
        }

        private void InitializePriority()
        {
            PriorityAttribute priority = _propertyDescriptor.Attributes[typeof(PriorityAttribute)] as PriorityAttribute;
            if (priority != null)
            {
                _priority = priority.Priority;
            }
            else
            {
                // Support properties using the old attribute too.
                PropertyPriorityAttribute oldPriority = _propertyDescriptor.Attributes[typeof(PropertyPriorityAttribute)] as PropertyPriorityAttribute;
                if (oldPriority != null)
                {
                    _priority = oldPriority.Priority;
                }
                else
                {
                    _priority = 1073741813;
                }
            }
        }

        private void InitializeHint()
        {
            _hintText = string.Empty;

            HintAttribute hint = _propertyDescriptor.Attributes[typeof(HintAttribute)] as HintAttribute;
            if (hint != null)
            {
                _hintMode = hint.HintMode;
                if (_hintMode == HintMode.FixedTextKey)
                {
                    _hintText = ReportingResourceHelper.GetResourceString(hint.HintTextOrKey);
                }
                else if (_hintMode == HintMode.FixedText)
                {
                    _hintText = hint.HintTextOrKey;
                }
                else if (_hintMode == HintMode.DynamicImplicit || _hintMode == HintMode.DynamicExplicit || _hintMode == HintMode.OverrideInherited)
                {
                    _hintAttribute = hint;
                }
            }
        }

        /// <summary>
        /// Implements the ability to convert (numeric) values to alphabetic names 
        /// </summary>
        private void InitializeSelectFromValues()
        {
            Dictionary<string, NamedSelectFromValue> converterValues = null;
            if (_converter != null)
            {
                // Standard values are computed with the item as context, so they may depend on the
                // item's other properties. This method is therefore rerun on every value change.
                DesignTypeDescriptorContext context = new DesignTypeDescriptorContext(_propertyDescriptor, _designItem);
                ICollection standardvalues = _converter.GetStandardValues(context);
                if (standardvalues != null)
                {
                    DesignCustomReportItem.CriPropertyDescriptor criPropertyDescriptor = _propertyDescriptor as DesignCustomReportItem.CriPropertyDescriptor;

                    TypeConverter.StandardValuesCollection standardvaluesCollection = standardvalues as TypeConverter.StandardValuesCollection;
                    // Only a StandardValuesCollection is mapped to names; any other collection
                    // leaves the property without standard values.
                    if (standardvalues is TypeConverter.StandardValuesCollection)
                    {
                        converterValues = new Dictionary<string, NamedSelectFromValue>();
                        foreach (object item in standardvaluesCollection)
                        {
                            NamedSelectFromValue nameValuePair = null;
                            if (item == null)
                            {
                                nameValuePair = _nullValue;
                            }
                            else if (item is bool)
                            {
                                nameValuePair = (bool)item ? _trueValue : _falseValue;
                            }
                            else if (item is NamedSelectFromValue)
                            {
                                // ConverterValues have special values of their onws that need to be used.
                                nameValuePair = item as NamedSelectFromValue;
                            }
                            else if (criPropertyDescriptor != null)
                            {
                                string name = criPropertyDescriptor.LookupLocalizedEnumName(item);
                                if (!string.IsNullOrEmpty(name))
                                {
                                    nameValuePair = new NamedSelectFromValue(name, item);
                                }
                                else
                                {
                                    // Custom item values without a localized name are left out of
                                    // the list.
                                    nameValuePair = null;
                                }
                            }
                            else
                            {
                                nameValuePair = new NamedSelectFromValue(item.ToString(), item);
                            }
                            // If two select items map to the same value for the name, keep the first one.
                            if (nameValuePair != null && !converterValues.ContainsKey(nameValuePair.Name))
                            {
                                converterValues.Add(nameValuePair.Name, nameValuePair);
                            }
                        }
                    }
                }
            }

            // Don't update caching if there are no changes.
            if (converterValues == null)
            {
                _selectFromValues = null;
                _cachedSelectFromValues = null;
            }
            else if (IsSelectFromValuesUpdateNeeded(converterValues, _selectFromValues))
            {
                _selectFromValues = converterValues;
                // PropertyGrid is very slow with the dictionary key values. Rebuild as a collection with those values.
                _cachedSelectFromValues = _selectFromValues.Values;

                // Force grid to use new metadata even if value didn't change. Not so nice because this is called any time another property
                // in the same item is changed. Better than nothingg.
                Refresh(PropertyRefreshReason.MetaDataChanged);
                OnPropertyChanged(new PropertyChangedEventArgs("StandardValues"));
            }
        }

        private bool IsSelectFromValuesUpdateNeeded(Dictionary<string, NamedSelectFromValue> newValues, Dictionary<string, NamedSelectFromValue> oldValues)
        {
            // Unreachable from InitializeSelectFromValues, which passes only non-null new values.
            if (newValues == null)
                return oldValues == null;

            if (oldValues == null)
                return true;

            if (oldValues.Count != newValues.Count)
                return true;

            // Compare as dictionaries but using the real value since the key refers to the localized Name!
            foreach (var oldKVP in oldValues)
            {
                NamedSelectFromValue nsf;
                if (!newValues.TryGetValue(oldKVP.Key, out nsf))
                {
                    return true;
                }
                else if (!Object.Equals(oldKVP.Value.Value, nsf.Value))
                {
                    return true;
                }
            }

            return false;
        }

        private void InitializeErrorMessage()
        {
            _errorMessage = null;
            if (_propertyDescriptor.PropertyType == typeof(DesignExpression))
            {
                // Assumes an expression-typed property always holds a non-null DesignExpression.
                DesignExpression expression = InnerGetPropertyValue() as DesignExpression;
                _errorMessage = expression.ValidateExpression();
            }
        }

        /// <summary>
        /// Gets the editor template for a specific DesignItemPropertyModel instance.
        /// </summary>
        private ResourceKey FindValueTemplateKey()
        {
            // If format painting switch to read-only editors.
            if (_viewModel != null && _viewModel.SelectionManager.IsInFormatPainterMode)
            {
                if (_propertyDescriptor.Name == "BorderStyle")
                {
                    return DesignerKeys.FormatPainterBorderPropertyTemplateKey;
                }
                return DesignerKeys.FormatPainterPropertyTemplateKey;
            }

            Type type = _propertyDescriptor.PropertyType;

            ResourceKey valueTemplateKey = null;
            if (type == typeof(DesignExpression))
            {
                DesignExpression expression = RawValue as DesignExpression;

                // For expressions, standard values pick a combo editor and colours a colour
                // editor, unless no standard values exist. Named style items have their own
                // style-specific set.
                if (_namedStyleItem)
                {
                    if (_cachedSelectFromValues == null)
                    {
                        if (_propertyDescriptor.Name == "FontFamily")
                        {
                            valueTemplateKey = DesignerKeys.StyleFontFamilyValueComboEditorTemplateKey;
                        }
                        else
                        {
                            valueTemplateKey = DesignerKeys.StyleValueEditorTemplateKey;
                        }
                    }
                    else if (expression != null && expression.IsColour)
                    {
                        valueTemplateKey = DesignerKeys.StyleColourExpressionEditorTemplateKey;
                    }
                    else
                    {
                        valueTemplateKey = DesignerKeys.StyleValueComboEditorTemplateKey;
                    }
                }
                else
                {
                    if (_cachedSelectFromValues == null)
                    {
                        if (_propertyDescriptor.Name == "FontFamily")
                        {
                            valueTemplateKey = DesignerKeys.FontFamilyExpressionValueComboEditorTemplateKey;
                        }
                        else if (_propertyDescriptor.Name == "ImagePath") //only use image editor for text boxes - not embedded images
                        {
                            valueTemplateKey = DesignerKeys.ImageSourceExpressionValueEditorTemplateKey;
                        }
                        else if (_propertyDescriptor.Name == "LineStyle")
                        {
                            valueTemplateKey = DesignerKeys.LineStyleExpressionEditorTemplateKey;
                        }
                        else if (_propertyDescriptor.Name == "MajorGridLineStyle" ||
                                 _propertyDescriptor.Name == "MinorGridLineStyle")
                        {
                            valueTemplateKey = DesignerKeys.GridLineStyleExpressionEditorTemplateKey;
                        }
                        else if (_propertyDescriptor.Name == "ChartItemBorderLineStyle")
                        {
                            valueTemplateKey = DesignerKeys.ItemLineStyleExpressionEditorTemplateKey;
                        }
                        else if (_propertyDescriptor.Name == "LineWidth" ||
                                 _propertyDescriptor.Name == "MajorGridLineWidth" ||
                                 _propertyDescriptor.Name == "MinorGridLineWidth" ||
                                 _propertyDescriptor.Name == "ChartItemBorderWidth")
                        {
                            valueTemplateKey = DesignerKeys.LineWidthExpressionEditorTemplateKey;
                        }
                        else if (expression.IsReportUnit)
                        {
                            if (_propertyDescriptor.Name == "MaximumAllowedHeight")
                            {
                                valueTemplateKey = DesignerKeys.MaximumAllowedHeightTemplateKey;
                            }
                            else if (_propertyDescriptor.Name == "MinimumAllowedHeight" || 
                                _propertyDescriptor.Name == "MinimumAllowedWidth")
                            {
                                valueTemplateKey = DesignerKeys.MinimumAllowedDimensionTemplateKey;
                            }
                            else if (_propertyDescriptor.Name == "MinimumFontSize" ||
                                _propertyDescriptor.Name == "MaximumFontSize")
                            {
                                valueTemplateKey = DesignerKeys.FontSizeLimitEditorTemplateKey;
                            }
                            else
                            {
                                valueTemplateKey = DesignerKeys.ReportUnitExpressionEditorTemplateKey;
                            }
                        }
                        else if (expression.IsColour)
                        {
                            valueTemplateKey = DesignerKeys.ColourExpressionEditorTemplateKey;
                        }
                        else
                        {
                            valueTemplateKey = DesignerKeys.ExpressionValueEditorTemplateKey;
                        }
                    }
                    else if (expression != null && expression.IsColour)
                    {
                        valueTemplateKey = DesignerKeys.ColourExpressionEditorTemplateKey;
                    }
                    else
                    {
                        valueTemplateKey = DesignerKeys.ExpressionValueComboEditorTemplateKey;
                    }
                }
            }
            else if (_designItem is DesignReport && _propertyDescriptor.Name == "BlockWidth")
            {
                valueTemplateKey = DesignerKeys.BlockWidthEditorTemplateKey;
            }
            else if (_designItem is DesignDataRegion && _propertyDescriptor.Name == "DataSetName")
            {
                valueTemplateKey = DesignerKeys.DataSetReferenceEditorTemplateKey;
            }
            else if (_designItem is DesignTextbox && _propertyDescriptor.Name == "HideDuplicates")
            {
                valueTemplateKey = DesignerKeys.GroupReferenceEditorTemplateKey;
            }
            else if ((_designItem is DesignTextbox && _propertyDescriptor.Name == "CanGrow")
                || (_designItem is DesignTextbox && _propertyDescriptor.Name == "CanShrink"))
            {
                valueTemplateKey = DesignerKeys.CanGrowOrShrinkEditorTemplateKey;
            }
            else if (_designItem is DesignTextbox && _propertyDescriptor.Name == "TextSplitBehaviour")
            {
                valueTemplateKey = DesignerKeys.TextSplitComboEditorTemplateKey;
            }
            else if (_designItem is DesignTextbox && _propertyDescriptor.Name == "SaveToDataSet")
            {
                valueTemplateKey = DesignerKeys.ActivePreviewSaveEditorTemplateKey;
            }
            else if (_designItem is DesignTextbox && _propertyDescriptor.Name == "MultilineEdit")
            {
                valueTemplateKey = DesignerKeys.ActivePreviewMultilineEditorTemplateKey;
            }
            else if (_designItem is DesignTextbox && _propertyDescriptor.Name == "ActivePreviewValues")
            {
                valueTemplateKey = DesignerKeys.ActivePreviewValuesEditorTemplateKey;
            }
            else if ((_designItem is DesignReport && _propertyDescriptor.Name == "AllowedContextTypes")
                || (_designItem is DesignReport && _propertyDescriptor.Name == "AllowedParentContextTypes"))
            {
                valueTemplateKey = DesignerKeys.AllowedPrimaryContextTypesEditorTemplateKey;
            }
            else if (_designItem is DesignReport && _propertyDescriptor.Name == "PrimaryContextType")
            {
                valueTemplateKey = DesignerKeys.PrimaryDataContextEditorTemplateKey;
            }
            else if (_designItem is DesignReport && _propertyDescriptor.Name == "Name")
            {
                valueTemplateKey = DesignerKeys.ReportNameEditorTemplateKey;
            }
            else if (_designItem is DesignReport && _propertyDescriptor.Name == "IsSecured")
            {
                valueTemplateKey = DesignerKeys.ReportSecuredTemplateKey;
            }
            else if (!_editorKeys.TryGetValue(type, out valueTemplateKey))
            {
                if (_propertyDescriptor.Name == "NamedStyle")
                {
                    valueTemplateKey = DesignerKeys.NamedStyleValueEditorTemplateKey;
                }
                else if (_propertyDescriptor.Name == "BorderStyle")
                {
                    if (_namedStyleItem)
                    {
                        valueTemplateKey = DesignerKeys.StyleBorderEditorTemplateKey;
                    }
                    else
                    {
                        // Single line editor
                        valueTemplateKey = DesignerKeys.DesignBorderEditorTemplateKey;
                    }
                }
                else if (_propertyDescriptor.Name == "CustomPalette")
                {
                    valueTemplateKey = DesignerKeys.EditCustomPaletteTemplateKey;
                }
                else if (
                    _propertyDescriptor.Name == "Angle" || 
                    _propertyDescriptor.Name == "Rotation" ||
                    _propertyDescriptor.Name == "TextRotation")
                {
                    // Maintain value as an integer so it doesn't get converted to double with a fraction
                    if (_propertyDescriptor.PropertyType == typeof(int))
                    {
                        valueTemplateKey = DesignerKeys.IntAngleEditorTemplateKey;
                    }
                    else
                    {
                        valueTemplateKey = DesignerKeys.AngleEditorTemplateKey;
                    }
                }
                else if (typeof(ObservableCollection<DesignSubreportParameter>).IsAssignableFrom(type))
                {
                    valueTemplateKey = DesignerKeys.SubreportParametersEditorTemplateKey;
                }
                else if (typeof(ObservableCollection<DesignEmbeddedImage>).IsAssignableFrom(type))
                {
                    valueTemplateKey = DesignerKeys.EmbeddedImagesEditorTemplateKey;
                }
                else if (typeof(ObservableCollection<DesignEmbeddedValueList>).IsAssignableFrom(type))
                {
                    valueTemplateKey = DesignerKeys.EmbeddedValueListsEditorTemplateKey;
                }
                else if (typeof(ObservableCollection<DesignFilter>).IsAssignableFrom(type))
                {
                    valueTemplateKey = DesignerKeys.FiltersEditorTemplateKey;
                }
                else if (typeof(ObservableCollection<DesignSortBy>).IsAssignableFrom(type))
                {
                    valueTemplateKey = DesignerKeys.SortingsEditorTemplateKey;
                }
                else if (_hasLimits && (typeof(Double).IsAssignableFrom(type) || typeof(Int32).IsAssignableFrom(type)))
                {
                    valueTemplateKey = DesignerKeys.RangeEditorTemplateKey;
                }
                else if (HasStandardValues)
                {
                    valueTemplateKey = DesignerKeys.GeneralValueComboEditorTemplateKey;
                }
                else
                {
                    valueTemplateKey = DesignerKeys.GeneralValueEditorTemplateKey;
                }
            }

            return valueTemplateKey;
        }
        #endregion

        #region Event notification
        /// <summary>
        /// Refreshes the standard values and the displayed value when the property value changes.
        /// </summary>
        private void RefreshPropertyValue(object sender, EventArgs e)
        {
            RefreshPropertyValue();
        }
        #endregion

        #region Hint generation
        /// <summary>
        /// Determines the text for an inherited Hint, depending on whether the value
        /// comes from the current named style.
        /// </summary>
        private string UpdateHintText()
        {
            bool inheritFromStyle = false;

            // The hint reads as from-style only when the current named style supplies a non-empty
            // value; otherwise the generic inherited text is returned.
            if (_propertyDescriptor.PropertyType == typeof(DesignExpression))
            {
                DesignExpression expression = InnerGetPropertyValue() as DesignExpression;

                DesignExpression styleExpression = null;
                Type designItemType = _designItem.GetType();
                if (designItemType == typeof(DesignStyle))
                {
                    // The model represents a property defined by the DesignStyle being used.
                    DesignStyle designStyle = GetCurrentNamedStyle();
                    if (designStyle != null)
                    {
                        styleExpression = _propertyDescriptor.GetValue(designStyle) as DesignExpression;
                    }
                }
                else if (designItemType == typeof(DesignStyleBackgroundImage))
                {
                    DesignStyle designStyle = GetCurrentNamedStyle();
                    if (designStyle != null)
                    {
                        styleExpression = _propertyDescriptor.GetValue(designStyle.BackgroundImage) as DesignExpression;
                    }
                }

                // If the Style is loaded check whether the property is pulled from the named style or from its own value.
                inheritFromStyle = styleExpression != null && !string.IsNullOrEmpty(styleExpression.Expression);
            }
            else if (_propertyDescriptor.PropertyType == typeof(DesignStyleBorderStyle))
            {
                DesignStyle designStyle = GetCurrentNamedStyle();
                if (designStyle != null)
                {
                    DesignStyleBorderStyle styleBorder = _propertyDescriptor.GetValue(designStyle) as DesignStyleBorderStyle;
                    if (styleBorder != null)
                    {
                        if (styleBorder.IsPopulated)
                        {
                            inheritFromStyle = true;
                        }
                        // Otherwise look at the border color and width of the owning style.
                        else if (styleBorder.DesignParent is DesignStyle)
                        {
                            DesignStyle barStyle = styleBorder.DesignParent as DesignStyle;
                            inheritFromStyle = barStyle.BorderColor.IsPopulated || barStyle.BorderWidth.IsPopulated;
                        }
                    }
                }
            }

            return inheritFromStyle ? HintAttribute.FromStyleText : HintAttribute.InheritedText;
        }

        private void NotifyHintRequestors(object value)
        {
            if (_hintValueRequestorPropertyModels != null)
            {
                string strValue = value == null ? null : value.ToString();
                foreach (var hintValueRequestor in _hintValueRequestorPropertyModels)
                {
                    hintValueRequestor.ApplyDynamicHint(_propertyDescriptor.Name, strValue);
                }
            }
        }

        /// <summary>
        /// Sets a single property to a value when its dependent value changes and its hint mode is dynamic.
        /// </summary>
        private void ApplyDynamicHint(string fromProperty, string value)
        {
            // DynamicExplicit ignores the supplied value and asks the design item for the hint
            // text.
            if (_hintMode == HintMode.DynamicExplicit && _designItem != null)
            {
                value = _designItem.SupplyDynamicHintText(_propertyDescriptor.Name);
            }

            if (_hintAttribute != null && _hintAttribute.SetReadonlyIfNoHint)
            {
                // The Hint of the dependent property is the available description of the dependent value so
                // this property must be read-only if there's no value to provide to the user
                SetReadOnlyMode(value == null);

                if (value == null)
                {
                    HintText = string.Empty;
                    return;
                }

            }


            if (_hintAttribute != null && !string.IsNullOrWhiteSpace(_hintAttribute.HintFormat))
            {
                // The format is applied with the invariant culture, and the value fills
                // placeholder {0}.
                HintText = string.Format(CultureInfo.InvariantCulture, _hintAttribute.HintFormat, value);
            }
            else
            {
                HintText = value;
            }
        }

        #endregion

        #region Private helpers

        /// <summary>
        /// Directly gets the value of the underlying item's associated property.
        /// </summary>
        /// <returns>Returns the underlying value.</returns>
        private object InnerGetPropertyValue()
        {
            return _propertyDescriptor.GetValue(_designItem);
        }

        /// <summary>
        /// Updates the overridden hint text when the property supplying it changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnParentDesignItemChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == _designItem && e.PropertyName == _overrideHintTextPropertyName)
            {
                if (!TryUpdateOverriddenHintText())
                {
                    _overrideHintTextPropertyName = string.Empty;
                }
            }
        }

        private bool TryUpdateOverriddenHintText()
        {
            if (!string.IsNullOrWhiteSpace(_overrideHintTextPropertyName))
            {
                object styleName = _designItem.GetNamedProperty(_overrideHintTextPropertyName);
                if (styleName != null)
                {
                    ApplyDynamicHint(_overrideHintTextPropertyName, styleName.ToString());
                    // Hint text is never null after ApplyDynamicHint with a non-null value unless
                    // the item's dynamic text is null. In that case the override is treated as not
                    // applied.
                    _overrideInheritHintText = _hintText != null;
                    return true;
                }
            }
            _overrideInheritHintText = false;
            return false;
        }
        #endregion

        #region IDataErrorInfo

        /// <summary>
        /// Implements the IDataErrorInfo interface used by WPF to report error states.
        /// </summary>
        public string Error
        {
            get
            {
                return _errorMessage;
            }
        }

        public string this[string columnName]
        {
            get
            {
                // Only the "Value" column reports the error; every other column is always valid.
                if (columnName == "Value")
                {
                    return _errorMessage;
                }
                return null;
            }
        }

        #endregion
    }


}
