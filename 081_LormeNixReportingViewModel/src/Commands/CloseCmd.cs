/*
 * Closes the given view model when executed, passing the command parameter as the close result
 * when its text parses as true or false.
 */
namespace LormeNix.Reporting.ViewModel.Commands
{
    internal class CloseCmd : AlwaysCanExecuteCommand
    {
        private BaseViewModel _closableViewModel;

        public CloseCmd(BaseViewModel closableViewModel)
        {
            _closableViewModel = closableViewModel;
        }

        public override void Execute(object parameter)
        {
            bool closeResult = false;
            // A null parameter or text such as "yes" falls back to the parameterless Close.
            if (parameter != null && bool.TryParse(parameter.ToString(), out closeResult))
            {
                _closableViewModel.Close(closeResult);
            }
            else
            {
                _closableViewModel.Close();
            }
        }
    }
}
