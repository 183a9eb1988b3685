/*
 * Window shell for the import settings dialog. Unity injects an ImportSettingsViewModel through
 * the ViewModel property, which stores it as the DataContext the XAML bindings read from.
 */
using System.Windows;
using Unity;

using LormeNix.Common.UI.Utility;

namespace LormeNix.Common.UI.Shared.FilterConfiguration
{
	/// <summary>
	/// Interaction logic for ImportSettingsWindow.xaml
	/// </summary>
	public partial class ImportSettingsWindow : Window
	{
		#region Constructors
		public ImportSettingsWindow ()
		{
			this.InitializeComponent();			
		}
		#endregion

		#region Dependency Properties
		[Dependency]
		public ImportSettingsViewModel ViewModel
		{
			get
			{
				return (ImportSettingsViewModel)this.DataContext;
			}
			set
			{
				if (value != this.DataContext)
				{
					this.DataContext = value;
				}
			}
		}
		#endregion
	}
}
