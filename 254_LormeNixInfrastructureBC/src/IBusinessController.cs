using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.BC
{
    /// <summary>
    /// A business controller: what the BC factories and mappers create and keep per data context
    /// (TypeNameMapper needs it to carry its context).
    /// </summary>
    public interface IBusinessController : ISupportsDataContext
    {
    }
}
