/*
 * Lets the user choose whether a bundle group's production child is selected and which single
 * delivery-type child (delivery group or banding pack), if any, is selected. The constructor reads
 * the current IsSelected flags of the group's child group nodes into local fields. The window
 * binds to and edits only those fields. Only OnOK writes them back to the child nodes, so closing
 * the window without OK leaves the nodes as they were.
 */
using System.Linq;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;

namespace LormeNix.Management.Common.UI.UserControls
{
    public class BundleSelectionWindowViewModel : EmptyViewModel
    {
        private readonly DelegateCommand _okCommand;
        private readonly ImportGroupNode _bundleGroupNode;
        private bool _productionGroup;
        private bool _deliveryGroup;
        private DeliveryBundleOption _deliveryOption;

        /// <summary>
        /// The view model keeps this node and reads its children again in OnOK, so the node passed
        /// in is the one that gets modified.
        /// </summary>
        public BundleSelectionWindowViewModel(ImportGroupNode bundleGroupNode)
        {
            _bundleGroupNode = bundleGroupNode;

            _okCommand = new DelegateCommand(OnOK);

            _productionGroup = false;
            _deliveryOption = DeliveryBundleOption.None;

            foreach (ImportGroupNode node in _bundleGroupNode.ChildImportTemplateNodes.OfType<ImportGroupNode>())
            {
                // A selected delivery or banding-pack child sets the option, so if both are
                // selected, whichever comes later in ChildImportTemplateNodes wins.
                if (node.NodeTypeId == MgmtSchemeManagerBC.NodeTypeId_BundleProduction && node.IsSelected)
                    _productionGroup = node.IsSelected;
                else
                if (node.NodeTypeId == MgmtSchemeManagerBC.NodeTypeId_BundleDelivery && node.IsSelected)
                    _deliveryOption = DeliveryBundleOption.DeliveryGroup;
                else
                if (node.NodeTypeId == MgmtSchemeManagerBC.NodeTypeId_BundleBandingPack && node.IsSelected)
                    _deliveryOption = DeliveryBundleOption.BandingPack;
            }

            // The delivery checkbox starts checked only when a delivery-type child was found
            // selected.
            if (_deliveryOption == DeliveryBundleOption.None)
            {
                _deliveryGroup = false;
            }
            else
            {
                _deliveryGroup = true; 
            }
        }

        #region public properties

        public DeliveryBundleOption DeliveryOption
        {
            get => _deliveryOption;
            set => Set(ref _deliveryOption, value, nameof(DeliveryOption));
        }

        public bool DeliveryGroup
        {
            get => _deliveryGroup;
            set
            {
                // Checking the box while no option is chosen picks DeliveryGroup as the default.
                // Unchecking it keeps the old option, so checking it again brings that choice
                // back.
                if (Set(ref _deliveryGroup, value, nameof(DeliveryGroup)) && _deliveryGroup)
                {
                    if (DeliveryOption == DeliveryBundleOption.None)
                    {
                        DeliveryOption = DeliveryBundleOption.DeliveryGroup;
                    }
                }
            }
        }

        public bool ProductionGroup
        {
            get => _productionGroup;
            set => Set(ref _productionGroup, value, nameof(ProductionGroup));
        }

        #endregion

        #region ICommand properties

        public ICommand OKCommand => _okCommand;

        #endregion

        #region private methods

        /// <summary>
        /// Writes the edited fields back onto the matching child nodes, then requests the window to
        /// close.
        /// </summary>
        private void OnOK()
        {
            foreach (ImportGroupNode node in _bundleGroupNode.ChildImportTemplateNodes.OfType<ImportGroupNode>())
            {
                if (node.NodeTypeId == MgmtSchemeManagerBC.NodeTypeId_BundleProduction)
                {
                    node.IsSelected = _productionGroup;
                }
                else
                if (node.NodeTypeId == MgmtSchemeManagerBC.NodeTypeId_BundleDelivery)
                {
                    // With the delivery box unchecked this is always false; with it checked, only
                    // the node matching the option is selected. For example, checked with
                    // BandingPack selects the banding-pack node and deselects the delivery node.
                    node.IsSelected = _deliveryGroup ? _deliveryOption == DeliveryBundleOption.DeliveryGroup : _deliveryGroup;
                }
                else
                if (node.NodeTypeId == MgmtSchemeManagerBC.NodeTypeId_BundleBandingPack)
                {
                    node.IsSelected = _deliveryGroup ? _deliveryOption == DeliveryBundleOption.BandingPack : _deliveryGroup;
                }
            }
            
            // The close request is made only after all child nodes have been updated.
            OnRequestClose(true);
        }

        #endregion
    }
}
