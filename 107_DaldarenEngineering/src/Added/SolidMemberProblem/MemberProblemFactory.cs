using Daldaren.ServiceInterfaces;

// Makes the member problem of an entity (parts 087 and 204 call it), which no part holds: written
// from its callers, with the kinds written so far.
namespace Daldaren.Engineering
{
    public static class MemberProblemFactory
    {
        /// <summary>
        /// The member problem of the entity's kind: a solid member lying flat gets a horizontal
        /// solid problem; an entity of another kind gets none (null).
        /// </summary>
        public static IMemberProblem CreateMemberProblemInstance(object entity)
        {
            if (entity is IExposesMemberProblemHorizontalSolid horizontalSolid)
                return new MemberProblemHorizontalSolid(horizontalSolid);
            return null;
        }
    }
}
