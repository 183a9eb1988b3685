using Daldaren.ServiceInterfaces.FabricationView;

namespace Daldaren.ServiceInterfaces
{
    public partial interface IJob
    {
        /// <summary>
        /// The job's fabrication views (their stored connections), which the fabrication view
        /// helper reads before it works them out again.
        /// </summary>
        IFabricationViewContainer FabricationViewContainer { get; }
    }
}
