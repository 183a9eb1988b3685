/*
 * Holds the header, the list of choices and the current choice for a single-choice selector
 * dialog, and its OK command passes true to the inherited OnRequestClose.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using System.Windows.Input;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.Filters.ConfigurationUI.FilterSelector
{
  public class FilterSelectorViewModel : EmptyViewModel
  {
    public FilterSelectorViewModel(string header, string selectedValue, IEnumerable<string> values)
    {
      OkCommand = new DelegateCommand(() => OnRequestClose(true));

      Header = header;
      SelectedValue = selectedValue;
      Values = values;
    }

    #region Public Properties

    public string Header { get; }

    /// <summary>
    /// The only settable property: it starts as the constructor's selectedValue and raises no
    /// change notification.
    /// </summary>
    public string SelectedValue { get; set; }

    public IEnumerable<string> Values { get; }

    public ICommand OkCommand { get; }

    #endregion Public Properties
  }
}
