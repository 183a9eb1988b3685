using System.Collections.Generic;
using System.Linq;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager.TrussLibraries;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;

namespace Daldaren.ServiceManager
{
    public partial class Services : IServices_LibraryManager
    {
        /// <summary>
        /// The job the main frame opened to edit library settings for the grid action being run;
        /// the action's notice to the managers ends its use.
        /// </summary>
        private IJobPortalEx libraryJobPortal;

        public void LibraryManagerSetJobPortal(IJobPortalEx jobPortal)
        {
            libraryJobPortal = jobPortal;
        }

        /// <summary>
        /// An undo step for the library edit, as a property change saves one: the library job's
        /// common commands manager keeps an undo state.
        /// </summary>
        public void LibraryManagerSaveUndoStep()
        {
            var manager = libraryJobPortal?.Managers?.ManagerCommonCommands as Daldaren.EntityManager.CommonCommandsManager;
            manager?.SaveUndoState(manager);
        }

        public void LibraryManagerNotifyManagersOfAction(ObjectAction action, object[] selectedObjects, object parentDisplayProperties)
        {
            IEnumerable<IJobPortalEx> portals = libraryJobPortal != null
                ? new[] { libraryJobPortal }
                : openedJobs.AsEnumerable().Reverse().Select(job => (job.ViewRouter as IViewRouterEx)?.JobPortal).Where(portal => portal != null).ToList();
            libraryJobPortal = null;
            foreach (IJobPortalEx portal in portals)
            {
                foreach (IManagePropertyActions manager in (portal.Managers ?? Enumerable.Empty<IEntityManager>()).OfType<IManagePropertyActions>())
                {
                    if (manager.ExecuteAction(action, selectedObjects, parentDisplayProperties as IDisplayProperties))
                        return;
                }
            }
        }

        /// <summary>
        /// The job's designed trusses (on their own or in a holder of trusses), each written back
        /// to the library that holds its ID.
        /// </summary>
        public bool SaveJobToTrussLibraries(IJobPortalEx jobPortal)
        {
            IEnumerable<IEntity> entities = jobPortal.Job.Entities;
            var trusses = entities.Concat(entities.OfType<IEntityParent>().SelectMany(parent => parent.Entities))
                .OfType<IModeledTrussFrame>()
                .Select(frame => frame.TrussDesign)
                .Where(design => design != null)
                .Cast<LormeNix.TrussBase.ITruss>()
                .ToList();
            return new TrussLibraryUtility().SaveTrussesToLibraries(trusses) > 0;
        }
    }
}
