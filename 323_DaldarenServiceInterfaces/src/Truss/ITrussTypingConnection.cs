using Daldaren.ServiceInterfaces;

namespace Daldaren.ServiceInterfaces.Truss
{
    public partial interface ITrussTypingConnection
    {
        /// <summary>
        /// The entity the connection's truss is (part 209 reads its structure type).
        /// </summary>
        IStructural SupportedEntity { get; }
    }
}
