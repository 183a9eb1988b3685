/*
 * Provides a base for report filters configured by free text typed into a TextInputView dialog.
 * EditConfiguration seeds the dialog with the stored text, or with InitialText when the stored
 * text is null or whitespace, and returns the typed text on OK or the old text on cancel. IsValid
 * forwards the part's ApplicationData and the text to the derived ValidItem.
 */
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Panel.OfsDataProvide.View;
using LormeNix.Reporting.Panel.OfsDataProvide.ViewModel;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;

using ReportingStrings = LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings;
using Daldaren.ServiceInterfaces.VisualAttributes;
using System.Windows;
using LormeNix.Common.Foundation.Integration;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Stacking;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Filters
{
  public abstract class BaseTextFilter : DataFilter
  {
    protected BaseTextFilter(System.Guid ID, string filterName, DataContextType typeUsing)
      : base(ID, filterName, typeUsing, DataFilterRelationship.And, true)
    {
      ;
    }

    #region "DataFilter Implementation"

    public override string EditConfiguration(Window ownerWindow, string currentConfiguration)
    {
      // A stored value such as "   " counts as blank here, so the dialog opens with InitialText
      // rather than the spaces.
      TextInputViewModel viewModel = new TextInputViewModel(ConfigurationName, TextLabel, string.IsNullOrWhiteSpace(currentConfiguration) ? InitialText : currentConfiguration);

      TextInputView configureWindow = new TextInputView();
      WindowHelper.MakeDialogWindow(configureWindow);

      configureWindow.DataContext = viewModel;

      // Cancelling returns the stored value unchanged, even when it was blank and the dialog
      // showed InitialText.
      if (true == configureWindow.ShowDialog())
      {
        currentConfiguration = viewModel.InputText;
      }

      return currentConfiguration;
    }

    public override bool IsValid(DataContextPart item, string configuredValue)
    {
      return ValidItem(item.ApplicationData, configuredValue);
    }
    #endregion

    // has to be supplied by the derived class
    protected abstract string ConfigurationName { get; }

    protected abstract bool ValidItem( object applicationData, string configuredValue);

    /// <summary>
    /// Prompt label for the text box; empty unless overridden.
    /// </summary>
    protected virtual string TextLabel
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// Text offered when nothing usable is stored yet; empty unless overridden.
    /// </summary>
    protected virtual string InitialText
    {
      get { return string.Empty; }
    }

    // private data
    private BaseTextFilter() {}
  }
}
