/*
 * Links standard item lists to the current structure as its active facility item lists. Both
 * public methods first read the structure's database id from the base class through
 * GetStructure(), and do nothing when that id is null. HasActiveFacilityItemList reports whether
 * any given list is already linked. InsertActiveFacilityItemList adds only the links that are not
 * already present, asking the manager afresh for each candidate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.StandardItemLists;
using LormeNix.Infrastructure.Entity;
using LormeNix.Projects.UI.Dialogs;
using IBusinessOrganizationConfigurationService = LormeNix.Admin.UI.Services.IBusinessOrganizationConfigurationService;

// ReSharper disable once CheckNamespace
namespace LormeNix.Projects.UI.Services
{
    public class ActiveFacilityItemListService: StructureServiceBase, IActiveFacilityItemListService
    {
        private readonly IFacilityItemListManagerBC _facilityItemListManagerBC;
        /// <summary>
        /// The base constructor receives null as its first argument; every other dependency is
        /// passed through unchanged.
        /// </summary>
        public ActiveFacilityItemListService(IFacilityItemListManagerBC facilityItemListManagerBC,
                                             IProjectsController controller,
                                             IBusinessOrganizationConfigurationService businessOrganizationConfigurationService,
                                             ISecurityAPI securityApi
                                             ) : base(null, controller, businessOrganizationConfigurationService, securityApi)
        {
            _facilityItemListManagerBC = facilityItemListManagerBC;
        }

        public bool HasActiveFacilityItemList(IEnumerable<StandardItemListModel> standardItemListModels)
        {
            var structureDbId = GetStructure().DatabaseId;

            // A structure with no database id has no relationships to query, so the result is
            // false.
            if (structureDbId == null)
                return false;

            var relationships = _facilityItemListManagerBC.GetActiveFacilityLists(structureDbId.Value);

            // True when at least one model's list id appears among the active relationships. For
            // example, models with ids 5 and 8 against relationships 3 and 8 give true, and an
            // empty model sequence gives false.
            return standardItemListModels
                .Select(model => model.StandardItemList.Id)
                .Any(standardItemListId => relationships
                                          .Select(x => x.FacilityItemListId)
                                          .Contains(standardItemListId));
        }

        public void InsertActiveFacilityItemList(IEnumerable<StandardItemListModel> itemListsToAdd)
        {
            var structureDbId = GetStructure().DatabaseId;

            if (structureDbId == null)
                return;

            foreach (var standardItemListModel in itemListsToAdd)
            {
                // The active lists are fetched again for every model rather than once, so the
                // check is made against the manager's current data.
                if (IsUniqueActiveFacilityItemListRelationship(standardItemListModel, structureDbId.Value))
                {
                    _facilityItemListManagerBC.InsertActiveFacilityItemList(standardItemListModel.StandardItemList.Id, structureDbId.Value);
                }
            }
        }

        private bool IsUniqueActiveFacilityItemListRelationship(StandardItemListModel standardItemListModel, long structureDbId)
        {
            // All on an empty sequence returns true, so a structure with no active lists treats
            // every candidate as unique.
            return _facilityItemListManagerBC.GetActiveFacilityLists(structureDbId)
                .Select(x => x.FacilityItemListId)
                .All(facilityItemListId => facilityItemListId != standardItemListModel.StandardItemList.Id);
        }
    }
}
