/*
 * Helpers for view models: two run a view model's validation and collect its broken rules, either
 * into the caller's list or into a new one. The other two build ListCollectionViews of output
 * languages and unit sets for selection lists. Their data comes from managers resolved through
 * ManagerBCMapper. Each view hides inactive entries through LormeNixOwnershipHelper.IsEntityActive
 * and sorts by DisplayName, ascending.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessLogic.SelectionLists;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.Controls.EntityBrowse;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.ViewModel
{
	public static class ViewModelHelper
	{
		public static bool IsValidViewModel<T> (BaseViewModel<T> viewModel, List<BrokenRule> brokenRules) where T : BaseEntity
		{
			// A null view model counts as valid and leaves brokenRules untouched.
			if (viewModel is null)
			{
				return true;
			}

			viewModel.Validate ();
			if (viewModel.HasErrors)
			{
				// Errors are appended to the caller's list, so broken rules from several view
				// models can be gathered into one list across calls.
				brokenRules.AddRange (viewModel.Errors);
				return false;
			}

			return true;
		}

		public static List<BrokenRule> ValidateViewModel<T> (BaseViewModel<T> viewModel) where T : BaseEntity
		{
			// Stays empty when the view model has no errors.
			List<BrokenRule> brokenRules = new List<BrokenRule> ();

			viewModel.Validate ();
			if (viewModel.HasErrors)
			{
				brokenRules.AddRange (viewModel.Errors);
			}

			return brokenRules;
		}

		#region GetAvailableOutputLanguages(bool allowInheritTargetType, bool forceTestLanguage)

		public static ListCollectionView GetAvailableOutputLanguages (bool allowInheritTargetType, bool forceTestLanguage)
		{
			ReportingLanguageManagerBC reportingLanguageManagerBC = ManagerBCMapper.Instance.GetManagerBC<ReportingLanguageManagerBC, ReportingLanguage> ();
			var collection = reportingLanguageManagerBC.GetAvailableOutputLanguages (allowInheritTargetType, forceTestLanguage);

			// The filter only hides inactive languages in the view; the underlying collection
			// still holds them.
			ListCollectionView lc = new ListCollectionView (collection)
			{
				Filter = LormeNixOwnershipHelper.IsEntityActive,
				SortDescriptions =
				{
					new SortDescription (nameof (ReportingLanguage.DisplayName), ListSortDirection.Ascending)
				}
			};

			return lc;
		}
		#endregion

		public static ListCollectionView GetAvailableOutputUnits (bool allowInheritTargetType)
		{
			// Copying into a new list lets the inherit entry be removed without changing the
			// collection the manager returned.
			List<ReportingUnitSet> collection = new List<ReportingUnitSet> ();

			collection.AddRange (ManagerBCMapper.Instance.GetManagerBC<ReportingUnitSetManagerBC, ReportingUnitSet> ().GetReportingUnitSets ());

			// The inherit option may be included in the returned list,
			// so let's remove it
			if (!allowInheritTargetType)
			{
				for (int i = 0; i < collection.Count; i++)
				{
					var entry = collection [i];
					if (ReportingUnitSetBC.IsInheritItem (entry))
					{
						collection.RemoveAt (i);
						// Only the first inherit entry is removed, and breaking right after
						// RemoveAt means no shifted index is ever read.
						break;
					}
				}
			}

			ListCollectionView lc = new ListCollectionView (collection)
			{
				Filter = LormeNixOwnershipHelper.IsEntityActive,
				SortDescriptions =
				{
					new SortDescription (nameof (ReportingLanguage.DisplayName), ListSortDirection.Ascending)
				}
			};

			return lc;
		}

	}
}
