/*
 * Hosts the formula builder window: after loading the XAML it attaches a change detector, and it
 * exposes its DataContext as a Unity-injected view model.
 */
#pragma warning disable CS1591

namespace LormeNix.Common.UI.Formulas
{
	using System.Windows;
	using System.Windows.Controls;
	using LormeNix.Common.UI.Utility;
	using LormeNix.Foundation.UI.ViewModel;
	using Unity;

	/// <summary>
	/// Interaction logic for FormulaBuilderWindow.xaml
	/// </summary>
	public partial class FormulaBuilderWindow : Window
	{
		public FormulaBuilderWindow()
		{
			InitializeComponent();
			ChangeDetector detector = new ChangeDetector();
			detector.Initialize(this, false);
		}

		[Dependency]
		public EmptyViewModel ViewModel
		{
			get { return (EmptyViewModel)DataContext; }
			set
			{
				// Assigns only on a new reference, so injecting the current view model again
				// leaves DataContext untouched.
				if ((object)value != DataContext)
				{
					DataContext = value;
				}
			}
		}
	}
}
