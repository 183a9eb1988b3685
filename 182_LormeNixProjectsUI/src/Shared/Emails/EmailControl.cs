using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace LormeNix.Projects.UI.Shared.Emails
{
	/// <summary>
	/// The project e-mails window of the simple projects shell (part 156 places it). Its markup is not among the
	/// part's files: this view lists the e-mail threads of its data context (EmailThreads), keeps the selected one
	/// (SelectedThread) and shows that thread's messages.
	/// </summary>
	public class EmailControl : UserControl
	{
		public EmailControl()
		{
			var grid = new Grid();
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

			var threads = new ListBox { Name = "_emailThreadsListBox" };
			threads.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("EmailThreads"));
			threads.SetBinding(Selector.SelectedItemProperty, new Binding("SelectedThread") { Mode = BindingMode.TwoWay });
			Grid.SetColumn(threads, 0);
			grid.Children.Add(threads);

			var messages = new ListBox { Name = "_emailMessagesListBox" };
			messages.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("SelectedThread.Messages"));
			Grid.SetColumn(messages, 1);
			grid.Children.Add(messages);

			Content = grid;
		}
	}
}
