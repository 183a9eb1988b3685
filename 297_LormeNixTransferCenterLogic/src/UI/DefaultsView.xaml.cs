namespace LormeNix.TransferCenter.Logic.UI
{
  using System.Diagnostics.CodeAnalysis;
  using System.Windows.Controls;

  using Unity;

  /// <summary>
  /// <see cref="DefaultsView"/> class implements the code behind for the <see cref="DefaultsView"/>. 
  /// </summary>
  [ExcludeFromCodeCoverage]
  public partial class DefaultsView : TabItem
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DefaultsView"/> class.
    /// </summary>
    public DefaultsView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Gets or sets the data context for the view.
    /// </summary>
    [Dependency]
    internal DefaultsViewModel ViewModel
    {
      get
      {
        // Returns null while the data context is unset or holds any other type.
        return DataContext as DefaultsViewModel;
      }

      set
      {
        // Child elements inherit this data context, so the grid and group resolve their bindings
        // against the view model.
        DataContext = value;
      }
    }

    #region Data members used for testing

    /// <summary>
    /// Gets the name of the settings group associated with the view.
    /// </summary>
    internal static string SettingsGroupName
    {
      get { return "Defaults"; }
    }

    #endregion Data members used for testing
  }
}
