/*
 * Builds the table strategies for a horizontal member's report. Each override reads the member
 * input and the solution from MemberReportData, plus ReportGeneralInformation, and returns a
 * configured TableStrategy. When a table does not apply it returns null, for example when there is
 * no horizontal spanning solution, the member type does not match, the product class is EWS, or no
 * results qualify. Hip/valley members get their own input and equivalent-load tables, and the
 * memberType argument routes the reactions tables. AddCautionsTable adds hanger warnings to
 * Solution.noteColl itself, which is the same collection AddNotesTable hands on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QualaRio;
using AlveRen;
using LanvaNor.Utils;
using LanvaNor.Tables;
using RenteVio;
using LanvaNor.Models;
using LanvaNor.Tables.Horizontal;
using QuabeVoResources.Language;
using LanvaNor.Tables.HorizontalTables;
using LanvaNor.Tables.Bearings;

namespace LanvaNor.Report
{
    public class HorizontalMemberReportTablesStrategy : MemberReportTablesStrategy
    {
        public HorizontalMemberReportTablesStrategy(ReportGeneralInformation reportGeneralInformation, MemberReportData memberReportData) : base(reportGeneralInformation, memberReportData)
        {
        }

        /// <summary>
        /// Only hip/valley members get this table. IsHip is true only for the Hip input type; any
        /// other input type gives false.
        /// </summary>
        public override TableStrategy AddHipOrValleyInputTable()
        {
            TableStrategy table = null;

            if (MemberReportData.Member.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.Hip_Valley)
            {
                table = new HipOrValleyInputStrategy
                {
                    IsHip = MemberReportData.Member.simpleHipInputTypeEnum == MemberPayload.SimpleHipInputTypeEnum.Hip,
                    IsMetric = ReportGeneralInformation.IsMetric,
                    Payload = MemberReportData.Member.horizontalMemberPayload
                };

            }
            return table;
        }

        /// <summary>
        /// The memberType argument picks which call builds the table. With Hip_Valley it is built
        /// only for hip/valley members; with any other value it is built only for members that are
        /// not hip/valley. For example, a Hip_Valley member with a FloorJoistServiceNormal argument
        /// returns null, so a caller that asks once per type gets the table exactly once.
        /// </summary>
        public override TableStrategy AddHorizontalReactionsTable(MemberPayload.DesignEngineMemberTypeEnum memberType)
        {
            TableStrategy table = null;

            if (memberType == MemberPayload.DesignEngineMemberTypeEnum.Hip_Valley)
            {
                if (MemberReportData.Member.memberTypeEnum != MemberPayload.DesignEngineMemberTypeEnum.Hip_Valley)
                {
                    return table;
                }
            }
            else if (MemberReportData.Member.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.Hip_Valley)
            {
                return table;
            }

            // Reactions come from the spanning solution, so without one there is no table.
            if (MemberReportData.Solution.horizontalSpanningSolution != null)
            {
                table = new HorizontalReactionsStrategy()
                {
                    ReportGeneralInformation = ReportGeneralInformation,
                    ReactionsList = new ReactionsList(MemberReportData.Solution.horizontalSpanningSolution.maxReactionByLoadColl),
                    Supports = MemberReportData.Member.horizontalMemberPayload.supportColl.Where(x => x.bVisible).ToList(),
                    EnableBearingAnalysis = MemberReportData.Member.allowBearingAnalysis || MemberReportData.Member.bConsiderBearingLength,
                    IsVerticalMember = false,
                    showReactionsInLineal = MemberReportData.Member.horizontalMemberPayload.showReactionsInLineal,
                    memberType = MemberReportData.Member.memberTypeEnum,
                    productOCS = MemberReportData.Member.product.onCenterSpacing
                };
            }
            return table;
        }
        /// <summary>
        /// This uses the same member-type gating as AddHorizontalReactionsTable: Hip_Valley asks
        /// only for hip/valley members, and any other value asks only for the rest.
        /// </summary>
        public override TableStrategy AddLateralReactionsTable(MemberPayload.DesignEngineMemberTypeEnum memberType)
        {
            TableStrategy table = null;
            if (memberType == MemberPayload.DesignEngineMemberTypeEnum.Hip_Valley)
            {
                if (MemberReportData.Member.memberTypeEnum != MemberPayload.DesignEngineMemberTypeEnum.Hip_Valley)
                {
                    return table;
                }
            }
            else if (MemberReportData.Member.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.Hip_Valley)
            {
                return table;
            }

            if (MemberReportData.Solution.horizontalSpanningSolution != null)
            {
                table = new LateralReactionsStrategy()
                {
                    ReportGeneralInformation = ReportGeneralInformation,
                    ReactionsList = new ReactionsList(MemberReportData.Solution.horizontalSpanningSolution.maxReactionByLoadColl),
                    Supports = MemberReportData.Member.horizontalMemberPayload.supportColl.Where(x => x.bVisible).ToList(),
                    EnableBearingAnalysis = MemberReportData.Member.allowBearingAnalysis,
                    LateralConnection = MemberReportData.Solution.lateralConnectionNote,
                    IsVerticalMember = false
                };
            }
            return table;
        }
        public override TableStrategy AddLoadsTable()
        {
            // The loads table is always built; the member type only sets the IsJoist and
            // isSimpleHip flags on it.
            List<GenericLoad> load = LoadUtils.getReportLoad(ReportGeneralInformation, MemberReportData.Member);

            TableStrategy table = new HorizontalLoadsStrategy()
            {
                ReportGeneralInformation = ReportGeneralInformation,
                DurationFactors = MemberReportData.Member.loadDurationFactorsInput,
                Loads = load,
                IsJoist = MemberReportData.Member.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.FloorJoistServiceNormal,
                isSimpleHip = MemberReportData.Member.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.Hip_Valley
            };
            return table;
        }

        /// <summary>
        /// Only hip/valley members get an equivalent load table.
        /// </summary>
        public override TableStrategy AddEquivalentLoadTable()
        {
            TableStrategy table = null;
            if (MemberReportData.Member.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.Hip_Valley)
            {
                List<GenericLoad> reportLoad = LoadUtils.getReportLoad(ReportGeneralInformation, MemberReportData.Member);

                if (MemberReportData.Member.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.Hip_Valley)
                {
                    // Each report load's child loadColl is flattened into one list; the top-level
                    // loads themselves are left out. For example, two report loads with 2 and 3
                    // child loads give 5 rows.
                    List<GenericLoad> loads = reportLoad.SelectMany(load => load.loadColl).ToList();
                    table = new EquivalentLoadStrategy()
                    {
                        ReportGeneralInformation = ReportGeneralInformation,
                        DurationFactors = MemberReportData.Member.loadDurationFactorsInput,
                        Loads = loads,
                    };
                }
            }
            return table;
        }
        public override TableStrategy AddControlsTable()
        {
            // The raw control values are wrapped in an OrderedControlsList before they reach the
            // table.
            return new HorizontalControlsStrategy
            {
                ReportGeneralInformation = ReportGeneralInformation,
                Controls = new OrderedControlsList(MemberReportData.Solution.rawControlValuesColl),
                IsRotated = MemberReportData.Member.product.isRotated,
                Member = MemberReportData.Member
            };
        }
        public override TableStrategy AddLocationAnalysesTable()
        {
            // A null tagVisibility hides the location analysis tags.
            bool locationAnalysisTagsVisible = MemberReportData.Member.tagVisibility != null && MemberReportData.Member.tagVisibility.locationAnalysisTagsVisible;
            return new LocationAnalysesStrategy
            {
                ReportGeneralInformation = ReportGeneralInformation,
                LocationAnalysesInput = MemberReportData.Member.locationAnalysesInput,
                LocationAnalysesOutput = MemberReportData.Solution.horizontalSpanningSolution != null ? MemberReportData.Solution.horizontalSpanningSolution.locationAnalysesOutput : null,
                IsLocationAnalysesTagVisible = locationAnalysisTagsVisible
            };
        }
        /// <summary>
        /// The holes table uses the nominal productDepth, not the cut depth that the notch table
        /// prefers.
        /// </summary>
        public override TableStrategy AddHolesTable()
        {
            return new HolesStrategy
            {
                ReportGeneralInformation = ReportGeneralInformation,
                Holes = MemberReportData.Member.horizontalMemberPayload.holeColl,
                HoleRepairs = MemberReportData.Member.horizontalMemberPayload.holeRepairColl,
                MemberDepth = MemberReportData.Member.product.productDepth
            };
        }

        public override TableStrategy AddBearingsTable()
        {
            TableStrategy table = null;
            if (MemberReportData.Solution.horizontalSpanningSolution != null)
            {
                table = new HorizontalBearingsStrategy
                {
                    ReportGeneralInformation = ReportGeneralInformation,
                    SupportSolutions = MemberReportData.Solution.horizontalSpanningSolution.supportSolutionColl.Where(x => x.support.bVisible).ToList(),
                    AllowBearingAnalysis = MemberReportData.Member.allowBearingAnalysis,
                    Controls = MemberReportData.Solution.rawControlValuesColl,
                    Supports = MemberReportData.Member.horizontalMemberPayload.supportColl.Where(x => x.bVisible).ToList(),
                    Product = MemberReportData.Member.product,
                    MemberWidth = MemberReportData.Member.product.productWidth * MemberReportData.Member.product.plies
                };
            }
            return table;
        }

        public override TableStrategy AddFloorVibrationTable()
        {
            TableStrategy table = null;
            // Both floorPerformance and a spanning solution are needed before any floor table is
            // chosen.
            if (MemberReportData.Member.horizontalMemberPayload.floorPerformance != null && MemberReportData.Solution.horizontalSpanningSolution != null)
            {
                bool BeamBool = MemberReportData.Member.horizontalMemberPayload.floorPerformance.enableBeamVibration;
                // The floor value counts only when the solution produced a bcfv and joist floor
                // value is enabled in the input.
                bool BCFVBool = MemberReportData.Solution.horizontalSpanningSolution.bcfv != null && MemberReportData.Member.horizontalMemberPayload.floorPerformance.enableJoistFloorValue; ;

                // Both on gives the combined table, beam vibration alone gives the vibration
                // table, and floor value alone gives the floor value table. With neither, the
                // method returns null.
                if (BeamBool && BCFVBool)  // Floor Vib and Value
                {
                    table = new NBCCFloorValueStrategy()
                    {
                        ReportGeneralInformation = ReportGeneralInformation,
                        FloorPerformance = MemberReportData.Member.horizontalMemberPayload.floorPerformance,
                        BCFV = MemberReportData.Solution.horizontalSpanningSolution.bcfv
                    };
                }

                else if (BeamBool)
                {
                    table = new NBCCVibrationStrategy()
                    {
                        ReportGeneralInformation = ReportGeneralInformation,
                        FloorPerformance = MemberReportData.Member.horizontalMemberPayload.floorPerformance
                    };
                }
                else if (BCFVBool) // no vibration
                {
                    table = new FloorValueStrategy()
                    {
                        ReportGeneralInformation = ReportGeneralInformation,
                        FloorPerformance = MemberReportData.Member.horizontalMemberPayload.floorPerformance,
                        BCFV = MemberReportData.Solution.horizontalSpanningSolution.bcfv
                    };
                }
            }
            return table;
        }

        /// <summary>
        /// The slope/cut-length table is always built from the length, slope, depth and end cut.
        /// </summary>
        public override TableStrategy AddSlopeTable()
        {
            return new SlopeCutLengthStrategy
            {
                ReportGeneralInformation = ReportGeneralInformation,
                MemberLength = MemberReportData.Member.horizontalMemberPayload.length,
                Slope = MemberReportData.Member.horizontalMemberPayload.slope,
                MemberDepth = MemberReportData.Member.product.productDepth,
                EndCut = MemberReportData.Member.horizontalMemberPayload.endCut
            };
        }

        public override TableStrategy AddCautionsTable()
        {
            var notes = MemberReportData.Solution.noteColl;
            // Hanger cautions are added only for these three report sources; otherwise the
            // solution notes pass through unchanged.
            if (ReportGeneralInformation.IsSourceConnect() || ReportGeneralInformation.IsSourcePublic() || ReportGeneralInformation.IsSourceAPIOther())
            {
                // Only HANGER supports are considered, whether visible or not.
                var mySupports = MemberReportData.Member.horizontalMemberPayload.supportColl.Where(x => x.supportType == Support.SupportTypeEnum.HANGER).ToList();
                var connectorInformations = mySupports.Select(x => x.hangerInformation).ToList();
                foreach (var connectorInformation in connectorInformations)
                {
                    // A connector whose model is the generic "Hanger" gets no caution; every other
                    // hanger adds one warning-level note.
                    if (connectorInformation.model == "Hanger") continue;
                    var strCautionMessage = BearingUtils.HangerHeaderCaution(connectorInformation, ReportGeneralInformation.IsMetric);
                    var note = new Note()
                    {
                        messageType = Note.DesignNoteMessageTypeEnum.WARNING_LEVEL,
                        includeInMemberReportDesignNotes = true,
                        strText = LanguageUtils.GetByteArray(strCautionMessage)
                    };
                    // The note goes into Solution.noteColl itself rather than a copy.
                    notes.Add(note);
                }
            }

            return new NotesStrategy
            {
                ReportGeneralInformation = ReportGeneralInformation,
                Notes = notes,
                Type = TableType.Cautions
            };
        }

        /// <summary>
        /// The solution's notes are passed as they are; any notes added by AddCautionsTable are in
        /// this collection too.
        /// </summary>
        public override TableStrategy AddNotesTable()
        {
            return new NotesStrategy
            {
                ReportGeneralInformation = ReportGeneralInformation,
                Notes = MemberReportData.Solution.noteColl,
                Type = TableType.Notes
            };
        }

        public override TableStrategy AddUserNotesTable()
        {
            return new UserNotesStrategy
            {
                ReportGeneralInformation = ReportGeneralInformation,
                UserNotes = MemberReportData.Member.strUserNotes
            };
        }

        /// <summary>
        /// Unlike the reactions tables, the supports here are not filtered on visibility.
        /// </summary>
        public override TableStrategy AddNotchTable()
        {
            var horizontalMemberPayload = MemberReportData.Member.horizontalMemberPayload;

            return new NotchBevelStrategy
            {
                Member = MemberReportData.Member,
                ReportGeneralInformation = ReportGeneralInformation,
                Supports = horizontalMemberPayload.supportColl,
                MemberLength = horizontalMemberPayload.length,
                ProductDepth = horizontalMemberPayload.modifiedProductData != null ? horizontalMemberPayload.modifiedProductData.depthAfterCut : MemberReportData.Member.product.productDepth,
                Slope = horizontalMemberPayload.slope
            };
        }

        public override TableStrategy AddConnectionsTable()
        {
            TableStrategy table = null;
            // This needs connection results and a product class other than EWS.
            if (MemberReportData.Solution.connectionResults != null && MemberReportData.ProductClassID() != QualaRio.Product.ProductDataUtils.ProductClassID.EWS)
            {
                table = new ConnectionsStrategy
                {
                    Member = MemberReportData.Member,
                    Connection = MemberReportData.Member.connectionsInput,
                    Results = MemberReportData.Solution.connectionResults,
                    ReportGeneralInformation = ReportGeneralInformation
                };
            }
            return table;
        }

        public override TableStrategy AddSideLoadConnectionsTable()
        {
            TableStrategy table = null;
            // This needs at least one side-load connection and a product class other than EWS.
            if (MemberReportData.Member.horizontalMemberPayload.sideLoadConnectionColl.Count() > 0 && MemberReportData.ProductClassID() != QualaRio.Product.ProductDataUtils.ProductClassID.EWS)
            {
                table = new SideLoadConnectionsStrategy
                {
                    sideLoadConnectionColl = MemberReportData.Member.horizontalMemberPayload.sideLoadConnectionColl,
                    ReportGeneralInformation = ReportGeneralInformation
                };
            }
            return table;
        }

        public override TableStrategy AddRepairFlangeDetailsTable()
        {
            TableStrategy table = null;
            // Only the first NOTCH control decides the outcome.
            var notchResults = MemberReportData.Solution.rawControlValuesColl.Where(c => c.complianceType == ControlValueDO.ComplianceTypeEnum.NOTCH).ToList();
            // The table is built only when that control's percentAllowable is in [10, 100) and at
            // least one notch repair exists. For example, 45 qualifies, while 100 and 5 do not.
            if (notchResults.Count > 0 && notchResults[0].percentAllowable < 100 && notchResults[0].percentAllowable >= 10 && MemberReportData.Member.horizontalMemberPayload.notchRepairColl.Count() > 0)
            {
                table = new RepairFlangeDetailsStrategy
                {
                    NotchRepairs = MemberReportData.Member.horizontalMemberPayload.notchRepairColl,
                    ReportGeneralInformation = ReportGeneralInformation,
                    MemberLength = MemberReportData.Member.horizontalMemberPayload.length
                };
            }
            return table;
        }

        public override TableStrategy AddRepairHoleDetailsTable()
        {
            TableStrategy table = null;
            var holeResults = MemberReportData.Solution.rawControlValuesColl.Where(c => c.complianceType == ControlValueDO.ComplianceTypeEnum.HOLE).ToList();
            if (holeResults.Count > 0 && MemberReportData.Member.horizontalMemberPayload.holeRepairColl.Count() > 0)
            {
                // The i-th HOLE control is paired by index with the i-th hole repair, so
                // holeRepairColl must have an entry at every qualifying index. For example,
                // controls at 50, 120 and 15 percent select repairs 0 and 2.
                List<HorizontalMemberPayloadDTO.Hole> holeRepairs = new List<HorizontalMemberPayloadDTO.Hole>();
                for (int i = 0; i < holeResults.Count(); i++)
                {
                    //if percent allowable is between 10 and 100
                    if (holeResults[i].percentAllowable >= 10 && holeResults[i].percentAllowable < 100)
                    {
                        holeRepairs.Add(MemberReportData.Member.horizontalMemberPayload.holeRepairColl[i]);
                    }
                }
                // The table is still built, with an empty list, when no control falls in [10,
                // 100).
                table = new RepairHoleDetailsStrategy
                {
                    HoleRepairs = holeRepairs,
                    ReportGeneralInformation = ReportGeneralInformation
                };
            }
            return table;
        }

        public override TableStrategy AddConstructionDetailsTable()
        {
            // The details are sorted by imageFileName, the same order the cover variant uses when
            // it lists detail ids.
            return new ConstructionDetailsStrategy
            {
                ReportGeneralInformation = ReportGeneralInformation,
                Details = MemberReportData.Member.constructiondetailsColl.OrderBy(x => x.imageFileName).ToList()
            };
        }

        /// <summary>
        /// The notch summary is always built, even when there are no notch repairs.
        /// </summary>
        public override TableStrategy AddNotchSummaryTable()
        {
            return new NotchSummaryStrategy
            {
                ReportGeneralInformation = ReportGeneralInformation,
                NotchRepairs = MemberReportData.Member.horizontalMemberPayload.notchRepairColl
            };
        }
    }
}
