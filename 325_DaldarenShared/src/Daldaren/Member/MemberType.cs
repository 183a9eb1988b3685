// The kind of a framing member, which no part declares; part 328's type map puts
// Daldaren.Member.MemberType in Shared.dll. Part 080's custom linear members expose it; its values
// join as the parts that read them come in.
namespace Daldaren.Member
{
    /// <summary>
    /// The kind of a framing member (chord, web, stud, …).
    /// </summary>
    public enum MemberType
    {
    }
}
