/*
 * Unit of work that exposes the status repository, either built over the injected context or
 * supplied directly through the internal constructor. SaveChanges is overridden with an empty
 * body, so calling it persists nothing.
 */
using Unity;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Statuses
{
    public class StatusUnitOfWork : BaseUnitOfWork<StatusDataContext>
    {
        #region Constructors

        [InjectionConstructor]
        public StatusUnitOfWork(StatusDataContext context) : base(context)
        {
            StatusRepository = new StatusRepository(context);
        }

        /// <summary>
        /// Primarily used for unit testing.
        /// </summary>
        internal StatusUnitOfWork(IStatusRepository statusRepository)
        {
            // This constructor implicitly calls the parameterless base constructor, so no data
            // context is attached in this mode.
            StatusRepository = statusRepository;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Set only by the constructors.
        /// </summary>
        public IStatusRepository StatusRepository { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Status entries should not be manually altered in TI.
        /// </summary>
        public override void SaveChanges()
        {
        }

        #endregion Methods
    }
}
