namespace Daldaren.Interfaces
{
    /// <summary>
    /// The suite's services as the service manager (ServiceManager.dll) hands them to a program.
    /// </summary>
    public interface IServices
    {
    }
}
