using System.Collections.Generic;
using Daldaren.Engineering;
using Daldaren.ServiceInterfaces;
using LormeNix.ModeledTruss;
using LormeNix.TrussDesignEngine.Commands;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// The job's manager of truss designs: what part 088's auto-frame calls, bringing the designs
    /// of trusses up to date after a change to their profiles.
    /// </summary>
    public partial class TrussDesignManager
    {
        /// <summary>
        /// Notes the change on each truss's design cache and, where the truss has a modeled frame and
        /// the engine a rebuild command that accepts it, rebuilds its design; the job is then marked
        /// changed.
        /// </summary>
        public static void UpdateDesignTrusses(IEnumerable<ITrussProfile> trusses, IJobPortalEx jobPortal, ModeledTrussChangeType changeType)
        {
            if (trusses == null)
            {
                return;
            }
            RebuildTrussCommand rebuild = TrussDesignEngineUtility.Commands.RebuildTrussCommand;
            bool changed = false;
            foreach (ITrussProfile truss in trusses)
            {
                if (truss == null)
                {
                    continue;
                }
                truss.DesignDataCache?.AddUpdateNotification(truss, changeType);
                IModeledTrussFrame frame = (truss as IExposesMemberProblemTruss)?.MemberProblem as IModeledTrussFrame;
                if (rebuild != null && frame != null && rebuild.CanExecute(frame))
                {
                    rebuild.Execute(frame);
                }
                changed = true;
            }
            if (changed && jobPortal != null && jobPortal.Job != null)
            {
                jobPortal.Job.SetJobChanged();
            }
        }
    }
}
