using Daldaren.ServiceInterfaces;

// What part 215's dado cut reads of its member when it is copied under another parent.
namespace Daldaren.Entity
{
    public partial class TrussDesignMember
    {
        /// <summary>
        /// A copy of just this member (its design member shared, nothing deep-copied) under the
        /// parent.
        /// </summary>
        public TrussDesignMember ShallowCopy(IEntityParent parent)
        {
            TrussDesignMember copy = (TrussDesignMember)MemberwiseClone();
            copy.Parent = parent;
            return copy;
        }
    }
}
