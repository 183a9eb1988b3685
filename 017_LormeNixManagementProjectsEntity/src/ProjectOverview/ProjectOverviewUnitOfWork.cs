/*
 * Unit of work that exposes one project overview repository. The Unity constructor builds the
 * repository over the injected context. The internal constructor takes any
 * IProjectOverviewRepository and calls the parameterless base.
 */
using Unity;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.ProjectOverview
{
    public class ProjectOverviewUnitOfWork : BaseUnitOfWork<ProjectOverviewDataContext>
    {
        [InjectionConstructor]
        public ProjectOverviewUnitOfWork(ProjectOverviewDataContext context) : base(context)
        {
            Repository = new ProjectOverviewRepository(context);
        }

        /// <summary>
        /// Primarily used for unit testing.
        /// </summary>
        internal ProjectOverviewUnitOfWork(IProjectOverviewRepository pricingRepository)
        {
            Repository = pricingRepository;
        }

        public IProjectOverviewRepository Repository { get; }
    }
}
