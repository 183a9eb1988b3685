/*
 * Bundles the four job-site repositories under one unit of work over a JobSiteInfoDataContext.
 * Repositories created by the container constructor share that single context, so entities read
 * through one are tracked together with those read through the others.
 */
using Unity;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.JobSiteInfo
{
    public sealed class JobSiteInfoUnitOfWork : BaseUnitOfWork<JobSiteInfoDataContext>
    {
        /// <summary>
        /// Unity selects this constructor; each repository is created here over the injected
        /// context instead of being resolved from the container.
        /// </summary>
        [InjectionConstructor]
        public JobSiteInfoUnitOfWork(JobSiteInfoDataContext context) : base(context)
        {
            PostalAddressRepository = new PostalAddressRepository(context);
            SalesDeliveryAreaRepository = new SalesDeliveryAreaRepository(context);
            SiteRepository = new SiteRepository(context);
            StructureRepository = new JobSiteStructureRepository(context);
        }

        /// <summary>
        /// Lets code in the same assembly supply its own repository implementations; the base
        /// receives no context from this path.
        /// </summary>
        internal JobSiteInfoUnitOfWork(IPostalAddressRepository postalAddressRepository, ISalesDeliveryAreaRepository salesDeliveryAreaRepository, ISiteRepository siteRepository, IJobSiteStructureRepository structureRepository) : base()
        {
            PostalAddressRepository = postalAddressRepository;
            SalesDeliveryAreaRepository = salesDeliveryAreaRepository;
            SiteRepository = siteRepository;
            StructureRepository = structureRepository;
        }

        public IPostalAddressRepository PostalAddressRepository { get; }
        public ISalesDeliveryAreaRepository SalesDeliveryAreaRepository { get; }
        public ISiteRepository SiteRepository { get; }
        public IJobSiteStructureRepository StructureRepository { get; }
    }
}
