/*
 * Backs the filter configuration dialog in one of two modes: a checklist of FilterItem entries
 * seeded from a stored comma-joined string, or a single span value for the TrussSpan filter type.
 * The list constructor marks matching items as selected, then exposes that same list directly and
 * through WPF's default collection view for binding. The span constructor reads its title and
 * header from resources, sets Span, and leaves the list and view null. In both modes the OK
 * command sets the view's DialogResult to true and closes it, so the caller reads the selections
 * or Span after ShowDialog returns.
 */
using LormeNix.Foundation.Utilities;
using Prism.Commands;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using LormeNix.Management.Reporting.Entities;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.Filters.ConfigurationUI
{
  public class SelectFilterConfiguartionViewModel : ObservableObject
  {
    #region Private members
    /// <summary>
    /// _iView is the dialog window that OnOK closes, and both constructors set it.
    /// </summary>
    private readonly ISelectFilterConfiguration _iView;
    private ICollectionView _filterValuesView;
    private readonly string _filterWindowTitle;
    private readonly string _chooseFilterHeader;
    private string _span;
    private readonly FilterType _filterType;
    #endregion

    #region public properties
    public ICollectionView FilterValuesView
    {
        get { return _filterValuesView; }
        set
        {
            if (_filterValuesView != value)
            {
                _filterValuesView = value;
                OnPropertyChanged("FilterValuesView");
            }
        }
    }
    public List<FilterItem> FiltersValuesList { get; private set; }

    public DelegateCommand OKCommand { get; private set; }
        
    public string FilterWindowTitle { get { return _filterWindowTitle; } }

    public string ChooseFilterHeader {get { return _chooseFilterHeader; }}

    public string Span 
    {
        get
        {
            return _span;
        }
        set
        {
            if (_span != value)
            {
                _span = value;
                OnPropertyChanged("Span");
            }
        }
    }

    public FilterType FilterType
    {
        get
        {
            return _filterType;
        }
    }

    /// <summary>
    /// True for every filter type except TrussSpan.
    /// </summary>
    public bool IsComboBoxContent
    {
        get
        {
            if (_filterType == FilterType.TrussSpan)
            {
                return false;
            }

            return true;
        }
    }
    #endregion

    #region Constructors

    /// <summary>
    /// Construct an instance of the SelectFilterConfigurationViewModel class.
    /// </summary>
    public SelectFilterConfiguartionViewModel(ISelectFilterConfiguration view, List<FilterItem> filterItems, FilterType filterType, string preConfiguredValues,string windowTitle,
      string filterHeader)
    {
      _iView = view;
      _filterType = filterType;
      _filterWindowTitle = windowTitle;
      _chooseFilterHeader = filterHeader;
      // Selection marking changes the caller's FilterItem objects in place, so the caller sees the
      // same IsSelected values it later reads back.
      InitializePreConfiguredSelections(filterItems, preConfiguredValues);
      FiltersValuesList = filterItems;
      // GetDefaultView wraps this same list, so the dialog binds to the very FilterItem objects
      // the filters inspect after OK.
      FilterValuesView = CollectionViewSource.GetDefaultView(FiltersValuesList);
      OKCommand = new DelegateCommand(OnOK);     
    }
    
    /// <summary>
    /// Construct an instance of the SelectFilterConfigurationViewModel class.
    /// </summary>
    public SelectFilterConfiguartionViewModel(ISelectFilterConfiguration view, FilterType filterType, string preConfiguredValues)
    {
      _iView = view;
      _filterType = filterType;
      _filterWindowTitle = ResourceHelper.GetResourceString("FilterWindowTitle_TrussSpanType");
      _chooseFilterHeader = ResourceHelper.GetResourceString("FilterHeader_TrussSpanType");
      // Blank or whitespace-only stored text becomes null, so Span starts with no value.
      if (!string.IsNullOrWhiteSpace(preConfiguredValues))
      {
        Span = preConfiguredValues;
      }
      else
      {
        Span = null;
      }
      OKCommand = new DelegateCommand(OnOK);
    } 
    #endregion
    #region private methods

    /// <summary>
    /// Method to initialized the preconfigured
    /// </summary>
    private void InitializePreConfiguredSelections(List<FilterItem> FilterItemsList, string PreConfiguredValues)
    {
      // Null, empty or whitespace configuration leaves each item's IsSelected as the caller built
      // it.
      if (string.IsNullOrWhiteSpace(PreConfiguredValues))
      {
        return;
      }
      if (FilterItemsList != null && FilterItemsList.Count > 0)
      {
        // Example: "A, B" splits into "A" and " B", and trimming lets items named A and B both
        // match, while an item named "A B" does not.
        var storedNames = PreConfiguredValues.Split(',');
        foreach (var i in FilterItemsList)
        {
          // Whole-name test against each entry of the stored comma-joined text.
          if (storedNames.Any(n => n.Trim() == i.Name))
          {
            i.IsSelected = true;
          }
        }
      }
    }

    private void OnOK()
    {
      // Setting DialogResult to true is what makes the caller's ShowDialog() == true check pass.
      _iView.DialogResult = true;
      _iView.Close();
    }  
    #endregion
  }
}
