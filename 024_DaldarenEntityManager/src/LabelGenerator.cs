using Daldaren.ServiceInterfaces;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// Makes the labels of the entities this manager creates (no part holds it; written from
    /// InputRoofFasciaCommand's caller).
    /// </summary>
    internal static class LabelGenerator
    {
        /// <summary>
        /// Gives the entity a new label from the program's label manager; with no label manager
        /// registered the entity keeps its label.
        /// </summary>
        internal static void CreateLabel(IEntityLabel entity, IJobPortalEx jobPortal)
        {
            ILabelManager labelManager = jobPortal.Managers.LabelManager;
            if (labelManager != null)
                entity.Label = labelManager.NewInstance(entity);
        }
    }
}
