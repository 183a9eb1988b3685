// Plain stand-in for the design engine of SolutionEngine.dll, which no part of the suite holds:
// the engine that designs a member from its member problem is not rebuilt, so it makes no payload.
using Daldaren.ServiceInterfaces;
using Lormenix.Design;

namespace Daldaren.Engineering
{
    public static class EngineeringEngineHandler
    {
        /// <summary>
        /// The design engine's payload of a horizontal member: none without the engine (part 185's
        /// GetHorizontalMemberPayloadCollection then answers that the job gave no payloads).
        /// </summary>
        public static IHorizontalMemberPayload GetHorizontalMemberPayload(IMemberProblem memberProblem, IJob job)
        {
            return null;
        }
    }
}
