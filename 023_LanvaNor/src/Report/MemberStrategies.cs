/*
 * Builds the report tables for a vertical member, such as a column or a stud in a wall. Each
 * override returns one table-strategy object, filled from the ReportGeneralInformation and
 * MemberReportData given to the base constructor, or null when that table does not apply.
 * Stud-wall usage (columnUsage kStudWall) decides whether lateral reactions appear, which bearings
 * table is built, and whether a wind-pressure note is added to the design notes. AddNotesTable
 * also stores the wind input it reads in the inherited WindCalculationUS or WindCalculation
 * property. The derived cover-page variant changes only the disclosure table.
 */
using QualaRio.Product;
using LanvaNor.Tables;
using LanvaNor.Tables.Bearings;
using LanvaNor.Tables.Horizontal;
using LanvaNor.Tables.VerticalTables;
using LanvaNor.Utils;
using System.Collections.Generic;
using System.Linq;

namespace LanvaNor.Report
{
    public class VerticalMemberReportTablesStrategy : MemberReportTablesStrategy
    {
        public VerticalMemberReportTablesStrategy(LanvaNor.Models.ReportGeneralInformation reportGeneralInformation, MemberReportData memberReportData) : base(reportGeneralInformation, memberReportData)
        {
        }

        /// <summary>
        /// Returns null for masonry columns, when there is no column solution, and for any column
        /// usage other than kStudWall, so only stud walls with a column solution get a lateral
        /// reactions table.
        /// </summary>
        public override TableStrategy AddLateralReactionsTable(AlveRen.MemberPayload.DesignEngineMemberTypeEnum memberType)
        {
            LanvaNor.Tables.TableStrategy tableStrategy = null;
            if (memberType == AlveRen.MemberPayload.DesignEngineMemberTypeEnum.masonry_column)
                return tableStrategy;
            // lateralReactionByLoadColl is read from columnSolution, so the table is built only
            // after this non-null check.
            if (MemberReportData.Solution.columnSolution != null)
            {
                if (MemberReportData.Member.verticalMemberPayload.columnUsage == AlveRen.VerticalMemberPayloadDTO.ColumnUsageEnum.kStudWall)
                    tableStrategy = new LanvaNor.Tables.LateralReactionsStrategy
                    {
                        ReportGeneralInformation = ReportGeneralInformation,
                        ReactionsList = new LanvaNor.Tables.ReactionsList(MemberReportData.Solution.columnSolution.lateralReactionByLoadColl),
                        Supports = MemberReportData.Member.verticalMemberPayload.supportColl,
                        LateralConnection = MemberReportData.Solution.lateralConnectionNote,
                        IsVerticalMember = true,
                    };
            }
            return tableStrategy;
        }

        public override LanvaNor.Tables.TableStrategy AddLoadsTable()
        {
            // Loads are derived by LoadUtils.getReportLoad from the report settings and the
            // member, not copied raw from the payload, while the duration factors come straight
            // from the member input.
            var loads = LoadUtils.getReportLoad(ReportGeneralInformation, MemberReportData.Member);
            return new VerticalLoadsStrategy
            {
                ReportGeneralInformation = ReportGeneralInformation,
                DurationFactors = MemberReportData.Member.loadDurationFactorsInput,
                Loads = loads,
            };
        }

        public override LanvaNor.Tables.TableStrategy AddBracingsTable()
        {
            return new BracingsStrategy
            {
                ReportGeneralInformation = ReportGeneralInformation,
                Bracings = MemberReportData.Member.verticalMemberPayload.braceColl,
            };
        }

        public override LanvaNor.Tables.TableStrategy AddControlsTable()
        {
            // Raw control values are wrapped in OrderedControlsList before they reach the table,
            // and IsStud uses the same kStudWall test as the other stud-wall branches in this
            // class.
            return new VerticalControlsStrategy
            {
                ReportGeneralInformation = ReportGeneralInformation,
                Controls = new OrderedControlsList(MemberReportData.Solution.rawControlValuesColl),
                IsRotated = MemberReportData.Member.product.isRotated,
                IsStud = MemberReportData.Member.verticalMemberPayload.columnUsage == AlveRen.VerticalMemberPayloadDTO.ColumnUsageEnum.kStudWall
            };
        }

