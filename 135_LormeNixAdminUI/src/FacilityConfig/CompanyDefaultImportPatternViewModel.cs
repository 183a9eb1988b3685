/*
 * Wraps one company's default-import-pattern info as a row whose IsDefault checkbox says whether
 * that company defaults to the parent list's current pattern. Changing IsDefault swaps PatternInfo
 * for a copy whose default pattern points at the current pattern or at nothing. The parent list
 * compares these infos against its snapshot to find changes. The toggle command copies one row's
 * flipped state onto the other selected rows.
 */
#region
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Foundation.Utilities;
using Prism.Commands;
#endregion

namespace LormeNix.Admin.UI.FacilityConfig
{
	public class CompanyDefaultImportPatternViewModel :
		ObservableObject
	{
		private readonly CompanyDefaultImportPatternsListViewModel _parent;
		private readonly DelegateCommand _toggleDefaultPatternsCommand;
		private CompanyDefaultImportPatternInfo _patternInfo;
		private bool _isDefault;

		public CompanyDefaultImportPatternViewModel(
			CompanyDefaultImportPatternInfo patternInfo, CompanyDefaultImportPatternsListViewModel parent)
		{
			_parent = parent;
			_toggleDefaultPatternsCommand = new DelegateCommand(ToggleDefaultPatterns);
			SetDefaultPattern(patternInfo);
		}

		public System.Windows.Input.ICommand ToggleDefaultPatternsCommand => _toggleDefaultPatternsCommand;
		public CompanyDefaultImportPatternInfo PatternInfo
		{
			get => _patternInfo;
			private set => SetObject(ref _patternInfo, value);
		}

		public bool IsDefault
		{
			get => _isDefault;
			set
			{
				if (Set(ref _isDefault, value))
				{
					// Runs only when the value really changes: checking stores the current
					// pattern's Id as the default and unchecking stores null, and the parent list
					// sees the replaced info as a change.
					PatternInfo = PatternInfo.DefaultTo(_isDefault ? _parent.CurrentPattern.Id : (System.Guid?)null);
				}
			}
		}

		public override string ToString()
		{
			return PatternInfo.Name;
		}

		internal void SetDefaultPattern(
			CompanyDefaultImportPatternInfo patternInfo)
		{
			PatternInfo = patternInfo;
			// Writes the backing field rather than the IsDefault setter, so loading an info never
			// rewrites it through DefaultTo; the change event is then raised by hand.
			_isDefault = patternInfo.DefaultImportPatternId == _parent.CurrentPattern.Id;
			OnPropertyChanged(() => IsDefault);
		}

		private void ToggleDefaultPatterns()
		{
			// Read before the loop, so every other selected row gets the negation of this row's
			// state, while this row itself is left as it is.
			var oppositeValue = !IsDefault;
			foreach (var otherSelectedCompany in _parent.SelectedCompanies)
			{
				if (!ReferenceEquals(this, otherSelectedCompany))
				{
					otherSelectedCompany.IsDefault = oppositeValue;
				}
			}
		}
	}
}
