// The dimension manager among a job's managers, as the elevation report (part 186) asks for it.
namespace Daldaren.ServiceInterfaces
{
    public partial class EntityManagerCollection
    {
        /// <summary>
        /// The dimension manager among the managers, or null.
        /// </summary>
        public IDimensionManager ManagerDimension
        {
            get { return FindManager(typeof(IDimensionManager)) as IDimensionManager; }
        }
    }
}
