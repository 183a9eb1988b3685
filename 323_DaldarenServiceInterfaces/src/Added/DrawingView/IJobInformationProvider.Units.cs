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
