/*
 * Decides whether an entity counts as visible by combining a mask check with a per-entity check
 * that uses the entity's user-defined layers and its release grouping. When no VisibilityChecker
 * is supplied, every entity counts as visible.
 */
using LormeNix.Plugin.IFCExporter.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using System;

namespace LormeNix.Plugin.IFCExporter.Helper_Classes
{
    public class IFCExportVisibilityChecker : IIFCVisibilityChecker
    {
        private VisibilityChecker visibilityChecker;
        private ILayeringContainer layering;
        private IReleaseGroupingContainer groupingContainer;

        public IFCExportVisibilityChecker(VisibilityChecker visibilityChecker,
            ILayeringContainer layering,            
            IReleaseGroupingContainer groupingContainer)
        {
            this.layering = layering;
            this.groupingContainer = groupingContainer;
            this.visibilityChecker = visibilityChecker;
        }

        public bool IsVisible(Mask visibilityMask, Guid entityID, bool isVisibleFullMask = false)
        {
            bool isVisible = true;

            if (visibilityChecker != null)
            {
                // Both lookups run before either check. The && then stops at a failed mask check,
                // so the entity check is skipped in that case.
                Guid relID = groupingContainer.GetAssociatedGroupingID(entityID);
                Guid[] UDLayerIDs = layering.GetAllUDLayers(entityID);
                isVisible =
                    visibilityChecker.IsVisible(visibilityMask, isVisibleFullMask) &&
                    visibilityChecker.IsVisible(entityID, UDLayerIDs, relID);
            }
            return isVisible;
        }
    }
}
