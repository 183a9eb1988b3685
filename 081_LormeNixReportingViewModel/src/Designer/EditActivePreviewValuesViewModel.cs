/*
 * Edits the active preview values settings of one or more selected report design items in a
 * dialog. The constructor finds the DesignActivePreviewValues objects behind a property grid entry
 * and copies the first one's settings into private fields. The bound properties and sub-dialogs
 * then change only those fields. On OK, Validate checks the fields for the chosen source type, and
 * CommitChanges writes them to every selected object inside a single undo-recorded change.
 * Standard selection lists are kept as a map keyed by data source name plus a flattened copy. Both
 * are rebuilt whenever a provider reconfigures its lists, and the current selection is then looked
 * up again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using ActiproSoftware.Windows.Extensions;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.ViewModel.Viewer;

namespace LormeNix.Reporting.ViewModel.Designer
{
  /// <summary>
  /// View-model wrapper for a <see cref="DesignActivePreviewValues"/> object.
  /// </summary>
  internal class EditActivePreviewValuesViewModel : BaseViewModel<ReportDefinition>
  {
    readonly DesignReport _report;
    readonly List<DesignActivePreviewValues> _activePreviewValues; // There maybe be more than one valuesToEdit if user has multi-selected.
    readonly IList<NamedSelectFromValue> _valueSourceTypes;
    readonly DesignDataSetDefinitions _dataSets;
    readonly IList<NamedSelectFromValue> _availableSortOrders;
    Dictionary<string, List<IExternalSelectionList>> _standardSelectionListsMap; // Map from standard value list type to configured lists
    List<IExternalSelectionList> _standardValueLists; // Made by flattening out the map above.
    readonly ObservableCollection<DesignEmbeddedValueList> _embeddedValueLists;
    /// <summary>
    /// The chosen kind of value source. Validate and CommitChanges read only the fields that belong
    /// to this kind, so fields for other kinds can keep stale values without effect.
    /// </summary>
    ValueSourceType _valuesSourceType;
    /// <summary>
    /// Working copy of the internal values: Name holds the label expression and Value holds the
    /// value expression. It is replaced only when the internal values dialog is confirmed.
    /// </summary>
    readonly List<NamedSelectFromValue> _internalValues;
    string _internalValuesText;
    string _dataSetName;
    string _valueField;
    string _displayField;
    bool _useDistinctDataSetValues;
    DataSetReferenceSortOrder _dataSetSortOrder;
    IExternalSelectionList _selectedStandardValueList;
    /// <summary>
    /// Configuration string for the selected standard list. It is cleared whenever a different list
    /// is selected, because a configuration belongs to one specific list.
    /// </summary>
    string _standardValueListConfiguration;
    string _selectedEmbeddedValueList;

    /// <summary>
    /// Initializes a new instance of the EditActivePreviewValuesViewModel class.
    /// </summary>
    /// <param name="propertyModel">The current design report.</param>
    public EditActivePreviewValuesViewModel(IPropertyModel propertyModel) : base(ReportEntityFromProperty(propertyModel), EditMode.View)
    {
      // With a multi-selection this gathers one values object per selected item that can be
      // resolved; items that cannot be resolved are skipped, so the list may be empty.
      _activePreviewValues = ActivePreviewValuesFromProperty(propertyModel);

      // When nothing was resolved, _report, the lists and all commands stay null, and the dialog
      // has nothing to edit or commit.
      if (_activePreviewValues.Count > 0)
      {
        _report = _activePreviewValues[0].GetDesignReport();
        // Must run after _report is set, because it reads the report's lists. It must also run
        // before the loop below, which checks whether the resulting map is empty.
        UpdateStandardSelectionLists();
        _valueSourceTypes = new List<NamedSelectFromValue>();
        _valueSourceTypes.AddRange(EnumHelper<ValueSourceType>.GetDisplayList("{1}_{0}", false));
        // Walks backwards so that RemoveAt only shifts entries that were already checked. A
        // forward loop would skip the entry that follows each removal.
        for (int valueSourceTypeIndex = _valueSourceTypes.Count - 1; valueSourceTypeIndex >= 0; valueSourceTypeIndex--)
        {
          ValueSourceType sourceType = (ValueSourceType) _valueSourceTypes[valueSourceTypeIndex].Value;
          // FileName is never offered. StandardValueList is offered only when at least one
          // standard selection list is configured for the report.
          if (sourceType == ValueSourceType.FileName || (sourceType == ValueSourceType.StandardValueList && _standardSelectionListsMap.Count == 0))
          {
            _valueSourceTypes.RemoveAt(valueSourceTypeIndex);                        
          }
        }
        _dataSets = _report.DataSetDefinitions;
        _availableSortOrders = EnumHelper<DataSetReferenceSortOrder>.GetDisplayList("{1}_{0}", false);
        _embeddedValueLists = _report.EmbeddedValueLists;

        // Only the first selected object seeds the editor, but on OK its settings, as edited, are
        // written to every selected object.
        DesignActivePreviewValues first = _activePreviewValues[0];
        _valuesSourceType = first.ValuesSourceType;
        _internalValuesText = string.Empty;
        _internalValues = new List<NamedSelectFromValue>();

        // Only the branch for the current source type is loaded. Fields for the other types keep
        // their defaults (null, false or the enum's zero value) until the user fills them in.
        switch (_valuesSourceType)
        {
          case ValueSourceType.Internal:
            foreach (DesignParameterValue internalValue in first.InternalValues)
            {
              _internalValues.Add(new NamedSelectFromValue(internalValue.Label.Expression, internalValue.Value.Expression));
            }
            // Turns the loaded labels into the comma-separated summary shown in the dialog.
            UpdateInternalValuesText();
            break;
          case ValueSourceType.DataSet:
            _dataSetName = first.DataSetReference.DataSetName;
            _valueField = first.DataSetReference.ValueField;
            _displayField = first.DataSetReference.LabelField;
            _useDistinctDataSetValues = first.DataSetReference.ReturnDistinctValues;
            _dataSetSortOrder = first.DataSetReference.SortOrder;
            break;
          case ValueSourceType.StandardValueList:
            // Returns null if the referenced list is no longer among the configured lists.
            // Validate then reports that no standard list is selected.
            _selectedStandardValueList = GetSelectionListFromReference(first.StandardValueListReference);
            _standardValueListConfiguration = first.StandardValueListReference.ConfigurationString;
            break;
          case ValueSourceType.EmbeddedValueList:
            _selectedEmbeddedValueList = first.EmbeddedListName;
            break;
        }

        // Commands are created only here, so they exist only when at least one values object was
        // found.
        InitialiseCommands();
      }
    }

    #region Public Properties

    public IList<NamedSelectFromValue> ValueSourceTypes
    {
      get { return _valueSourceTypes; }
    }

    public ValueSourceType ValuesSourceType
    {
      get => _valuesSourceType;
      set => UpdateNonEntityProperty(nameof(ValuesSourceType), ref _valuesSourceType, value);
    }

    #region Internal Values Properties

    public string InternalValuesText
    {
      get => _internalValuesText;
      set => UpdateNonEntityProperty(nameof(InternalValuesText), ref _internalValuesText, value);
    }

    #endregion

    #region Standard Value List Properties

    public List<IExternalSelectionList> StandardValueLists
    {
      get { return _standardValueLists; }
      set { UpdateNonEntityProperty(nameof(StandardValueLists), ref _standardValueLists, value); }
    }

    public IExternalSelectionList SelectedStandardValueList
    {
      get { return _selectedStandardValueList; }
      set
      {
        // Runs the reset only when UpdateNonEntityProperty reports a change, so setting the same
        // list again keeps its configuration.
        if (UpdateNonEntityProperty(nameof(SelectedStandardValueList), ref _selectedStandardValueList, value))
        {
          // Set through the field, with no notification. ConfigureSelectionLists relies on this by
          // restoring the saved configuration right after it reassigns the list.
          _standardValueListConfiguration = null;
        }
      }
    }

    #endregion

    #region Embedded Value List Properties

    public ObservableCollection<DesignEmbeddedValueList> EmbeddedValueLists => _embeddedValueLists;

    public string SelectedEmbeddedValueList
    {
      get => _selectedEmbeddedValueList;
      set => UpdateNonEntityProperty(nameof(SelectedEmbeddedValueList), ref _selectedEmbeddedValueList, value);
    }

    #endregion

    #region Data Set Properties

    /// <summary>
    /// Gets the collection of design data set definitions.
    /// </summary>
    /// <value>A <see cref="DesignDataSetDefinitions"/> instance.</value>
    public DesignDataSetDefinitions DataSets
    {
      get { return _dataSets; }
    }

    public IList<NamedSelectFromValue> AvailableSortOrders
    {
      get { return _availableSortOrders; }
    }

    public string DataSetName
    {
      get
      {
        return _dataSetName;
      }

      set
      {
        if (UpdateNonEntityProperty(nameof(DataSetName), ref _dataSetName, value))
        {
          // SelectedDataSet is derived from the name, so its binding must be notified whenever the
          // name changes.
          OnNonEntityPropertyChanged(nameof(SelectedDataSet));
        }
      }
    }

    public DesignDataSetDefn SelectedDataSet
    {
      get
      {
        // Yields null when there are no data set definitions, when no name is set, or when no data
        // set has that name.
        if (_dataSets != null && _dataSetName != null)
        {
          DesignDataSetDefn dataSet;
          if (_dataSets.TryGetByName(_dataSetName, out dataSet))
          {
            return dataSet;
          }
        }

        return null;
      }
    }

    public string ValueField
    {
      get { return _valueField; }
      set { UpdateNonEntityProperty(nameof(ValueField), ref _valueField, value); }
    }

    public string DisplayField
    {
      get { return _displayField; }
      set { UpdateNonEntityProperty(nameof(DisplayField), ref _displayField, value); }
    }

    public bool UseDistinctDataSetValues
    {
      get { return _useDistinctDataSetValues; }
      set { UpdateNonEntityProperty(nameof(UseDistinctDataSetValues), ref _useDistinctDataSetValues, value); }
    }

    public DataSetReferenceSortOrder DataSetSortOrder
    {
      get { return _dataSetSortOrder; }
      set { UpdateNonEntityProperty(nameof(DataSetSortOrder), ref _dataSetSortOrder, value); }
    }

    #endregion

    #region Commands

    public ICommand OkCommand { get; private set; }
    public ICommand EditInternalValuesCommand { get; private set; }
    public ICommand EditStandardListConfigurationCommand { get; private set; }
    public ICommand ConfigureSelectionListsCommand { get; private set; }
    public ICommand EditEmbeddedValueListsCommand { get; private set; }

    #endregion //Commands

    #endregion //Public Properties

    #region Public Methods

    /// <summary>
    /// Check the current values for validity. If the valuesToEdit are not valid the 
    /// HasErrors property will be set to true.
    /// </summary>
    public override void Validate()
    {
      // Base validation runs first; the rules for the current source type are then added to the
      // same Errors collection.
      base.Validate();

      List<BrokenRule> brokenRules = new List<BrokenRule>();
      switch (_valuesSourceType)
      {
        case ValueSourceType.Internal:
          // An internal list with no entries is rejected, because the preview would have no values
          // to offer.
          if (_internalValues.Count == 0)
          {
            brokenRules.Add(new BrokenRule(Entity, "InternalValues", "EditActivePreviewValuesViewModel_NoInternalValuesError"));
          }
          break;
        case ValueSourceType.DataSet:
          // All three data set settings are required. Each missing one adds its own rule, so up to
          // three errors can be reported at once.
          if (string.IsNullOrWhiteSpace(_dataSetName))
          {
            brokenRules.Add(new BrokenRule(Entity, "DataSetName", "EditActivePreviewValuesViewModel_NoDataSetNameError"));
          }
          if (string.IsNullOrWhiteSpace(_valueField))
          {
            brokenRules.Add(new BrokenRule(Entity, "ValueField", "EditActivePreviewValuesViewModel_NoValueFieldError"));
          }
          if (string.IsNullOrWhiteSpace(_displayField))
          {
            brokenRules.Add(new BrokenRule(Entity, "DisplayField", "EditActivePreviewValuesViewModel_NoDisplayFieldError"));
          }
          break;
        case ValueSourceType.StandardValueList:
          if (_selectedStandardValueList == null)
          {
            brokenRules.Add(new BrokenRule(Entity, "StandardValueList", "EditActivePreviewValuesViewModel_NoStandardValueListError"));
          }
          break;
        case ValueSourceType.EmbeddedValueList:
          if (_selectedEmbeddedValueList == null)
          {
            brokenRules.Add(new BrokenRule(Entity, "EmbeddedValueList", "EditActivePreviewValuesViewModel_NoEmbeddedValueListError"));
          }
          break;
        // The enum's zero value means no source is set, and it passes without checks.
        case default(ValueSourceType):
          // OK, no validation needed
          break;
        // Any other source type is rejected. Its display name is looked up in the offered source
        // types so that the message can name it; if no entry matches, the name stays empty.
        default:
          string sourceTypeName = string.Empty;
          foreach (NamedSelectFromValue namedValue in _valueSourceTypes)
          {
            if (((ValueSourceType) namedValue.Value) == _valuesSourceType)
            {
              sourceTypeName = namedValue.Name;
              break;
            }
          }
          brokenRules.Add(new BrokenRule(Entity, "ValuesSourceType", "EditActivePreviewValuesViewModel_InvalidSourceTypeErrorFormat", new[] { sourceTypeName }));
          break;
      }

      // Errors is only appended to here, never cleared.
      if (brokenRules.Count > 0)
      {
        Errors.AddRange(brokenRules.ToArray());
      }
    }

    /// <summary>
    /// Display user friendly messages about broken rules from entity.
    /// </summary>
    public override void ShowErrorMessages(IList<BrokenRule> brokenRules)
    {
      BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, "EditActivePreviewValuesViewModel_ErrorsHeadingText");
    }

    /// <summary>
    /// Check model for changes before closing.
    /// This should be overriden by any view-models which require non-entity data to be dirty before saving.
    /// </summary>
    /// <param name="closeResult">Indicates the dialog close result.</param>
    /// <returns>True if the view can be closed.</returns>
    public override bool CanClose(bool closeResult)
    {
      // Closing is always allowed, whatever the close result, because changes are written only by
      // the OK command.
      return true;
    }

    #endregion //Public Methods

    #region Private Methods

    private void InitialiseCommands()
    {
      OkCommand = new DelegateCommand(ExecuteOkCommand);
      EditInternalValuesCommand = new DelegateCommand(EditInternalValues);
      // These two commands have can-execute checks. The configuration command needs a configurable
      // list, and the lists command needs a provider that supports configuration.
      EditStandardListConfigurationCommand = new DelegateCommand(EditStandardListConfiguration, CanEditStandardListConfiguration);
      ConfigureSelectionListsCommand = new DelegateCommand(ConfigureSelectionLists, CanConfigureSelectionLists);
      EditEmbeddedValueListsCommand = new DelegateCommand(EditEmbeddedValueLists);

    }

    /// <summary>
    /// Called from the constructor and again after a provider reconfigures its lists. It replaces
    /// both the map and the flattened list with new instances.
    /// </summary>
    private void UpdateStandardSelectionLists()
    {
      // Get user configured standard selection lists grouped by provider datasource name
      _standardSelectionListsMap = _report.GetStandardSelectionLists();

      // Generate flattened list of all lists.
      _standardValueLists = new List<IExternalSelectionList>();
      foreach (List<IExternalSelectionList> selectionList in _standardSelectionListsMap.Values)
      {
        foreach (IExternalSelectionList item in selectionList)
        {
          _standardValueLists.Add(item);
        }
      }
      // Notifies the view because the field is assigned directly, bypassing the StandardValueLists
      // setter.
      OnNonEntityPropertyChanged("StandardValueLists");
    }

    /// <summary>
    /// Builds a summary of the labels. For example, names "A", "B" and "C" give "A, B, C", and an
    /// empty list gives an empty string. It goes through the property setter so that the view is
    /// notified.
    /// </summary>
    private void UpdateInternalValuesText()
    {
      if (_internalValues.Count > 0)
      {
        StringBuilder valuesText = new StringBuilder();
        foreach (NamedSelectFromValue value in _internalValues)
        {
          if (valuesText.Length > 0)
          {
            valuesText.Append(", ");
          }

          valuesText.Append(value.Name);
        }

        InternalValuesText = valuesText.ToString();
      }
      else
      {
        InternalValuesText = string.Empty;
      }
    }

    /// <summary>
    /// Returns the key of the first map entry whose list holds this exact instance, or null when
    /// the instance is not in the map, for example when the argument is null.
    /// </summary>
    private string GetSelectionListDataSourceName(IExternalSelectionList selectionList)
    {
      foreach (KeyValuePair<string, List<IExternalSelectionList>> entry in _standardSelectionListsMap)
      {
        foreach (IExternalSelectionList list in entry.Value)
        {
          // Interface operands are compared by reference, so an equal but separate list object
          // does not match.
          if (list == selectionList)
          {
            return entry.Key;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Legacy references identify a list by display name; newer ones identify it by its Guid.
    /// </summary>
    private IExternalSelectionList GetSelectionListFromReference(DesignStandardValueListReference standardValueListReference)
    {
      if (standardValueListReference.IsLegacy)
      {
        return GetSelectionListByName(standardValueListReference.ListName);
      }
      return GetSelectionListById(standardValueListReference.ListId);
    }

    private IExternalSelectionList GetSelectionListByName(string displayName)
    {
      if (!string.IsNullOrEmpty(displayName) && _standardSelectionListsMap != null)
      {
        foreach (List<IExternalSelectionList> selectionLists in _standardSelectionListsMap.Values)
        {
          foreach (IExternalSelectionList selectionList in selectionLists)
          {
            // Matches only lists whose Id is Guid.Empty, so a legacy name never resolves to a list
            // that has an identity. The comparison is case-sensitive.
            if (string.Compare(displayName, selectionList.DisplayName) == 0 && selectionList.Id == Guid.Empty)
            {
              return selectionList;
            }
          }
        }
      }

      return null;
    }

    private IExternalSelectionList GetSelectionListById(Guid id)
    {
      // Guid.Empty is never looked up, so a reference with no identity resolves to null.
      if (id != Guid.Empty && _standardSelectionListsMap != null)
      {
        foreach (List<IExternalSelectionList> selectionLists in _standardSelectionListsMap.Values)
        {
          foreach (IExternalSelectionList selectionList in selectionLists)
          {
            if (selectionList.Id == id)
            {
              return selectionList;
            }
          }
        }
      }

      return null;
    }

    private void CommitChanges()
    {
      // One change context covers all selected objects, so a single undo reverts the whole
      // multi-selection edit.
      using (IDocumentChangeContext context = _report.UndoRedo.RecordChange(string.Empty, null, false))
      {
        foreach (DesignActivePreviewValues design in _activePreviewValues)
        {
          // Each object is registered with the context before it is changed, so the context can
          // track its modifications.
          context.AddChangeSource(design);
          design.ValuesSourceType = _valuesSourceType;

          // Each branch clears the settings of the other source kinds, so an object keeps only the
          // configuration for its new source type.
          switch (_valuesSourceType)
          {
            case ValueSourceType.Internal:
              {
                design.DataSetReference.Clear();
                design.StandardValueListReference.Clear();
                design.EmbeddedListName = null;
                design.InternalValues.Clear();
                foreach (NamedSelectFromValue listItem in _internalValues)
                {
                  // Values that are not strings are passed as null.
                  DesignParameterValue designParameterValues = design.CreateInternalValue(listItem.Name, (listItem.Value as string));
                  design.InternalValues.Add(designParameterValues);
                }
              }
              break;

            case ValueSourceType.DataSet:
              {
                design.InternalValues.Clear();
                design.StandardValueListReference.Clear();
                design.EmbeddedListName = null;
                design.DataSetReference.DataSetName = _dataSetName;
                design.DataSetReference.ValueField = _valueField;
                design.DataSetReference.LabelField = _displayField;
                design.DataSetReference.ReturnDistinctValues = _useDistinctDataSetValues;
                design.DataSetReference.SortOrder = _dataSetSortOrder;
              }
              break;

            case ValueSourceType.StandardValueList:
              {
                design.InternalValues.Clear();
                design.DataSetReference.Clear();
                design.EmbeddedListName = null;
                string selectionListDataSourceName = GetSelectionListDataSourceName(_selectedStandardValueList);
                // When the selected list cannot be found in the map, the object's existing
                // standard list reference is left as it is.
                if (!string.IsNullOrEmpty(selectionListDataSourceName))
                {
                  design.StandardValueListReference.Update(selectionListDataSourceName, _selectedStandardValueList, _standardValueListConfiguration);
                }
              }
              break;

            case ValueSourceType.EmbeddedValueList:
              {
                design.InternalValues.Clear();
                design.DataSetReference.Clear();
                design.StandardValueListReference.Clear();
                design.EmbeddedListName = _selectedEmbeddedValueList;
              }
              break;
          }

          // Causes inactive preview values to refresh
          ((ObservableItem) design.DesignParent).OnPropertyChanged("ActivePreviewValues");
        }
      }
    }

    /// <summary>
    /// Walks up from the edited item to its design report. It returns null when the model is not a
    /// design item model or has no report ancestor.
    /// </summary>
    private static ReportDefinition ReportEntityFromProperty(IPropertyModel propertyModel)
    {
      DesignItemPropertyModel designPropertyModel = propertyModel as DesignItemPropertyModel;
      if (designPropertyModel != null)
      {
        ObservableItem observableItem = designPropertyModel.RawValue as ObservableItem;
        if (observableItem != null)
        {
          DesignReport design;          
          if (observableItem.TryFindAncestor(out design))
          {
            return design.ReportEntity;
          }
        }
      }
      return null;
    }

    private static List<DesignActivePreviewValues> ActivePreviewValuesFromProperty(IPropertyModel propertyModel)
    {
      List<DesignActivePreviewValues> activePreviewValues = new List<DesignActivePreviewValues>();

      // A merged model stands for a multi-selection and yields one candidate per selected item.
      // Any other model yields at most one.
      MergedDesignItemPropertyModel mergedItemModel = propertyModel as MergedDesignItemPropertyModel;
      if (mergedItemModel != null)
      {
        foreach (DesignItemPropertyModel itemModel in mergedItemModel.PropertyModels)
        {
          DesignActivePreviewValues values;
          if (TryGetValuesFromItemModel(itemModel, out values))
          {
            activePreviewValues.Add(values);
          }
        }
      }
      else
      {
        DesignItemPropertyModel itemModel = propertyModel as DesignItemPropertyModel;
        if (itemModel != null)
        {
          DesignActivePreviewValues values;
          if (TryGetValuesFromItemModel(itemModel, out values))
          {
            activePreviewValues.Add(values);
          }
        }
      }

      return activePreviewValues;
    }

    /// <summary>
    /// Succeeds when the item's value is a values object itself, or when a values object can be
    /// found among the ancestors of an observable item.
    /// </summary>
    private static bool TryGetValuesFromItemModel(DesignItemPropertyModel designDataModel, out DesignActivePreviewValues values)
    {
      values = designDataModel.Value as DesignActivePreviewValues;
      if (values != null)
      {
        return true;
      }

      ObservableItem observableItem = designDataModel.Value as ObservableItem;
      if (observableItem != null)
      {
        return observableItem.TryFindAncestor(out values);
      }

      values = null;
      return false;
    }

    private void ExecuteOkCommand(object parameter)
    {
      // When validation fails, the dialog stays open and nothing is written.
      Validate();
      if (!HasErrors)
      {
        // The dialog is closed with a true result first, and the pending edits are written to the
        // design objects afterwards.
        Close(true);
        CommitChanges();
      }
    }

    private void EditInternalValues(object parameter)
    {
      // The dialog is seeded with the current working list, and the list is replaced only when the
      // dialog returns true. Cancelling keeps the previous entries.
      NamedValueListExWindow valueListWindow = new NamedValueListExWindow(TypeCode.String, _internalValues, true, true);
      bool? result = valueListWindow.ShowDialog();
      if (result == true)
      {
        _internalValues.Clear();
        _internalValues.AddRange(valueListWindow.GetNamedValues());
        UpdateInternalValuesText();
      }
    }

    private bool CanEditStandardListConfiguration(object parameter)
    {
      return _selectedStandardValueList is IConfigurableExternalSelectionList;
    }

    private void EditStandardListConfiguration(object parameter)
    {
      IConfigurableExternalSelectionList configurableList = _selectedStandardValueList as IConfigurableExternalSelectionList;
      if (configurableList != null)
      {
        // The filter is kept for the whole configuration call. Any exception thrown by the list's
        // own configuration UI is logged and shown, and the existing configuration is kept.
        using (DispatcherExceptionFilter dispatcherFilter = new DispatcherExceptionFilter())
        {
          try
          {
            string newConfiguration;
            // The stored configuration is replaced only when Configure returns true.
            if (configurableList.Configure(_standardValueListConfiguration, out newConfiguration))
            {
              _standardValueListConfiguration = newConfiguration;
            }
          }
          catch (Exception e)
          {
            ExceptionHelper.Instance.ProcessException(e);
            MessageBox.Show(
              string.Format(ReportingResourceHelper.GetResourceString("EditActivePreviewValuesViewModel_StandardValuesErrorFormat"), e.Message),
              ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK,
              MessageBoxImage.Hand);
          }
        }
      }
    }

    private bool CanConfigureSelectionLists(object parameter)
    {
      // Enabled only while a standard list is both the active source type and selected. Its data
      // source name must also map to a configurable provider.
      if (_valuesSourceType == ValueSourceType.StandardValueList && _selectedStandardValueList != null)
      {
        string providerName = GetSelectionListDataSourceName(_selectedStandardValueList);
        IConfigurableExternalSelectionListProvider configurableProvider;
        return _report.TryGetConfigurableSelectionListProvider(providerName, out configurableProvider);
      }

      return false;
    }

    private void ConfigureSelectionLists(object parameter)
    {
      if (_selectedStandardValueList != null)
      {
        string providerName = GetSelectionListDataSourceName(_selectedStandardValueList);
        IConfigurableExternalSelectionListProvider configurableProvider;
        if (_report.TryGetConfigurableSelectionListProvider(providerName, out configurableProvider))
        {
          using (DispatcherExceptionFilter dispatcherFilter = new DispatcherExceptionFilter())
          {
            try
            {
              // The lists are refreshed only when the provider reports that it changed them.
              if (configurableProvider.ConfigureLists())
              {
                // The selection and its configuration are saved first, because the rebuild
                // replaces the list objects and the reference comparison in
                // GetSelectionListDataSourceName would no longer match the old instance.
                IExternalSelectionList existingList = _selectedStandardValueList;
                string existingConfig = _standardValueListConfiguration;
                UpdateStandardSelectionLists(); // Reflect any changes in the usable selection lists.
                if (existingList != null)
                {
                  // The list is looked up again in the rebuilt lists, by name when it has no Id
                  // and by Id otherwise; it becomes null if the list no longer exists. The setter
                  // clears the configuration when the selection changes, so the saved
                  // configuration is restored on the next line.
                  SelectedStandardValueList = existingList.Id == Guid.Empty ? GetSelectionListByName(existingList.DisplayName) : GetSelectionListById(existingList.Id);
                  _standardValueListConfiguration = existingConfig;
                }
              }
            }
            catch (Exception e)
            {
              ExceptionHelper.Instance.ProcessException(e);
              MessageBox.Show(
                string.Format(ReportingResourceHelper.GetResourceString("EditActivePreviewValuesViewModel_ConfigureListsErrorFormat"), e.Message),
                ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK,
                MessageBoxImage.Hand);
            }
          }
        }
      }

    }

    private void EditEmbeddedValueLists(object parameter)
    {
      if (_report != null)
      {
        // The original name is kept because the sub-dialog may rename or remove lists.
        string originalName = _selectedEmbeddedValueList;

        // Records a memento of the report's embedded lists, so edits made in the sub-dialog form
        // their own undo step, separate from the OK commit.
        using (IDocumentChangeContext recorder = _report.UndoRedo.RecordChange("UndoRedo_EditEmbeddedValueLists", null))
        {
          recorder.AddMementoChangeSource(_report, _report.EmbeddedValueLists);

          var originalListWindow = new EditEmbeddedValueListsWindow();

          EditEmbeddedValueListsViewModel viewModel = new EditEmbeddedValueListsViewModel(_report, originalName);
          originalListWindow.Owner = WindowHelper.GetActiveWindow();
          originalListWindow.DataContext = viewModel;

          // When the sub-dialog is cancelled, the current selection is kept.
          if (originalListWindow.ShowDialog() == true)
          {
            // Prefers the list that was current in the sub-dialog. Otherwise the original name is
            // mapped to its possibly renamed list. If neither applies, the selection does not
            // change.
            if (viewModel.CurrentValueList != null && !string.IsNullOrWhiteSpace(viewModel.CurrentValueList.Name))
            {
              SelectedEmbeddedValueList = viewModel.CurrentValueList.Name;
            }
            else
            {
              DesignEmbeddedValueList originalList;
              if (!string.IsNullOrWhiteSpace(originalName) && viewModel.OriginalNameToListMap.TryGetValue(originalName, out originalList))
              {
                SelectedEmbeddedValueList = originalList.Name;
              }
            }
          }
        }
      }
    }
    #endregion //Private Methods

  }
}
