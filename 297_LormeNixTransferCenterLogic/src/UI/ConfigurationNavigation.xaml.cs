/*
 * WPF control that keeps its view model only in DataContext; Unity fills it through the
 * [Dependency] property, and the interface property reads and writes that same property.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace LormeNix.TransferCenter.Logic.UI
{
	[ExcludeFromCodeCoverage]
	public partial class ConfigurationNavigation: UserControl, IConfigurationNavigationView
	{
		public ConfigurationNavigation()
		{
			InitializeComponent();
		}

		ConfigurationNavigationViewModel IConfigurationNavigationView.ViewModel
		{
			get => ViewModel;
			set => ViewModel = value;
		}

		[Dependency]
		internal ConfigurationNavigationViewModel ViewModel
		{
			get => DataContext as ConfigurationNavigationViewModel;
			set
			{
				// Skips assigning when the same instance is already set.
				if (DataContext != value)
				{
					DataContext = value;
				}
			}
		}
	}
}
