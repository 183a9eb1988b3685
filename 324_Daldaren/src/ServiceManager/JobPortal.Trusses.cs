using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;
using LormeNix.Persistence.Utilities;
using LormeNix.TrussBase;

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// The job's trusses as a truss file (part 294's export) takes them.
    /// </summary>
    public partial class JobPortal
    {
        /// <summary>
        /// The designs of the job's trusses; with considerSelection, of the selected ones where any is.
        /// </summary>
        public TrussList GetTrussData(bool considerSelection)
        {
            List<ITrussProfile> profiles = ((JobBase)Job).TrussProfiles.ToList();
            List<ITrussProfile> selected = profiles.Where(profile => Job.SelectedItems.Any(detail => detail.Entity == profile)).ToList();
            var trusses = new TrussList();
            trusses.AddRange((considerSelection && selected.Any() ? selected : profiles)
                .Select(profile => (ITruss)profile.ModeledTrussFrame()?.TrussDesign).Where(truss => truss != null).Distinct());
            return trusses;
        }

        /// <summary>
        /// The design results of the same trusses: none apart from them, as each truss carries its
        /// design and the engine keeps no results of its own (the file then gets no results entry).
        /// </summary>
        public ITrussDesignsResults GetTrussDesignData(bool considerSelection) => null;

        /// <summary>
        /// The job's TalmeRa section, where it is tied to one; else an empty section, as a job save writes.
        /// </summary>
        public IBCCModelData GetBCCSectionData() => Job.TemplateInstance.BCCData ?? BccMmdlData.CreateInstance();
    }
}
