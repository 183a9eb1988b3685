/*
 * Code-behind for the view that edits a GridFilter's sub-filters in a grid. It keeps each row's
 * ValidationError in step with WPF binding errors, and marks a sub-filter modified when one of its
 * bound values is written. It also keeps a three-state AllActive value: IsActiveClicked copies it
 * to every row, and CheckBoxClicked recomputes it from the rows, including each time the
 * DataContext changes. OnPropertyChanged reports AllActive changes to bindings.
 */
using DevExpress.Xpf.Grid;
using LormeNix.Foundation.UI.Controls;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.MetaData;
using Prism.Ioc;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.TransferCenter.Logic.UI {
  /// <summary>
  /// Interaction logic for GridFilterView.xaml
  /// </summary>
  public partial class GridFilterView : UserControl, INotifyPropertyChanged {
    #region constants and attributes
    /// <summary>
    /// null means the sub-filters differ in IsActive; true or false means they all share that
    /// value.
    /// </summary>
    private bool? _allActive = null;
    /// <summary>
    /// This is true while IsActiveClicked writes to the rows, and CheckBoxClicked makes no change
    /// while it is set.
    /// </summary>
    private bool _isUpdatingHeader;
    #endregion
    #region constructors and destructor
    public GridFilterView() {
      InitializeComponent();
      // This recomputes AllActive whenever a new filter is bound.
      DataContextChanged += (sender, args) => {
        CheckBoxClicked(this, null);
      };
    }
    #endregion
    #region client and public
    public bool? AllActive {
      get => _allActive;
      set {
        _allActive = value;
        OnPropertyChanged();
      }
    }
    #endregion
    #region internal and private
    #region methods
    private void PropertyUpdated(object sender, System.Windows.Data.DataTransferEventArgs e) {
      var element = e.TargetObject as FrameworkElement;
      if(element != null) {
        object data = element.DataContext;
        if(data is EditGridCellData) {
          // In an edit cell the DataContext is the cell wrapper, and the row behind it is the
          // object checked as IValidatable.
          data = (data as EditGridCellData).RowData.Row;
        }
        var validatable = data as IValidatable;
        if(validatable != null) {
          // The stored error is cleared only when the element has no binding errors, or has just
          // the one from CheckIfObjectIsValidValidationRule. Any other rule or conversion error
          // keeps the message.
          if(HasNoUIError(element)) {
            validatable.ValidationError = null;
          }
          var filter = validatable as GridSubFilter;
          if (filter != null) {
            filter.IsModified = true;
          }
        }
      }
    }
    private void OnValidationError(object sender, ValidationErrorEventArgs e) {
      var element = sender as FrameworkElement;
      if(element != null) {
        var validatable = element.DataContext as IValidatable;
        if(validatable != null) {
          // A removed error clears the message. An added error with null content stores an empty
          // string, which is still non-null.
          validatable.ValidationError = (e.Action == ValidationErrorEventAction.Added) ? (e.Error.ErrorContent ?? string.Empty).ToString() : null;
          e.Handled = true;
        }
      }
    }
    private void IsActiveClicked(object sender, RoutedEventArgs e) {
      _isUpdatingHeader = true;
      var dataSource = _gridControl.ItemsSource as IEnumerable<IGridSubFilter>;
      if(dataSource != null) {
        // While AllActive is indeterminate (null), clicking leaves every row as it was.
        if(AllActive != null) {
          foreach(var item in dataSource) {
            item.IsActive = AllActive.Value;
          }
        }
      }
      _isUpdatingHeader = false;
    }
    private void CheckBoxClicked(object sender, RoutedEventArgs e) {
      if (!_isUpdatingHeader) {
        var filter = this.DataContext as GridFilter;
        if(filter != null) {
          var firstFilter = filter.SubFilters.Values.FirstOrDefault();
          if(firstFilter != null) {
            // A filter with no sub-filters leaves AllActive unchanged. For example, rows true,
            // true, false give null, and rows false, false give false.
            if(filter.SubFilters.Values.All(item => item.IsActive == firstFilter.IsActive)) {
              AllActive = firstFilter.IsActive;
            } else {
              AllActive = null;
            }
          }
        }
      }
    }
    #endregion
    #region INotifyPropertyChanged Members
    public event PropertyChangedEventHandler PropertyChanged;
    private void OnPropertyChanged([CallerMemberName] string propertyName = "") {
      var handler = PropertyChanged;
      if(handler != null) {
        handler.Invoke(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    #endregion
    #region Others
    private bool HasNoUIError(FrameworkElement element) {
      var errors = Validation.GetErrors(element);
      // A lone error from the object-validity rule counts as no UI error, because it only mirrors
      // the object's own state.
      return errors.Count == 0 ||
             (errors.Count == 1 && errors[0].RuleInError is CheckIfObjectIsValidValidationRule);
    }
    #endregion
    #endregion
  }
}
