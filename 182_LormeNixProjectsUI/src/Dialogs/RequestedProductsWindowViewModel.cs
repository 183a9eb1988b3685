/*
 * Backs a dialog that lets the user choose a requested-products pattern for an order transaction
 * through an embedded products pattern view model. Initialize must be called before use: it stores
 * the transaction and project, initializes the embedded view model from the transaction's product
 * scheme with the pattern name hidden, and fills the available patterns from the project's
 * facility. The selected pattern is not stored here but derived from the name held by the embedded
 * view model, and setting it copies name and XML into that view model. OK closes with true only
 * when validation reports no errors; Cancel closes with false.
 */
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Foundation.UI.Interface;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using Prism.Events;
using System;
using System.Linq;
using System.Windows.Input;
using LormeNix.Management.Common.UI.UserControls;
using Prism.Commands;

namespace LormeNix.Projects.UI.Dialogs {
    public class RequestedProductsWindowViewModel : ValidatableViewModel {
        #region Fields
        private OrderTransaction _orderTransaction;
        private Project _project;
        private readonly ProductsPatternUCViewModel _productsPatternUCViewModel;
        private EntityCollection<MgmtScheme> _availablePatterns;

        private readonly ICommand _cancelCommand;
        private readonly ICommand _okCommand;
        #endregion


        #region Construtors
        public RequestedProductsWindowViewModel(IEventAggregator eventAggregator) {
            // The embedded view model is created once with Guid.Empty and reused; Initialize later
            // loads it from the order transaction.
            _productsPatternUCViewModel = new ProductsPatternUCViewModel(eventAggregator, Guid.Empty);

            _cancelCommand = new DelegateCommand(Cancel);
            _okCommand = new DelegateCommand(Close);
        }
        #endregion


        #region Properties
        public ProductsPatternUCViewModel ProductsPatternUCViewModel {
            get {
                return _productsPatternUCViewModel;
            }
        }


        public EntityCollection<MgmtScheme> AvailablePatterns {
            get {
                return _availablePatterns;
            }
            private set {
                // Change notification fires only when a different collection instance is assigned.
                if (_availablePatterns != value) {
                    _availablePatterns = value;
                    OnPropertyChanged("AvailablePatterns");
                }
            }
        }


        /// <summary>
        /// Looked up on each read rather than cached, so it follows whatever name the embedded view
        /// model currently holds.
        /// </summary>
        public MgmtScheme ProductPattern {
            get {
                if (ProductsPatternUCViewModel != null && !string.IsNullOrWhiteSpace(ProductsPatternUCViewModel.ProductsPatternName)) {
                    // _availablePatterns is only set by RefreshProductPatternsList, so this loop
                    // relies on Initialize having run.
                    foreach (MgmtScheme mgmtScheme in _availablePatterns) {
                        // The match ignores case, so a held name of "basic" returns a scheme named
                        // "Basic". The first match in name order wins, and no match or a blank
                        // name gives null.
                        if (mgmtScheme.Name.Equals(ProductsPatternUCViewModel.ProductsPatternName, StringComparison.OrdinalIgnoreCase)) {
                            return mgmtScheme;
                        }
                    }
                }
                return null;
            }
            set {
                // A null value is ignored, so the current pattern cannot be cleared through this
                // setter.
                if (ProductsPatternUCViewModel != null && value != null) {
                    ProductsPatternUCViewModel.ProductsPatternName = value.Name;
                    ProductsPatternUCViewModel.XML = value.XML;
                    OnPropertyChanged("ProductPattern");
                }
            }
        }

        public ICommand CancelCommand {
            get {
                return _cancelCommand;
            }
        }

        public ICommand OkCommand {
            get {
                return _okCommand;
            }
        }
        #endregion

        #region Methods
        public void Initialize(OrderTransaction orderTransaction, Project project) {
            _orderTransaction = orderTransaction;
            // The transaction and project must be stored before RefreshProductPatternsList runs,
            // since it reads both.
            _project = project;

            _productsPatternUCViewModel.ShowProductsPatternName = false;
            _productsPatternUCViewModel.Initialize(_orderTransaction.ProductScheme);

            RefreshProductPatternsList();
        }

        private void Close() {
            // A null result from Validate is treated the same as an empty error list.
            var validationErrors = Validate();

            // On any validation error the dialog stays open.
            if (validationErrors == null || validationErrors.Count == 0) {
                OnRequestClose(true);
            }
        }

        private void Cancel() {
            OnRequestClose(false);
        }

        private void RefreshProductPatternsList() {
            // With no product scheme on the transaction, the list is set empty rather than left
            // null, so ProductPattern can still iterate it.
            if (_orderTransaction.ProductScheme == null) {
                this.AvailablePatterns = new EntityCollection<MgmtScheme>();
                return;
            }

            // Only facility schemes of type RequestedProducts are offered, sorted by name.
            AvailablePatterns = new EntityCollection<MgmtScheme>(
                _project.Facility.MgmtSchemes
                .Where(ms => ms.SchemeType == SchemeType.RequestedProducts)
                .OrderBy(ms => ms.Name));
        }
        #endregion

    }
}
