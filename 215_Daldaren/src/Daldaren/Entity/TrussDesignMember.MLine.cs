using System.Linq;
using LormeNix.FabricatedItems;
using LormeNix.Pieces;

namespace Daldaren.Entity
{
    public partial class TrussDesignMember
    {
        /// <summary>
        /// The member's line at the place (its centre line, its edges), or null where it has none
        /// (part 324's repair commands read a member's centre line angle).
        /// </summary>
        public IMLine GetMLine(LineLocn lineLocn)
        {
            return Member?.MLine?.FirstOrDefault(line => line.Where == lineLocn);
        }
    }
}
