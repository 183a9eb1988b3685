/*
 * WPF window for picking a formula. Unity injects the view model through the Dependency-marked
 * property, and the setter stores it as DataContext only when it differs from the current one.
 */
using System.Windows;
using LormeNix.Foundation.UI.Controls;
using Unity;

namespace LormeNix.Common.UI.UserControls.Formulas
{
	/// <summary>
	/// Interaction logic for FormulaPickerDialog.xaml
	/// </summary>
	public partial class FormulaPickerDialog : Window
	{
		public FormulaPickerDialog()
		{
			InitializeComponent();
		}

		[Dependency]
		public FormulaPickerViewModel ViewModel
		{
			get { return (FormulaPickerViewModel)DataContext; }
			set
			{
				if (value != DataContext)
				{
					DataContext = value;
				}
			}
		}
	}
}
