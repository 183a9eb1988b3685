using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Unity;
using LormeNix.Foundation.UI.Events;

namespace LormeNix.TransferCenter.Logic.UI
{
  /// <summary>
  /// Interaction logic for AutoSealWindow.xaml.
  /// </summary>
  [ExcludeFromCodeCoverage]
  internal sealed partial class AutoSealWindow : Window
  {
    public static readonly object SubmittalSettingsImage = new object();
    public static readonly object DeliveryOptionsImage = new object();
    public static readonly object ComboBoxEditStyle = new object();

    /// <summary>
    /// Initializes a new instance of the <see cref="AutoSealWindow"/> class.
    /// </summary>
    public AutoSealWindow()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Gets or sets the ViewModel of this View.
    /// </summary>
    [Dependency]
    internal AutoSealWindowViewModel ViewModel
    {
      get { return this.DataContext as AutoSealWindowViewModel; }
      set
      {
        // The handler is detached from the old ViewModel before the new one is attached. Otherwise
        // a replaced ViewModel could still close this window.
        var viewModel = this.ViewModel;
        if(viewModel != null)
        {
          viewModel.RequestClose -= this.OnRequestClose;
        }

        this.DataContext = value;

        if(value != null)
        {
          value.RequestClose += this.OnRequestClose;
        }
      }
    }

    /// <summary>
    /// Occurs when the ViewModel has to be closed.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="args">Event payload.</param>
    private void OnRequestClose(object sender, RequestCloseEventArgs args)
    {
      // Setting DialogResult is only valid for a window opened with ShowDialog. The value becomes
      // that call's return.
      this.DialogResult = args.DialogResult;
      this.Close();
    }
  }
}
