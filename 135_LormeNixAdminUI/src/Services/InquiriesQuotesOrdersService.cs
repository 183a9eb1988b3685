#region Usings.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.SyncService;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

#endregion


namespace LormeNix.Admin.UI.Services
{
	/// <summary>
	///  Service class for InquiriesQuotesOrder.
	/// </summary>
	public sealed class InquiriesQuotesOrdersService
	{
		/// <summary>
		/// This method returns selectionListItems of  a specific category(i.e: ApplicationSelectionListCategoryType).
		/// </summary>
		/// <param name="type">Parameter to tell which type of the selectionListItems should be returned.</param>
		/// <returns>Collection of ApplicationSelectionListItem.</returns>
		public ReadOnlyObservableCollection<ApplicationSelectionListItem>  GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType type)
		{
			// Passing false keeps the existing flag behaviour of the manager call;
			// GetCompanyProfileTypes uses the same value.
			return ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(type, false);
		}

		/// <summary>
		/// Returns list of active discount rate groups with blank item entry
		/// </summary>
		/// <param name="organization">Organization to which rates belong.</param>
		/// <returns>Returns list of active discount rate groups with blank entry.</returns>
		public ICollectionView GetActiveDiscountGroupsWithBlankItem(IOrganization organization)
		{
			// The rate manager is looked up on every call rather than cached, so each call gets
			// whatever instance the mapper currently holds.
			RateGroupManagerBC rateGroupManagerBC =
				ManagerBCMapper.Instance.GetManagerBC<RateGroupManagerBC, RateGroup>();

			return rateGroupManagerBC.GetActiveDiscountGroupsWithBlankItem(organization);
		}

		/// <summary>
		/// Returns list of active markup rate groups with blank item entry
		/// </summary>
		/// <param name="organization">Organization to which rates belong.</param>
		/// <returns>Returns list of active markup rate groups with blank item entry.</returns>
		public ICollectionView GetActiveMarkupGroupsWithBlankItem(IOrganization organization)
		{
			RateGroupManagerBC rateGroupManagerBC =
				ManagerBCMapper.Instance.GetManagerBC<RateGroupManagerBC, RateGroup>();

			return rateGroupManagerBC.GetActiveMarkupGroupsWithBlankItem(organization);
		}

		/// <summary>
		/// Returns list of active tax rate groups with blank item entry
		/// </summary>
		/// <param name="organization">Organization to which rates belong.</param>
		/// <returns>Returns list of active tax rate groups with blank item entry.</returns>
		public ICollectionView GetActiveTaxRateGroupsWithBlankItem(IOrganization organization)
		{
			TaxRateGroupManagerBC taxRateGroupManagerBC =
				ManagerBCMapper.Instance.GetManagerBC<TaxRateGroupManagerBC, TaxRateGroup>();

			return taxRateGroupManagerBC.GetActiveTaxRateGroupsWithBlankItem(organization);
		}

		/// <summary>
		/// Gets an application selection list item collection based on the category.
		/// </summary>
		/// <param name="block">The block.</param>
		/// <param name="categoryType">Type of category.</param>
		/// <returns>Collection of application selection list items</returns>
		public ICollectionView GetApplicationSelectionListItems(BaseEntity block, ApplicationSelectionListCategoryType categoryType)
		{
			// A null block yields a null view instead of an empty one, so bindings must tolerate a
			// null source.
			if (block != null)
			{
				// The items are copied into a new collection so each call gets its own view with
				// independent sorting and current item.
				EntityCollection<ApplicationSelectionListItem> applicationSelectionListItemCollection =
					new EntityCollection<ApplicationSelectionListItem>();

				applicationSelectionListItemCollection.AddRange(GetApplicationSelectionListItemsByCategory(categoryType));

				return new ListCollectionView(applicationSelectionListItemCollection);
			}

			return null;
		}

		/// <summary>
		/// Gets an application selection list item collection based on the category and adds
		/// a blank item.
		/// </summary>
		/// <param name="block">The block.</param>
		/// <param name="categoryType">Type of category.</param>
		/// <returns>Collection of application selection list items</returns>
		public ICollectionView GetApplicationSelectionListItemWithBlankItem(BaseEntity block, ApplicationSelectionListCategoryType categoryType)
		{
			if (block != null)
			{
				//  Create a blank item.
				ApplicationSelectionListItem blankApplicationSelectionListItem =
					new ApplicationSelectionListItem(Guid.Empty, string.Empty, 0, Guid.Empty);

				EntityCollection<ApplicationSelectionListItem> applicationSelectionListItemCollection =
					new EntityCollection<ApplicationSelectionListItem>();

				applicationSelectionListItemCollection.Add(blankApplicationSelectionListItem);

				applicationSelectionListItemCollection.AddRange(GetApplicationSelectionListItemsByCategory(categoryType));

				return new ListCollectionView(applicationSelectionListItemCollection);
			}

			return null;
		}

