using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LormeNix.Management.Projects.UI.Shell
{
    /// <summary>
    /// The job information window of the simple projects shell (the launcher puts it in SimpleJobInfoRegion). Its
    /// markup is not among the part's files: this view shows the job information of the view model's job info
    /// service, with buttons for the view model's customer details, salesperson search and e-mail commands.
    /// </summary>
    public class JobInfoView : UserControl
    {
        public JobInfoView(JobInfoViewModel viewModel)
        {
            DataContext = viewModel;

            var panel = new DockPanel();
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(2) };
            buttons.Children.Add(CreateButton("_viewCustomerDetailsButton", "Customer Details", nameof(JobInfoViewModel.ViewCustomerDetailsCommand)));
            buttons.Children.Add(CreateButton("_searchSalesPersonButton", "Salesperson", nameof(JobInfoViewModel.SearchSalesPersonCommand)));
            buttons.Children.Add(CreateButton("_sendEmailButton", "E-mail", nameof(JobInfoViewModel.SendEmailCommand)));
            DockPanel.SetDock(buttons, Dock.Top);
            panel.Children.Add(buttons);

            var details = new ContentControl { Name = "_jobInfoContent" };
            details.SetBinding(ContentProperty, new Binding(nameof(JobInfoViewModel.JobInfoService) + ".JobInfo"));
            panel.Children.Add(details);

            Content = panel;
        }

        public JobInfoViewModel ViewModel => DataContext as JobInfoViewModel;

        private static Button CreateButton(string name, string label, string commandPath)
        {
            var button = new Button { Name = name, Content = label, Margin = new Thickness(2) };
            button.SetBinding(System.Windows.Controls.Primitives.ButtonBase.CommandProperty, new Binding(commandPath));
            return button;
        }
    }
}
