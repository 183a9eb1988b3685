using Unity;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Pricing
{
    /// <summary>
    /// Use to manage database transactions for the Pricing database.
    /// </summary>
    public class PricingUnitOfWork : BaseUnitOfWork<PricingDataContext>
    {
        /// <summary>
        /// Constructors. 
        /// NOTE: This CTOR is decorated with <see cref="InjectionConstructorAttribute" />
        /// and uses the decorator to make it the only CTOR resolved by Unity.  
        /// If you change this, you must change the code used to register this type in Unity.
        /// </summary>
        [InjectionConstructor]
        public PricingUnitOfWork(PricingDataContext context) : base(context)
        {
            // The repository is built on the same context that the unit of work saves, so its
            // changes are committed by this unit of work's save.
            Repository = new PricingRepository(context);
        }

        /// <summary>
        /// CTOR for non Unity consumers.  This CTOR should be used when directly constructing unit of work instances.
        /// </summary>
        internal PricingUnitOfWork(IPricingRepository pricingRepository) : base()
        {
            // No context is passed here, so the unit of work saves nothing that the supplied
            // repository does unless that repository shares a context with it.
            Repository = pricingRepository;
        }

        /// <summary>
        /// Set only in the constructors, so it stays the same instance for the life of the unit of
        /// work.
        /// </summary>
        public IPricingRepository Repository { get; }
    }
}
