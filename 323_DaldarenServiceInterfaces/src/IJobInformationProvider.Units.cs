namespace Daldaren.ServiceInterfaces
{
    public partial interface IJobInformationProvider
    {
        /// <summary>
        /// The job's units (part 020's drawing view cursor shows its typed values in them).
        /// </summary>
        Daldaren.Shared.Units Units { get; }
    }
}

namespace Daldaren.ServiceInterfaces
{
    public partial interface IJobInformationProvider
    {
        /// <summary>
        /// The job's name (part 020's 3D export names its layer by it).
        /// </summary>
        string Name { get; }

        /// <summary>
        /// What the program shows about the entity of the id (part 020's pick list).
        /// </summary>
        Daldaren.Interfaces.EntityInfo GetEntityInfo(System.Guid entityID);
    }
}
