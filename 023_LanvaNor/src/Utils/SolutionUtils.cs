/*
 * Links members to their design solutions and report settings, and converts between strings and
 * byte arrays. GetMemberSolution compares identifiers as decoded UTF-8 text, first against the
 * member's GUID and then against its entity ID. Report messages and the report details lookup go
 * through GetString with code page 1252 instead.
 */
using System.Text;
using AlveRen;
using System.Collections.Generic;
using System.Linq;

namespace LanvaNor.Utils
{
    public class SolutionUtils
    {
        public static Solution GetMemberSolution(MemberPayload memberPayload, List<Solution> solutions)
        {
            foreach (var sol in solutions.Where(sol => sol.payloadGUID != null))
            {
                string solPayload = Encoding.UTF8.GetString(sol.payloadGUID);
                string memberPayloadGUID = Encoding.UTF8.GetString(memberPayload.GUID);
                // On byte arrays, == compares references, so it is the decoded strings that match
                // arrays with equal content.
                if (sol.payloadGUID == memberPayload.GUID || solPayload == memberPayloadGUID)
                {
                    return sol;
                }
            }
            // Only reached when no solution matches the member GUID; the entity ID then serves as
            // a fallback key.
            if (memberPayload.entityID != null)
            {
                string memberEntityID = Encoding.UTF8.GetString(memberPayload.entityID);
                foreach (var sol in solutions.Where(sol => sol.payloadGUID != null))
                {
                    string solPayload = Encoding.UTF8.GetString(sol.payloadGUID);
                    if (sol.payloadGUID == memberPayload.entityID || solPayload == memberEntityID)
                    {
                        return sol;
                    }
                }
            }

            return null;
        }

        public static List<string> GetMemberSolutionErrors(Solution solution)
        {
            //convert byte[] to string / string to byte[] with correct conversion for all language code page 1252
            List<string> noteColl = new List<string>();
            foreach (var note in solution.noteColl)
            {
                if (note.messageType == RenteVio.Note.DesignNoteMessageTypeEnum.ERROR_LEVEL)
                {
                    noteColl.Add(GetString(note.strText));
                }
            }

            foreach (var valid in solution.validationErrorColl)
            {
                noteColl.Add(GetString(valid.description));
            }

            // Duplicate messages are dropped, keeping the order in which each first appeared.
            return noteColl.Distinct().ToList();
        }

        /// <summary>
        /// Null gives an empty array rather than an exception; GetString mirrors this by returning
        /// an empty string.
        /// </summary>
        public static byte[] GetBytes(string str)
        {
            if (str == null)
            {
                return new byte[0];
            }
            return Encoding.GetEncoding(1252).GetBytes(str);
        }

        public static string GetString(byte[] pByte)
        {
            if (pByte == null)
            {
                return "";
            }
            return Encoding.GetEncoding(1252).GetString(pByte);
        }

        /// <summary>
        /// Only these three statuses make a member appear in the report.
        /// </summary>
        public static bool ShowMemberInReport(MemberPayload memberPayload)
        {
            return memberPayload.status == MemberPayload.MemberStatus.VALID || memberPayload.status == MemberPayload.MemberStatus.OPTIMISED || memberPayload.status == MemberPayload.MemberStatus.NOT_OPTIMIZED;
        }

        public static ReportDetails GetMemberReportDetails(List<ReportDetails> details, byte[] memberGUID)
        {
            // Both sides go through GetString, so a details entry with a null PayloadGUID matches
            // a null member GUID. The first match wins, and no match gives null.
            return details.FirstOrDefault(x => GetString(x.PayloadGUID) == GetString(memberGUID));
        }
    }
}
