using System;
using Daldaren.ServiceInterfaces.FabricationView;

namespace Daldaren.ServiceManager
{
    public partial class JobBase
    {
        /// <summary>
        /// The job's fabrication views, held as given (no part makes a fabrication view container
        /// yet); not saved with the job.
        /// </summary>
        [field: NonSerialized]
        public IFabricationViewContainer FabricationViewContainer { get; set; }
    }
}
