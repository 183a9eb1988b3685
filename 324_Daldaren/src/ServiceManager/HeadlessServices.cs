using Daldaren.Interfaces;

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// The services a run without the program's windows works on (part 332's macro runs, part
    /// 013's order runs): the services and the application portal they hand on.
    /// </summary>
    public class HeadlessServices
    {
        public HeadlessServices(IServices services)
        {
            Services = services;
        }

        public IServices Services { get; }

        public IAppPortal AppPortal => Services.UIServices?.AppPortal;
    }
}
