/*
 * Groups the three job-info repositories behind one unit of work. The container-facing constructor
 * builds every repository over the same JobInfoDataContext, so they share one change tracker and
 * see each other's loaded entities.
 */
using Unity;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.JobInfo
{
    public sealed class JobInfoUnitOfWork : BaseUnitOfWork<JobInfoDataContext>
    {
        /// <summary>
        /// Unity uses this constructor because the class has two; the injected context goes to the
        /// base and to each repository it creates.
        /// </summary>
        [InjectionConstructor]
        public JobInfoUnitOfWork(JobInfoDataContext context) : base(context)
        {
            OrderTransactionJobInfoRepository = new OrderTransactionJobInfoRepository(context);
            PurchaseOrderNumberRepository = new PurchaseOrderNumberRepository(context);
            StructureJobInfoRepository = new StructureJobInfoRepository(context);
        }

        /// <summary>
        /// Lets code in the same assembly pass in its own repository implementations, such as
        /// substitutes; no context is passed to the base on this path.
        /// </summary>
        internal JobInfoUnitOfWork(IOrderTransactionJobInfoRepository orderTransactionJobInfoRepository, IPurchaseOrderNumberRepository purchaseOrderNumberRepository, IStructureJobInfoRepository structureJobInfoRepository) : base()
        {
            OrderTransactionJobInfoRepository = orderTransactionJobInfoRepository;
            PurchaseOrderNumberRepository = purchaseOrderNumberRepository;
            StructureJobInfoRepository = structureJobInfoRepository;
        }

        public IOrderTransactionJobInfoRepository OrderTransactionJobInfoRepository { get; }
        public IPurchaseOrderNumberRepository PurchaseOrderNumberRepository { get; }
        public IStructureJobInfoRepository StructureJobInfoRepository { get; }
    }
}
