/*
 * Returns the first solution in the header whose payload GUID, compared as a string, equals the
 * member's GUID, or null if none does.
 */
using System.Linq;
using AlveRen;
using CSUtil;

namespace QualaRio.Utils
{
    internal class SolutionUtil
    {
        internal static Solution GetSolution(ReportGeneratedHeader rgh, MemberPayload member)
        {
            string guid = StringUtil.GetStringFromByteArray(member.GUID);
            return rgh.solutionHeader.solutionColl.FirstOrDefault(x => StringUtil.GetStringFromByteArray(x.payloadGUID) == guid);
        }
    }
}
