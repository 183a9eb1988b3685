/*
 * Hosts a composite configuration dialog whose data context is the injected view model: OK closes
 * with a true result only when validation reports no broken rules, and Cancel closes with false.
 */
namespace LormeNix.Materials.View.Composite
{
  using System.Collections.Generic;
  using System.Windows;

  using LormeNix.Foundation.Validation;

  using Unity;

  /// <summary>Interaction logic for CompositeConfigurationWindow.xaml</summary>
  public partial class CompositeConfigurationWindow : Window
  {
    /// <summary>Gets or sets the view model.</summary>
    /// <value>The view model.</value>
    [Dependency]
    public CompositeConfigurationViewModel? ViewModel
    {
      // Reads straight from DataContext, so bindings and code share one view model instance.
      get => (CompositeConfigurationViewModel?)this.DataContext;
      set
      {
        if (value != this.DataContext)
        {
          this.DataContext = value;
        }
      }
    }

    /// <summary>Initializes a new instance of the <see cref="CompositeConfigurationWindow"/> class.</summary>
    public CompositeConfigurationWindow() { this.InitializeComponent(); }

    private void OnOK(object sender, RoutedEventArgs e)
    {
      // Assumes the view model was injected before OK is clicked.
      IList<BrokenRule>? brokenRules = this.ViewModel!.Validate();
      // A null or empty rule list counts as valid; any broken rule keeps the dialog open.
      if (brokenRules is not null && brokenRules.Count > 0)
      {
        return;
      }

      this.DialogResult = true;
      this.Close();
    }

    private void OnCancel(object sender, RoutedEventArgs e)
    {
      this.DialogResult = false;
      this.Close();
    }
  }
}
