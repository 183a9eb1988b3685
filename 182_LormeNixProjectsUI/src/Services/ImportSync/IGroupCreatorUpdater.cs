/*
 * Declares the operations that fill or refresh a structure's groups from items or from a framing
 * model. The alias makes the name Group, used in the generic constraint below, resolve to the type
 * in the Groups namespace.
 */
using Group = LormeNix.ProjectManagement.BusinessEntities.Groups.Group;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Integration.FramingModel;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    public interface IGroupCreatorUpdater
    {
        void AutoPopulateDeliveryGroup(Structure structure, IEnumerable<Item> itemsToAddToGroup, bool autoPopulateFirstGroup = false);

        /// <summary>
        /// T must derive from Group, so one method serves every group kind; groupType is passed
        /// separately from T. processBundle defaults to false when a caller leaves it out.
        /// </summary>
        void UpdateGroups<T>(Structure structure, IEnumerable<T> managementGroups, GroupType groupType, IFramingModel simplifiedFramingModel, bool processBundle = false)
            where T : Group;
    }
}
