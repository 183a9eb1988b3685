using Daldaren.ServiceInterfaces;

namespace Daldaren.Shared
{
    public partial class HitTestDetailCollection
    {
        /// <summary>
        /// The first hit (the first item selected), or null when there is none (part 212).
        /// </summary>
        public HitTestDetail GetHead()
        {
            return Count == 0 ? null : this[0];
        }
    }
}
