/*
 * Holds the job site service from its constructor, which the view uses for registration.
 */
using LormeNix.Foundation.Utilities;
using LormeNix.Management.Projects.UI.Services;

namespace LormeNix.Management.Projects.UI.Shell
{
public sealed class JobSiteViewModel : ObservableObject
{
  public JobSiteViewModel(IJobSiteService jobSiteInfoService) => JobSiteInfoService = jobSiteInfoService;

  public IJobSiteService JobSiteInfoService { get; }
}
}
