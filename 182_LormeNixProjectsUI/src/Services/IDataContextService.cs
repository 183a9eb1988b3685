/*
 * Exposes primary, secondary and default data contexts, and checks whether the secondary context
 * is unique.
 */
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Projects.UI.Services
{
    public interface IDataContextService
    {
        IDataContext PrimaryContext { get; }
        IDataContext SecondaryContext { get; }
        IDataContext DefaultContext { get; }

        bool IsSecondaryContextUnique();
    }
}
