/*
 * Backs a dialog in which the user picks a business object, moves its properties between an
 * available list and a chosen list, and defines calculated values whose expressions are edited in
 * a DevExpress grid editor. Initialize must run before anything else: it stores the root metadata,
 * the caller's property list, the query properties and the gadget model, then builds the
 * business-object view and splits the caller's list into chosen properties and calculated values.
 * Each add or remove command edits _selectedProperties and then replaces ChosenPropertiesList with
 * a fresh collection. OK validates and then writes the chosen properties, followed by the
 * calculated values, back into the caller's own list. Both OK and Cancel set MessageResult before
 * asking the view to close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.Grid;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.Helpers;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Validation;
using Prism.Commands;
using Resource = LormeNix.Common.Resources.Resource;
using Resource_Infrastructure = LormeNix.Infrastructure.Resources.Resource;
using UnboundColumnType = DevExpress.Data.UnboundColumnType;

namespace LormeNix.Common.UI.UserControls.FilterConfiguration
{
    public class AddColumnSourceViewModel : ValidatableViewModel
    {
        private readonly string _windowTitle;
        private readonly string _informationSourceLabel;
        private readonly string _availablePropertiesLabel;
        private readonly string _chosenPropertiesLabel;
        private readonly string _calculatedValueLabel;
        /// <summary>
        /// Supplied by the view; returns the properties currently visible in the available list.
        /// While it is null, the add-all command does nothing.
        /// </summary>
        private Func<IList> _getVisiblePropertiesDelegate;
        /// <summary>
        /// Root metadata given to Initialize. It is passed as the second argument when properties
        /// of a business object with a dynamic field name are filtered.
        /// </summary>
        private BusinessObjectMetadata _businessObjectMetadata;
        private BusinessObjectMetadata _currentBusinessObject;
        private ListCollectionView _businessObjectList;
        private ObservableCollection<BusinessPropertyMetadata> _availablePropertiesList;
        private ObservableCollection<IPropertyMetadata> _chosenPropertiesList;
        private CalculatedValue _selectedCalculatedValue;
        private List<IPropertyMetadata> _selectedProperties;
        /// <summary>
        /// The caller's list. OnOK clears and refills this same instance, so the caller reads the
        /// result through the reference it passed in.
        /// </summary>
        private List<IPropertyMetadata> _originalSelectedProperties;
        /// <summary>
        /// Searched in the expression editor for an alias, so that the grid column field names
        /// match the query's property names.
        /// </summary>
        private List<QueryProperty> _queryProperties;
        private readonly List<DataType> _calculatedValueDataTypes;
        /// <summary>
        /// Read by FilterAvailableProperties. It must therefore be assigned before
        /// CurrentBusinessObject is first set, which Initialize does.
        /// </summary>
        private GadgetModel _gadgetModel;

        private EnhancedObservableCollection<CalculatedValue> _calculatedValues = new EnhancedObservableCollection<CalculatedValue>();
        private readonly DelegateCommand<object> _addPropertyCommand;
        private readonly DelegateCommand<object> _addAllPropertiesCommand;
        private readonly DelegateCommand<object> _removePropertyCommand;
        private readonly DelegateCommand<object> _removeAllPropertiesCommand;
        private readonly DelegateCommand<object> _okCommand;
        private readonly DelegateCommand<object> _cancelCommand;
        private readonly DelegateCommand<object> _expressionEditorCommand;
        private readonly DelegateCommand _addNewCalculatedValueCommand;
        private readonly DelegateCommand _removeSelectedCalculatedValueCommand;

        /// <summary>
        /// Read by the caller after the dialog closes. It keeps its default value until OK or
        /// Cancel assigns it.
        /// </summary>
        private MessageBoxResult _messageBoxResult;

        /// <summary>
        /// Resolves the five labels from resources once and binds each command to its handler. None
        /// of the commands is given a can-execute check.
        /// </summary>
        public AddColumnSourceViewModel()
        {
            _windowTitle = Resource.AddColumnSource_WindowTitle;
            _informationSourceLabel = Resource.AddColumnSource_InformationSourceLabel;
            _availablePropertiesLabel = Resource.AddColumnSource_AvailablePropertiesLabel;
            _chosenPropertiesLabel = Resource.AddColumnSource_ChosenPropertiesLabel;
            _calculatedValueLabel = Resource.AddColumnSource_CalculatedValueLabel;

            _addPropertyCommand = new DelegateCommand<object>(OnAddProperty);
            _addAllPropertiesCommand = new DelegateCommand<object>(OnAddAllProperties);
            _removePropertyCommand = new DelegateCommand<object>(OnRemoveProperty);
            _removeAllPropertiesCommand = new DelegateCommand<object>(OnRemoveAllProperties);
            _okCommand = new DelegateCommand<object>(OnOK);
            _cancelCommand = new DelegateCommand<object>(OnCancel);
            _expressionEditorCommand = new DelegateCommand<object>(OnShowExpressionEditor);
            _addNewCalculatedValueCommand = new DelegateCommand(AddNewCalculatedValue);
            _removeSelectedCalculatedValueCommand = new DelegateCommand(RemoveSelectedCalculatedValue);

            // These seven types are offered for calculated values, and GetUnboundColumnType maps
            // each of them to a specific column type rather than to Object.
            _calculatedValueDataTypes = new List<DataType>
            {
                DataType.Boolean,
                DataType.Numeric,
                DataType.Date,
                DataType.Currency,
                DataType.Percentage,
                DataType.Length,
                DataType.Text
            };
        }

        internal Func<IList> GetVisiblePropertiesDelegate
        {
            get { return _getVisiblePropertiesDelegate; }
            set { _getVisiblePropertiesDelegate = value; }
        }

        public string WindowTitle { get { return _windowTitle; } }
        public string InformationSourceLabel { get { return _informationSourceLabel; } }
        public string AvailablePropertiesLabel { get { return _availablePropertiesLabel; } }
        public string ChosenPropertiesLabel { get { return _chosenPropertiesLabel; } }
        public string CalculatedValueLabel { get { return _calculatedValueLabel; } }

        /// <summary>
        /// Changing the object recomputes the available properties. The value must not be null,
        /// because its DynamicFieldName is read right away. Setting the same instance again does
        /// nothing.
        /// </summary>
        public BusinessObjectMetadata CurrentBusinessObject
        {
            get { return _currentBusinessObject; }
            set
            {
                if (!ReferenceEquals(value, _currentBusinessObject))
                {
                    _currentBusinessObject = value;
                    OnPropertyChanged("CurrentBusinessObject");
                    // Leaves out the structure business property. It is used only when the object
                    // has a dynamic field name.
                    Func<BusinessPropertyMetadata, bool> predicate = bp => bp.Id != Metadata.StructureBusinessPropertyModelId;

                    // With no dynamic field name, the object's displayed properties are used as
                    // they are. Otherwise they are filtered against the root metadata with the
                    // predicate above.
                    if (string.IsNullOrEmpty(_currentBusinessObject.DynamicFieldName))
                    {
                        AvailablePropertiesList =
                            FilterAvailableProperties(MetadataHelper.DisplayedProperties(_currentBusinessObject, null));
                    }
                    else
                    {
                        AvailablePropertiesList =
                            FilterAvailableProperties(MetadataHelper.GetFilteredDisplayedProperties(
                                    _currentBusinessObject, _businessObjectMetadata, predicate));
                    }
                }
            }
        }
        /// <summary>
        /// The setter raises no change notification, so the view has to read this after Initialize
        /// has replaced it.
        /// </summary>
        public ListCollectionView BusinessObjectList
        {
            get { return _businessObjectList; }
            set { _businessObjectList = value; }
        }
        public ObservableCollection<BusinessPropertyMetadata> AvailablePropertiesList
        {
            get { return _availablePropertiesList; }
            set
            {
                if (!Equals(value, _availablePropertiesList))
                {
                    _availablePropertiesList = value;
                    OnPropertyChanged("AvailablePropertiesList");
                }
            }
        }
        public ObservableCollection<IPropertyMetadata> ChosenPropertiesList
        {
            get { return _chosenPropertiesList; }
            set
            {
                if (!Equals(value, _chosenPropertiesList))
                {
                    _chosenPropertiesList = value;
                    OnPropertyChanged("ChosenPropertiesList");
                }
            }
        }

        /// <summary>
        /// The assigned list becomes the working list that the add and remove methods change
        /// directly. ChosenPropertiesList is only a copy of it for binding.
        /// </summary>
        public List<IPropertyMetadata> SelectedProperties
        {
            get { return _selectedProperties; }
            set
            {
                if (!Equals(value, _selectedProperties))
                {
                    _selectedProperties = value;
                    ChosenPropertiesList = new ObservableCollection<IPropertyMetadata>(_selectedProperties);
                }
            }
        }
        public List<IPropertyMetadata> OriginalSelectedProperties
        {
            get { return _originalSelectedProperties; }
            set { _originalSelectedProperties = value; }
        }

        public DelegateCommand<object> AddPropertyCommand { get { return _addPropertyCommand; } }
        public DelegateCommand<object> AddAllPropertiesCommand { get { return _addAllPropertiesCommand; } }
        public DelegateCommand<object> RemovePropertyCommand { get { return _removePropertyCommand; } }
        public DelegateCommand<object> RemoveAllPropertiesCommand { get { return _removeAllPropertiesCommand; } }
        public DelegateCommand<object> ExpressionEditorCommand { get { return _expressionEditorCommand; } }
        public DelegateCommand<object> OkCommand { get { return _okCommand; } }
        public DelegateCommand<object> CancelCommand { get { return _cancelCommand; } }

        public MessageBoxResult MessageResult { get { return _messageBoxResult; } set { _messageBoxResult = value; } }

        public EnhancedObservableCollection<CalculatedValue> CalculatedValues
        {
            get { return _calculatedValues; }
            set { Set(ref _calculatedValues, value, () => CalculatedValues); }
        }

        /// <summary>
        /// Only a real change, as reported by Set, also raises a notification for
        /// CanRemoveCalculatedValue.
        /// </summary>
        public CalculatedValue SelectedCalculatedValue
        {
            get { return _selectedCalculatedValue; }
            set
            {
                if (Set(ref _selectedCalculatedValue, value, () => SelectedCalculatedValue))
                {
                    OnPropertyChanged(() => CanRemoveCalculatedValue);
                }
            }
        }

        public bool CanRemoveCalculatedValue
        {
            get { return _selectedCalculatedValue != null; }
        }

        public System.Windows.Input.ICommand AddNewCalculatedValueCommand
        {
            get { return _addNewCalculatedValueCommand; }
        }

        public System.Windows.Input.ICommand RemoveSelectedCalculatedValueCommand
        {
            get { return _removeSelectedCalculatedValueCommand; }
        }

        public IEnumerable<DataType> CalculatedValueDataTypes
        {
            get { return _calculatedValueDataTypes; }
        }

        /// <summary>
        /// The order of steps matters. The fields are stored first because the
        /// CurrentBusinessObject setter, through FilterAvailableProperties, reads _gadgetModel and
        /// _businessObjectMetadata.
        /// </summary>
        public void Initialize(BusinessObjectMetadata businessObjectMetadata,
            List<IPropertyMetadata> originalSelectedProperties,
            List<QueryProperty> queryProperties,
            GadgetModel gadgetModel)
        {
            _businessObjectMetadata = businessObjectMetadata;
            _originalSelectedProperties = originalSelectedProperties;
            _queryProperties = queryProperties;
            _gadgetModel = gadgetModel;

            // Lists the objects related to the root, and the filter hides the types that the
            // feature suppression settings exclude.
            _businessObjectList = new ListCollectionView(MetadataParser.GetRelatedBusinessObjects(businessObjectMetadata));
            _businessObjectList.Filter = new FeatureSuppressionSettingsHelper().FilterBusinessObjectTypes;

            CurrentBusinessObject = businessObjectMetadata;

            // Copies the caller's elements into a new list through CloningHelper before splitting
            // them, so that editing happens on that list. For example, [A, CV1, B] gives
            // SelectedProperties [A, B] and CalculatedValues [CV1].
            var originalSelectedPropertiesClone = new List<IPropertyMetadata>();
            CloningHelper.CopyListElements(_originalSelectedProperties, originalSelectedPropertiesClone);
            SelectedProperties =
                originalSelectedPropertiesClone.Where(x => !(x is CalculatedValue)).ToList();
            CalculatedValues.AddRange(originalSelectedPropertiesClone.Where(x => x is CalculatedValue).Select(x => x as CalculatedValue));
            // Assigned through the field, so no change notification is raised for the first
            // calculated value or for CanRemoveCalculatedValue.
            _selectedCalculatedValue = CalculatedValues.FirstOrDefault();
        }

        private void OnAddAllProperties(object parameter)
        {
            if (GetVisiblePropertiesDelegate != null)
            {
                AddProperties(GetVisiblePropertiesDelegate());
            }
        }

        /// <summary>
        /// The parameter is expected to be the list of items selected in the view. A parameter of
        /// any other type is ignored.
        /// </summary>
        private void OnAddProperty(object parameter)
        {
            var properties = parameter as IList;
            if (properties != null)
            {
                AddProperties(properties);
            }
        }

        private void OnRemoveAllProperties(object parameter)
        {
            RemoveAllProperties();
        }

        private void OnRemoveProperty(object parameter)
        {
            var properties = parameter as IList;
            if (properties != null)
            {
                RemoveProperties(properties);
            }
        }

        /// <summary>
        /// Rebuilds every column of the given grid before opening the editor, so the editor lists
        /// exactly the chosen properties. A calculated value must be selected, because its
        /// Expression is read.
        /// </summary>
        private void OnShowExpressionEditor(object parameter)
        {
            var expressionGrid = parameter as GridControl;
            if (expressionGrid != null)
            {
                var expressionColumns = expressionGrid.Columns;
                expressionColumns.Clear();

                // This target column is always added first, and it carries the expression being
                // edited.
                expressionColumns.Add(new GridColumn
                {
                    FieldName = "TargetColumn",
                    Name = "Target",
                    UnboundType = UnboundColumnType.Object
                });

                foreach (var property in ChosenPropertiesList)
                {
                    var gridColumn = QueryPropertiesTemplateHelper.CreateColumn(property);

                    if (property is BusinessPropertyMetadata)
                    {
                        // The alias comes from the first query property that matches. When none
                        // matches, a null alias is passed.
                        var queryProperty = _queryProperties.FirstOrDefault(qp => qp.BusinessProperty.IsSame(property, true));
                        gridColumn.FieldName = MetadataParser.GetPropertyName(((BusinessPropertyMetadata)property), queryProperty != null ? queryProperty.Alias : null, false);
                    }
                    else if (property is CalculatedValue)
                    {
                        gridColumn.FieldName = property.FieldName;
                    }

                    gridColumn.UnboundType = GetUnboundColumnType(property);
                    expressionColumns.Add(gridColumn);
                }

                // Index 0 is the target column added above, so the editor opens on the selected
                // calculated value's expression.
                expressionColumns[0].UnboundExpression = _selectedCalculatedValue.Expression;

                expressionGrid.View.ShowUnboundExpressionEditor(expressionColumns[0]);
            }
        }

        /// <summary>
        /// Calculated values are mapped by their DataType. Other properties are tested in the order
        /// numeric, date, bool, and anything else becomes String, so a property flagged as both
        /// numeric and date maps to Decimal.
        /// </summary>
        private UnboundColumnType GetUnboundColumnType(IPropertyMetadata property)
        {
            UnboundColumnType unboundColumnType;

            var calculatedValue = property as CalculatedValue;
            if (calculatedValue != null)
            {
                // Numeric, currency, percentage and length values are all exposed to the
                // expression editor as Decimal, so expressions treat them as plain numbers.
                switch (calculatedValue.DataType)
                {
                    case DataType.Numeric:
                    case DataType.Currency:
                    case DataType.Percentage:
                    case DataType.Length:
                        unboundColumnType = UnboundColumnType.Decimal;
                        break;
                    case DataType.Boolean:
                        unboundColumnType = UnboundColumnType.Boolean;
                        break;
                    case DataType.Text:
                        unboundColumnType = UnboundColumnType.String;
                        break;
                    case DataType.Date:
                        unboundColumnType = UnboundColumnType.DateTime;
                        break;
                    default:
                        unboundColumnType = UnboundColumnType.Object;
                        break;
                }
            }
            else
            {
                if (property.IsNumeric)
                {
                    unboundColumnType = UnboundColumnType.Decimal;
                }
                else if (property.IsDate)
                {
                    unboundColumnType = UnboundColumnType.DateTime;
                }
                else if (property.IsBool)
                {
                    unboundColumnType = UnboundColumnType.Boolean;
                }
                else
                {
                    unboundColumnType = UnboundColumnType.String;
                }
            }

            return unboundColumnType;
        }

        /// <summary>
        /// When validation reports broken rules, the errors are shown and the dialog stays open
        /// with nothing written back.
        /// </summary>
        private void OnOK(object parameter)
        {
            IList<BrokenRule> brokenRule = Validate();
            if (brokenRule != null && brokenRule.Count > 0)
            {
                MessageBoxEx.ShowErrorMessages(Resource_Infrastructure.System_Error_ValidatingData, brokenRule);
                return;
            }

            // The caller's list is replaced in place, with plain properties first and calculated
            // values last. For example, selected [A, B] and calculated [CV1] leave the original as
            // [A, B, CV1]. If either list is null, the original is left as it was, yet the result
            // is still OK.
            if (_selectedProperties != null && _calculatedValues != null)
            {
                _originalSelectedProperties.Clear();
                _originalSelectedProperties.AddRange(_selectedProperties);
                _originalSelectedProperties.AddRange(_calculatedValues);
            }

            _messageBoxResult = MessageBoxResult.OK;
            OnRequestClose();
        }

        private void OnCancel(object parameter)
        {
            _messageBoxResult = MessageBoxResult.Cancel;
            OnRequestClose();
        }

        /// <summary>
        /// For a calendar unit object, the whole batch is rejected with a message when any incoming
        /// property has a different DynamicId. It counts as different if it differs from a chosen
        /// property of the same business object, or from the first property in the batch. The unit
        /// size property is exempt from the check within the batch, and a chosen unit size property
        /// does not count against an incoming unit size property. For example, if the chosen list
        /// holds DynamicId 1 and DynamicId 2 is added, nothing is added.
        /// </summary>
        private void AddProperties(IList properties)
        {
            if (_currentBusinessObject.Id == Metadata.BusinessObjectCalendarUnit &&
                properties.Cast<BusinessPropertyMetadata>().Any(prop => _selectedProperties.OfType<BusinessPropertyMetadata>().Any(sp => sp.BusinessObjectMetadataId == prop.BusinessObjectMetadataId && (prop.Id != Metadata.CalendarUnitBusinessPropertyUnitSize ? sp.DynamicId != prop.DynamicId : sp.Id != Metadata.CalendarUnitBusinessPropertyUnitSize && sp.DynamicId != prop.DynamicId)) || (prop.DynamicId != properties.Cast<BusinessPropertyMetadata>().First().DynamicId && prop.Id != Metadata.CalendarUnitBusinessPropertyUnitSize)))
            {
                MessageBoxEx.ShowInformationMessage(Resource.CalendarUnit_MultiCalendarColumnAdd);
            }
            else
            {
                // Properties already chosen, as judged by IsSame with true, are skipped, so adding
                // the same selection twice creates no duplicates.
                foreach (BusinessPropertyMetadata property in properties)
                {
                    if (!_selectedProperties.OfType<BusinessPropertyMetadata>().Any(p => p.IsSame(property, true)))
                    {
                        _selectedProperties.Add(property);
                    }
                }

                // A new collection is assigned instead of changing the old one, so the setter
                // raises a property change that rebinds the chosen list.
                ChosenPropertiesList = new ObservableCollection<IPropertyMetadata>(_selectedProperties);
            }
        }

        /// <summary>
        /// Each item is removed using the list's default equality, and items that are not present
        /// are skipped without error.
        /// </summary>
        private void RemoveProperties(IList properties)
        {
            foreach (IPropertyMetadata property in properties)
            {
                _selectedProperties.Remove(property);
            }

            ChosenPropertiesList = new ObservableCollection<IPropertyMetadata>(_selectedProperties);
        }

        private void RemoveAllProperties()
        {
            _selectedProperties.Clear();

            ChosenPropertiesList = new ObservableCollection<IPropertyMetadata>(_selectedProperties);
        }

        /// <summary>
        /// The new empty value is appended and selected, which also makes CanRemoveCalculatedValue
        /// true.
        /// </summary>
        private void AddNewCalculatedValue()
        {
            var calculatedValue = new CalculatedValue();
            CalculatedValues.Add(calculatedValue);
            SelectedCalculatedValue = calculatedValue;
        }

        /// <summary>
        /// The selection moves before the removal, to the last value other than the one being
        /// removed. From [CV1, CV2, CV3], removing CV3 selects CV2 and removing CV1 selects CV3.
        /// When only one value exists, the selection becomes null.
        /// </summary>
        private void RemoveSelectedCalculatedValue()
        {
            var currentlyRemoving = _selectedCalculatedValue;
            SelectedCalculatedValue = CalculatedValues.Count > 1 ? CalculatedValues.LastOrDefault(cv => cv != currentlyRemoving) : null;
            CalculatedValues.Remove(currentlyRemoving);
        }

        /// <summary>
        /// The incoming list is changed in place, because tempList refers to the same instance, and
        /// is then wrapped in a new collection.
        /// </summary>
        private ObservableCollection<BusinessPropertyMetadata> FilterAvailableProperties(List<BusinessPropertyMetadata> metadata)
        {
            var tempList = metadata;

            // Production integration fields are hidden for structure and production group objects,
            // except on production gadgets, which keep them.
            if (_gadgetModel.GadgetDisplayType != GadgetType.Production)
            {
                if (CurrentBusinessObject.Id == Metadata.BusinessObjectStructure ||
                    CurrentBusinessObject.Id == Metadata.BusinessObjectProductionGroup)
                {
                    foreach (var fieldName in Metadata.ProductionIntegrationFieldNames)
                    {
                        // When a field name is not present, FirstOrDefault returns null, and
                        // List.Remove then finds nothing to remove.
                        var integrationProp = tempList.FirstOrDefault(x => x.FieldName == fieldName);
                        tempList.Remove(integrationProp);
                    }
                }
            }

            return new ObservableCollection<BusinessPropertyMetadata>(tempList);
        }
    }
}
