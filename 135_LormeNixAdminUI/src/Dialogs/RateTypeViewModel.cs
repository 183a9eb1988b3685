/*
 * Edit dialog state for a single markup or discount rate type. Initialize supplies the entity,
 * GetModel hands it to the savable base for saving, and a successful save publishes a search
 * refresh event.
 */
namespace LormeNix.Admin.UI.Dialogs
{
	using Events;
	using LormeNix.Admin.UI.Services;
	using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
	using LormeNix.Common.UI.ViewModel;
	using LormeNix.Foundation.Validation;
	using LormeNix.Infrastructure.Resources;
	using LormeNix.Infrastructure.UI.Services;
	using Prism.Commands;
	using Prism.Events;
	public class RateTypeViewModel : SavableBaseViewModel
	{
		#region Private Members
		private readonly IEventAggregator _eventAggregator;
		private readonly OperationsCostsManagementService _operationsCostManagementService;
		private bool _isDiscountView;
		private RateType _rateType;
		#endregion

		#region Constructor
		public RateTypeViewModel(IEventAggregator eventAggregator, OperationsCostsManagementService operationsCostsManagementService,
			SavableViewModelDependencies dependencies)
			: base(dependencies)
		{
			this._eventAggregator = eventAggregator;
			this._operationsCostManagementService = operationsCostsManagementService;
		}
		#endregion

		#region Properties
		public bool IsDiscountView
		{
			get { return this._isDiscountView; }
			set
			{
				// Raises PropertyChanged only on an actual change. Title is not announced when
				// this flag flips.
				if (this._isDiscountView != value)
				{
					this._isDiscountView = value;
					this.OnPropertyChanged("IsDiscountView");
				}
			}
		}
		
		public RateType RateType
		{
			get { return this._rateType; }
			set
			{
				// Compares by reference, so assigning the same instance raises no notice.
				if (this._rateType != value)
				{
					this._rateType = value;
					this.OnPropertyChanged("RateType");
				}
			}
		}

		public string Title
		{
			get
			{
				return this._isDiscountView ? Resource.RateType_DiscountTypeDetails : Resource.RateType_MarkUpTypeDetails;
			}
		}
		#endregion

		#region Public Methods
		public void Initialize(RateType rateType)
		{
			// Assigns the field directly without a change notice, so call it before the dialog
			// binds.
			this._rateType = rateType;
		}
		#endregion

		#region Protected Methods
		protected override void PostSave(ResultInfo info)
		{
			// The refresh event is published only when the save succeeded; base.PostSave runs in
			// both cases.
			if (!info.HasError)
			{
				this._eventAggregator.GetEvent<UpdateDedicateSearchEvent>().Publish(new UpdateDedicateSearchEventArgs(this, this.RateType, this.Mode));
			}

			base.PostSave(info);
		}

		protected override object GetModel()
		{
			return this._rateType;
		}
		#endregion
	}
}
