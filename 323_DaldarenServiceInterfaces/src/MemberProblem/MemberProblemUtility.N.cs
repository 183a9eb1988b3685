using Daldaren.Shared;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// What a designable entity's settings say of its member problem. Written from its callers
    /// (part 204's truss header, whose member problem is designed as its set-for-design state says).
    /// </summary>
    public static partial class MemberProblemUtility
    {
        /// <summary>
        /// Whether the entity's member is set for design: only when its state asks for design; a
        /// member set as not designed, or grounded (carried all along by what it stands on), is
        /// not; no entity, no design.
        /// </summary>
        public static bool GetSetForDesign(IEntity entity, DesignableEntityStatus state)
        {
            if (entity == null)
            {
                return false;
            }
            return state == DesignableEntityStatus.Design;
        }
    }
}