        /// <summary>
        /// A stud wall gets VerticalBearingsStrategy, built from the controls and supports only.
        /// Any other usage gets ColumnBearingsStrategy, which also reads
        /// Solution.columnSolution.supportSolutionColl and so expects a column solution to be
        /// present.
        /// </summary>
        public override LanvaNor.Tables.TableStrategy AddBearingsTable()
        {
            // In the column branch the ply count multiplies the product width only, and isRotated
            // swaps the two sides. For example, width 1.5, depth 9.25 and 3 plies give MemberWidth
            // 9.25 and Depth 4.5 when not rotated, and MemberWidth 4.5 and Depth 9.25 when
            // rotated.
            LanvaNor.Tables.TableStrategy tableStrategy;
            if (MemberReportData.Member.verticalMemberPayload.columnUsage == AlveRen.VerticalMemberPayloadDTO.ColumnUsageEnum.kStudWall)
                tableStrategy = new VerticalBearingsStrategy
                {
                    ReportGeneralInformation = ReportGeneralInformation,
                    AllowBearingAnalysis = MemberReportData.Member.allowBearingAnalysis,
                    Controls = MemberReportData.Solution.rawControlValuesColl,
                    Supports = MemberReportData.Member.verticalMemberPayload.supportColl
                };
            else
                tableStrategy = new ColumnBearingsStrategy
                {
                    AllowBearingAnalysis = MemberReportData.Member.allowBearingAnalysis,
                    Controls = MemberReportData.Solution.rawControlValuesColl,
                    ReportGeneralInformation = ReportGeneralInformation,
                    Supports = MemberReportData.Member.verticalMemberPayload.supportColl,
                    SupportSolutions = MemberReportData.Solution.columnSolution.supportSolutionColl,
                    MemberWidth = MemberReportData.Member.product.isRotated ? MemberReportData.ProductWidth() * MemberReportData.Member.product.plies : MemberReportData.ProductDepth(),
                    Depth = MemberReportData.Member.product.isRotated ? MemberReportData.ProductDepth() : MemberReportData.ProductWidth() * MemberReportData.Member.product.plies
                };
            return tableStrategy;
        }

        public override LanvaNor.Tables.TableStrategy AddCautionsTable()
        {
            // Receives the whole noteColl, the same list AddNotesTable starts from, so only the
            // Type value tells the two tables apart.
            return new NotesStrategy
            {
                ReportGeneralInformation = ReportGeneralInformation,
                Notes = MemberReportData.Solution.noteColl,
                Type = TableType.Cautions
            };
        }

