using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.OpeningMarkers;

namespace LormeNix.Projects.UI.Services.MultiFamily
{
    /// <summary>
    /// Adds, copies and deletes project planner nodes.
    /// </summary>
    public interface IMultiFamilyNodeService
    {
        Dialogs.MultiFamily.ProjectPlannerNode AddNewNode(Dialogs.MultiFamily.ProjectPlannerNode node);
        void CopyValues(Dialogs.MultiFamily.ProjectPlannerNode newNode, Dialogs.MultiFamily.ProjectPlannerNode originalNode);
        void DeleteNode(Dialogs.MultiFamily.ProjectPlannerNode node);
        /// <summary>
        /// Sets the phase, level and release names and the delivery charge that new nodes receive (none unless given).
        /// </summary>
        void PassNodeValues(string phaseName, string levelName, string releaseName, decimal defaultDeliveryCharge = 0);
        void SetStructureCategoryRequired(bool isStructureCategoryRequired);
    }
}
