using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.ServiceInterfaces
{
    // What the exporters (parts 266, 293) ask of the job.
    public partial interface IJob
    {
        /// <summary>
        /// The display properties of the given type, made from the job's settings.
        /// </summary>
        TProperties CreatePropertiesType<TProperties>();

        /// <summary>
        /// The display properties of the given type, made from the job's settings.
        /// </summary>
        object CreatePropertiesFromType(System.Type propertiesType);

        /// <summary>
        /// The whole job drawn for a kind of view.
        /// </summary>
        PrimitiveBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args);
    }
}
