/*
 * Runs the view model's user-defined value setup once, on the control's first load.
 */
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Projects.UI.Groups
{
    public class GroupView : UserControl
    {
        public GroupView()
        {
            Loaded += SetUserDefinedValues;
        }

        private void SetUserDefinedValues(object sender, RoutedEventArgs e)
        {
            ((GroupViewModel)DataContext).SetUserDefinedValues();
            // Unsubscribing stops later Loaded events from repeating it.
            Loaded -= SetUserDefinedValues;
        }
    }
}
