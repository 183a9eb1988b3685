/*
 * Scheduling unit of work whose two repositories share its single context. Their changes are
 * therefore saved, validated and disposed together through the base class.
 */
using LormeNix.Management.Projects.EntityFramework.Models;
using Unity;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Scheduling
{
    public sealed class SchedulingUnitOfWork : BaseUnitOfWork<SchedulingDataContext>
    {
        /// <summary>
        /// Tells Unity to use this constructor, so the container supplies the context.
        /// </summary>
        [InjectionConstructor]
        public SchedulingUnitOfWork(SchedulingDataContext context) : base(context)
        {
            this.SchedulingUnitRepository = new SchedulingUnitRepository(context);
            this.SchedulingPersonnelRepository = new SchedulingPersonnelRepository(context);
        }

        /// <summary>
        /// Takes ready-made repositories and leaves the context null, so saving and validation do
        /// nothing.
        /// </summary>
        internal SchedulingUnitOfWork(ISchedulingUnitRepository schedulingUnitRepository, ISchedulingPersonnelRepository schedulingPersonnelRepository)
        {
            this.SchedulingUnitRepository = schedulingUnitRepository;
            this.SchedulingPersonnelRepository = schedulingPersonnelRepository;
        }

        public ISchedulingUnitRepository SchedulingUnitRepository { get; }

        public ISchedulingPersonnelRepository SchedulingPersonnelRepository { get; }
    }
}
