using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    public partial interface IWall
    {
        /// <summary>
        /// The marking that the wall's plates carry for one of its members (part 283's ShopNet
        /// export labels plates and sill plates with it), or null when there is none.
        /// </summary>
        IPlateMarkupDetail GetPlateMarkupDetails(IEntity member);
    }
}
