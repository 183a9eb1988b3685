namespace LormeNix.Reporting.View.Designer
{
  #region References

  //3rd party
  using ActiproSoftware.Windows.Controls.Ribbon.Controls;

  // WPF
  using System.Windows;
  using System.Windows.Controls;

  //LormeNix
  using LormeNix.Reporting;
  using LormeNix.Reporting.View.Designer;

  #endregion

  /// <summary>
  /// Interaction logic for PopularDesignSettingsPageUC.xaml
  /// </summary>
  public partial class PopularDesignSettingsPageUC : UserControl
  {
    #region Constructors
    #region PopularDesignSettingsPageUC()
    /// <summary>
    /// Constructor
    /// </summary>
    public PopularDesignSettingsPageUC()
    {
      // The page has no code-behind logic; every control is declared in the XAML and is read and
      // written by whatever hosts this page.
      InitializeComponent();
    }
    #endregion
    #endregion
  }
}
