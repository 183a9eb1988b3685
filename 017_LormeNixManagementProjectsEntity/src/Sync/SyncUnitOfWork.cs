/*
 * Unit of work that exposes the concrete SyncRepository, either built over the injected context or
 * passed directly to the internal constructor.
 */
using Unity;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Sync
{
    public class SyncUnitOfWork : BaseUnitOfWork<SyncDataContext>
    {
        [InjectionConstructor]
        public SyncUnitOfWork(SyncDataContext context) : base(context)
        {
            Repository = new SyncRepository(context);
        }

        /// <summary>
        /// Primarily used for unit testing.
        /// </summary>
        internal SyncUnitOfWork(SyncRepository pricingRepository)
        {
            // This path calls the parameterless base constructor, so the base holds no context.
            Repository = pricingRepository;
        }

        public SyncRepository Repository { get; }
    }
}
