using Daldaren.ServiceInterfaces.Messages;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity that reports its engineering errors and warnings (parts 087, 134, 204).
    /// </summary>
    public interface IEngErrorsAndWarnings
    {
        MessageCollection GetMessages(Severity s);
    }
}
