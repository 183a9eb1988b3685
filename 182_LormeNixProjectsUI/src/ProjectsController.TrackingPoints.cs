/*
 * Keeps a structure's tracking point dates in line with the delivery and production dates on a
 * planner node, and raises property-change notifications for the controller.
 * UpdateTrackingPointsFromNode matches each tracking point by definition id and passes changed
 * dates to the shared tracking point updater along with the logged-in user's personnel id.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Management.Common.UI;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.Projects.UI.Dialogs.MultiFamily;

namespace LormeNix.Projects.UI
{
    public sealed partial class ProjectsController : IProjectsController, ICleanupable, IFileAttachableContainer,
        IShellController, ISelectionContainer, INotifyPropertyChanged, ITrackingPointAssociateNameResolver
    {
        #region Helpers

        private void UpdateTrackingPointsFromNode(Structure structure, ProjectPlannerNode node)
        {
            // Only returns when both dates are null. If just one is set, a point matching the
            // other definition whose date is not null still differs, so it gets set to null.
            if (node.DeliveryDate == null && node.ProductionDate == null)
                return; // nothing to update below

            var points = structure.TrackingPoints;

            // The else-if means a point is handled by at most one branch; delivery is checked
            // first.
            foreach (var tp in points)
            {
                // only applies if structure is in right group, otherwise we just won't be able to find the tp in the loop below

                if (node.DeliveryTrackingPointDefinition != null &&
                    tp.TrackingPointDefinitionId == node.DeliveryTrackingPointDefinition.Id &&
                    tp.TrackingPointDate != node.DeliveryDate)
                {
                    // have to update it
                    _trackingPointUpdater.SetTrackingPointDate(node.DeliveryTrackingPointDefinition, tp, structure, this,
                        node.DeliveryDate, true, _loginUser.PersonnelId, true, false, false, false);
                }
                else if (node.ProductionTrackingPointDefinition != null &&
                         tp.TrackingPointDefinitionId == node.ProductionTrackingPointDefinition.Id &&
                         tp.TrackingPointDate != node.ProductionDate)
                {
                    // This runs for a point matching the delivery definition only if that point's
                    // date already equals DeliveryDate.
                    _trackingPointUpdater.SetTrackingPointDate(node.ProductionTrackingPointDefinition, tp, structure,
                        this, node.ProductionDate, true, _loginUser.PersonnelId, true, false, false, false);
                }
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name when no argument is given.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Copying to a local means the null check and the call use the same delegate, even if
            // a handler unsubscribes between them.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
