/*
 * Drives the composite-material setup panel of the add-materials dialog and turns edits made in it
 * into item pricing notifications. The conductor picks it through CanHandle and then calls Handle,
 * which gives the selected composite item to the properties and element child view models along
 * with one shared set of calculators. After that, each DataChangedEvent raised by either child is
 * filtered by sender and republished as an ItemPricingChangedEvent for the current composite item.
 * Cleanup must be called to drop both subscriptions, and the tokens are kept for that purpose.
 */
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Common.UI.ViewModel;
using Prism.Events;
using LormeNix.Common.UI.Events;
using LormeNix.Materials.View;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.View.Composite;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
	public class CompositeSetupUserControlViewModel : MaterialEntryViewModel, IChangeable, ICleanupable, IViewAware<ICompositeSetupUserControl>, IViewModel
	{
		#region Fields

		private readonly ICompositeSetupUserControl _view;
		private readonly IProjectsController _controller;
		private readonly CompositePropertiesViewModel _compositePropertiesViewModel;
		private readonly CompositeElementViewModel _compositeElementViewModel;

		private IMaterialProduct _materialProduct;
		private CompositeItem _compositeItem;
		/// <summary>
		/// Only ever written by the HasChanges setter, which clears it again right after
		/// publishing.
		/// </summary>
		private bool _hasChanges;

		private SubscriptionToken _compositePropertiesChangedEventToken;
		private SubscriptionToken _compositeConfigurationDataChangedEventToken;
		#endregion Fields

		#region Properties

		public ICompositeSetupUserControl View
		{
			get
			{
				return _view;
			}
		}

		public CompositePropertiesViewModel CompositePropertiesViewModel
		{
			get
			{
				return _compositePropertiesViewModel;
			}
		}

		public CompositeElementViewModel CompositeElementViewModel
		{
			get
			{
				return _compositeElementViewModel;
			}
		}

		public IMaterialProduct Material
		{
			get
			{
				return _materialProduct;
			}
		}

		public CompositeItem CompositeItem
		{
			get { return _compositeItem; }
			set { _compositeItem = value; }
		}

		/// <summary>
		/// Accepts only a CompositeItemSelectedMessage whose Material is non-null and implements
		/// IUserdefinedComposite, so any other message is left for the conductor's other view
		/// models.
		/// </summary>
		public override bool CanHandle(MaterialEntryMessage message)
		{
			return message is CompositeItemSelectedMessage
				   && ((CompositeItemSelectedMessage)message).Material != null
				   && ((CompositeItemSelectedMessage)message).Material is IUserdefinedComposite;

		}

		public override void Handle(MaterialEntryMessage message)
		{
            // Relies on CanHandle having accepted the message first, as the conductor does; any
            // other message type throws InvalidCastException here.
            Initialize((CompositeItemSelectedMessage) message);
		}

		#endregion Properties

		#region Constructors

		public CompositeSetupUserControlViewModel(CompositeSetupUserControl view,
												  IEventAggregator events,
												  IProjectsController controller,
												  CompositePropertiesViewModel compositePropertiesViewModel,
												  CompositeElementViewModel compositeElementViewModel)
			: base(events)
		{
			_view = view;
			// Links the view back to this view model.
			_view.ViewModel = this;
			_controller = controller;

			// The filter reads the child view model field when an event is published, so the
			// fields assigned below are already set by the time events arrive. UIThread delivers
			// the handler on the dispatcher thread, and false keeps only a weak reference to the
			// subscriber.
			_compositePropertiesChangedEventToken = Events.GetEvent<DataChangedEvent>().Subscribe(
				args => OnDataChanged(args),
				ThreadOption.UIThread,
				false,
				args => _compositePropertiesViewModel == args.Sender);

			_compositeConfigurationDataChangedEventToken = Events.GetEvent<DataChangedEvent>().Subscribe(
				args => OnDataChanged(args),
				ThreadOption.UIThread,
				false,
				args => _compositeElementViewModel == args.Sender);

			_compositePropertiesViewModel = compositePropertiesViewModel;
			_compositeElementViewModel = compositeElementViewModel;

		}

		#endregion Constructors

		#region Public Interface

		public bool HasChanges
		{
			get { return _hasChanges; }
			// Publishes only when the value is true. The flag is then reset to false with no
			// second notification, so the getter reads false after any set.
			set
			{
				Set("HasChanges", ref _hasChanges, value);
				if (_hasChanges)
				{
					// notify subscribers the name has changed (closing dialog)
					var args = new ItemPricingChangedEventArgs(_compositeItem, true);
					Events.GetEvent<ItemPricingChangedEvent>().Publish(args);
				}
				_hasChanges = false;

			}
		}

		public void Initialize(CompositeItemSelectedMessage message)
		{
			_compositeItem = message.CompositeItem;
			_materialProduct = message.Material;

			// The composite comes from the item's piece, not from the message's Material. If that
			// material is not an IUserdefinedComposite, null is passed to both child view models.
			var compositeMaterial = _compositeItem.CompositePiece.Material as IUserdefinedComposite;
			var calculatorProvider = new DynamicPropertyCalculatorProvider(null);
			// The same calculator set is handed to both children below.
			var calculators = calculatorProvider.GetCalculators(_compositeItem, null);

			_compositePropertiesViewModel.Initialize(compositeMaterial, calculators);
			_compositeElementViewModel.Initialize(compositeMaterial, calculators);

			// Published once on load, with RecalculatePricing true, so listeners price the newly
			// shown item straight away.
			Events.GetEvent<ItemPricingChangedEvent>().Publish(new ItemPricingChangedEventArgs(_compositeItem, true));
		}

		public void Cleanup()
		{
			Events.GetEvent<DataChangedEvent>().Unsubscribe(_compositePropertiesChangedEventToken);
			Events.GetEvent<DataChangedEvent>().Unsubscribe(_compositeConfigurationDataChangedEventToken);

			// Of the two child view models, only the element view model gets a Cleanup call here.
			_compositeElementViewModel.Cleanup();
		}

		#endregion Public Interface

		#region Private Interface

		private void OnDataChanged(DataChangedEventArgs args)
		{
            // The flag is passed as the third constructor argument, so it sets
            // CompositeMaterialPropertyUpdated, while RecalculatePricing is always true. For
            // example, an edit in the element view model publishes (item, true, false).
            var recalculatePricing = args.Sender is CompositePropertiesViewModel;
            var pricingChangedArgs = new ItemPricingChangedEventArgs(_compositeItem, true, recalculatePricing);

			Events.GetEvent<ItemPricingChangedEvent>().Publish(pricingChangedArgs);
		}
		#endregion Private Interface

	}
}
