using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    public partial class StrappingEntity
    {
        /// <summary>A copy of the strap (its settings and outline), held by nothing until it is added to a layer.</summary>
        public IEntity Copy()
        {
            return CreateCopy();
        }
    }
}
