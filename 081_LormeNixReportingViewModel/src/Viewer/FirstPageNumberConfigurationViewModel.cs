/*
 * Backs a dialog that asks for a first page number, which starts at 1; its OK command closes the
 * dialog with a true result.
 */
using LormeNix.Reporting.Controls;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Viewer
{
  public class FirstPageNumberConfigurationViewModel : BaseViewModel
  {
    private int _initialPageNumber;

    public int InitialPageNumber
    {
      get { return _initialPageNumber; }
      set
      {
        if (_initialPageNumber != value)
        {
          _initialPageNumber = value;
          OnNonEntityPropertyChanged("InitialPageNumber");
        }
      }
    }

    public ICommand OkCommand { get; private set; }

    public FirstPageNumberConfigurationViewModel()
    {
      OkCommand = new DelegateCommand(ProcessOK);
      _initialPageNumber = 1;
    }

    private void ProcessOK(object parameter)
    {
      // Zero or a negative number leaves the dialog open with no message, so only positive values
      // get through.
      if (_initialPageNumber > 0)
      {
        Close(true);
      }
    }
  }
}