        /// <summary>
        /// Only stud walls get extra wind notes. Every other member gets the solution's noteColl
        /// unchanged.
        /// </summary>
        public override LanvaNor.Tables.TableStrategy AddNotesTable()
        {
            // verticalMemberPayload is null-checked only here, so this method still returns a
            // notes table when that payload is missing.
            if (MemberReportData.Member.verticalMemberPayload != null && MemberReportData.Member.verticalMemberPayload.columnUsage == AlveRen.VerticalMemberPayloadDTO.ColumnUsageEnum.kStudWall)
            {
                // The notes are copied into a new list, so adding the wind note below does not
                // change Solution.noteColl, which the cautions table also uses.
                var notes = new List<RenteVio.Note>();
                notes.AddRange(this.MemberReportData.Solution.noteColl);
                // US reports use the US wind input and get their note text from
                // WindCalculationNotesUS for the current design method. All others use the NBCC
                // input and a formatted resource string.
                if (ReportGeneralInformation.IsUS)
                {
                    WindCalculationUS = this.MemberReportData.Member.verticalMemberPayload.windPressureCalculationUS;
                    // No note is added when the wind input is missing or isConsidered is false.
                    if (WindCalculationUS != null && WindCalculationUS.isConsidered)
                    {
                        var windCalcNote = Utils.WindCalculationNotesUS.GetNote(WindCalculationUS, ReportGeneralInformation.AnalysisProblems.designMethodEnum);
                        // The wind note is a warning-level note flagged for the member report
                        // design notes. Its text is stored as bytes through
                        // LanguageUtils.GetByteArray, the same as other notes' strText.
                        var designNote = new RenteVio.Note
                        {
                            messageType = RenteVio.Note.DesignNoteMessageTypeEnum.WARNING_LEVEL,
                            includeInMemberReportDesignNotes = true,
                            strText = LanguageUtils.GetByteArray(windCalcNote)
                        };
                        notes.Add(designNote);
                    }
                }
                else
                {
                    WindCalculation = this.MemberReportData.Member.verticalMemberPayload.windPressureCalculationNBCC;
                    if (WindCalculation != null && WindCalculation.isConsidered)
                    {
                        // The eight format arguments must stay in the order of the placeholders in
                        // Resources.Web.WindCalculationBasedOn: province, city, q1/50 in psf,
                        // terrain, Ce, Cei, CgeCpe, CgiCpi.
                        var designNote = new RenteVio.Note
                        {
                            messageType = RenteVio.Note.DesignNoteMessageTypeEnum.WARNING_LEVEL,
                            includeInMemberReportDesignNotes = true,
                            strText = LanguageUtils.GetByteArray(string.Format(Resources.Web.WindCalculationBasedOn
                                , WindCalculation.provinceName
                                , WindCalculation.cityName
                                , WindCalculation.q1Over50_psf
                                , WindCalculation.terrain
                                , WindCalculation.Ce
                                , WindCalculation.Cei
                                , WindCalculation.CgeCpe
                                , WindCalculation.CgiCpi))
                        };
                        notes.Add(designNote);
                    }
                }

                return new NotesStrategy
                {
                    ReportGeneralInformation = ReportGeneralInformation,
                    Notes = notes,
                    Type = TableType.Notes
                };
            }

            return new NotesStrategy
            {
                ReportGeneralInformation = ReportGeneralInformation,
                Notes = MemberReportData.Solution.noteColl,
                Type = TableType.Notes
            };
        }

        public override LanvaNor.Tables.TableStrategy AddUserNotesTable()
        {
            return new UserNotesStrategy
            {
                ReportGeneralInformation = ReportGeneralInformation,
                UserNotes = MemberReportData.Member.strUserNotes
            };
        }

        public override LanvaNor.Tables.TableStrategy AddConnectionsTable()
        {
            LanvaNor.Tables.TableStrategy tableStrategy = null;
            // Built only when there are connection results and the product class is not Stud.
            // Otherwise it returns null.
            if (MemberReportData.Solution.connectionResults != null && MemberReportData.ProductClassID() != ProductDataUtils.ProductClassID.Stud)
                tableStrategy = new LanvaNor.Tables.ConnectionsStrategy
                {
                    Member = MemberReportData.Member,
                    Connection = MemberReportData.Member.connectionsInput,
                    Results = MemberReportData.Solution.connectionResults,
                    ReportGeneralInformation = ReportGeneralInformation
                };
            return tableStrategy;
        }

        public override LanvaNor.Tables.TableStrategy AddDisclosureTable()
        {
            return new DisclosureStrategy
            {
                ReportGeneralInformation = ReportGeneralInformation
            };
        }

        public override TableStrategy AddConstructionDetailsTable()
        {
            // The details are sorted by image file name into a new list, so the payload's own
            // collection keeps its order.
            return new ConstructionDetailsStrategy
            {
                ReportGeneralInformation = ReportGeneralInformation,
                Details = MemberReportData.Member.constructiondetailsColl.OrderBy(x => x.imageFileName).ToList(),
            };
        }
    }

    /// <summary>
    /// Cover-page variant that reports every table like its base except the disclosure table.
    /// </summary>
    public class CoverVerticalMemberReportTablesStrategy : VerticalMemberReportTablesStrategy
    {
        public CoverVerticalMemberReportTablesStrategy(LanvaNor.Models.ReportGeneralInformation reportGeneralInformation, MemberReportData memberReportData) : base(reportGeneralInformation, memberReportData)
        {
        }

        /// <summary>
        /// Returns null, the same value the base class methods use when a table does not apply.
        /// </summary>
        public override TableStrategy AddDisclosureTable()
        {
            return null;
        }
    }
}
