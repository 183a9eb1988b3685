using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using LormeNix.Admin.UI.Dialogs;
using LormeNix.Admin.UI.Dialogs.Companies;
using LormeNix.Admin.UI.Shared;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Infrastructure.ManagerBC;
using Prism.Events;
using Unity;
using Unity.Resolution;
using CommonResource = LormeNix.Common.Resources.Resource;

namespace LormeNix.Admin.UI.Services
{
    /// <summary>
    /// Opens the admin dialogs that other screens share (company profiles, notes, conditions and
    /// item lists). Each dialog is owned by the active window and shown modally.
    /// </summary>
    public class CommonFunctionService : DialogService
    {
        private readonly IUnityContainer _container;

        public CommonFunctionService(IUnityContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// Opens the company profile dialog on a new company profile of the organization.
        /// </summary>
        public void OpenNewCompanyProfileDialog(IOrganization organization, Guid shellId)
        {
            var companyProfile = _container.Resolve<InquiriesQuotesOrdersService>().CreateCompanyProfile();
            ShowCompanyProfileDialog(companyProfile, organization, shellId, null);
        }

        /// <summary>
        /// Opens the company profile dialog on the stored company profile with the given id; the
        /// contact, when given, is the one selected in it.
        /// </summary>
        public void OpenEditCompanyProfileDialog(Guid companyProfileId, IOrganization organization, Guid shellId = default(Guid), Contact selectedContact = null)
        {
            var companyProfile = ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>().Get(companyProfileId);
            if (companyProfile != null)
            {
                ShowCompanyProfileDialog(companyProfile, organization, shellId, selectedContact);
            }
        }

        /// <summary>
        /// Opens the import dialog for company profiles.
        /// </summary>
        public void OpenImportCompanyProfilesDialog(Guid shellId)
        {
            var window = _container.Resolve<ImportCompanyProfilesWindow>(new ParameterOverride("shellId", shellId));
            window.Owner = FindActiveWindow();
            window.ShowDialog();
        }

        /// <summary>
        /// Opens the window that moves the given customers to another sales person.
        /// </summary>
        public void OpenReassignSalesPersonWindow(DataTable customers, IOrganization organization, Guid shellId)
        {
            var window = _container.Resolve<ReassignSalesPersonWindow>(new ParameterOverride("shellId", shellId));
            window.ViewModel.Initialize(customers, organization);
            window.Owner = FindActiveWindow();
            window.ShowDialog();
        }

        /// <summary>
        /// Opens the web site in the user's browser; a bad address is reported, not thrown.
        /// </summary>
        public void OpenWebsite(string address)
        {
            if (string.IsNullOrWhiteSpace(address))
            {
                return;
            }

            string url = address.Trim();
            if (!url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                url = "http://" + url;
            }

            try
            {
                Process.Start(url);
            }
            catch (Exception)
            {
                MessageBoxEx.ShowErrorMessage(CommonResource.OpenWebsite_Error);
            }
        }

        /// <summary>
        /// Shows the note editor on the given note; on OK the edited note comes back.
        /// </summary>
        public bool? ShowAddNoteDialog(string currentNote, Guid shellId, out string note)
        {
            var window = _container.Resolve<NoteEditorUCWindow>(new ParameterOverride("shellId", shellId));
            window.ViewModel.CurrentNote = currentNote;
            window.Owner = FindActiveWindow();
            bool? result = window.ShowDialog();
            note = result == true ? window.ViewModel.CurrentNote : currentNote;
            return result;
        }

        /// <summary>
        /// Shows the conditions builder on the packet for the business object's properties; the
        /// builder edits the packet in place.
        /// </summary>
        public bool? ShowConditionsBuilderDialog(IConditionsPacket packet, BusinessObjectMetadata metadata, string title, bool isReadOnly, bool showHomeFacility = true)
        {
            var window = new ConditionsBuilderWindow
            {
                ViewModel = new ConditionsBuilderWindowViewModel(_container.Resolve<ICommonDialogService>(), metadata,
                    new List<BusinessPropertyMetadata>(metadata.Properties), packet, isReadOnly, showHomeFacility),
                Title = title,
                Owner = FindActiveWindow()
            };
            return window.ShowDialog();
        }

        /// <summary>
        /// Shows the dialog that picks items for a standard item list; on OK the picked items come
        /// back.
        /// </summary>
        public bool? ShowAddStandardItemListItemsDialog(ref IList<FacilityItemListItem> outputItems, IEventAggregator eventAggregator, Guid shellId)
        {
            var window = new AddStandardItemListItemsWindow();
            window.ViewModel = _container.Resolve<AddStandardItemListItemsViewModel>(
                new ParameterOverride("view", window),
                new ParameterOverride("eventAggregator", eventAggregator),
                new ParameterOverride("shellId", shellId));
            window.Owner = FindActiveWindow();
            bool? result = window.ShowDialog();
            if (result == true)
            {
                outputItems = window.ViewModel.AddedItemsList;
            }

            window.ViewModel.Cleanup();
            return result;
        }

        private void ShowCompanyProfileDialog(CompanyProfile companyProfile, IOrganization organization, Guid shellId, Contact selectedContact)
        {
            var window = _container.Resolve<CompanyProfileWindow>(new ParameterOverride("shellId", shellId));
            window.ViewModel.Initialize(companyProfile, organization, selectedContact);
            window.Owner = FindActiveWindow();
            window.ShowDialog();
            window.ViewModel.Cleanup();
        }
    }
}
