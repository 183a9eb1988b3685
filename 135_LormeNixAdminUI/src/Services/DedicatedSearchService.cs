/*
 * Opens modal search windows for builders, customers or active sales persons and passes the
 * selected results back through a callback. Company searches build a query carrying organization
 * criteria and a resolved create/edit commands container; every search goes through
 * CreateDedicatedSearchViewModel, which resolves the view model from the container, wires its
 * selection event and initializes it. Each window is shown with ShowDialog and owned by the active
 * window, so the search methods return only after the dialog closes.
 */
using System.Collections.Generic;
using LormeNix.Admin.UI.Shared;
using LormeNix.Admin.UI.Shared.DedicatedSearch;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common;
using LormeNix.Foundation.UI;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.Entity;
using Unity;

namespace LormeNix.Admin.UI.Services
{
    public class DedicatedSearchService : IDedicatedSearchService
    {
        /// <summary>
        /// Supplied by the caller and used for every view model and commands container this service
        /// creates.
        /// </summary>
        private readonly IUnityContainer _container;

        public DedicatedSearchService(IUnityContainer container)
        {
            _container = container;
        }

        public void SearchBuilders(IOrganization organization, System.Action<List<CompanyProfile>> searchHandlerCallback)
            => SearchCompanies(DedicatedSearchType.ActiveBuilderTypeCompanies, organization, searchHandlerCallback);

        public void SearchCustomers(IOrganization organization, System.Action<List<CompanyProfile>> searchHandlerCallback)
            => SearchCompanies(DedicatedSearchType.ActiveCustomerTypeCompanies, organization, searchHandlerCallback);

        public void SearchSalesPersons(System.Action<List<Employee>> searchHandlerCallback)
        {
            // The sales person search adds no organization criteria and passes no create/edit
            // commands.
            var searchQuery = new DedicatedSearchQuery(DedicatedSearchType.ActiveEmployee, Resource.DedicatedSearch_ListOfActiveSalesPersons);
            var searchViewModel = CreateDedicatedSearchViewModel(searchQuery, searchHandlerCallback);
            var searchWindow = new DedicatedSearchWindow { ViewModel = searchViewModel, Owner = WindowHelper.GetActiveWindow() };
            searchWindow.ShowDialog();
        }

        public DedicatedSearchViewModel<TEntity> CreateDedicatedSearchViewModel<TEntity>(DedicatedSearchQuery query, System.Action<List<TEntity>> searchHandlerCallback, ICreateNewAndEditCompanyCommandsContainer commands = null) where TEntity : BaseEntity
        {
            var vm = _container.Resolve<DedicatedSearchViewModel<TEntity>>();
            // On selection the window is closed first, then the callback runs; if SelectedObjects
            // is not a List<TEntity>, the as cast hands the callback null.
            vm.ResultDataSelected += (sender, e) =>
            {
                CloseSearchWindow(sender as DedicatedSearchViewModel<TEntity>);
                searchHandlerCallback?.Invoke(e.SelectedObjects as List<TEntity>);
            };
            vm.Initialize(query, commands);

            return vm;
        }

        private void SearchCompanies(DedicatedSearchType searchType, IOrganization organization, System.Action<List<CompanyProfile>> searchHandlerCallback)
        {
            // The organization is set on the commands so that creating or editing a company from
            // the search works within it.
            var commands = _container.Resolve<CreateNewAndEditCompanyCommandsContainer>();
            commands.Organization = organization;
            var searchQuery = new DedicatedSearchQuery(searchType, GetWindowTitle(searchType));
            // Restricts results to the given organization's configuration block.
            searchQuery.AddConfigurationBlockCriteria(organization);
            var searchViewModel = CreateDedicatedSearchViewModel(searchQuery, searchHandlerCallback, commands);
            // ShowDialog blocks until the window closes, which the selection handler triggers
            // through CloseView.
            var searchWindow = new DedicatedSearchWindow {ViewModel = searchViewModel, Owner = WindowHelper.GetActiveWindow() };
            searchWindow.ShowDialog();
        }

        private static void CloseSearchWindow<TEntity>(DedicatedSearchViewModel<TEntity> searchViewModel) where TEntity : BaseEntity
        {
            searchViewModel.CloseView();
        }

        /// <summary>
        /// Only builder searches get the builder title; every other type, customers included, gets
        /// the companies title.
        /// </summary>
        private static string GetWindowTitle(DedicatedSearchType searchType)
            => DedicatedSearchType.ActiveBuilderTypeCompanies == searchType ? Resource.DedicatedSearch_ListOfBuilders: Resource.DedicatedSearch_ListOfCompanies;
    }
}
