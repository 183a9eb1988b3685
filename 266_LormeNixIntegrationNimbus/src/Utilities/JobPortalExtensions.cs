/*
 * Extends IJobPortalEx to name the model file after the current job, or returns empty if the job's
 * file is missing.
 */
using System.IO;
using LormeNix.Settings;
using Daldaren.ServiceInterfaces;

namespace LormeNix.Integration.Nimbus.Utilities
{
  public static class JobPortalExtensions
  {
    public static string GetModelFileName(this IJobPortalEx jobPortal)
    {
      if (!File.Exists(jobPortal.Job.FullPath))
      {
        return string.Empty;
      }

      // Uses the settings container's Name, not FullPath, so "A.job" gives "A".
      return Path.GetFileNameWithoutExtension(((ISettingsContainer<ICommonJobSettings>)jobPortal.Job).Name);
    }
  }
}
