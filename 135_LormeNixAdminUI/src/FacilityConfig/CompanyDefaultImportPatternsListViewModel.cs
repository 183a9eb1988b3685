/*
 * Edits which companies default to one import pattern and saves the edits back to company
 * profiles. The constructor loads every company's default-pattern info once, keeps it as a
 * set-based snapshot, and builds one row per company sorted by name. Rows change their own
 * PatternInfo, and any row whose info is no longer in the snapshot counts as changed. SaveChanges
 * writes only those rows, under an edit lock and after a refresh. DiscardChanges puts snapshot
 * infos back into changed rows.
 */
#region
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Fusion.Resources;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Infrastructure.ManagerBC;
#endregion

namespace LormeNix.Admin.UI.FacilityConfig
{
	public class CompanyDefaultImportPatternsListViewModel :
		ObservableObject
	{
		private readonly MgmtScheme _currentPattern;
		private readonly ObservableCollection<CompanyDefaultImportPatternViewModel> _selectedCompanies = new ObservableCollection<CompanyDefaultImportPatternViewModel>();
		private readonly IAdminController _controller;
		/// <summary>
		/// Baseline as loaded; Contains here decides whether a row changed, so it depends on how
		/// CompanyDefaultImportPatternInfo defines equality and hashing.
		/// </summary>
		private readonly HashSet<CompanyDefaultImportPatternInfo> _customerPatternsInfo;
		private readonly ObservableCollection<CompanyDefaultImportPatternViewModel> _companyDefaults;

		public CompanyDefaultImportPatternsListViewModel(MgmtScheme currentPattern, IAdminController controller)
		{
			if (currentPattern == null)
			{
				throw new ArgumentNullException(nameof(currentPattern));
			}
			if (controller == null)
			{
				throw new ArgumentNullException(nameof(controller));
			}
			_currentPattern = currentPattern;
			_controller = controller;
			var companyProfileManager = ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>();
			var customerInfos = companyProfileManager.GetByDefaultImportPatternInfo();
			_customerPatternsInfo = new HashSet<CompanyDefaultImportPatternInfo>(customerInfos);
			// Rows are built from the same infos as the snapshot, so each row starts out
			// unchanged.
			_companyDefaults = new ObservableCollection<CompanyDefaultImportPatternViewModel>(
				customerInfos.OrderBy(ti => ti.Name).Select(ti => new CompanyDefaultImportPatternViewModel(ti, this)));
		}

		public MgmtScheme CurrentPattern => _currentPattern;
		public ObservableCollection<CompanyDefaultImportPatternViewModel> CompanyDefaults => _companyDefaults;
		public ObservableCollection<CompanyDefaultImportPatternViewModel> SelectedCompanies => _selectedCompanies;

		public void ClearDefaults()
		{
			foreach (var defaultPatternVM in _companyDefaults)
			{
				// Each setter call that changes a value also rewrites that row's PatternInfo with
				// a null default, which marks it changed.
				defaultPatternVM.IsDefault = false;
			}
		}

		public void DiscardChanges()
		{
			foreach (var defaultViewModel in _companyDefaults)
			{
				if (_customerPatternsInfo.Contains(defaultViewModel.PatternInfo))
				{
					continue;
				}

				// First throws if no snapshot entry has this company id; rows come from the
				// snapshot, so one exists for each.
				var prevInfo = _customerPatternsInfo.First(ti => ti.CompanyProfileId == defaultViewModel.PatternInfo.CompanyProfileId);
				defaultViewModel.SetDefaultPattern(prevInfo);
			}
		}

		public void SaveChanges()
		{
			IEnumerable<CompanyDefaultImportPatternInfo> changedPatterns = GetChanges();
			List<string> failedCustomers = new List<string>();
			CompanyProfileManagerBC managerBC = ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>();
			foreach (var defaultPattern in changedPatterns)
			{
				// Stays false if the company is missing, the edit lock is not granted, the update
				// reports errors, or a concurrent edit left a different value.
				bool saveSuccess = false;
				CompanyProfile company = managerBC.Get(defaultPattern.CompanyProfileId);
				if (company != null)
				{
					var lockInfo = LockHelper.LockEntity(company.Id, "", company.GetType(), 1, company.Name);
					if (lockInfo.IsEditLock)
					{
						// Reloads the company so the comparisons below use the server's current
						// values, not the cached ones.
						_controller.RefreshModels(new[] { company });
						// Another user changed the default since loading. The edit counts as saved
						// only if the server already holds the wanted value; otherwise nothing is
						// overwritten.
						if (ServerVersionChanged(company))
						{
							if (company.DefaultImportPatternId == defaultPattern.DefaultImportPatternId)
							{
								saveSuccess = true;
							}
						}
						else if (company.DefaultImportPatternId != defaultPattern.DefaultImportPatternId)
						{
							CompanyProfile clone = (CompanyProfile)company.Clone();
							clone.DefaultImportPatternId = defaultPattern.DefaultImportPatternId;
                            // Update returns a sequence of problems, and an empty result means
                            // success; the clone is sent so the cached company is not mutated.
                            saveSuccess = !managerBC.Update(clone).Any();
						}
						// Unlocks only inside the branch that acquired the edit lock.
						LockHelper.UnlockEntity(lockInfo);
					}
				}
				if (!saveSuccess)
				{
					failedCustomers.Add(defaultPattern.Name);
				}
			}

			if (failedCustomers.Any())
			{
				// Failed company names are joined with the current culture's list separator plus a
				// space, for example "A, B" under a comma separator.
				MessageBoxEx.ShowErrorMessage(Resource.CompanyProfile_DefaultImportPatternsCouldNotBeSaved + Environment.NewLine + Environment.NewLine + string.Join(CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ", failedCustomers));
			}
		}

		private IEnumerable<CompanyDefaultImportPatternInfo> GetChanges()
		{
			// ToList evaluates the query once, so SaveChanges works on a fixed list.
			var changedPatterns = _companyDefaults.Select(vm => vm.PatternInfo).Where(ti => !_customerPatternsInfo.Contains(ti)).ToList();
			return changedPatterns;
		}

		private bool ServerVersionChanged(CompanyProfile company)
		{
			var prevPattern = _customerPatternsInfo.FirstOrDefault(ti => ti.CompanyProfileId == company.Id);
			if (prevPattern != null)
			{
				return prevPattern.DefaultImportPatternId != company.DefaultImportPatternId;
			}
			// A company with no snapshot entry is treated as changed on the server, so it is never
			// written.
			return true;
		}
	}
}
