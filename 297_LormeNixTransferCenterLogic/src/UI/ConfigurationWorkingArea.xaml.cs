using System.Windows.Controls;

namespace LormeNix.TransferCenter.Logic.UI
{
	/// <summary>
	/// Interaction logic for ConfigurationWorkingArea.xaml
	/// </summary>
	public partial class ConfigurationWorkingArea : TabControl
	{
		/// <summary>
		/// Its XAML registers this tab control as the host of the "MainWorkingRegion" region.
		/// </summary>
		public ConfigurationWorkingArea()
		{
			this.InitializeComponent();
		}
	}
}
