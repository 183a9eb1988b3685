namespace Daldaren.ServiceInterfaces
{
    public partial interface IMaterialListManager
    {
        /// <summary>
        /// Prices the job's material lists again with the current costs (part 020's materials
        /// command, through IServices.UpdateCosts).
        /// </summary>
        void UpdateCosts();
    }
}
