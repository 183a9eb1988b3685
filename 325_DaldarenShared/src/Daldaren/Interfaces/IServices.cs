namespace Daldaren.Interfaces
{
    /// <summary>
    /// The suite's services as the service manager (ServiceManager.dll) hands them to a program.
    /// </summary>
    public interface IServices
    {
        /// <summary>
        /// The services of the program's windows: its application portal.
        /// </summary>
        IUIServices UIServices { get; }
    }
}
