/*
 * Code-behind for the job site view: Unity property injection sets the view model as DataContext,
 * and visibility changes register or unregister the view with the view model's job site service.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo;
using Unity;

namespace LormeNix.Management.Projects.UI.Shell
{
public partial class JobSiteView
{
  public SiteModel NullSiteModel { get; } = new SiteModel(-1, string.Empty);

  /// <summary>
  /// Initializes a new instance of the <see cref="JobSiteView" /> class.
  /// </summary>
  public JobSiteView()
  {
    InitializeComponent();
  }

  /// <summary>
  /// Gets or sets JobSiteViewModel
  /// </summary>
  [Dependency]
  public JobSiteViewModel? ViewModel
  {
    get => DataContext as JobSiteViewModel;
    set
    {
      if (DataContext != value)
      {
        DataContext = value;
      }
    }
  }

  private async void JobSiteView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
  {
    // NewValue holds the new visibility; registration is awaited but unregistration is not, and
    // both assume injection has already set ViewModel.
    if ((bool)e.NewValue)
    {
      await ViewModel!.JobSiteInfoService.RegisterView(typeof(JobSiteView));
    }
    else
    {
      ViewModel!.JobSiteInfoService.UnregisterView(typeof(JobSiteView));
    }
  }
}
}
