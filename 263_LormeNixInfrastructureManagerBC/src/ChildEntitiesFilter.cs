/*
 * Holds the parent entity whose TEntity children a derived filter selects; the parent can be
 * replaced through the protected Parent property.
 */
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.ManagerBC
{
    public class ChildEntitiesFilter<TEntity> where TEntity : BaseEntity
    {
        private BaseEntity _parent;

        protected BaseEntity Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
            }
        }


        public ChildEntitiesFilter(BaseEntity parent)
        {
            _parent = parent;
        }
    }
}
