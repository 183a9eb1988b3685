/*
 * Walks the folder tree of analysis problems to gather member models, then uses them to find
 * whether a column carries a column cap. A COLUMN_CAP support on a horizontal member, linked to
 * the column's GUID, supplies the cap filter and model.
 */
using BCCalcProductBasicProto;
using CSUtil;
using System.Collections.Generic;
using System.Linq;

namespace QualaRio.Utils
{
    public class PayloadUtils
    {
        /// <summary>
        /// Depth-first: a folder's members are appended before its subfolders are visited, so
        /// results keep tree order. Members without a product are skipped.
        /// </summary>
        public static void ExtractMembers(List<AlveRen.AnalysisProblems.Folder> folders, List<QualaRio.Models.MemberModel> members)
        {
            foreach (AlveRen.AnalysisProblems.Folder f in folders)
            {
                members.AddRange(f.memberPayloadColl.Where(x => x.product != null).Select(y => new QualaRio.Models.MemberModel(y)));
                ExtractMembers(f.subFolderColl, members);
            }
        }

        /// <summary>
        /// Returns true only when the column has a linked load and some linked cap support has a
        /// filter. members stays null on the first early exit but holds every extracted member on
        /// the later ones.
        /// </summary>
        public static bool ColumnCapPresent(List<AlveRen.AnalysisProblems.Folder> folders, AlveRen.MemberPayload column, out AlveRen.ColumnCapFilter capfilter, out AlveRen.ColumnCapModel capmodel, out List<QualaRio.Models.MemberModel> members)
        {
            capfilter = null;
            capmodel = null;
            members = null;

            if (!column.loadColl.Where(x=>x.load.linkedLoadInfo != null).Any())
            {
                return false;
            }

            // GUIDs are compared as strings built from their bytes, both for the column and for
            // each support's linkGUID.
            var guid = StringUtil.GetStringFromByteArray(column.GUID);

            members = new List<Models.MemberModel>();
            ExtractMembers(folders, members);

            var supports = members
                .Where(x => x.Payload.horizontalMemberPayload != null)
                .SelectMany(x =>
                    x.Payload.horizontalMemberPayload.supportColl.Where(y =>
                    StringUtil.GetStringFromByteArray(y.linkGUID) == guid &&
                    y.supportType == AlveRen.Support.SupportTypeEnum.COLUMN_CAP));

            if (!supports.Any())
            {
                return false;
            }

            // Among matching supports the first with a non-null filter wins; its model is returned
            // as found, possibly null.
            var sup = supports.FirstOrDefault(x => x.columnCapFilter != null);

            if (sup == null)
            {
                return false;
            }

            capfilter = sup.columnCapFilter;
            capmodel = sup.columnCapModel;

            return true;
        }
    }
}
