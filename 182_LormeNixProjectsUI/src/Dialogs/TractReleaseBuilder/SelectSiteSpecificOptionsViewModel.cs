/*
 * Runs a dialog where the user checks site-specific options in a tree and sees which other options
 * become excluded. The constructor replays the initially selected ids through OptionSelected, then
 * BuildTree turns the option models into SiteSpecificOption nodes. Each checkbox change updates
 * _selectedOptions and _excludedOptions, then rebuilds the whole tree. GetNodeData reads the
 * exclusion map to mark nodes as checked, disabled or in conflict, and it can also add entries to
 * the map while the tree is built. The OK and Close commands request close with true or false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using LormeNix.Foundation.UI.API;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.UI;
using LormeNix.Integration.FramingModel;

namespace LormeNix.Projects.UI.Dialogs.TractReleaseBuilder
{
  public class SelectSiteSpecificOptionsViewModel : ValidatableViewModel
  {
    private readonly List<ISiteSpecificOptionsModel> _availableOptions;
    private List<ISiteSpecificOptionsModel> _selectedOptions;
    /// <summary>
    /// Key is a selected option id. Value starts as that option's own ExcludedOptions, gains the
    /// exclusions of its ancestors, and gains more ids as nodes are built.
    /// </summary>
    private Dictionary<Guid, List<Guid>> _excludedOptions;
    private ObservableCollection<SiteSpecificOption> _optionsTreeCollection;
    /// <summary>
    /// The option checked most recently; any uncheck clears it. GetNodeData compares other options'
    /// exclusions against it.
    /// </summary>
    private ISiteSpecificOptionsModel _selectedOption;
    
    private readonly DelegateCommand _closeCommand;
    private readonly DelegateCommand _okCommand;


    public SelectSiteSpecificOptionsViewModel(List<ISiteSpecificOptionsModel> availableOptions, List<Guid> selectedOptions)
    {
      _availableOptions = availableOptions;
      _selectedOptions = new List<ISiteSpecificOptionsModel>();
      _optionsTreeCollection = new ObservableCollection<SiteSpecificOption>();
      _excludedOptions = new Dictionary<Guid, List<Guid>>();
      
      _closeCommand = new DelegateCommand(CloseDialog);
      _okCommand = new DelegateCommand(OkDialog);

      // Must come before BuildTree so the first tree already shows the initial selections and
      // exclusions.
      ProcessSelectedOptions(selectedOptions);
      BuildTree();
    }

    public ICommand CloseCommand => _closeCommand;
    public ICommand OkCommand => _okCommand;

    public ObservableCollection<SiteSpecificOption> OptionsCollection => _optionsTreeCollection;

    public List<ISiteSpecificOptionsModel> SelectedOptions => _selectedOptions;


    public void UpdateCheckBoxes(object sender)
    {
      var checkBox = sender as CheckBox;
      // Tag holds the option id as text; the lookup searches the whole option tree, sub-options
      // included.
      var changedOption = GetSelectedOption(new Guid(checkBox.Tag.ToString()), _availableOptions);

      if ((bool)checkBox.IsChecked)
        OptionSelected(changedOption);
      else
        OptionDeselected(changedOption);
      
      // Rebuilding from scratch recomputes Checked, Enabled and Conflicts on every node after each
      // change.
      BuildTree();
      OnPropertyChanged("OptionsCollection");
    }

    private void BuildTree()
    {
      // Clearing and refilling keeps the same collection instance that the view is bound to.
      _optionsTreeCollection.Clear();

      foreach (ISiteSpecificOptionsModel option in _availableOptions)
      {
        _optionsTreeCollection.Add(CreateNode(option));
      }
    }

    private SiteSpecificOption CreateNode(ISiteSpecificOptionsModel dataObject, SiteSpecificOption parentNode = null, bool isExcluded = false)
    {
      var nodeData = GetNodeData(dataObject, isExcluded);

      var node = new SiteSpecificOption()
      {
        OptionIdAndName = new KeyValuePair<Guid, string>(dataObject.Id, dataObject.Name),
        Conflicts = nodeData.Item1,
        Checked = nodeData.Item2,
        Enabled = nodeData.Item3
      };


      if (dataObject.SubOptions.Any())
      {
        foreach (ISiteSpecificOptionsModel subModel in dataObject.SubOptions)
        {
          // The parent's children-excluded flag is passed down, so every descendant of a node that
          // excludes the latest selection is disabled too.
          node.Options.Add(CreateNode(subModel, node, nodeData.Item4));
        }
      }

      return node;
    }

    /// <summary>
    /// Returns the conflict text, checked flag, enabled flag and children-excluded flag. Example:
    /// if A is selected and A's ExcludedOptions holds B, then map[A] is [B], so building B's node
    /// gives "Excluded by - A" and Enabled false.
    /// </summary>
    private Tuple<string, bool, bool, bool> GetNodeData(ISiteSpecificOptionsModel dataObject, bool isExcluded = false)
    {
      var conflictText = string.Empty;
      var isChecked = false;
      var isEnabled = true;
      var childrenExcluded = false;

      if (_selectedOptions.Contains(dataObject))
        isChecked = true;

      // Matches when this option lists the latest selection among its exclusions or when its
      // parent matched. It records this node under the latest selection, so the loop below also
      // sees the new entry.
      if ((dataObject.ExcludedOptions.Any() && _selectedOption != null && dataObject.ExcludedOptions.Contains(_selectedOption.Id)) || isExcluded)
      {
        if (string.IsNullOrEmpty(conflictText))
          conflictText += "Will Exclude";

        conflictText += " - " + GetOptionNameFromId(_selectedOption.Id, _availableOptions);

        isEnabled = false;

        if (!_excludedOptions.ContainsKey(_selectedOption.Id))
          _excludedOptions.Add(_selectedOption.Id, new List<Guid>());

        _excludedOptions[_selectedOption.Id].Add(dataObject.Id);

        if (dataObject.SubOptions.Any())
          childrenExcluded = true;
      }

      foreach (KeyValuePair<Guid, List<Guid>> kvp in _excludedOptions)
      {
        if (kvp.Value.Contains(dataObject.Id))
        {
          if (string.IsNullOrEmpty(conflictText))
            conflictText += "Excluded by";

          conflictText += " - " + GetOptionNameFromId(kvp.Key, _availableOptions);
          isEnabled = false;
        }
      }

      return new Tuple<string, bool, bool, bool>(conflictText, isChecked, isEnabled, childrenExcluded);
    }

    /// <summary>
    /// Searches depth first and stops at the first match. Returns an empty string when no option
    /// has the id.
    /// </summary>
    private string GetOptionNameFromId(Guid id, List<ISiteSpecificOptionsModel> options)
    {
      var value = string.Empty;

      foreach (ISiteSpecificOptionsModel siteSpecificOptionsModel in options)
      {
        if (!string.IsNullOrEmpty(value))
          break;
        
        if (siteSpecificOptionsModel.Id == id)
        {
          value = siteSpecificOptionsModel.Name;
          break;
        }

        if (siteSpecificOptionsModel.SubOptions.Any())
          value = GetOptionNameFromId(id, siteSpecificOptionsModel.SubOptions);
      }

      return value;
    }

    private void ProcessSelectedOptions(List<Guid> selectedOptions)
    {
      foreach (Guid optionId in selectedOptions) 
      { 
        var selectedOption = GetSelectedOption(optionId, _availableOptions);
        OptionSelected(selectedOption);
      }
    }

    /// <summary>
    /// Searches depth first and returns null when no option in the tree has the id. When a subtree
    /// finds nothing, the search moves on to the next sibling.
    /// </summary>
    private ISiteSpecificOptionsModel GetSelectedOption(Guid optionId, List<ISiteSpecificOptionsModel> availableOptions)
    {
      ISiteSpecificOptionsModel selectedOption = null;
      foreach (ISiteSpecificOptionsModel availableOption in availableOptions)
      {
        if (selectedOption != null)
          break;

        if (availableOption.Id == optionId)
        {
          selectedOption = availableOption;
          return selectedOption;
        }
          
        
        if (availableOption.SubOptions.Any())
          selectedOption = GetSelectedOption(optionId, availableOption.SubOptions);

      }

      return selectedOption;
    }

    /// <summary>
    /// Returns true when model sits at any depth below the given options. Each ancestor on that
    /// path adds its ExcludedOptions to modelId's list. Example: in tree P &gt; C &gt; M, a call
    /// with [P] recurses into [C], finds M in C.SubOptions, adds C's exclusions and then P's.
    /// </summary>
    private bool RecursivelyAddExclusions(ISiteSpecificOptionsModel model, List<ISiteSpecificOptionsModel> subOptions, Guid modelId)
    {
      var isSubOption = false;
      foreach (ISiteSpecificOptionsModel subOption in subOptions)
      {
        if (subOption.SubOptions.Contains(model) || RecursivelyAddExclusions(model, subOption.SubOptions, modelId))
        {
          isSubOption = true;
          // Appends to the list stored for modelId, which is a copy of the model's own
          // ExcludedOptions.
          _excludedOptions[modelId].AddRange(subOption.ExcludedOptions);
        }
      }

      return isSubOption;
    }

    private void OptionSelected(ISiteSpecificOptionsModel selectedModel)
    {
      _selectedOptions.Add(selectedModel);
      // Dictionary.Add throws if the id is already a key, so an option has to be deselected before
      // it can be selected again.
      _excludedOptions.Add(selectedModel.Id, new List<Guid>(selectedModel.ExcludedOptions));


      // Only top-level options with sub-options are searched, because those are the only possible
      // ancestors.
      RecursivelyAddExclusions(selectedModel, _availableOptions.Where(x => x.SubOptions.Any()).ToList(), selectedModel.Id);

      _selectedOption = selectedModel;
    }

    private void OptionDeselected(ISiteSpecificOptionsModel selectedModel)
    {
      _selectedOptions.Remove(selectedModel);
      // Removing the key also drops the ids that node building filed under this option.
      _excludedOptions.Remove(selectedModel.Id);
      // Cleared whichever option was unchecked, so none counts as the latest selection until
      // another one is checked.
      _selectedOption = null;
    }

    private void CloseDialog()
    {
      OnRequestClose(false);
    }

    private void OkDialog()
    {
      OnRequestClose(true);
    }
  }

  /// <summary>
  /// A tree node for the view: option id and name, conflict text, checked and enabled flags, and
  /// child nodes.
  /// </summary>
  public class SiteSpecificOption
  {
    public SiteSpecificOption()
    {
      Options = new ObservableCollection<SiteSpecificOption>();
    }
    public ObservableCollection<SiteSpecificOption> Options { get; set; }
    public KeyValuePair<Guid,string> OptionIdAndName { get; set; }
    public string Conflicts { get; set; }
    public bool Checked { get; set;}
    public bool Enabled { get; set; }
  }
}
