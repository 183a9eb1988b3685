/*
 * Carries the inputs for a truss import as one read-only object. The constructor stores eight
 * values in readonly fields, and each property getter returns its field unchanged. With no
 * setters, the values a consumer reads are fixed once the object is built. Objects held by
 * reference, such as the structure, order and progress dialog view model, can still change through
 * their own members.
 */
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using System;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    public class ImportTrussArgs
    {
        private readonly TrussFileProvider _trussFileProvider;
        private readonly IItemContainer _parent;
        private readonly Structure _structure;
        private readonly OrderTransaction _order;
        private readonly IPricingEngine _pricingEngine;
        private readonly IProgressDialogWindowViewModel _progressDialogWindowViewModel;
        private readonly Guid _shellId;
        private readonly bool _isUpdateDesign;

        /// <summary>
        /// No argument is validated here, so a null parent, structure or provider is kept and only
        /// fails where a consumer dereferences the matching property.
        /// </summary>
        public ImportTrussArgs(TrussFileProvider trussFileProvider, IItemContainer parent, Structure structure,
            OrderTransaction order, IPricingEngine pricingEngine, IProgressDialogWindowViewModel progressDialogWindowViewModel, Guid shellId,
            bool isUpdateDesign)
        {
            _trussFileProvider = trussFileProvider;
            _parent = parent;
            _structure = structure;
            _order = order;
            _pricingEngine = pricingEngine;
            _progressDialogWindowViewModel = progressDialogWindowViewModel;
            _shellId = shellId;
            _isUpdateDesign = isUpdateDesign;
        }

        public Guid ShellId
        {
            get
            {
                return _shellId;
            }
        }

        /// <summary>
        /// The getter returns the same instance that was passed in, so progress shown through it is
        /// visible to every other holder of that view model.
        /// </summary>
        public IProgressDialogWindowViewModel ProgressDialogWindowViewModel
        {
            get
            {
                return _progressDialogWindowViewModel;
            }
        }

        public TrussFileProvider TrussFileProvider
        {
            get
            {
                return _trussFileProvider;
            }
        }

        public IItemContainer Parent
        {
            get
            {
                return _parent;
            }
        }

        public Structure Structure
        {
            get
            {
                return _structure;
            }
        }

        /// <summary>
        /// This property is named Order, while ImportTLArgs exposes the same type as
        /// OrderTransaction, so code that handles both argument types must use the differing names.
        /// </summary>
        public OrderTransaction Order
        {
            get
            {
                return _order;
            }
        }

        public IPricingEngine PricingEngine
        {
            get
            {
                return _pricingEngine;
            }
        }

        /// <summary>
        /// The flag is returned exactly as passed, and this class never acts on it, so its effect
        /// depends on the code that reads it.
        /// </summary>
        public bool IsUpdateDesign
        {
            get
            {
                return _isUpdateDesign;
            }
        }
    }
}
