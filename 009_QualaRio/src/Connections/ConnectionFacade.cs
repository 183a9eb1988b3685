/*
 * Entry points that compute ply-to-ply connections for a member and write them into its payload or
 * report. Both setter paths bail out when the member lacks the matching payload or already has a
 * connection type other than NOCONNECTION. After that they build a helper and run
 * ConnectionAlgorithm. PostAnalysis repeats the calculation against the analysis solution and also
 * exports results and notes into the generated report.
 */
using QualaRio.Connections.Utils;
using QualaRio.Models;
using QualaRio.Utils;
using AlveRen;
using CSUtil;
using CSUtil.Logging;
using System;
using System.Linq;

namespace QualaRio.Connections
{
    [Serializable]
    public class ConnectionFacade
    {
        #region Editing

        public void SetConnectionColumn(ReportDescriptionHeader rdh, MemberModel member)
        {
            // Only members that have a vertical payload are treated as columns.
            if (member.Payload.verticalMemberPayload == null) { return; }
            // A connection already chosen, anything other than NOCONNECTION, is left untouched.
            if (member.Payload.connectionsInput != null && member.Payload.connectionsInput.connectionType != ConnectionTypeEnum.NOCONNECTION) { return; }
            SetConnectionMember(rdh, member, null);
        }

        public void SetConnectionBeam(ReportDescriptionHeader rdh, MemberModel member)
        {
            if (member.Payload.horizontalMemberPayload == null) { return; }
            if (member.Payload.connectionsInput != null && member.Payload.connectionsInput.connectionType != ConnectionTypeEnum.NOCONNECTION) { return; }
            SetConnectionMember(rdh, member, null);
        }

        private void SetConnectionMember(ReportDescriptionHeader rdh, MemberModel member, Solution solution)
        {
            if (member.Payload.connectionsInput != null && member.Payload.connectionsInput.connectionType != ConnectionTypeEnum.NOCONNECTION) { return; }
            // A null solution is passed here, unlike PostAnalysis, which looks the solution up in
            // the report.
            var helper = ConnectionHelper.GetHelper(rdh, member, solution);
            var calculator = new ConnectionAlgorithm(helper);
            var possibilities = calculator.Calculate();
            // The member's current connection is rebuilt from its payload so that KeepOrSelect can
            // weigh it against the newly calculated possibilities.
            var result = ConnectionProtoUtil.FromProto(member.Payload, helper.loadcoll, helper.memberLength);

            // Only the fullLengthConnection of the chosen joint is written back into the payload.
            ConnectionProtoConverter.ConvertConnectionsToAPI(ConnectionMemberUtil.KeepOrSelect(result, possibilities, LocaleUtils.IsUS(helper.code), helper.fastenerVendor, helper.fastenerPref, helper.memberLength).fullLengthConnection, member.Payload);
        }

        public void ExportEmptyConnection(ReportGeneratedHeader rgh, MemberPayload member)
        {
            string guid = CSUtil.StringUtil.GetStringFromByteArray(member.GUID);
            // The solution is matched by comparing the string forms of the payload GUID bytes; if
            // none matches, nothing is changed.
            var solution = rgh.solutionHeader.solutionColl.FirstOrDefault(x => CSUtil.StringUtil.GetStringFromByteArray(x.payloadGUID) == guid);
            if (solution == null) { return; }
            // Any earlier connection results are replaced with a fresh object marked NOCONNECTION.
            solution.connectionResults = new AlveRen.ConnectionResults();
            solution.connectionResults.connectionType = ConnectionTypeEnum.NOCONNECTION;
        }
        #endregion

        #region Analysis
        public void PostAnalysis(ReportGeneratedHeader rgh, MemberModel member)
        {
            try
            {
                var helper = ConnectionHelper.GetHelper(rgh.analysisHeader, member, SolutionUtil.GetSolution(rgh, member.Payload));
                var calculator = new ConnectionAlgorithm(helper);
                var possibilities = calculator.Calculate();
                var result = ConnectionProtoUtil.FromProto(member.Payload, helper.loadcoll, helper.memberLength);

                var joint = ConnectionMemberUtil.KeepOrSelect(result, possibilities, LocaleUtils.IsUS(helper.code), helper.fastenerVendor, helper.fastenerPref, helper.memberLength);
                // The chosen joint is written to the payload before the full-length results are
                // exported, which receive the member's total depth.
                ConnectionProtoUtil.ToProto(joint, member.Payload);
                ConnectionProtoUtil.FullLengthToProtoResults(rgh, member.Payload, possibilities, helper.memberProduct.TotalDepth(true));
                // Notes are exported only for product types the helper reports as valid for
                // connections.
                if (helper.memberProduct.IsTypeValidForConnection())
                {
                    ConnectionProtoUtil.ExportNotesToProtoResults(rgh, member.Payload, possibilities, joint);
                }
            } catch (Exception e)
            {
                // The error is logged with context and then rethrown, so callers still see the
                // failure.
                Logger.LogWithContext(e, "Ply-To-Ply Connection -> ", LoggingLevel.Error);
                throw;
            }
        }
        #endregion
    }
}
