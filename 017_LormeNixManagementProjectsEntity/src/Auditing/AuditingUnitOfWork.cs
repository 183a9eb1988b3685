using Unity;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Auditing
{
    /// <summary>
    /// Use to manage database transactions for the Auditing database.
    /// </summary>
    public sealed class AuditingUnitOfWork : BaseUnitOfWork<AuditingDataContext>
    {
        /// <summary>
        /// Constructors. 
        /// NOTE: This CTOR is decorated with <see cref="InjectionConstructorAttribute" />
        /// and uses the decorator to make it the only CTOR resolved by Unity.  
        /// If you change this, you must change the code used to register this type in Unity.
        /// </summary>
        [InjectionConstructor]
        public AuditingUnitOfWork(AuditingDataContext context) : base(context)
        {
            // The repository shares the unit of work's context, so its pending records are
            // committed by that unit of work's save.
            AuditingRepository = new AuditingRepository(context);
        }

        /// <summary>
        /// CTOR for non Unity consumers.  This CTOR should be used when directly constructing unit of work instances.
        /// </summary>
        internal AuditingUnitOfWork(IAuditingRepository auditingRepository) : base()
        {
            // No context is given to the base here, so saving this unit of work does not write
            // what the supplied repository adds.
            AuditingRepository = auditingRepository;
        }

        public IAuditingRepository AuditingRepository { get; }
    }
}
