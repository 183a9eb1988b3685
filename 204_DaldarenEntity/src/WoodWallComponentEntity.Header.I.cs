using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    public abstract partial class WoodWallComponentEntity
    {
        /// <summary>
        /// The openings that share the header this component holds: an opening's own (it lists the
        /// openings of its wall that share its header); none for any other component (a plate row,
        /// a header, a shear component holds a header of its own only).
        /// </summary>
        public EntityCollection DependentOpenings
        {
            get
            {
                IOpeningInformation opening = this as IOpeningInformation;
                return opening != null ? opening.DependentOpenings : new EntityCollection();
            }
        }
    }
}
