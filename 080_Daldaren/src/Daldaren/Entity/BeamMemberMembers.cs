using System.Linq;
using Daldaren.Member;

namespace Daldaren.Entity
{
    /// <summary>
    /// The member a beam holds (part 185 reads its clipped outline): the beam contract (IBeam, part
    /// 323) gives its children, and this part's member is the one among them.
    /// </summary>
    public static class BeamMemberMembers
    {
        extension(IBeam beam)
        {
            /// <summary>The beam's member, the first member among its entities (null when it has none).</summary>
            public IMember Member
            {
                get { return beam.Entities == null ? null : beam.Entities.OfType<IMember>().FirstOrDefault(); }
            }
        }
    }
}
