/*
 * Shows a bill-of-materials material group taken from the controller's cloned selected entity, and
 * lets pricing fields on it be edited. The constructor decides whether pricing fields are shown,
 * based on the current user's privilege for the current project's facility. It then stores a
 * snapshot of the group's pricing through SetOldPricing. Each pricing edit reads the old value of
 * the edited field from that snapshot, passes it to the controller's pricing engine, and takes a
 * new snapshot. A PricingChangedEvent for the same shell also refreshes the snapshot. Cleanup must
 * run to drop the event subscription.
 */
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Shared;
using Prism.Commands;
using Prism.Events;
using System.Windows;
using System.Windows.Input;
using PrivilegeOperationType = LormeNix.Infrastructure.Entity.Privilege;

namespace LormeNix.Projects.UI.BillOfMaterials
{
	public class BOMMaterialGroupOverviewViewModel : OverviewWithPricingViewModel, ICleanupable
	{
		private readonly BOMMaterialGroup _bomMaterialGroup;
		private readonly SubscriptionToken _pricingChangedToken;
		private readonly DelegateCommand<object> _pricingChangedCommand;
		/// <summary>
		/// Starts as Collapsed, and the constructor changes it only when the privilege check
		/// passes.
		/// </summary>
		private readonly Visibility _pricingFieldsVisibility = Visibility.Collapsed;

		public BOMMaterialGroupOverviewViewModel(IEventAggregator eventAggregator, IProjectsController controller,Services.IStructureService structureService) : base(eventAggregator, controller,structureService)
		{
			// The cast throws if the cloned selected entity is not a BOMMaterialGroup.
			_bomMaterialGroup = (BOMMaterialGroup)_controller.ClonedSelectedEntity;
			_pricingChangedCommand = new DelegateCommand<object>(OnPricingChangedCommand);

			// The filter passes only events raised for this controller's shell. The final false
			// makes Prism hold the handler by a weak reference. The token is kept so Cleanup can
			// unsubscribe.
			_pricingChangedToken = _eventAggregator.GetEvent<PricingChangedEvent>().Subscribe(
				OnRecalculation, ThreadOption.UIThread, false, args => args.ShellId == _controller.ShellId);

			var facility = _controller.CachedCurrentProject.Facility;			
			var currentUserPrivileges = ProjectsController.GetCurrentUserPrivilege(ProjectManagement.BusinessEntities.SecurityLogic.ProjectManagementPermission.ViewDetailsAndPricingDetailsOfTransaction, facility);
			// A bitwise test that passes only when every bit of Read is set in the user's
			// privileges; other bits make no difference.
			if (((int)currentUserPrivileges & (int)PrivilegeOperationType.Read) == (int)PrivilegeOperationType.Read)
				_pricingFieldsVisibility = Visibility.Visible;			
			// Runs after the group field is set, so the first edit compares against the group's
			// pricing as loaded.
			SetOldPricing(BOMMaterialGroup);
		}

		public ICommand PricingChangedCommand { get { return _pricingChangedCommand; } }
		public Visibility PricingFieldsVisibility { get { return _pricingFieldsVisibility; } }

		public BOMMaterialGroup BOMMaterialGroup { get { return _bomMaterialGroup; } }

		public override void Cleanup()
		{
			base.Cleanup();
			// Uses the token stored in the constructor to stop recalculations reaching this
			// instance.
			_eventAggregator.GetEvent<PricingChangedEvent>().Unsubscribe(_pricingChangedToken);
		}

		private void OnPricingChangedCommand(object parameter)
		{
			// A null parameter is ignored, so nothing is priced.
			if (parameter != null)
			{
				var target = (PricingFields)parameter;
				// The PricingFields name is used to find a property on OldPricing by reflection.
				// That property must exist and hold a decimal for the lookup and the cast to
				// succeed.
				var oldValue = (decimal)OldPricing.GetType().GetProperty(target.ToString()).GetValue(OldPricing, null);
				_controller.PricingEngine.SetPrice(target, OrderTransaction, BOMMaterialGroup, oldValue);
				// Taking a new snapshot makes the just-applied price the old value for the next
				// edit.
				SetOldPricing(BOMMaterialGroup);
			}
		}

		private void OnRecalculation(PricingChangedEventArgs args)
		{
			// The event arguments are not used; the shell filter in the subscription has already
			// selected the events.
			SetOldPricing(BOMMaterialGroup);
		}
	}
}
