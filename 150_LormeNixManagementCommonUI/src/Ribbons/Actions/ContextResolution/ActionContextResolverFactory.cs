/*
 * Returns one of two injected resolver instances based on the expected context type. The same
 * instance is returned for every call with that type.
 */
using System.ComponentModel;

namespace LormeNix.Management.Common.UI.Ribbons.Actions.ContextResolution
{
    internal sealed class ActionContextResolverFactory : IActionContextResolverFactory
    {
        private readonly OrderTransactionActionContextResolver _orderTransactionActionContextResolver;
        private readonly StructureActionContextResolver _structureActionContextResolver;

        public ActionContextResolverFactory(OrderTransactionActionContextResolver orderTransactionActionContextResolver,
                                            StructureActionContextResolver structureActionContextResolver)
        {
            _orderTransactionActionContextResolver = orderTransactionActionContextResolver;
            _structureActionContextResolver = structureActionContextResolver;
        }

        /// <summary>
        /// For example, ActionsTabViewModel asks for Structure and gets the
        /// StructureActionContextResolver. Any type other than OrderTransaction or Structure throws
        /// InvalidEnumArgumentException.
        /// </summary>
        public IActionContextResolver Create(ActionContextType expectedType)
        {
            switch (expectedType)
            {
                case ActionContextType.OrderTransaction: return _orderTransactionActionContextResolver;
                case ActionContextType.Structure: return _structureActionContextResolver;
                default: throw new InvalidEnumArgumentException();
            }
        }
    }
}
