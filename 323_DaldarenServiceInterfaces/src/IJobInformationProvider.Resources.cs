using Daldaren.Shared;

namespace Daldaren.ServiceInterfaces
{
    public partial interface IJobInformationProvider
    {
        /// <summary>
        /// The resources the job's managers register for their commands (each manager's
        /// RegisterResources together; part 020's RuntimeResourceManager takes them).
        /// </summary>
        RuntimeResourceBuffer GetAllRuntimeResources();
    }
}
