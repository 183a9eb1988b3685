namespace LormeNix.Admin.UI.Dialogs
{
	using System.ComponentModel;
	using System.Windows.Data;
	using System.Windows.Input;
	using LormeNix.Admin.UI.Services;
	using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
	using LormeNix.Common.UI.ViewModel;
	using LormeNix.Foundation.UI.Controls;
	using LormeNix.Foundation.UI.ViewModel;
	using LormeNix.Foundation.Validation;
	using Prism.Commands;
	using InfrastructureResource = LormeNix.Infrastructure.Resources.Resource;

	/// <summary>
	/// Edit dialog for one tax rate type: its name, authority, options and dated rates. The rules
	/// NameUniqueValidationRule and EffectiveDateUniqueValidationRule read TaxRateType from it.
	/// </summary>
	public class TaxRateTypeDetailsViewModel : SavableBaseViewModel
	{
		private readonly OperationsCostsManagementService _operationsCostManagementService;
		private readonly DelegateCommand _addEffectiveDateCommand;
		private readonly DelegateCommand<TaxRateTypeEffectiveDate> _removeEffectiveDateCommand;
		private readonly DelegateCommand _setActiveStatusCommand;
		private TaxRateType _taxRateType;
		private ListCollectionView _effectiveDatesView;

		public TaxRateTypeDetailsViewModel(OperationsCostsManagementService operationsCostsManagementService, SavableViewModelDependencies dependencies)
			: base(dependencies)
		{
			_operationsCostManagementService = operationsCostsManagementService;
			_addEffectiveDateCommand = new DelegateCommand(AddEffectiveDate);
			_removeEffectiveDateCommand = new DelegateCommand<TaxRateTypeEffectiveDate>(RemoveEffectiveDate);
			_setActiveStatusCommand = new DelegateCommand(SetActiveStatus);
		}

		public TaxRateType TaxRateType
		{
			get { return _taxRateType; }
		}

		public ListCollectionView EffectiveDatesView
		{
			get { return _effectiveDatesView; }
		}

		public ICommand AddEffectiveDateCommand
		{
			get { return _addEffectiveDateCommand; }
		}

		public ICommand RemoveEffectiveDateCommand
		{
			get { return _removeEffectiveDateCommand; }
		}

		public ICommand SetActiveStatusCommand
		{
			get { return _setActiveStatusCommand; }
		}

		/// <summary>
		/// Set before the window binds; the dates are listed oldest first.
		/// </summary>
		public void Initialize(TaxRateType taxRateType)
		{
			_taxRateType = taxRateType;
			if (_taxRateType != null)
			{
				_effectiveDatesView = new ListCollectionView(_taxRateType.EffectiveDates);
				_effectiveDatesView.SortDescriptions.Add(new SortDescription("EffectiveDate", ListSortDirection.Ascending));
				_effectiveDatesView.MoveCurrentToFirst();
			}
		}

		protected override object GetModel()
		{
			return _taxRateType;
		}

		private void AddEffectiveDate()
		{
			if (_taxRateType != null)
			{
				var effectiveDate = _operationsCostManagementService.CreateNewTaxRateTypeEffectiveDate(_taxRateType);
				if (effectiveDate != null)
				{
					_operationsCostManagementService.AddTaxRateTypeEffectiveDate(_taxRateType, effectiveDate);
					_effectiveDatesView?.MoveCurrentTo(effectiveDate);
				}
			}
		}

		/// <summary>
		/// The business rule is checked before the user is asked; a refusal shows its message.
		/// </summary>
		private void RemoveEffectiveDate(TaxRateTypeEffectiveDate selectedEffectiveDate)
		{
			if (selectedEffectiveDate != null)
			{
				BrokenRule brokenRule = _operationsCostManagementService.CanRemoveTaxRateTypeEffectiveDate(_taxRateType, selectedEffectiveDate);
				if (brokenRule == null)
				{
					if (MessageBoxEx.ShowConfirmationMessage(InfrastructureResource.TaxRateType_EffectiveDate_Remove_Confirm, InfrastructureResource.Message_Confirmation_Title) == MessageBoxEx.ResultValue.Yes)
					{
						_operationsCostManagementService.RemoveTaxRateTypeEffectiveDate(_taxRateType, selectedEffectiveDate);
					}
				}
				else
				{
					MessageBoxEx.ShowErrorMessage(InfrastructureResource.ResourceManager.GetString(brokenRule.MessageOrMessageID) ?? brokenRule.MessageOrMessageID);
				}
			}
		}

		/// <summary>
		/// A saved tax rate type that is in use can't be set inactive: the user is told and it
		/// stays active.
		/// </summary>
		private void SetActiveStatus()
		{
			if (_taxRateType != null && !_taxRateType.IsActive && Mode == Mode.Edit && _operationsCostManagementService.IsTaxRateTypeInUsed(_taxRateType))
			{
				MessageBoxEx.ShowErrorMessage(InfrastructureResource.TaxRateType_Active_SetInUsedObjectToInactive);
				_taxRateType.IsActive = true;
			}
		}
	}
}
