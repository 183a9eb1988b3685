/*
 * Extends GenericOperationWrapper with the references an entity was copied from and copied to, for
 * copy operations. It is abstract, so each copy operation derives its own type.
 */
namespace LormeNix.ProjectManagement.BusinessEntities.Shared
{
    public abstract class CopyOperationWrapper : GenericOperationWrapper
    {
        #region fields
        private string _copiedFrom;

        private string _copiedTo;

        /// <summary>
        /// Public fields holding the property names as strings. They are instance fields, not
        /// constants, so each wrapper carries its own modifiable copy.
        /// </summary>
        public string CopiedFromPropertyName = "CopiedFrom";

        public string CopiedToPropertyName = "CopiedTo";
        #endregion fields

        public CopyOperationWrapper()
        {
        }

        #region properties

        /// <summary>
        /// Gets/sets the original Reference of the entity
        /// </summary>
        public string CopiedFrom
        {
            get { return _copiedFrom; }
            set
            {
                _copiedFrom = value;
            }
        }

        /// <summary>
        /// Gets/sets the new Reference of the entity
        /// </summary>
        public string CopiedTo
        {
            get { return _copiedTo; }
            set
            {
                _copiedTo = value;
            }
        }

        #endregion properties
    }
}
