/*
 * Immutable record that ties a related data context type to the handler for that type, plus flags
 * saying whether the relation runs to parents, children or both.
 * BaseContextHandler.GetAssociatedItems uses the first association whose type matches the request.
 * TraversalPaths turns each association into a two-step path with weight 10.
 */
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.ContextHandler;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Context_Handlers
{
    class ContextHandlerTypeAssociation
    {
        private readonly DataContextType associatedType;
        public DataContextType AssociatedType
        {
            get
            {
                return associatedType;
            }
        }

        private readonly bool isParentAssociation;
        public bool IsParentAssociation
        {
            get
            {
                return isParentAssociation;
            }
        }

        /// <summary>
        /// Both flags may be true. GetAssociatedItems then yields the child items first and the
        /// parent items after them.
        /// </summary>
        private readonly bool isChildAssociation;
        public bool IsChildAssociation
        {
            get
            {
                return isChildAssociation;
            }
        }

        private readonly BaseContextHandler associatedHandler;
        public BaseContextHandler AssociatedHandler
        {
            get
            {
                return associatedHandler;
            }
        }

        /// <summary>
        /// The handler is looked up once here, from the given type. Every later child or parent
        /// query reuses that same instance.
        /// </summary>
        public ContextHandlerTypeAssociation(DataContextType type, bool isParentAssociation, bool isChildAssociation)
        {
            associatedType = type;
            this.isParentAssociation = isParentAssociation;
            this.isChildAssociation = isChildAssociation;
            associatedHandler = OfsDataProviderHelper.GetHandler(associatedType);
        }
    }
}
