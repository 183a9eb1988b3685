/*
 * Builds dedicated searches for the admin UI, delivering results through callback delegates that
 * take a list of entities rather than through return values. Builder and customer searches are
 * scoped to an organization and yield company profiles, while sales person searches yield
 * employees. CreateDedicatedSearchViewModel builds a generic search view model for any BaseEntity
 * type, optionally with new and edit company commands.
 */
using System;
using System.Collections.Generic;
using LormeNix.Admin.UI.Shared;
using LormeNix.Admin.UI.Shared.DedicatedSearch;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.UI.Interfaces;

namespace LormeNix.Admin.UI.Services
{
    /// <summary>
    /// Service for creating different types of dedicated searches.
    /// </summary>
    public interface IDedicatedSearchService
    {
        void SearchBuilders(IOrganization organization, Action<List<CompanyProfile>> searchHandlerCallback);
        void SearchCustomers(IOrganization organization, Action<List<CompanyProfile>> searchHandlerCallback);

        /// <summary>
        /// Create a generic dedicated search view model instance.
        /// </summary>
        DedicatedSearchViewModel<TEntity> CreateDedicatedSearchViewModel<TEntity>(
            DedicatedSearchQuery query, 
            Action<List<TEntity>> searchHandlerCallback, 
            ICreateNewAndEditCompanyCommandsContainer commands = null)
                where TEntity : BaseEntity;

        void SearchSalesPersons(Action<List<Employee>> searchHandlerCallback);
    }
}
