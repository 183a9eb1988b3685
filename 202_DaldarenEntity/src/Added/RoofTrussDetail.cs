using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// A detail (heel, key, bearing support, ...) at one end of a roof truss, held among the truss's entities.
    /// </summary>
    public partial class RoofTrussDetail : EntityBase
    {
        public override string EntityName
        {
            get { return GetType().Name; }
        }

        public override string EntityTypeName
        {
            get { return GetType().Name; }
        }
    }
}