		/// <summary>
		/// Determine whether the selected company profile is unique.
		/// </summary>
		/// <param name="companyProfile">Selected company profile.</param>
		/// <returns>The flag which indicates whether the selected company profile is unique or not.</returns>
		public bool IsCompanyProfileUnique(CompanyProfile companyProfile)
		{
			// The custom function result is cast straight to bool, so it must return a boolean and
			// never null.
			return (bool)TransactionManager.DefaultInstance.
				ExecuteCustomFunction(CompanyProfileBC.CustomFunction.CheckCompanyProfileUnique,
				typeof(CompanyProfile), companyProfile);
		}

		/// <summary>
		/// Populate and return block relations for given company profile.
		/// </summary>
		/// <param name="selectedCompany">A CompanyProfile that is selected.</param>
		/// <param name="organization">A given organization under consideration.</param>
		/// <param name="isNewCompany">The flag that indicates whether a new CompanyProfile is being added or not.</param>
		/// <param name="syncManager">Sync Manager to synchronize company profile information.</param>
		/// <param name="selectedCompanyBlock">The block used to apply company profile.</param>
		/// <returns>List of CompanyProfileBlockRelations.</returns>
		public List<CompanyProfileBlockRelation> PopulateBlockRelations(
			CompanyProfile selectedCompany,
			IOrganization organization,
			bool isNewCompany,
			IAdminSyncManager syncManager,
			ref IConfigurationBlock selectedCompanyBlock)
		{
			// The block is passed by reference, so the manager may replace the caller's selected
			// block while building the relations.
			CompanyProfileBlockRelationManagerBC blockRelationManagerBC = ManagerBCMapper.Instance.
				GetManagerBC<CompanyProfileBlockRelationManagerBC, CompanyProfileBlockRelation>();

			return blockRelationManagerBC.PopulateCompanyProfileBlockRelations(
				selectedCompany, organization, isNewCompany, syncManager, ref selectedCompanyBlock);
		}

		/// <summary>
		/// Returns company profile block details corresponding to given list of company ids and organization.
		/// </summary>
		/// <remarks>Null company profile block relation is mapped to null id so there will be entry for
		/// every company profile id in result.</remarks>
		/// <param name="companyProfilesIDs">List containing company ids.</param>
		/// <param name="organization">An entity that implements IOrganization interface.</param>
		/// <returns>Enumerable where each element is a KeyValuePair mapping the company profile id and the corresponding block details using an equal or base organization.</returns>
		public IEnumerable<KeyValuePair<Guid, CompanyProfileBlockDetails>> GetCompanyProfileBlockDetails(IEnumerable<Guid> companyProfilesIDs, IOrganization organization)
		{
			// Nothing is yielded when either argument is null, so callers get an empty sequence
			// rather than an exception; because this is an iterator, the check only runs when
			// enumeration starts.
			if (null != companyProfilesIDs && null != organization)
			{
				ConfigurationBlockManagerBC configBlockManagerBC = new ConfigurationBlockManagerBC(ApplicationModel.Instance, ApplicationModel.Instance);

				CompanyProfileBlockRelationManagerBC relationManagerBC = ManagerBCMapper.Instance.
				GetManagerBC<CompanyProfileBlockRelationManagerBC, CompanyProfileBlockRelation>();

				// The company block is resolved once for the organization and reused for every id,
				// so the lookup cost does not grow with the number of ids.
				IConfigurationBlock companiesBlock = configBlockManagerBC.GetBlock<LormeNix.Administration.ConfigurationBlocks.Elements.CompanyConfigurationBlockElement>(organization);
				foreach (Guid id in companyProfilesIDs)
				{
					// An id without a relation still yields an entry with null details, so the
					// result has exactly one pair per input id, duplicates included.
					yield return new KeyValuePair<Guid, CompanyProfileBlockDetails>(id, relationManagerBC.GetCompanyProfileBlockRelation(id, companiesBlock)?.CompanyProfileBlockDetails);
				}
			}
		}

		/// <summary>
		/// Creates company profile entity.
		/// </summary>
		/// <returns>New created object of company profile type</returns>
		public CompanyProfile CreateCompanyProfile()
		{
			return CompanyProfileManagerBC.CreateEntity();
		}

		/// <summary>
		/// Gets the company profile types.
		/// </summary>
		/// <returns>The collection of the company profile types.</returns>
		public IReadOnlyList<ApplicationSelectionListItem> GetCompanyProfileTypes()
		{
			return ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(
				ApplicationSelectionListCategoryType.CompanyType, false);
		}
	}
}
