using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;

// The job's options as the service manager exports them for a site (part 185's site-specific
// option model): no part held it; written from that call.
namespace Daldaren.ServiceManager.Options
{
    /// <summary>
    /// Exports chosen options of a job.
    /// </summary>
    public static class OptionsManager
    {
        /// <summary>
        /// Writes the job under the file name keeping only the options (at any depth) whose IDs are
        /// given, with what they hold: every other option is taken out of its parent first. The
        /// portal's job is changed (the caller opens it for this and closes it after).
        /// </summary>
        public static void ExportSiteSpecificOptions(IJobPortal jobPortal, HashSet<Guid> exportOptions, string fileName)
        {
            if (jobPortal == null)
                throw new ArgumentNullException(nameof(jobPortal));
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException(nameof(fileName));

            IJob job = jobPortal.Job;
            IOptionContainer container = job.OptionContainer;
            if (container != null)
            {
                RemoveOptionsNotExported(container, exportOptions ?? new HashSet<Guid>());
            }

            // The job is written through the program's portal of it (the one that saves jobs).
            if (!(jobPortal is IJobPortalEx portalEx) || !portalEx.SaveJobAs(fileName, new SaveJobOptions { ApplyLock = false }))
            {
                throw new InvalidOperationException("The site-specific options could not be written to " + fileName + ".");
            }
        }

        private static void RemoveOptionsNotExported(IEntityContainer parent, HashSet<Guid> exportOptions)
        {
            foreach (IOption option in parent.Entities.OfType<IOption>().ToList())
            {
                if (exportOptions.Contains(option.ID))
                {
                    RemoveOptionsNotExported(option, exportOptions);
                }
                else
                {
                    parent.RemoveEntity(option);
                }
            }
        }
    }
}
