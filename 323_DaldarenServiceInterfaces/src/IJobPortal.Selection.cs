using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.ServiceInterfaces
{
    public partial interface IJobPortal
    {
        /// <summary>
        /// The primitives the job's selected entities draw in the view type (empty for no
        /// selection); part 020's settings command finds the colours of the selection in them.
        /// </summary>
        PrimitiveBuffer GetSelectedEntityBuffer(ViewType viewType);
    }
}
