/*
 * Defines a user control whose DataContext is a BusinessLevelModifierViewModel, plus that view
 * model, which links a configuration block to a navigation item. After construction,
 * InitializeConfigurationBlock must be called to load the block for the item's organization and to
 * set IsLocal. Until then ConfigurationBlock is null, OrganizationId is Guid.Empty and
 * ModifyOrganizationCommand does nothing. Running the command publishes an
 * OrganizationChangedEvent that carries the block's organization and the item's key.
 */
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Foundation.UI.ViewModel;
using System.Linq;
using System.Windows.Controls;

namespace LormeNix.Common.UI.Navigation
{
    /// <summary>
    /// Interaction logic for BusinessLevelModifier.xaml
    /// </summary>
    public partial class BusinessLevelModifier : UserControl
    {
        public BusinessLevelModifier()
        {
            InitializeComponent();
        }

        public BusinessLevelModifierViewModel ViewModel
        {
            get { return (BusinessLevelModifierViewModel)DataContext; }
            set { if (value != DataContext) { DataContext = value; } }
        }
    }

    public sealed class BusinessLevelModifierViewModel : EmptyViewModel
    {
        private readonly Prism.Events.IEventAggregator _eventAggregator;
        readonly Prism.Commands.DelegateCommand _modifyOrganizationCommand;
        readonly NavigationItem _navigationItem;
        bool _isLocal;
        IConfigurationBlock _block;

        public System.Windows.Input.ICommand ModifyOrganizationCommand
        {
            get
            {
                return _modifyOrganizationCommand;
            }
        }

        public bool IsLocal
        {
            get
            {
                return _isLocal;
            }

            set
            {
                Set(ref _isLocal, value, () => IsLocal);
            }
        }

        public IConfigurationBlock ConfigurationBlock
        {
            get
            {
                return _block;
            }

            private set
            {
                SetObject(ref _block, value, () => ConfigurationBlock);
            }
        }
        
        public System.Guid OrganizationId
        {
            get
            {
                return _block == null ? System.Guid.Empty : _block.OrganizationId;
            }
        }

        public void InitializeConfigurationBlock(System.Type configurationBlockElementType)
        {
            this.ConfigurationBlock = ConfigurationBlockManagerBC.Instance.GetBlock(configurationBlockElementType, _navigationItem.Organization.Id);

            // Example: with three facilities, a block owned by organization A and a navigation
            // item for organization B, IsLocal becomes false. With one facility, or a block
            // without an organization, IsLocal is true whoever owns the block.
            if (_block?.Organization != null)
            {
                // Facilities are counted again on every call through OrganizationManagerBC, and
                // only entries whose IsFacility is true are counted.
                var facilityCount = Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>().GetFacilities().Count(f => f.IsFacility == true);

                if (facilityCount > 1)
                {
                    this.IsLocal = _block.Organization.Id == _navigationItem.Organization.Id;
                    return;
                }

            }

            this.IsLocal = true;
        }

        private void ModifyOrganization()
        {
            if (_block != null)
            {
                _eventAggregator.GetEvent<Events.OrganizationChangedEvent>().Publish(new Events.OrganizationChangedEventArgs(this, _block.Organization, _navigationItem.Key));
            }
        }

        public BusinessLevelModifierViewModel(Prism.Events.IEventAggregator eventAggregator, NavigationItem navigationItem)
        {
            if (eventAggregator == null)
            {
                throw new System.ArgumentNullException(nameof(eventAggregator));
            }

            if (navigationItem == null)
            {
                throw new System.ArgumentNullException(nameof(navigationItem));
            }

            _eventAggregator = eventAggregator;
            _navigationItem = navigationItem;
            // The command is built without a can-execute delegate, so it is always enabled. The
            // null check in ModifyOrganization covers the time before a block is loaded.
            _modifyOrganizationCommand = new Prism.Commands.DelegateCommand(ModifyOrganization);
        }
    }
}
