using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    public partial class RoofTrussEntity
    {
        /// <summary>
        /// How the truss is made: its properties' truss fabrication (IBasicTruss).
        /// </summary>
        public FabricatedType FabricationType
        {
            get { return Properties.TrussFabrication; }
        }
    }
}
