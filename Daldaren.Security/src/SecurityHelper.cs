// Part of Daldaren.Security, which no part of the suite holds. The materials (part 328) name this
// type in a using alias and call none of its members.
namespace Daldaren.Security
{
    public static class SecurityHelper
    {
    }
}
