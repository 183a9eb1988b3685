using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity.SheetZones
{
    /// <summary>
    /// A sheet is fitted on the panel in the factory unless it is a loose member, shipped beside
    /// the panel (the wall's height, weight and cut list read this through IFactoryFitted).
    /// </summary>
    public partial class SheetMember : IFactoryFitted
    {
        public bool IsFactoryFitted
        {
            get { return !IsLooseMember; }
        }
    }
}
