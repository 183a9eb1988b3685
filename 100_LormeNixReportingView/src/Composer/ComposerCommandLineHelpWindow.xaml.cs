/*
 * Shows the composer command-line help from its XAML. The parameterless constructor sets it up
 * through WindowHelper.MakeDialogWindow, while passing true uses WindowHelper.MakeMainWindow
 * instead.
 */
using LormeNix.Reporting.Helper;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Reporting.View.Composer
{
	/// <summary>
	/// Interaction logic for ComposerCommandLineHelpWindow.xaml
	/// </summary>
	public partial class ComposerCommandLineHelpWindow : Window
	{
		#region Constructors

		public ComposerCommandLineHelpWindow()
			: this(false)
		{
		}

		public ComposerCommandLineHelpWindow(bool asMainWindow)
		{
			InitializeComponent();

			if (asMainWindow)
				WindowHelper.MakeMainWindow(this);
			else
				WindowHelper.MakeDialogWindow(this);
		}

		#endregion Constructors
	} // ComposerCommandLineHelpWindow
}// LormeNix.Reporting.View.Composer
