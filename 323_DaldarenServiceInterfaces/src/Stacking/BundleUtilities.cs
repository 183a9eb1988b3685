using System;

namespace Daldaren.ServiceInterfaces.Stacking
{
    /// <summary>
    /// Reaches the entities stacked in bundles (a bundle holds stacked panels, each standing for a
    /// stacked entity), as the reports list a bundle's contents (parts 186 and 329).
    /// </summary>
    public static class BundleUtilities
    {
        /// <summary>
        /// The stacked entities of the bundle, or of the bundles among the parent's entities, that
        /// are of one of the given types (all of them when no type is given), in bundle order.
        /// </summary>
        public static EntityCollection GetEntitiesInBundles(IEntityParent parent, params Type[] typesToFind)
        {
            EntityCollection found = new EntityCollection();
            if (parent == null)
            {
                return found;
            }

            IBundleEx bundle = parent as IBundleEx;
            if (bundle != null)
            {
                AddStackedEntities(bundle, typesToFind, found);
            }
            else if (parent.Entities != null)
            {
                foreach (IEntity entity in parent.Entities)
                {
                    IBundleEx childBundle = entity as IBundleEx;
                    if (childBundle != null)
                    {
                        AddStackedEntities(childBundle, typesToFind, found);
                    }
                }
            }

            return found;
        }

        private static void AddStackedEntities(IBundleEx bundle, Type[] typesToFind, EntityCollection found)
        {
            if (bundle.InternalEntities == null)
            {
                return;
            }

            foreach (IEntity entity in bundle.InternalEntities)
            {
                IStackedPanelEx stackedPanel = entity as IStackedPanelEx;
                IEntity stacked = stackedPanel != null ? stackedPanel.Entity : null;
                if (stacked != null && IsOfType(stacked, typesToFind) && !found.Contains(stacked))
                {
                    found.Add(stacked);
                }
            }
        }

        private static bool IsOfType(IEntity entity, Type[] typesToFind)
        {
            if (typesToFind == null || typesToFind.Length == 0)
            {
                return true;
            }

            foreach (Type type in typesToFind)
            {
                if (type != null && type.IsInstanceOfType(entity))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
