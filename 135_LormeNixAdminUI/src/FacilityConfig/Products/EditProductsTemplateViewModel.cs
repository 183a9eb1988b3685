/*
 * Edits one products template (an MgmtScheme) for a facility. Initialize loads the template, its
 * sibling templates and the facility template, and fills RequestedProducts with products whose Id
 * does not yet appear in the template's XML. The add and remove commands move items between that
 * list and the tree held by ProductsPatternUCViewModel. EditProducts opens a selection dialog
 * limited to unrestricted products that other templates do not already use, then rebuilds the
 * list. Every edit, and every DataChangedEvent sent by the pattern view model, is republished as a
 * DataChangedEvent carrying this view model and the controller's shell id.
 */
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.UI.Events;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Common.UI.UserControls;
using Prism.Commands;
using Prism.Events;
using Unity;
using Unity.Resolution;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Common.UI.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace LormeNix.Admin.UI.FacilityConfig.Products
{
    public class EditProductsTemplateViewModel : ValidatableViewModel, ICleanupable
    {
        #region instance fields

        private readonly IEventAggregator _eventAggregator;
        private readonly ICommonDialogService _commonDialogService;
        private readonly IAdminController _controller;
        private readonly ProductsPatternUCViewModel _productsPatternUCViewModel;
        private readonly DelegateCommand _addNodeCommand;
        private readonly DelegateCommand _removeNodeCommand;
        private readonly DelegateCommand _editProductsCommand;
        private readonly string _addNodeCommandToolTip;
        private readonly string _removeNodeCommandToolTip;

        private MgmtScheme _productsTemplateBeingEdited;
        private DisplayFacilityTemplate _displayFacilityTemplate;
        /// <summary>
        /// Products that can still be added to the template. PopulateRequestedProducts refills it,
        /// and AddNode and RemoveNode move single items in and out.
        /// </summary>
        private ObservableCollection<ApplicationSelectionListItem> _requestedProducts = new ObservableCollection<ApplicationSelectionListItem>();
        private ApplicationSelectionListItem _selectedProduct;
        /// <summary>
        /// A local copy, cleared and refilled by Initialize. EditProducts scans it to find products
        /// that other templates already claim.
        /// </summary>
        private EntityCollection<MgmtScheme> _allProductsTemplates = new EntityCollection<MgmtScheme>();
        private string _templateName;
        private bool _isTemplateNameEnabled;
        private bool _isNameTextBoxFocused;
        private bool _templateIsDefault;

        #endregion

        #region constructors

        public EditProductsTemplateViewModel(IEventAggregator eventAggregator, ICommonDialogService commonDialogService, IAdminController controller, IUnityContainer container)
        {
            _controller = controller;
            _eventAggregator = eventAggregator;
            _commonDialogService = commonDialogService;

            _addNodeCommand = new DelegateCommand(AddNode);
            _removeNodeCommand = new DelegateCommand(RemoveNode);
            _editProductsCommand = new DelegateCommand(EditProducts);

            // The child view model is resolved with the controller's shell id passed in as its
            // shellId constructor argument.
            _productsPatternUCViewModel = container.Resolve<ProductsPatternUCViewModel>(
                new ParameterOverride("shellId", _controller.ShellId));
            _productsPatternUCViewModel.ShowProductsPatternName = false;

            _addNodeCommandToolTip = Resource.Facility_ProductTemplates_Edit_AddProductsNode_ToolTip;
            _removeNodeCommandToolTip = Resource.Facility_ProductTemplates_Edit_RemoveNode_ToolTip;

            // The filter relays only events whose sender is this view model's own pattern child.
            // NotifyHasChanges publishes with this as sender, so the filter also keeps this
            // handler from firing on its own events and looping. With keepSubscriberReferenceAlive
            // set to false, Prism holds the subscriber weakly.
            _eventAggregator.GetEvent<DataChangedEvent>().Subscribe(
                OnDataChanged, ThreadOption.UIThread, keepSubscriberReferenceAlive: false,
                    filter: args => _productsPatternUCViewModel == args.Sender);
        }

        #endregion

        #region instance properties

        public ApplicationSelectionListItem SelectedProduct
        {
            get
            {
                return _selectedProduct;
            }
            set
            {
                SetObject(ref _selectedProduct, value, "SelectedProduct");
            }
        }

        public MgmtScheme ProductsTemplateBeingEdited
        {
            get
            {
                return _productsTemplateBeingEdited;
            }
        }

        public EntityCollection<MgmtScheme> AllProductsTemplates
        {
            get
            {
                return _allProductsTemplates;
            }
        }

        public ProductsPatternUCViewModel ProductsPatternUCViewModel
        {
            get
            {
                return _productsPatternUCViewModel;
            }
        }

        public ObservableCollection<ApplicationSelectionListItem> RequestedProducts
        {
            get
            {
                return _requestedProducts;
            }
        }

        public string TemplateName
        {
            get
            {
                return _templateName;
            }
            set
            {
                SetObject(ref _templateName, value, "TemplateName");
                // A change is reported only when the text differs from the stored template name.
                // Typing the name back to its saved value therefore does not raise one.
                if (_productsTemplateBeingEdited != null && _productsTemplateBeingEdited.Name != _templateName)
                {
                    NotifyHasChanges();
                }
            }
        }

        public bool IsTemplateNameEnabled
        {
            get
            {
                return _isTemplateNameEnabled;
            }
            private set
            {
                if (_isTemplateNameEnabled != value)
                {
                    _isTemplateNameEnabled = value;
                    OnPropertyChanged(() => IsTemplateNameEnabled);
                }
            }
        }

        public bool IsNameTextBoxFocused
        {
            get
            {
                return _isNameTextBoxFocused;
            }
            set
            {
                Set(ref _isNameTextBoxFocused, value, "IsNameTextBoxFocused");
            }
        }

        public bool TemplateIsDefault
        {
            get
            {
                return _templateIsDefault;
            }
            set
            {
                if (_templateIsDefault != value)
                {
                    _templateIsDefault = value;
                    OnPropertyChanged(() => TemplateIsDefault);
                    // A change is reported only when the flag differs from the facility template's
                    // saved IsDefault.
                    if (_displayFacilityTemplate != null && _displayFacilityTemplate.IsDefault != _templateIsDefault)
                    {
                        NotifyHasChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the pattern tree's current XML, or string.Empty when there is no pattern view
        /// model.
        /// </summary>
        public string TemplateStructure
        {
            get
            {
                if(_productsPatternUCViewModel != null)
                {
                    return _productsPatternUCViewModel.XML;
                }
                return string.Empty;
            }
        }

        public string AddNodeCommandToolTip
        {
            get
            {
                return _addNodeCommandToolTip;
            }
        }

        public string RemoveNodeCommandToolTip
        {
            get
            {
                return _removeNodeCommandToolTip;
            }
        }

        public ICommand AddNodeCommand
        {
            get
            {
                return _addNodeCommand;
            }
        }

        public ICommand RemoveNodeCommand
        {
            get
            {
                return _removeNodeCommand;
            }
        }

        public ICommand EditProductsCommand
        {
            get
            {
                return _editProductsCommand;
            }
        }

        #endregion

        #region instance methods
        /// <summary>
        /// Forwards cleanup to the child pattern view model.
        /// </summary>
        public void Cleanup()
        {
            _productsPatternUCViewModel.Cleanup();
        }

        /// <summary>
        /// A null productsTemplate disables the name box and empties RequestedProducts.
        /// isNewTemplate only controls whether the name box takes focus.
        /// </summary>
        public void Initialize(MgmtScheme productsTemplate, EntityCollection<MgmtScheme> allProductsTemplates, DisplayFacilityTemplate displayFacilityTemplate, bool isNewTemplate)
        {
            _allProductsTemplates.Clear();
            IsTemplateNameEnabled = productsTemplate != null;
            // The template is stored before TemplateName is assigned. The setter then compares the
            // name against itself and reports no change while loading.
            _productsTemplateBeingEdited = productsTemplate;
            TemplateName = _productsTemplateBeingEdited != null ? _productsTemplateBeingEdited.Name : null;
            if (isNewTemplate)
            {
                // Focus is requested only for a new template that has a name box enabled.
                IsNameTextBoxFocused = IsTemplateNameEnabled;
            }
            _productsPatternUCViewModel.Initialize(_productsTemplateBeingEdited);
            // Double-clicking a node in the pattern tree removes it, just as the remove command
            // does.
            _productsPatternUCViewModel.DoubleClickCommand = RemoveNodeCommand;
            // The facility template is assigned before TemplateIsDefault for the same reason:
            // loading the saved flag must not count as an edit.
            _displayFacilityTemplate = displayFacilityTemplate;
            TemplateIsDefault = _displayFacilityTemplate != null ? _displayFacilityTemplate.IsDefault : false;
            _allProductsTemplates.AddRange(allProductsTemplates);

            if (productsTemplate != null)
            {
                PopulateRequestedProducts();
            }
            else
            {
                _requestedProducts.Clear();
            }
        }

        private void AddNode()
        {
            if(SelectedProduct != null)
            {
                // The product leaves the requested list only when the pattern view model accepts
                // the node. A rejected add leaves both lists unchanged.
                if (_productsPatternUCViewModel.AddNodeToCurrentContainer(
                    new ProductNode(SelectedProduct.Id, SelectedProduct.Value, true)))
                {
                    _requestedProducts.Remove(SelectedProduct);
                    NotifyHasChanges();
                }
            }
            
        }

        private void RemoveNode()
        {
            // The removed node's NodeTypeId is looked up as a selection list item. If a matching
            // item is found, it goes back into RequestedProducts and becomes the selection.
            ImportTemplateNode removedNode = _productsPatternUCViewModel.RemoveSelectedNode();
            if (removedNode != null)
            {
                ApplicationSelectionListItem removedProduct = ManagerBCMapper.Instance.
                    GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>().
                    Get(removedNode.NodeTypeId);
                if(removedProduct != null)
                {
                    // The product is appended at the end of the list, not placed by ItemOrder. Its
                    // position can differ from a fresh PopulateRequestedProducts.
                    _requestedProducts.Add(removedProduct);
                    SelectedProduct = removedProduct;
                    NotifyHasChanges();
                }
            }
        }

        /// <summary>
        /// Builds the dialog's candidate list: every product ordered by ItemOrder, minus any with
        /// restrictions, minus any whose Id text appears in another template's XML. For example, if
        /// template B's XML contains product P's Id, P is left out while template A is edited.
        /// </summary>
        private void EditProducts()
        {
            List<ApplicationSelectionListItem> assignableProducts = ApplicationSelectionListItemManagerBC.
                GetAllApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.Products).
                OrderBy(x => x.ItemOrder).ToList();

            assignableProducts.RemoveAll((ApplicationSelectionListItem sli) => sli.Restrictions != ApplicationSelectionListItemRestrictions.None);

            // Matches are collected first and removed after the loop, because removing from
            // assignableProducts inside its own foreach would throw InvalidOperationException.
            List<ApplicationSelectionListItem> itemsToRemove = new List<ApplicationSelectionListItem>();
            foreach (ApplicationSelectionListItem assignableProduct in assignableProducts)
            {
                foreach (MgmtScheme productsTemplate in _allProductsTemplates)
                {
                    // This is a reference comparison. Products used by the template being edited
                    // stay assignable, so they are not hidden from its own dialog.
                    if (productsTemplate != _productsTemplateBeingEdited)
                    {
                        if (productsTemplate.XML != null && productsTemplate.XML.IndexOf(assignableProduct.Id.ToString()) != -1)
                        {
                            itemsToRemove.Add(assignableProduct);
                            // One matching template is enough. Breaking here also keeps each
                            // product from being added to itemsToRemove more than once.
                            break;
                        }
                    }
                }

            }
            foreach (ApplicationSelectionListItem itemToRemove in itemsToRemove)
            {
                assignableProducts.Remove(itemToRemove);
            }

            _commonDialogService.ShowSelectionListsDialog(ApplicationSelectionListCategoryType.Products, assignableProducts);

            // After the dialog call returns, the list is rebuilt so it reflects any changes to the
            // product list. This happens only when a template is loaded, since
            // PopulateRequestedProducts needs one.
            if (_productsTemplateBeingEdited != null)
            {
                PopulateRequestedProducts();
            }
        }

        /// <summary>
        /// Requires _productsTemplateBeingEdited to be non-null; both callers check this first. An
        /// empty or whitespace XML means the template has no products yet, so every product is
        /// offered.
        /// </summary>
        private void PopulateRequestedProducts()
        {
            _requestedProducts.Clear();

            IEnumerable<ApplicationSelectionListItem> selectionListItems = ApplicationSelectionListItemManagerBC.
                GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.Products, false).OrderBy(x => x.ItemOrder);

            if (string.IsNullOrWhiteSpace(_productsTemplateBeingEdited.XML))
            {
                foreach (ApplicationSelectionListItem selectionListItem in selectionListItems)
                {
                    _requestedProducts.Add(selectionListItem);
                }
            }
            else
            {
                foreach (ApplicationSelectionListItem selectionListItem in selectionListItems)
                {
                    // This is a plain text search for Id.ToString() within the XML, not a parse of
                    // its nodes.
                    if (_productsTemplateBeingEdited.XML.IndexOf(selectionListItem.Id.ToString()) == -1)
                    {
                        _requestedProducts.Add(selectionListItem);
                    }
                }
            }

            // Selects the first remaining product, or null when every product is already in the
            // template.
            SelectedProduct = _requestedProducts.FirstOrDefault();
        }

        private void OnDataChanged(DataChangedEventArgs args)
        {
            NotifyHasChanges();
        }

        private void NotifyHasChanges()
        {
            // This view model is the sender, so the constructor's filter ignores this event. The
            // controller's shell id is passed in the event arguments.
            DataChangedEventArgs args = new DataChangedEventArgs(this, null, _controller.ShellId);
            _eventAggregator.GetEvent<DataChangedEvent>().Publish(args);
        }
        #endregion
    }
}
