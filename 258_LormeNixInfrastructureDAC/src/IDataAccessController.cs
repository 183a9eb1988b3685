using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.DAC
{
    /// <summary>
    /// A data-access controller: the objects that <see cref="DACFactory"/> creates by entity name
    /// and <see cref="DACMapper"/> keeps per data context, each working on its
    /// <see cref="ISupportsDataContext.DataContext"/>.
    /// </summary>
    public interface IDataAccessController : ISupportsDataContext
    {
    }
}
