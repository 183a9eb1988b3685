using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo;
using System.ComponentModel;

namespace LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo
{
    /// <summary>
    /// Defines a Job Site Info model container
    /// </summary>
    public interface IJobSiteInfoContainer : INotifyPropertyChanged
    {
        /// <summary>
        /// The Job Site Information model
        /// </summary>
        JobSiteInfoModel JobSiteInfo { get; }
    }
}
