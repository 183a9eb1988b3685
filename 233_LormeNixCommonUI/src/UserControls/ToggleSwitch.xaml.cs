/*
 * Checkbox subclass whose appearance comes from its XAML, which the constructor loads.
 */
using System.Windows.Controls;

namespace LormeNix.Common.UI.UserControls
{
	public partial class ToggleSwitch : CheckBox
	{
		public ToggleSwitch()
		{
			InitializeComponent();
		}
	}
}
