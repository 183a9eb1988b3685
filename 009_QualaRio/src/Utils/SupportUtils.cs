/*
 * Checks on the supports of a horizontal member, with positions measured along its length:
 * cantilevers beyond the first or last visible support, long bearings judged by width, and the
 * clear spans between supports. The cantilever checks drop hidden supports and sort by start,
 * while FindClearSpans walks the collection in its stored order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlveRen;

namespace QualaRio.Utils
{
    internal class SupportUtils
    {
        private const double CANTILEVER_TOLERANCE = 0.0001;
        private const double LONG_BEARING_CUTOFF = 0.3555;

        internal static bool HasCantileverLeft(MemberPayload member, out double length)
        {
            // Set before any early return, so false always comes with a length of 0.
            length = 0;
            if (member.horizontalMemberPayload == null) { return false; }

            var supports = member.horizontalMemberPayload.supportColl
                                    .Where(s => s.bVisible)
                                    .OrderBy(s => s.start)
                                    .ToList();

            if (supports != null && supports.Count() > 0)
            {
                Support firstSupport = supports.First();
                // A first support starting at 0, or within the tolerance of it, counts as flush.
                // For example, a start of 2.0 gives true and a length of 2.0.
                if (firstSupport.start - CANTILEVER_TOLERANCE >= 0)
                {
                    length = firstSupport.start;
                    return true;
                }
            }

            return false;
        }

        internal static bool HasCantileverRight(MemberPayload member, out double length)
        {
            length = 0;
            if (member.horizontalMemberPayload == null) { return false; }

            var supports = member.horizontalMemberPayload.supportColl
                                    .Where(s => s.bVisible)
                                    .OrderBy(s => s.start)
                                    .ToList();

            if (supports != null && supports.Count() > 0)
            {
                // Chosen by start order, and its end is compared with the member length. For
                // example, length 10 and end 9.5 give a 0.5 cantilever.
                Support lastSupport = supports.Last();
                if (lastSupport.end + CANTILEVER_TOLERANCE < member.horizontalMemberPayload.length)
                {
                    length = member.horizontalMemberPayload.length - lastSupport.end;
                    return true;
                }
            }
            return false;
        }

        internal static bool IsLongBearing(Support bearing)
        {
            // Inclusive: a bearing exactly as wide as the cutoff counts as long.
            return (bearing.end - bearing.start) >= LONG_BEARING_CUTOFF;
        }

        /// <summary>
        /// Expects horizontalMemberPayload to be set, and each span is a (start, end) pair. Spans
        /// run left to right only if the collection is stored that way. For example, length 10 with
        /// supports [1,1.5], [6,6.5] and [9.8,10] gives (0,1), (1.5,6) and (6.5,9.8), and no span
        /// after the last support.
        /// </summary>
        internal static void FindClearSpans(MemberPayload member, out List<Tuple<double, double>> spans)
        {
            spans = new List<Tuple<double, double>>();
            const double tolerance = 0.001;
            int suppCount = member.horizontalMemberPayload.supportColl.Count();
            if (suppCount == 0) { return; }

            float memberFront = member.horizontalMemberPayload.supportColl.First().start;
            if (memberFront > tolerance)
                spans.Add(new Tuple<double, double>(0, memberFront));

            //span between two supports
            for (int i = 0; i < suppCount - 1; i++)
            {
                Support leftSupp = member.horizontalMemberPayload.supportColl.ElementAt(i);
                Support rightSupp = member.horizontalMemberPayload.supportColl.ElementAt(i + 1);
                double start = leftSupp.end;
                double end = rightSupp.start;
                spans.Add(new Tuple<double, double>(start, end));
            }

            //span on the end beyond the last support
            double memberEnd = member.horizontalMemberPayload.supportColl.Last().end;
            // An end gap narrower than the tolerance adds no span, matching the check at the
            // front.
            if (memberEnd < member.horizontalMemberPayload.length - tolerance)
                spans.Add(new Tuple<double, double>(memberEnd, member.horizontalMemberPayload.length));

        }
    }
}
