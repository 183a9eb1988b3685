using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    public abstract partial class CommonWall
    {
        /// <summary>
        /// The marking the wall's plates carry for the member. The plates hold no markings (part
        /// 204's Plates.UpdatePlateMarkups: "we don't have any markups"), so there is none.
        /// </summary>
        public virtual IPlateMarkupDetail GetPlateMarkupDetails(IEntity member)
        {
            return null;
        }
    }
}
