/*
 * Hosts the custom-length dialog. The parameterised constructor makes an AddCustomLengthViewModel
 * the DataContext. Each length text box sends its raw text to the matching view-model check on
 * every change, so the view model can judge the typed value before it is stored.
 */
namespace LormeNix.Materials.View
{
  using LormeNix.Foundation.UI.Controls;
  using System.Windows;
  using System.Windows.Controls;

  public partial class AddCustomLength : Window
  {
    public AddCustomLength()
    {
      InitializeComponent();
    }

    public AddCustomLength(ICreatesCustomLengths parent, bool showCostsDifferWarning)
    {
      // Assigned before InitializeComponent so the bindings created while the markup loads find
      // the view model.
      DataContext = new AddCustomLengthViewModel(parent, showCostsDifferWarning);
      InitializeComponent();
    }

    public AddCustomLengthViewModel ViewModel
    {
      get { return (AddCustomLengthViewModel)DataContext; }
    }

    private void OnSingleLengthChanged(object sender, TextChangedEventArgs e)
    {
      ViewModel.UpdateApplyButtonSingleLength(_inputCustomLengthTextBox.Text);
    }

    private void OnFromLengthChanged(object sender, TextChangedEventArgs e)
    {
      ViewModel.UpdateApplyButtonFromLength(_fromLengthTextBox.Text);
    }

    private void OnToLengthChanged(object sender, TextChangedEventArgs e)
    {
      ViewModel.UpdateApplyButtonToLength(_toLengthTextBox.Text);
    }

    private void OnIncrementLengthChanged(object sender, TextChangedEventArgs e)
    {
      ViewModel.UpdateApplyButtonIncrementLength(_incrementLengthTextBox.Text);
    }
  }
}
