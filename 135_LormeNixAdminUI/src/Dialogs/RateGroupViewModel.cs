/*
 * Edit dialog state for a markup or discount rate group. Initialize loads the group and builds two
 * sorted views: the group's effective dates, and the rate types of whichever date is current. The
 * commands add or remove dates and rate types through OperationsCostsManagementService, rebuilding
 * the rate type view whenever the selected date changes. After a successful save, other groups
 * that are still marked as default are cleared, and a search refresh event is published.
 */
namespace LormeNix.Admin.UI.Dialogs
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Data;
	using System.Windows.Input;
	using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
	using LormeNix.Administration.Resources;
	using LormeNix.Admin.UI.Events;
	using LormeNix.Admin.UI.Services;
	using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
	using LormeNix.Common.BusinessEntities.FeatureSuppression;
	using LormeNix.Common.UI.FeatureSuppression;
	using LormeNix.Common.UI.ViewModel;
	using LormeNix.Foundation.UI.Controls;
	using LormeNix.Foundation.Validation;
	using LormeNix.Infrastructure.Entity;
	using LormeNix.Infrastructure.UI.Services;
	using Prism.Commands;
	using Prism.Events;
	using InfrastructureResource = LormeNix.Infrastructure.Resources.Resource;
	public class RateGroupViewModel : SavableBaseViewModel
	{
		#region Private Members
		private readonly IEventAggregator _eventAggregator;
		private readonly OperationsCostsManagementService _operationsCostManagementService;
		private readonly DelegateCommand _addRateGroupEffectiveDateCommand;
		private readonly DelegateCommand<RateGroupEffectiveDate> _removeRateGroupEffectiveDateCommand;
		private readonly DelegateCommand<RateGroupEffectiveDate> _addRateTypeCommand;
		private readonly DelegateCommand<IList> _removeRateTypeCommand;
		private readonly DelegateCommand<RateGroupEffectiveDate> _effectiveDatesSelectionChangedCommand;
		/// <summary>
		/// Shell id passed on to the available rate types dialog in AddRateType.
		/// </summary>
		private readonly Guid _shellId;
		private bool _isDiscountView;
		private bool _displayWorkUnitRate;
		private ListCollectionView _effectiveDatesView;
		private ListCollectionView _rateTypesForEachEffectiveDateView;
		private RateGroup _rateGroup;
		private IList<RateGroup> _rateGroups;
		private Organization _organization;
		#endregion

		#region Constructor
		public RateGroupViewModel(IEventAggregator eventAggregator, OperationsCostsManagementService operationsCostsManagementService,
			Guid shellId, SavableViewModelDependencies dependencies)
			: base(dependencies)
		{
			this._eventAggregator					= eventAggregator;
			this._operationsCostManagementService	= operationsCostsManagementService;
			this._shellId							= shellId;
			this._addRateGroupEffectiveDateCommand	= new DelegateCommand(this.AddRateGroupEffectiveDate);
			this._removeRateGroupEffectiveDateCommand	= new DelegateCommand<RateGroupEffectiveDate>(this.RemoveRateGroupEffectiveDate);
			this._addRateTypeCommand				= new DelegateCommand<RateGroupEffectiveDate>(this.AddRateType);
			this._removeRateTypeCommand				= new DelegateCommand<IList>(this.RemoveRateType);
			this._effectiveDatesSelectionChangedCommand	= new DelegateCommand<RateGroupEffectiveDate>(this.EffectiveDatesSelectionChanged);
		}
		#endregion

		#region Properties
		public ListCollectionView EffectiveDatesView
		{
			get { return this._effectiveDatesView; }
			// SetObject raises PropertyChanged, so replacing this view makes the grid rebind to
			// another date's rate types.
			set { this.SetObject(ref this._effectiveDatesView, value, "EffectiveDatesView"); }
		}
		
		public ListCollectionView RateTypesForEachEffectiveDateView
		{
			get { return this._rateTypesForEachEffectiveDateView; }
			set { this.SetObject(ref this._rateTypesForEachEffectiveDateView, value, "RateTypesForEachEffectiveDateView"); }
		}

		public bool DisplayWorkUnitRate
		{
			// Set only inside Initialize and never announced, so it reflects IsDiscountView as it
			// stood when Initialize ran.
			get { return this._displayWorkUnitRate; }
		}

		public bool IsDiscountView
		{
			get { return this._isDiscountView; }
			set { this.Set(ref this._isDiscountView, value, "IsDiscountView"); }
		}
		
		public RateGroup RateGroup
		{
			get { return this._rateGroup; }
			set { this.SetObject(ref this._rateGroup, value, "RateGroup"); }
		}

		public string Title
		{
			get
			{
				// Chooses between the discount and markup captions by IsDiscountView. This
				// property raises no change notice of its own when that flag changes.
				return this._isDiscountView 
					? Resource.RateGroup_DiscountGroupDetails 
					: Resource.RateGroup_MarkUpGroupDetails;
			}
		}

		public string DefaultGroupForOrganization
		{
			get
			{
				// Puts the organization's name into the caption format. A null organization gives
				// a null argument, which string.Format renders as empty text.
				return string.Format(this._isDiscountView
					? Resource.RateGroup_DefaultDiscountGroup 
					: Resource.RateGroup_DefaultMarkUpGroup, this._organization?.Name);
			}
		}

		#region Commands
		public ICommand AddRateGroupEffectiveDateCommand
		{
			get { return this._addRateGroupEffectiveDateCommand; }
		}
		
		public ICommand RemoveRateGroupEffectiveDateCommand
		{
			get { return this._removeRateGroupEffectiveDateCommand; }
		}
		
		public ICommand AddRateTypeCommand
		{
			get { return this._addRateTypeCommand; }
		}
		
		public ICommand RemoveRateTypeCommand
		{
			get { return this._removeRateTypeCommand; }
		}

		public ICommand EffectiveDatesSelectionChangedCommand
		{
			get { return this._effectiveDatesSelectionChangedCommand; }
		}
		#endregion Commands

		#endregion Properties

		#region Public Methods
		/// <summary>
		/// Assigns the fields directly, so no PropertyChanged is raised; call it before the dialog
		/// binds. Set IsDiscountView first, because the work unit flag is computed from it here.
		/// With a null group, both views stay null and the work unit flag stays false.
		/// </summary>
		public void Initialize(RateGroup rateGroup, IList<RateGroup> rateGroups, Organization organization)
		{
			this._rateGroup = rateGroup;
			this._rateGroups = rateGroups;
			this._organization = organization;

			if (this._rateGroup != null)
			{
				this._effectiveDatesView = new ListCollectionView(this._rateGroup.GetEffectiveDates());
				// Sorts ascending and then makes the earliest effective date current, so the
				// dialog opens on that date's rate types.
				this._effectiveDatesView.SortDescriptions.Add(new System.ComponentModel.SortDescription("EffectiveDate", System.ComponentModel.ListSortDirection.Ascending));
				this._effectiveDatesView.MoveCurrentToFirst();

				RateGroupEffectiveDate selectedEffectiveDate = _effectiveDatesView.CurrentItem as RateGroupEffectiveDate;
				if (selectedEffectiveDate != null)
				{
					this._rateTypesForEachEffectiveDateView = new ListCollectionView(selectedEffectiveDate.RateGroupEffectiveDateTypes);
					// Orders the rate types alphabetically by the name of their RateType, matching
					// the ordering that EffectiveDatesSelectionChanged applies.
					this._rateTypesForEachEffectiveDateView.SortDescriptions.Add(new System.ComponentModel.SortDescription("RateType.Name", System.ComponentModel.ListSortDirection.Ascending));

					if (this._rateTypesForEachEffectiveDateView.MoveCurrentToFirst() && this._rateTypesForEachEffectiveDateView.CurrentItem != null)
					{
						this.EffectiveDatesSelectionChanged(this._rateTypesForEachEffectiveDateView.CurrentItem as RateGroupEffectiveDate);
					}
				}
				var suppressor = new FeatureSuppressionSettingsHelper();
				// Work unit rates appear only for markup groups, and only when that feature is not
				// suppressed at organization level or above. A discount group always gets false.
				this._displayWorkUnitRate = !this._isDiscountView && !suppressor.GetIsControlSuppressedAboveLevel(null, FeatureSuppressionTypes.WorkUnitRates, FeatureSuppressionLevel.Organization);
			}
		}
		#endregion

		#region Protected Methods

		protected override object GetModel()
		{
			return this._rateGroup;
		}

		/// <summary>
		/// base.PostSave runs whether or not the save failed. The default-group cleanup and the
		/// search refresh event run only on success.
		/// </summary>
		protected override void PostSave(ResultInfo info)
		{
			// Only save the IsDefault properties when there is no error.
			if (!info.HasError)
			{
				// Only one group may remain default. When this group was saved as default, every
				// other group in the list still flagged IsDefault is updated to non-default, one
				// by one.
				if (this._rateGroup.IsDefault)
				{
					CommonService commonService = null;
					foreach (RateGroup rg in this._rateGroups.Where
						( (RateGroup rateGroup) => (rateGroup.Id != this._rateGroup.Id && rateGroup.IsDefault)))
					{
						// when the removal of the current context's IsDefault occured, the old default may still be in memory
						// so it has a chance to mess the updating, since the updating is based on the rateGroup in the db.
						// therefore, here we create a clone.
						RateGroup clone = rg.Clone() as RateGroup;
						clone.IsDefault = false;
						// The CommonService is created lazily, only when at least one other
						// default group needs updating.
						if (commonService == null)
						{
							commonService = new CommonService();
						}
						commonService.Update(clone);
					}
				}

				// Lets the search list refresh with the saved group and the current edit mode.
				this._eventAggregator.GetEvent<UpdateDedicateSearchEvent>().Publish(new UpdateDedicateSearchEventArgs(this, this.RateGroup, this.Mode));
			}

			base.PostSave(info);
		}
		#endregion

		#region Private Methods
		private void AddRateGroupEffectiveDate()
		{
			// Does nothing until Initialize has built the effective dates view for a non-null
			// group.
			if (this._rateGroup != null && this.EffectiveDatesView != null)
			{
				RateGroupEffectiveDate effectiveDate = _operationsCostManagementService.CreateRateGroupEffectiveDate(this._rateGroup, this._effectiveDatesView);

				// A null result from CreateRateGroupEffectiveDate means no date is created, so
				// nothing is added or selected.
				if (effectiveDate != null)
				{
					this._operationsCostManagementService.AddRateGroupEffectiveDate(this._rateGroup, effectiveDate);
					// Makes the new date current so that it is selected in the dates list.
					this.EffectiveDatesView.MoveCurrentTo(effectiveDate);
					this.RateTypesForEachEffectiveDateView.MoveCurrentToFirst();
				}
			}
		}
		
		private void RemoveRateGroupEffectiveDate(RateGroupEffectiveDate selectedEffectiveDate)
		{
			if (selectedEffectiveDate != null)
			{
				// The service checks the removal first. A broken rule skips the confirmation and
				// shows its message instead, translated through GetResourceString.
				BrokenRule brokenrule = this._operationsCostManagementService.CanRemoveRateGroupEffectiveDate(this._rateGroup, selectedEffectiveDate);

				if (brokenrule == null)
				{
					// The date is removed only after the user answers Yes; any other answer leaves
					// it in place.
					if (MessageBoxEx.ShowConfirmationMessage(Resource.RateGroup_EffectiveDate_Remove_Confirm, InfrastructureResource.Message_Confirmation_Title) == MessageBoxEx.ResultValue.Yes)
					{
						this._operationsCostManagementService.RemoveRateGroupEffectiveDate(this._rateGroup, selectedEffectiveDate);
					}
				}
				else
				{
					MessageBoxEx.ShowErrorMessage(GetResourceString(brokenrule.MessageOrMessageID));
				}
			}
		}

		private void AddRateType(RateGroupEffectiveDate selectedEffectiveDate)
		{
			// Opens the rate type picker for the chosen date. A null or empty result means nothing
			// was picked, and nothing changes.
			EntityCollection<RateGroupEffectiveDateTypes> addedRateTypes =
				this._operationsCostManagementService.ShowAvailableRateTypesDialog(selectedEffectiveDate, this._rateGroup, this._shellId);

			if (addedRateTypes != null && addedRateTypes.Count > 0)
			{
				this._operationsCostManagementService.AddRateTypes(selectedEffectiveDate, addedRateTypes.ToArray());
				// Selects the last added rate type so that the new row is visible as current.
				this.RateTypesForEachEffectiveDateView.MoveCurrentTo(addedRateTypes.Last());
			}
		}

		/// <summary>
		/// rateTypeList holds the grid's selected rows. They are removed from whichever effective
		/// date is current in the dates view, not from a date passed in.
		/// </summary>
		private void RemoveRateType(IList rateTypeList)
		{
			RateGroupEffectiveDate selectedEffectiveDate = this.EffectiveDatesView.CurrentItem as RateGroupEffectiveDate;

			// The confirmation prompt is shown only when at least one row is selected and a date
			// is current. The conditions short-circuit, so no prompt appears otherwise.
			if (rateTypeList != null && rateTypeList.Count > 0 && selectedEffectiveDate != null &&
				(MessageBoxEx.ShowConfirmationMessage(Resource.RateGroup_Remove_RateType, InfrastructureResource.Message_Confirmation_Title) == MessageBoxEx.ResultValue.Yes))
			{
				// Copies the untyped selection into a typed array for RemoveRateTypes. For
				// example, three selected rows produce an array of length 3.
				RateGroupEffectiveDateTypes[] rateTypes = new RateGroupEffectiveDateTypes[rateTypeList.Count];
				rateTypeList.CopyTo(rateTypes, 0);
				this._operationsCostManagementService.RemoveRateTypes(selectedEffectiveDate, rateTypes);
			}
		}

		private void EffectiveDatesSelectionChanged(RateGroupEffectiveDate currentEffectiveDate)
		{
			// A null selection, such as while the list is clearing, keeps the previous rate type
			// view as it is.
			if (currentEffectiveDate != null)
			{
				// must be discard first
				// or the Rate Types selected in previouse select Effective Date will also be listed here.
				this.RateTypesForEachEffectiveDateView = new ListCollectionView(currentEffectiveDate.RateGroupEffectiveDateTypes);
				this.RateTypesForEachEffectiveDateView.SortDescriptions.Add(new System.ComponentModel.SortDescription("RateType.Name", System.ComponentModel.ListSortDirection.Ascending));
				this.RateTypesForEachEffectiveDateView.MoveCurrentToFirst();
			}
		}

		/// <summary>
		/// Translates the three known broken-rule keys into their localized resource text. Any
		/// other key is returned unchanged and shown as-is. For example,
		/// "RateGroup_EffectiveDate_NotUnique" becomes the NotUnique resource string.
		/// </summary>
		private string GetResourceString(string resKey)
		{
			if (resKey == "RateGroup_EffectiveDate_CannotRemoveTheOnlyLeft")
			{
				resKey = Resource.RateGroup_EffectiveDate_CannotRemoveTheOnlyLeft;
			}
			else if (resKey == "RateGroup_EffectiveDate_NotUnique")
			{
				resKey = Resource.RateGroup_EffectiveDate_NotUnique;
			}
			else if (resKey == "RateGroup_EffectiveDate_Invalid")
			{
				resKey = Resource.RateGroup_EffectiveDate_Invalid;
			}

			return resKey;
		}
		#endregion
	}
}
