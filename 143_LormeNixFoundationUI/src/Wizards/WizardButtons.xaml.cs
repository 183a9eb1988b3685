using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Foundation.UI.Wizards
{
	/// <summary>
	/// Interaction logic for WizardButtons.xaml
	/// </summary>
	public partial class WizardButtons : UserControl
	{
		public WizardButtons()
		{
			// Loads the XAML; without it the four named buttons stay null.
			this.InitializeComponent();
		}
	}
}
