/*
 * Tooltip user control that creates its own view model as its data context and lets callers
 * replace it through ViewModel. A clicked hyperlink starts a process on the authorized support
 * link built from the link's target and the help configuration.
 */
using System;
using System.Diagnostics;
using System.Windows.Controls;

namespace LormeNix.Foundation.OnlineHelpClient.UI
{
  /// <summary>
  /// Interaction logic for OnlineHelpTooltipUC.xaml
  /// </summary>
  public partial class OnlineHelpTooltipUC : UserControl
  {
    public OnlineHelpTooltipUC()
    {
      this.InitializeComponent();
      this.DataContext = new OnlineHelpTooltipUCViewModel();
    }

    public OnlineHelpTooltipUCViewModel ViewModel
    {
      get { return (OnlineHelpTooltipUCViewModel)this.DataContext; }
      set { this.DataContext = value; }
    }

    private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
    {
      Uri supportURL = ((System.Windows.Documents.Hyperlink)sender).NavigateUri;
      Process.Start(OnlineHelpClient.GetAuthorizedSupportLink(OnlineHelpConfiguration.UpdateURL, supportURL.ToString(), OnlineHelpConfiguration.RegionType));
      // Marks the event handled, so WPF does not also navigate the hyperlink itself.
      e.Handled = true;
    }
  }
}
