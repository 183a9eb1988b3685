/*
 * A WPF tab whose constructor loads its XAML and hooks Loaded, which moves keyboard focus to the
 * business name box; its view model lives in DataContext and is set by Unity property injection.
 */
using LormeNix.Admin.UI.Shared;
using LormeNix.Foundation.UI.Attributes;
using Unity;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Admin.UI.SystemConfig
{
    /// <summary>
    /// Interaction logic for BusinessOverview.xaml
    /// </summary>
	[FusionInjection("OperatingCompanyOverview")]
	[FusionInjection("BusinessOverview")]
	public partial class BusinessOverview : TabItem
	{
		public BusinessOverview()
		{
			this.InitializeComponent();
			this.Loaded += new System.Windows.RoutedEventHandler(this.BusinessOverview_Loaded);
		}

        private void BusinessOverview_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded because focus needs the control tree to be loaded.
            _overviewContentControl._businessNameTextBox.Focus();
        }

        [Dependency]
		public BusinessOverviewViewModel ViewModel
		{
			// The explicit cast throws if DataContext holds another type; null yields null.
			get { return (BusinessOverviewViewModel)this.DataContext; }
			set
			{
				if (value != this.DataContext)
					this.DataContext = value;
			}
		}
	}
}
