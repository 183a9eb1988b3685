/*
 * Lets an object supply the BaseEntity used as its reporting context.
 */
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Projects.UI
{
    public interface IReportingContextAware
    {
        BaseEntity GetReportingContext();
    }
}
