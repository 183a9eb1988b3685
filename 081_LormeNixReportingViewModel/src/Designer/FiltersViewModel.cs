/*
 * Backs a designer dialog that edits a list of dataset filters. Each DesignFilter is wrapped in a
 * FilterDescriptor, which shows the filter's values as one semicolon-joined string and tracks
 * whether the filter may be handed to an external dataset connector. The nested command classes
 * add, delete and reorder rows and open editor windows, and nearly every change ends in
 * UpdateExternalFilterCandidates. That method walks the rows in order, marks which filters are
 * eligible for external filtering, and calls the optional validation delegate for the ones that
 * qualify. Callers read the edited set back through Filters, which runs CommitFilter on each row,
 * and Validate gathers all row problems into a single broken rule.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Input;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.RawDataAccess.Entities.ReportDefinition;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.ViewModel.Commands;
using ResourceKeys = LormeNix.Reporting.View.ResourceKeys;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;

namespace LormeNix.Reporting.ViewModel.Designer
{
  /// <summary>
  /// View model for editing dataset filter settings based on a list of target 
  /// design filters.
  /// </summary>
  public class FiltersViewModel : BaseViewModel<ReportDefinition>
  {
    #region Delegates

    /// <summary>
    /// Tests whether a single filter statement can be built by a dataset connector.
    /// </summary>
    public delegate ExternalFilterValidationResult ExternalFilterValidationHandler(string filterExpression, FilterOperatorEnum filterOperator, IList<object> filterValues, out string additionalInformation);

    #endregion //Delegates

    #region Inner class FilterDescriptor

    /// <summary>
    /// This design-time class actual correspons to a displayed row in the view,
    /// as it combines the simple filter details with the dataset-related fields.
    /// </summary>
    public class FilterDescriptor : BaseObservable
    {
      #region Fields
      /// <summary>
      /// Display text of the filter's values joined with ';'; for single-value operators, edits to
      /// it are written back into the first DesignFilterValue.
      /// </summary>
      private string _filterValues;
      private DesignFilter _filter;
      /// <summary>
      /// Owning view model, consulted for SupportsExternalFiltering and asked to re-mark external
      /// candidates whenever this row changes.
      /// </summary>
      private FiltersViewModel _viewModel;
      /// <summary>
      /// Last result returned by the view model's validation delegate; it only changes when
      /// UpdateExternalFilterCandidates runs the delegate for this row.
      /// </summary>
      private ExternalFilterValidationResult _validationResult;
      private string _validationAdditionalInformation;
      #endregion //Fields

      #region Constructors
      /// <summary>
      /// The value text is built before the change handlers are attached, and the filter passed in
      /// is the object that every later edit on this row modifies.
      /// </summary>
      public FilterDescriptor(DesignFilter filter, FiltersViewModel viewModel)
      {
        _viewModel = viewModel;
        _filter = filter;
        // Runs the FilterValues setter: for a single-value operator this can add an empty value
        // slot to a filter that had none and trigger candidate marking before this descriptor is
        // in the view model's list.
        DefineFilterValue();
        _filter.PropertyChanged += OnFilterPropertyChanged;
        _filter.FilterExpression.PropertyChanged += OnFilterExpressionPropertyChanged;
      }

      #endregion //Constructors

      #region Public Properties

      /// <summary>
      /// The live filter being edited, unlike CommitFilter, which normalizes flags and may return a
      /// collapsed clone.
      /// </summary>
      public DesignFilter Filter
      {
        get { return _filter; }
      }

      /// <summary>
      /// This filter descriptor's filter, updated with data that can only be set
      /// for the complete filter set to be valid.
      /// </summary>
      public DesignFilter CommitFilter
      {
        // Reading this property changes the live filter's ForExternalFiltering flag as a side
        // effect, so each read of the view model's Filters normalizes every row.
        get
        {
          // 
          // If the dataset filters aren't supported, ensure that the controlling
          // value remains undefined.
          //
          if (!_viewModel.SupportsExternalFiltering)
          {
            // Null, not false, marks "not applicable" when the dataset cannot filter externally.
            _filter.ForExternalFiltering = null;
          }
          else
          {
            if (!_filter.ForExternalFiltering.HasValue)
            {
              // A filter never explicitly opted in or out is committed as opted out.
              _filter.ForExternalFiltering = false;
            }
            // 
            // If the iput seems invalid for dataset filtering, ensure that the controlling
            // value remains false.
            //
            else if (!_filter.ExternalFilterCandidate || !_filter.IsValidForExternal)
            {
              // An opt-in is dropped when the row lost candidacy in the positional chain or its
              // own content cannot be expressed externally.
              _filter.ForExternalFiltering = false;
            }
          }
          // 
          // Handle filtering operators that require a single value and thus can't
          // utilize the multiple values defined in the filter for a single comparison.
          // Currently this makes no difference for internal filtering but could be used
          // to translate internal filters into a set of dataset filters.
          //
          if (_filter.RequiredValues() == 1 && _filter.FilterValues.Count > 1)
          {
            // Example: an operator needing one value with values "a" and "b" yields a clone whose
            // single value expression is "a;b", so consumers see one comparison value.
            DesignFilter filter = _filter.Clone() as DesignFilter;
            filter.FilterValues[0].FilterValueExpression.Expression = BuildFilterValues();
            while (filter.FilterValues.Count > 1)
            {
              filter.FilterValues.RemoveAt(filter.FilterValues.Count - 1);
            }
            return filter;
          }
          return _filter;
        }
      }

      /// <summary>
      /// A null flag on the filter reads as false here, so the view never sees a third state.
      /// </summary>
      public bool ForExternalFiltering
      {
        get { return _filter.ForExternalFiltering.GetValueOrDefault(false); }
        // ExternalValidationFailed depends on this flag, hence the second notification.
        set
        {
          if (_filter.ForExternalFiltering != value)
          {
            _filter.ForExternalFiltering = value;
            OnPropertyChanged("ForExternalFiltering");
            OnPropertyChanged("ExternalValidationFailed");
          }
        }
      }

      /// <summary>
      /// Setting a different result notifies both derived properties, which the view binds to for
      /// the error marker and tooltip text.
      /// </summary>
      public ExternalFilterValidationResult ExternalValidationResult
      {
        get { return _validationResult; }
        set
        {
          if (_validationResult != value)
          {
            _validationResult = value;
            OnPropertyChanged("ExternalValidationResult");
            OnPropertyChanged("ExternalValidationFailed");
            OnPropertyChanged("ExternalValidationMessage");
          }
        }
      }

      /// <summary>
      /// Extra text from the validation delegate's out parameter; it is appended on its own
      /// indented line in ExternalValidationMessage.
      /// </summary>
      public string ExternalValidationAdditionalInfo
      {
        get { return _validationAdditionalInformation; }
        set
        {
          UpdateProperty("ExternalValidationAdditionalInfo", ref _validationAdditionalInformation, value);
        }
      }

      /// <summary>
      /// Reports failure only for a row that is both an external candidate and opted in; FilterOk
      /// and NotAvailable count as passing, and any other result counts as failed.
      /// </summary>
      public bool ExternalValidationFailed
      {
        get
        {
          if (_filter.ExternalFilterCandidate && _filter.ForExternalFiltering.GetValueOrDefault(false))
          {
            return _validationResult != ExternalFilterValidationResult.FilterOk &&
                   _validationResult != ExternalFilterValidationResult.NotAvailable;
          }
          return false;
        }
      }

      /// <summary>
      /// Built as resource prefix, a single separating space, the text for the result, and
      /// optionally a newline with five spaces of indent and the additional info; it is empty
      /// whenever ExternalValidationFailed is false.
      /// </summary>
      public string ExternalValidationMessage
      {
        get
        {
          if (ExternalValidationFailed)
          {
            string messagePrefix = ReportingResourceHelper.GetResourceString("ExternalFilterValidation_MessageRoot");
            StringBuilder message = new StringBuilder(messagePrefix);
            // Avoids doubling the space when the localized prefix already ends with one.
            if (!messagePrefix.EndsWith(" "))
            {
              message.Append(" ");
            }
            switch (ExternalValidationResult)
            {
              case ExternalFilterValidationResult.FieldNotSupported:
                message.Append(ReportingResourceHelper.GetResourceString("ExternalFilterValidation_FieldNotSupported"));
                break;
              case ExternalFilterValidationResult.OperatorNotSupported:
                message.Append(ReportingResourceHelper.GetResourceString("ExternalFilterValidation_OperatorNotSupported"));
                break;
              case ExternalFilterValidationResult.CombinationNotSupported:
                message.Append(ReportingResourceHelper.GetResourceString("ExternalFilterValidation_CombinationNotSupported"));
                break;
              case ExternalFilterValidationResult.BadValue:
                message.Append(ReportingResourceHelper.GetResourceString("ExternalFilterValidation_BadValue"));
                break;
              case ExternalFilterValidationResult.Exception:
                message.Append(ReportingResourceHelper.GetResourceString("ExternalFilterValidation_Exception"));
                break;
              // Results not listed above (FilterOk and NotAvailable never get here) fall back to a
              // generic text.
              default:
                message.Append(ReportingResourceHelper.GetResourceString("ExternalFilterValidation_UnexpectedResult"));
                break;
            }
            if (!String.IsNullOrWhiteSpace(ExternalValidationAdditionalInfo))
            {
              message.AppendLine();
              message.Append("     ");   // indent
              message.Append(ExternalValidationAdditionalInfo);
            }
            return message.ToString();
          }
          return String.Empty;
        }
      }

      /// <summary>
      /// Identifies the operator in use as requiring multiple value slots.
      /// </summary>
      public bool UsesMultiValueInput
      {
        // These operators are edited through the range or value-set dialogs, and the FilterValues
        // setter does not write text back for them.
        get
        {
          return (_filter.FilterOperator == FilterOperatorEnum.Between) ||
              (_filter.FilterOperator == FilterOperatorEnum.In) ||
              (_filter.FilterOperator == FilterOperatorEnum.NotIn);
        }
      }
      
      /// <summary>
      /// Used when supporting only a single filter value to edit.
      /// </summary>
      public string FilterValues
      {
        // For multi-value operators this text is display only: it updates but nothing is written
        // into the filter.
        get { return _filterValues; }
        set
        {
          if (UpdateProperty<string>("FilterValues", ref _filterValues, value))
          {
            if (!UsesMultiValueInput)
            {
              // Creates the first value slot on demand, so typing into an empty row works.
              if (_filter.FilterValues.Count < 1)
              {
                _filter.FilterValues.Add(_filter.CreateDesignFilterValue());
              }
              // The whole text, including any ';', goes into the first value; any further values
              // stay as they were until a commit or editor collapses them.
              _filter.FilterValues[0].FilterValueExpression.Expression = _filterValues;
              // Candidacy and delegate validation depend on the value, so the chain is
              // re-evaluated after every accepted edit.
              _viewModel.UpdateExternalFilterCandidates();
            }
          }
        }
      }
      #endregion //Public Properties

      #region Private and Internal Methods
      /// <summary>
      /// Refreshes the display text from the filter after the filter's values were changed
      /// elsewhere, such as by an editor dialog.
      /// </summary>
      internal void DefineFilterValue()
      {
        FilterValues = BuildFilterValues();
      }

      /// <summary>
      /// Joins each value expression with ';', with no leading or trailing separator: values "1"
      /// and "5" give "1;5", a single value gives itself, and an empty list gives "".
      /// </summary>
      internal string BuildFilterValues()
      {
        bool first = true;
        StringBuilder valueExpr = new StringBuilder();
        foreach (DesignFilterValue dfv in _filter.FilterValues)
        {
          if (first)
          {
            first = false;
          }
          else
          {
            valueExpr.Append(";");
          }
          valueExpr.Append(dfv.FilterValueExpression.Expression);
        }
        return valueExpr.ToString();
      }

      /// <summary>
      /// Operator changes alter both the input mode and external eligibility; opt-in changes matter
      /// for the following rows because candidacy is chained; candidacy changes only affect the
      /// failure flag.
      /// </summary>
      private void OnFilterPropertyChanged(object sender, PropertyChangedEventArgs e)
      {
        if (e.PropertyName == "FilterOperator")
        {
          OnPropertyChanged("UsesMultiValueInput");
          _viewModel.UpdateExternalFilterCandidates();
        }
        else if (e.PropertyName == "ForExternalFiltering")
        {
          _viewModel.UpdateExternalFilterCandidates();
        }
        else if (e.PropertyName == "ExternalFilterCandidate")
        {
          OnPropertyChanged("ExternalValidationFailed");
        }
      }

      /// <summary>
      /// The filter expression only matters for external eligibility, so the chain is left alone
      /// when external filtering is unsupported.
      /// </summary>
      private void OnFilterExpressionPropertyChanged(object sender, PropertyChangedEventArgs e)
      {
        if (_viewModel.SupportsExternalFiltering && e.PropertyName == "Expression")
        {
          _viewModel.UpdateExternalFilterCandidates();
        }
      }

      #endregion Private and Internal Methods
    }

    #endregion //Inner class FilterDescriptor

    #region Inner classes implementing commands for filtering control

    #region AddFilterExpressionCmd

    /// <summary>
    /// Appends a new filter created under the same parent as the existing ones, then re-marks
    /// candidates so the new last row gets its flag.
    /// </summary>
    internal class AddFilterExpressionCmd : BaseCommand<FiltersViewModel>
    {
      public AddFilterExpressionCmd(FiltersViewModel viewModel)
        : base(viewModel)
      { }

      public override void Execute(object parameter)
      {
        DesignFilter filter = DesignFilter.CreateInstance(ViewModel.FilterParent);
        ViewModel.FilterDescriptors.Add(new FilterDescriptor(filter, ViewModel));
        ViewModel.UpdateExternalFilterCandidates();
      }
    }

    #endregion //AddFilterExpressionCmd

    #region DeleteFilterExpressionCmd

    internal class DeleteFilterExpressionCmd : BaseCommand<FiltersViewModel>
    {
      public DeleteFilterExpressionCmd(FiltersViewModel viewModel)
        : base(viewModel)
      { }

      public override bool CanExecute(object parameter)
      {
        return ViewModel.SelectedFilter != null;
      }

      public override void Execute(object parameter)
      {
        // IndexOf gives -1 if the selection is no longer in the list, which makes the command do
        // nothing.
        int selected = ViewModel.FilterDescriptors.IndexOf(ViewModel.SelectedFilter);
        if (selected >= 0)
        {
          ViewModel.FilterDescriptors.RemoveAt(selected);
          // Selection moves to the row that slid into the deleted position; deleting the last of
          // three rows (index 2) leaves two rows, so the first row is selected instead.
          if (selected < ViewModel.FilterDescriptors.Count)
          {
            ViewModel.SelectedFilter = ViewModel.FilterDescriptors[selected];
          }
          else if (ViewModel.FilterDescriptors.Count > 0)
          {
            ViewModel.SelectedFilter = ViewModel.FilterDescriptors[0];
          }
          // Removing a row can break or restore the candidate chain for every row after it.
          ViewModel.UpdateExternalFilterCandidates();
        }
      }
    }

    #endregion //DeleteFilterExpressionCmd

    #region MoveFilterUpCmd

    /// <summary>
    /// Enabled only when a row is selected and it is not already first.
    /// </summary>
    internal class MoveFilterUpCmd : BaseCommand<FiltersViewModel>
    {
      public MoveFilterUpCmd(FiltersViewModel viewModel)
        : base(viewModel)
      { }

      public override bool CanExecute(object parameter)
      {
        return ViewModel.SelectedFilter != null && ViewModel.FilterDescriptors.IndexOf(ViewModel.SelectedFilter) > 0;
      }

      public override void Execute(object parameter)
      {
        int selected = ViewModel.FilterDescriptors.IndexOf(ViewModel.SelectedFilter);
        if (selected > 0)
        {
          // Order matters for external filtering because candidacy is computed front to back, so
          // the chain is re-marked after the move.
          ViewModel.FilterDescriptors.Move(selected, selected - 1);
          ViewModel.UpdateExternalFilterCandidates();
          // Raising SelectedFilter again lets bound views refresh the selected row's position and
          // the enabled state of both move commands.
          ViewModel.OnNonEntityPropertyChanged("SelectedFilter");
        }
      }
    }

    #endregion //MoveFilterUpCmd

    #region MoveFilterDownCmd

    /// <summary>
    /// Mirror of MoveFilterUpCmd: enabled only for a selected row that is in the list and is not
    /// the last one.
    /// </summary>
    internal class MoveFilterDownCmd : BaseCommand<FiltersViewModel>
    {
      public MoveFilterDownCmd(FiltersViewModel viewModel)
        : base(viewModel)
      { }

      public override bool CanExecute(object parameter)
      {
        if (ViewModel.SelectedFilter != null)
        {
          int selected = ViewModel.FilterDescriptors.IndexOf(ViewModel.SelectedFilter);
          int lastIndex = ViewModel.FilterDescriptors.Count - 1;
          // With one row, lastIndex is 0, so moving down is never enabled.
          return selected >= 0 && selected < lastIndex;
        }
        return false;
      }

      public override void Execute(object parameter)
      {
        int selected = ViewModel.FilterDescriptors.IndexOf(ViewModel.SelectedFilter);
        int lastIndex = ViewModel.FilterDescriptors.Count - 1;
        if (selected >= 0 && selected < lastIndex)
        {
          ViewModel.FilterDescriptors.Move(selected, selected + 1);
          ViewModel.UpdateExternalFilterCandidates();
          ViewModel.OnNonEntityPropertyChanged("SelectedFilter");
        }
      }
    }

    #endregion //MoveFilterDownCmd

    #region DesignExpressionEditorCmd

    /// <summary>
    /// Opens the expression editor for the DesignExpression passed as parameter; other parameter
    /// types are ignored.
    /// </summary>
    internal class DesignExpressionEditorCmd : BaseCommand<FiltersViewModel>
    {
      public DesignExpressionEditorCmd(FiltersViewModel viewModel)
        : base(viewModel)
      { }

      public override void Execute(object parameter)
      {
        if (parameter is DesignExpression designExpression)
        {
          ExpressionEditorViewModel viewModel = new ExpressionEditorViewModel(designExpression, true);

          #region Launch Expression Editor Window

          if (new ExpressionEditorWindow() { DataContext = viewModel }.ShowDialog() == true)
          {
            // On confirmation, re-raises Expression on the edited object so listeners such as
            // OnFilterExpressionPropertyChanged react to the edit.
            designExpression.OnPropertyChanged("Expression");
          }

          #endregion //Launch Expression Editor Window
        }
      }
    }

    #endregion //DesignExpressionEditorCmd

    #region FilterValueExpressionEditorCmd

    /// <summary>
    /// Chooses an editor by operator: a range dialog for Between, a value-set dialog for In and
    /// NotIn, and the plain expression editor for all others; the descriptor's text is rebuilt only
    /// when a dialog was confirmed.
    /// </summary>
    internal class FilterValueExpressionEditorCmd : BaseCommand<FiltersViewModel>
    {
      public FilterValueExpressionEditorCmd(FiltersViewModel viewModel)
        : base(viewModel)
      { }

      public override void Execute(object parameter)
      {
        FilterDescriptor filterDescriptor = parameter as FilterDescriptor;
        if (filterDescriptor != null)
        {
          bool modified = false;
          DesignFilter f = filterDescriptor.Filter;
          if (f.FilterOperator == FilterOperatorEnum.Between)
          {
            #region Launch Filter Range Creation

            // The range dialog receives the live filter itself, not a clone.
            EditFilterRangeViewModel dataContext = new EditFilterRangeViewModel(f);
            if (true == new EditFilterRangeWindow() { DataContext = dataContext }.ShowDialog())
            {
              modified = true;
            }
            #endregion //Launch Filter Range Creation
          }
          else if (f.FilterOperator == FilterOperatorEnum.In || f.FilterOperator == FilterOperatorEnum.NotIn)
          {
            #region Launch Filter Values List Construction

            // The value-set dialog works on a clone; its values reach the live filter through
            // UpdateValues only when the dialog is confirmed.
            DesignFilter clonedFilter = (DesignFilter)f.Clone();
            IList<DesignFilterValue> values = clonedFilter.FilterValues;

            // bypass initial screen and go straight to editor when one value is already defined
            if (values.Count < 2)
            {
              DesignFilterValue filterValue;

              if (values.Count > 0)
              {
                filterValue = values[0];
              }
              else
              {
                filterValue = clonedFilter.CreateDesignFilterValue();
              }

              if (String.IsNullOrEmpty(filterValue.FilterValueExpression.Expression))
              {
                ExpressionEditorViewModel expressionEditorDataContext = new ExpressionEditorViewModel(filterValue.FilterValueExpression);
                if (true == new ExpressionEditorWindow() { DataContext = expressionEditorDataContext }.ShowDialog())
                {
                  // A freshly created value joins the clone's list only after the editor was
                  // confirmed.
                  if (values.Count  < 1)
                  {
                    values.Add(filterValue);
                  }
                }
                else
                {
                  return;
                }
              }
            }
            EditFilterSetViewModel dataContext = new EditFilterSetViewModel(clonedFilter);
            if (true == new EditFilterSetWindow() { DataContext = dataContext }.ShowDialog())
            {
              f.UpdateValues(clonedFilter.FilterValues);
              modified = true;
            }
            #endregion //Launch FilterValues List Construction
          }
          else
          {
            // Single-value operators: the editor works on the first value, creating one if the
            // filter has none.
            DesignExpression valueExpr = null;
            if (f.FilterValues.Count > 0)
            {
              valueExpr = f.FilterValues[0].FilterValueExpression;
            }
            else
            {
              DesignFilterValue value = f.CreateDesignFilterValue();
              f.FilterValues.Add(value);
              valueExpr = value.FilterValueExpression;
            }

            if (valueExpr != null)
            {
              #region Launch Filter Value Expresssion Editor

              ExpressionEditorViewModel dataContext = new ExpressionEditorViewModel(valueExpr);
              ExpressionEditorWindow edit = new ExpressionEditorWindow() { DataContext = dataContext };
              // When several values exist, the editor is seeded with the joined text, such as
              // "a;b", instead of only the first value.
              if (f.FilterValues.Count > 1)
              {
                dataContext.ExpressionText = filterDescriptor.FilterValues;
              }
              if (edit.ShowDialog() == true)
              {
                modified = true;
                // After confirmation only the first value is kept, since this operator takes one
                // comparison value.
                while (f.FilterValues.Count > 1)
                {
                  f.FilterValues.RemoveAt(f.FilterValues.Count - 1);
                }
              }

              #endregion //Launch Filter Value Expresssion Editor
            }
          }
          if (modified)
          {
            // Rebuilds the row text from the filter; for single-value operators this also writes
            // it back and re-marks candidates.
            filterDescriptor.DefineFilterValue();
          }
        }
      }
    }

    #endregion //FilterValueExpressionEditorCmd

    #endregion //Inner classes implementing commands for filtering control

    #region Fields
    /// <summary>
    /// Design item the filters belong to; new filters are created under it and it is searched for a
    /// DesignDataSetDefn ancestor.
    /// </summary>
    private BaseDesignItem _parent;
    /// <summary>
    /// Rows shown in the view; their order drives the external candidate chain.
    /// </summary>
    private ObservableCollection<FilterDescriptor> _filterDescriptors;
    private FilterDescriptor _selectedFilter;
    /// <summary>
    /// Only consulted when FilterOperators first builds its cache, so it must be set before that
    /// first read.
    /// </summary>
    private bool _useReducedOperators;

    private bool _supportsExternalFiltering;
    /// <summary>
    /// True when the first row is valid for external filtering and opted in; maintained by
    /// UpdateExternalFilterCandidates.
    /// </summary>
    private bool _useExternalFiltering;
    /// <summary>
    /// Cached operator-to-text mapping, built lazily by FilterOperators.
    /// </summary>
    private Dictionary<FilterOperatorEnum, string> _filterOperators;

    private ExternalFilterValidationHandler _externalFilterValidation;
    #endregion //Fields

    #region Constructors
    /// <summary>
    /// With cloneFilters true the dialog edits copies and the caller must read Filters to get the
    /// results; with false the caller's filter objects are edited directly.
    /// </summary>
    public FiltersViewModel(BaseDesignItem parent, ICollection<DesignFilter> filters, bool cloneFilters)
      : base(parent.GetDesignReport().ReportEntity, EditMode.Edit)
    {
      _parent = parent;
      _filterDescriptors = new ObservableCollection<FilterDescriptor>();
      DesignDataSetDefn defn;
      // Without a DesignDataSetDefn ancestor, external filtering stays unsupported (false).
      if (parent.TryFindAncestor<DesignDataSetDefn>(out defn))
      {
        _supportsExternalFiltering = defn.UsesExternalFiltering;
      }
      foreach (DesignFilter filter in filters)
      {
        DesignFilter theFilter;
        if(cloneFilters)
        {
          theFilter = filter.Clone() as DesignFilter;
        }
        else
        {
          theFilter = filter;
        }
        // Each descriptor is created after _supportsExternalFiltering is set, because its
        // constructor can already trigger candidate marking.
        _filterDescriptors.Add(new FilterDescriptor(theFilter, this));
      }
    }
    #endregion //Constructors

    #region Public Properties

    public BaseDesignItem FilterParent
    {
      get { return _parent; }
    }

    public ObservableCollection<FilterDescriptor> FilterDescriptors
    {
      get { return _filterDescriptors; }
    }

    /// <summary>
    /// Read by the delete and move commands to find the row to act on.
    /// </summary>
    public FilterDescriptor SelectedFilter
    {
      get { return _selectedFilter; }
      set
      {
        if (_selectedFilter != value)
        {
          _selectedFilter = value;
          OnNonEntityPropertyChanged("SelectedFilter");
        }
      }
    }
    public bool UseReducedOperators
    {
      get { return _useReducedOperators; }
      set
      {
        if (_useReducedOperators != value)
        {
          _useReducedOperators = value;
          OnNonEntityPropertyChanged("UseReducedOperators");
        }
      }
    }

    /// <summary>
    /// Gets the filter operators to be used for the list of FilterDescriptors summarized
    /// by this view model.
    /// </summary>
    /// <value>
    /// The filter operators.
    /// </value>
    public Dictionary<FilterOperatorEnum, string> FilterOperators
    {
      // Built once; later changes to UseReducedOperators do not rebuild the cached mapping.
      get 
      {
        if (_filterOperators == null)
        {
          if (UseReducedOperators)
          {
            // Copies the shared mapping so the removals below only affect this view model's list.
            _filterOperators = new Dictionary<FilterOperatorEnum, string>(ResourceKeys.GetFilterOperatorTextMapping());
            _filterOperators.Remove(FilterOperatorEnum.Between);
            _filterOperators.Remove(FilterOperatorEnum.NotNull);
            _filterOperators.Remove(FilterOperatorEnum.IsNull);
            _filterOperators.Remove(FilterOperatorEnum.Regex);
          }
          else
          {
            // The full list is the mapping object returned by ResourceKeys, stored without
            // copying.
            _filterOperators = ResourceKeys.GetFilterOperatorTextMapping();
          }
        }
        return _filterOperators;
      }
    }

    /// <summary>
    /// The current set of defined filters.
    /// </summary>
    public ICollection<DesignFilter> Filters
    {
      // Returns a new list on each read, in row order, with each entry passed through
      // CommitFilter.
      get
      {
        List<DesignFilter> filters = new List<DesignFilter>();
        foreach (FilterDescriptor filterDescriptor in _filterDescriptors)
        {
          filters.Add(filterDescriptor.CommitFilter);
        }
        return filters;
      }
    }

    #region Dataset Filtering Properties

    /// <summary>
    /// This controls whether this view model supports dataset filtering.  If
    /// it is false, no entries should be marked as for dataset filtering using
    /// external support.
    /// </summary>
    public bool SupportsExternalFiltering
    {
      // When switched off, UpdateExternalFilterCandidates does nothing, so existing candidate
      // flags stay; CommitFilter then clears ForExternalFiltering at commit.
      get { return _supportsExternalFiltering; }
      set
      {
        if (_supportsExternalFiltering != value)
        {
          _supportsExternalFiltering = value;
          UpdateExternalFilterCandidates();
          OnNonEntityPropertyChanged("SupportsExternalFiltering");
        }
      }
    }

    /// <summary>
    /// This summarizes whether any filter supports dataset filtering.  The
    /// filter list should be considered valid for use by a dataset connector
    /// that provides external filtering support if this property is true.
    /// </summary>
    public bool UseExternalFiltering
    {
      // Only ever set from the first row inside UpdateExternalFilterCandidates, and left unchanged
      // when the list is empty.
      get { return _useExternalFiltering; }
      set
      {
        if (_useExternalFiltering != value)
        {
          _useExternalFiltering = value;
          OnNonEntityPropertyChanged("UseExternalFiltering");
        }
      }
    }

    /// <summary>
    /// This optional delegate, if defined, can be used to test whether individual
    /// filter statements can be built by a dataset connector.  It is defined by the
    /// code deciding to use dataset filtering and implements the specifc dataset
    /// connector's capability in the case of external, dataset busines logic
    /// connectors.
    /// </summary>
    public ExternalFilterValidationHandler ExternalFilterValidation
    {
      // When null, rows are never validated externally and their result stays at its initial
      // value.
      get { return _externalFilterValidation; }
      set { _externalFilterValidation = value; }
    }

    #endregion //Dataset Filtering Properties

    #region Commands

    /// <summary>
    /// Each command property creates its command on first read and then returns that same instance,
    /// so bindings always share one command object.
    /// </summary>
    private ICommand _deleteFilterExpressionCommand;
    /// <summary>
    /// Gets the command to delete the currently selected filter expression.
    /// </summary>
    /// <value>
    /// The delete filter command.
    /// </value>
    public ICommand DeleteFilterCommand
    {
      get
      {
        if (_deleteFilterExpressionCommand == null)
        {
          _deleteFilterExpressionCommand = new DeleteFilterExpressionCmd(this);
        }
        return _deleteFilterExpressionCommand;
      }
    }

    private ICommand _addFilterExpressionCommand;
    /// <summary>
    /// Gets the command to add a new filter expression.
    /// </summary>
    /// <value>
    /// The add filter command.
    /// </value>
    public ICommand AddFilterCommand
    {
      get
      {
        if (_addFilterExpressionCommand == null)
        {
          _addFilterExpressionCommand = new AddFilterExpressionCmd(this);
        }
        return _addFilterExpressionCommand;
      }
    }

    private ICommand _moveFilterDownCommand;
    /// <summary>
    /// Gets the command to move the selected filter to a higher index in the filter collection.
    /// </summary>
    /// <value>
    /// The move filter down command.
    /// </value>
    public ICommand MoveFilterDownCommand
    {
      get
      {
        if (_moveFilterDownCommand == null)
        {
          _moveFilterDownCommand = new MoveFilterDownCmd(this);
        }
        return _moveFilterDownCommand;
      }
    }

    private ICommand _moveFilterUpCommand;
    /// <summary>
    /// Gets the command to move the selected filter to a lower index in the filter collection.
    /// </summary>
    /// <value>
    /// The move filter up command.
    /// </value>
    public ICommand MoveFilterUpCommand
    {
      get
      {
        if (_moveFilterUpCommand == null)
        {
          _moveFilterUpCommand = new MoveFilterUpCmd(this);
        }
        return _moveFilterUpCommand;
      }
    }

    private ICommand _filterValueExpressionEditorCommand;
    /// <summary>
    /// Gets the command to launch the editor for the filter's value expressions.
    /// </summary>
    /// <value>
    /// The filter value expression editor command.
    /// </value>
    public ICommand FilterValueExpressionEditorCommand
    {
      get
      {
        if (_filterValueExpressionEditorCommand == null)
        {
          _filterValueExpressionEditorCommand = new FilterValueExpressionEditorCmd(this);
        }
        return _filterValueExpressionEditorCommand;
      }
    }

    private ICommand _designExpressionEditorCommand;

    /// <summary>
    /// Gets the command to launch the filter expression editor.
    /// </summary>
    /// <value>
    /// The design expression editor command.
    /// </value>
    public ICommand DesignExpressionEditorCommand
    {
      get
      {
        if (_designExpressionEditorCommand == null)
        {
          _designExpressionEditorCommand = new DesignExpressionEditorCmd(this);
        }
        return _designExpressionEditorCommand;
      }
    }
    #endregion //Commands

    #endregion //Public Properties

    #region Public Methods
    #region Validation Methods

    /// <summary>
    /// Errors is cleared before refilling, so a row fixed since the last call no longer shows an
    /// error.
    /// </summary>
    public override void Validate()
    {
      this.Errors.Clear();
      List<BrokenRule> errors = this.Validation();
      if ((errors != null) && (errors.Count > 0))
      {
        this.Errors.AddRange(errors.ToArray());
      }
    }

    /// <summary>
    /// Messages from all rows accumulate in one helper and become a single BrokenRule named
    /// "FilterErrors"; an empty list means no errors.
    /// </summary>
    private List<BrokenRule> Validation()
    {
      DataGridErrorMessageHelper errorHelper = new DataGridErrorMessageHelper();

      foreach (FilterDescriptor calcField in FilterDescriptors)
      {
        #region Filter Expression Validation

        if (String.IsNullOrEmpty(calcField.Filter.FilterExpression.Expression))
        {
          errorHelper.AppendFormat(ReportingResourceHelper.GetResourceString("FilterExpressions_FieldRequired"));
        }
        else
        {
          // A non-empty filter expression must begin with "=".
          if (!calcField.Filter.FilterExpression.Expression.StartsWith("="))
          {
            errorHelper.Append(ReportingResourceHelper.GetResourceString("FilterExpressions_NotFunction"));
          }
        }

        #endregion //Filter Expression Validation

        #region Filter Operator Selection

        if (calcField.Filter.FilterOperator == FilterOperatorEnum.Unknown)
        {
          errorHelper.Append(ReportingResourceHelper.GetResourceString("FilterExpressions_OperatorRequired"));
        }

        #endregion //Filter Operator Selection

        #region Filter Value Validation

        var filter = calcField.Filter;
        var minExpected = filter.RequiredValues();
        // Only the slots that are both required and present are checked for blanks; if
        // RequiredValues is 2 and one value exists, just that one is checked and the count test
        // below reports the shortfall.
        var minGiven = Math.Min(minExpected, filter.FilterValues.Count);
        bool allSupplied = true;
        for (int i = 0; i < minGiven; i++)
        {
          if (String.IsNullOrWhiteSpace(filter.FilterValues[i].FilterValueExpression.Expression))
          {
            if (minExpected == 1)
            {
              errorHelper.Append(ReportingResourceHelper.GetResourceString("FilterExpressions_ValueRequired"));
            }
            else
            {
              errorHelper.Append(ReportingResourceHelper.GetResourceString("FilterExpressions_ValuesRequired"));
            }
            allSupplied = false;
            // One message per row is enough, so the scan stops at the first blank value and the
            // count test is skipped.
            break;
          }
        }
        if (allSupplied)
        {
          var actualValues = filter.FilterValues.Count;
          bool testValueSetConsistency;
          // Int32.MaxValue is treated as open-ended: any number of values of at least one is
          // accepted.
          if (minExpected == Int32.MaxValue)
          {
            testValueSetConsistency = (actualValues > 0);
          }
          else if (minExpected == 1)
          {
            // For single-value operators extra values are allowed, because CommitFilter joins them
            // into one.
            testValueSetConsistency = actualValues >= minExpected;
          }
          else
          {
            // Any other requirement, including 0, needs exactly that many values.
            testValueSetConsistency = actualValues == minExpected;
          }

          if (!testValueSetConsistency)
          {
            errorHelper.Append(ReportingResourceHelper.GetResourceString("FilterExpressions_WrongValueCount"));
          }
        }
        #endregion

        #region External Dataset Filter Validation

        if (calcField.ExternalValidationFailed)
        {
          // ExternalValidationFailed already implies the opt-in, so this check repeats that
          // condition.
          if (calcField.Filter.ForExternalFiltering ?? false)
          {
            errorHelper.Append(calcField.ExternalValidationMessage);
          }
        }

        #endregion External Dataset Filter Validation
      }

      List<BrokenRule> brokenRules = new List<BrokenRule>();
      if (errorHelper.GotErrors)
      {
        brokenRules.Add(new BrokenRule(Entity, "FilterErrors", errorHelper.Messages));
      }

      return brokenRules;
    }

    #endregion //Validation Methods

    #region Private and Internal Methods

    /// <summary>
    /// Walks the rows front to back. A row is a candidate only if it and every earlier row are
    /// valid externally and every earlier row is opted in. Example with valid rows A (opted in), B
    /// (not opted in), C (opted in): A and B are candidates, C is not. The delegate runs only for
    /// rows that are candidates and opted in.
    /// </summary>
    private void UpdateExternalFilterCandidates()
    {
      if (SupportsExternalFiltering)
      {
        bool isInit = true;
        // Seeds the chain from the first row; with no rows nothing below runs and
        // UseExternalFiltering keeps its old value.
        bool runningValidity = FilterDescriptors.Count > 0 ? FilterDescriptors[0].Filter.IsValidForExternal : false;
        foreach (FilterDescriptor filterDescriptor in FilterDescriptors)
        {
          DesignFilter filter = filterDescriptor.Filter;
          if (!isInit)
          {
            runningValidity = runningValidity && filter.IsValidForExternal;
          }
          filter.ExternalFilterCandidate = runningValidity;
          // After this line runningValidity also includes this row's opt-in, which gates both the
          // next row's candidacy and the delegate call below.
          runningValidity = runningValidity && (filter.ForExternalFiltering ?? false);
          if (isInit)
          {
            UseExternalFiltering = runningValidity;
            isInit = false;
          }
          if (runningValidity && ExternalFilterValidation != null)
          {
            string info;
            ExternalFilterValidationResult result = ExternalFilterValidation(filter.FilterExpression.Expression, filter.FilterOperator, ResolveFilterValues(filter), out info);
            // Info is set before the result so the message built from the result's change
            // notification already includes it.
            filterDescriptor.ExternalValidationAdditionalInfo = info;
            filterDescriptor.ExternalValidationResult = result;
          }
        }
      }
    }

    /// <summary>
    /// Evaluates each value expression in order; returns null for a filter with no values or as
    /// soon as any expression fails to evaluate, otherwise an array with one object per value.
    /// </summary>
    private static IList<object> ResolveFilterValues(DesignFilter filter)
    {
      if (filter.FilterValues.Count > 0)
      {
        int i = 0;
        object obj = null;
        object[] values = new object[filter.FilterValues.Count];
        foreach (DesignFilterValue designFilterValue in filter.FilterValues)
        {
          if (designFilterValue.FilterValueExpression.TryEvaluateExpression(out obj))
          {
            values[i++] = obj;
          }
          else
          {
            return null;
          }
        }
        return values;
      }
      return null;
    }

    #endregion //Private and Internal Methods
    #endregion //Public Methods
  }
}
