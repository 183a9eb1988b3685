namespace LormeNix.Management.Common.UI.ApplicationMenu
{
	using System.Windows.Controls;
	using System.Windows.Data;

	/// <summary>
	/// The shells' file menu: a button for each command of the shell's view model (its data
	/// context), and the suite's version.
	/// </summary>
	public class FileBackstage : UserControl
	{
		private static readonly string[][] _commands =
		{
			new[] { "Options", nameof(ShellViewModel.OptionsCommand) },
			new[] { "Import invoices", nameof(ShellViewModel.ImportInvoicesCommand) },
			new[] { "Check for updates", nameof(ShellViewModel.LaunchUpdateCheckerCommand) },
			new[] { "New features", nameof(ShellViewModel.ShowNewFeaturesCommand) },
			new[] { "Technical resources", nameof(ShellViewModel.ShowTechnicalResourcesCommand) },
			new[] { "Contact us", nameof(ShellViewModel.ContactUsCommand) },
			new[] { "Version details", nameof(ShellViewModel.AdditionalVersionCommand) },
			new[] { "Log on as a different user", nameof(ShellViewModel.LogonAsDifferentUserCommand) },
			new[] { "Close", nameof(ShellViewModel.CloseCommand) },
			new[] { "Exit", nameof(ShellViewModel.ExitCommand) },
		};

		public FileBackstage()
		{
			var panel = new StackPanel();
			foreach (var command in _commands)
			{
				var button = new Button { Content = command[0] };
				button.SetBinding(Button.CommandProperty, new Binding(command[1]));
				panel.Children.Add(button);
			}

			var version = new TextBlock();
			version.SetBinding(TextBlock.TextProperty, new Binding(nameof(ShellViewModel.InformationalVersion)));
			panel.Children.Add(version);
			Content = panel;
		}
	}
}
