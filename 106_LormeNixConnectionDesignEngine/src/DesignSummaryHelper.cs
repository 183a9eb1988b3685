/*
 * Builds the plain-text, tab-separated summaries shown for a designed member and for a hanger
 * connection. The member summary covers geometry and the member's reaction table. The hanger
 * summary covers description, fixing status, prices, notes, failures and, on request, per-load
 * reaction tables. GetHangerSummary calls the connection-level GetReactionSummary, which picks a
 * table layout from the design region and hands each construct to overloads that walk its load
 * collections and call AddReactionInfo or AddReactionInfoCA to append one row of allowed load,
 * required load and their ratio. Country and region codes switch labels, columns and precision.
 * The only shared state is a lazily loaded static cache of entity types used when describing a
 * standard connection.
 */
using LormeNix.ConnectionDesign.Data;
using LormeNix.ConnectionDesign.Engine.Properties;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectionDesign.XmlDatabase;
using LormeNix.EntityTypes;
using LormeNix.Foundation.Units;
using LormeNix.Geometry.Utilities;
using LormeNix.Infrastructure.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using HangerDesignApplicationType = LormeNix.ConnectionDesign.Objects.HangerApplicationType;

namespace LormeNix.ConnectionDesign.Engine
{
    /// <summary>
    /// Has only static members and no instance state. Every public method returns a newly built
    /// string, and the private AddReactionInfo helpers append to a caller's string through a ref
    /// parameter.
    /// </summary>
    internal class DesignSummaryHelper
    {
        /// <summary>
        /// Entity type definitions are loaded on the first GetStandardConnectionSummary call that
        /// reaches a standard connection. They are kept for every later call and are never cleared
        /// or reloaded here.
        /// </summary>
        private static EntityTypeCollection _entityTypeCollection;

        ///////////////////////////////////////////////////////////////////////
        // [DesignSummaryHelper.GetMemberSummary()][public][static]
        // Returns a new copy of the member design summary
        ///////////////////////////////////////////////////////////////////////
        public static string GetMemberSummary(EngineeredConstruct construct, MANAGED_CTRY_CODE country)
        {
            // The summary is built by string concatenation. Each section ends with a newline so
            // that the next label always starts at the beginning of a line.
            string str = string.Empty;

            // First line holds the label resource, a tab, then the construct's label. Every line
            // after it follows the same pattern of label, tab, value.
            str += string.Format("{0}\t{1}", Resources.truss, construct.Label);
            str += System.Environment.NewLine;

            // Skew
            string skewDirection = string.Empty;
            // Skew is taken relative to 90, so a construct with Skew 90 yields 0 and gets no
            // direction word. Skew 100 gives a positive value labelled right, and Skew 80 a
            // negative value labelled left. The offset value goes through
            // Tolerance.DegreesToRadians before the comparison and the output conversion.
            float skewAngle = Tolerance.DegreesToRadians(construct.Skew - 90.0f);
            // Within Tolerance.SmallAngle of zero the direction stays empty, so the line shows
            // only the magnitude followed by a trailing space.
            if (!Tolerance.IsNearEqual(skewAngle, 0.0, Tolerance.SmallAngle))
            {
                skewDirection = Resources.leftDir;
                if (skewAngle > 0.0f)
                    skewDirection = Resources.rightDir;
            }

            // The magnitude is printed through Math.Abs because the sign is already carried by the
            // direction word. A skew of -10 and one of +10 print the same number, with left and
            // right respectively.
            str += string.Format("{0}\t{1} {2}",
                            Resources.skew,
                            UnitsUtilities.ConvertToStringWithUnitSymbol(System.Math.Abs(skewAngle), UnitsUtilities.AngleOutputUnit),
                            skewDirection);
            str += System.Environment.NewLine;

            // Slope
            string roofDirection = string.Empty;
            // Slope is used as given, with no offset like the one applied to skew. Positive values
            // are labelled up, negative values down, and values near zero get no word.
            float roofAngle = Tolerance.DegreesToRadians(construct.Slope);
            if (!Tolerance.IsNearEqual(roofAngle, 0.0, Tolerance.SmallAngle))
            {
                roofDirection = Resources.upDir;
                if (roofAngle < 0.0f)
                    roofDirection = Resources.downDir;
            }

            str += string.Format("{0}\t{1} {2}",
                            Resources.slope,
                            UnitsUtilities.ConvertToStringWithUnitSymbol(System.Math.Abs(roofAngle), UnitsUtilities.AngleOutputUnit),
                            roofDirection);
            str += System.Environment.NewLine;

            // A null hint leaves the length formatting at its default. For the USA, a hint taken
            // from the length output unit gets UnitFormatId "DashedFIS", and only the depth and
            // width lines below use it.
            IUnitFormatHint hint = null;
            if (country == MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_USA)
            {
                hint = UnitsUtilities.LengthOutputUnit.GetHint(false);
                hint.UnitFormatId = "DashedFIS";
            }

            // Depth
            str += string.Format("{0}\t{1}",
                            Resources.depth,
                            UnitsUtilities.ConvertToStringWithUnitSymbol(construct.ElementDepth, UnitsUtilities.LengthOutputUnit, hint));
            // Depth and width are both length values and share the same hint, so they are always
            // formatted alike.
            str += System.Environment.NewLine;
            // Width
            str += string.Format("{0}\t{1}",
                            Resources.width,
                            UnitsUtilities.ConvertToStringWithUnitSymbol(construct.TotalThickness, UnitsUtilities.LengthOutputUnit, hint));
            str += System.Environment.NewLine;
            // Plies
            str += string.Format("{0}  {1}",
                            Resources.plies,
                            construct.PlyQuantity.ToString());
            // The plies line uses two spaces rather than a tab between label and value.
            str += System.Environment.NewLine;
            // Species
            str += string.Format("{0}\t{1}",
                            Resources.species,
                            construct.MaterialReference);

            // A blank line separates the member data from the reactions table that follows.
            str += System.Environment.NewLine + System.Environment.NewLine;
            // Reactions
            // Set up the header string in the appropriate units
            string measure = string.Format("{0}    ({1})", Resources.reactions, UnitsUtilities.ReactionOutputUnitSymbol);
            str += measure + System.Environment.NewLine; // "Reactions     (lb)"

            // Column header row for the reactions table. Its six columns must stay in the same
            // order as the data rows written per load further down: load case, X load, direction,
            // Y load, direction, duration.
            str += string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}{6}",
                            Resources.LC, 
                            Resources.loadx, 
                            Resources.direction, 
                            Resources.loady,
                            Resources.direction,
                            Resources.DOL,
                            System.Environment.NewLine);
            // Load Cases, Load X, Direction, Load Y, Direction, Duration
            
            foreach (EngineeredLoad load in construct.ConnectionLoads)
            {
                // Up takes precedence over down. If a load has both ForceUp and ForceDown set,
                // only the up value is shown. A load with neither keeps 0 and an empty direction.
                string yDirection = string.Empty;
                float yLoad = 0.0f;
                if (load.ForceUp != null)
                {
                    yLoad = (float)load.ForceUp;
                    yDirection = Resources.upDir;
                }
                else if (load.ForceDown != null)
                {
                    yLoad = (float)load.ForceDown; 
                    yDirection = Resources.downDir;
                }

                // Left takes precedence over right in the same way. A load with neither horizontal
                // force keeps a zero X value and an empty direction.
                string xDirection = string.Empty;
                float xLoad = 0.0f;
                if (load.ForceLeft != null)
                {
                    xLoad = (float)load.ForceLeft;
                    xDirection = Resources.leftDir;
                }
                else if (load.ForceRight != null)
                {
                    xLoad = (float)load.ForceRight;
                    xDirection = Resources.rightDir;
                }

                // A non-zero value can only come from a set force, so in effect a row is written
                // whenever at least one of the four forces is non-null. Loads with all four forces
                // null produce no row.
                if (!string.IsNullOrEmpty(yDirection) ||
                    !string.IsNullOrEmpty(xDirection) ||
                    !Tolerance.IsNearZero(yLoad) ||
                    !Tolerance.IsNearZero(xLoad))
                {
                    var outputReactionHint = UnitsUtilities.ReactionOutputUnit.GetHint(false);

                    // USA displays 0 precision for reactions
                    if (country == MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_USA)
                        outputReactionHint.Precision = 0;

                    // Both values are converted to the reaction output unit without a symbol,
                    // because the unit symbol appears once in the table heading.
                    string outputXLoadString = UnitsUtilities.ConvertToString(xLoad, UnitsUtilities.ReactionOutputUnit, outputReactionHint);
                    string outputYLoadString = UnitsUtilities.ConvertToString(yLoad, UnitsUtilities.ReactionOutputUnit, outputReactionHint);
                    
                    // USA and Canada show the numeric load case number. Other countries show the
                    // load case reference, with a leading space when it has one character or
                    // fewer; a reference "A" becomes " A".
                    string lcString;
                    // North American countries use the load case number, others use the load case reference
                    if (country == MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_USA || country == MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_CANADA)
                        lcString = load.LoadCaseNo.ToString();
                    else
                        lcString = (load.Reference.Length <= 1) ? string.Format(" {0}", load.Reference) : load.Reference;

                    // Duration is formatted with two decimals, so 1.15 prints as "1.15" and 1
                    // prints as "1.00".
                    str += string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}{6}",
                                            lcString, 
                                            outputXLoadString, 
                                            xDirection, 
                                            outputYLoadString, 
                                            yDirection, 
                                            string.Format("{0:0.00}", load.Duration),
                                            System.Environment.NewLine);
                }
            }

            // Canada only: a side nailing table is appended as two tab-separated rows, one of seat
            // sizes and one of the minimum side nailing reaction for each size.
            if (country == MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_CANADA)
            {
                // Displays the reaction required for side nails for the various seat sizes
                str += System.Environment.NewLine;
                str += "Side Nailing Requirements" + System.Environment.NewLine;

                var lengthHint = UnitsUtilities.LengthOutputUnit.GetHint(false);
                var reactionHint = UnitsUtilities.ReactionOutputUnit.GetHint(false);

                // These row headings are literal text rather than resources, so they do not change
                // with the resource language.
                string lengthString = "Seat Size";
                string reactionString = "Reaction";

                // For all the seat sizes we want to show, start from the min at 1.5"
                for (var seatSize = 1.5f; seatSize <= 6; seatSize += 0.5f)
                {
                    // The loop visits 1.5 to 6 in steps of 0.5, at most 10 sizes. The break comes
                    // after the column is appended, so the first size whose value falls below 1 is
                    // still shown. If 3.0 is that size, the rows hold 1.5, 2.0, 2.5 and 3.0.
                    float minSideNail = construct.GetMinimumSideNailing(seatSize);
                    lengthString += "\t" + UnitsUtilities.ConvertToString(seatSize, UnitsUtilities.LengthOutputUnit, lengthHint);
                    reactionString += "\t" + UnitsUtilities.ConvertToString(minSideNail, UnitsUtilities.ReactionOutputUnit, reactionHint);

                    // Stop once no side nailing is required
                    if (minSideNail < 1.0f)
                        break;
                }

                // Both rows are written only after the loop, so they always have the same number
                // of columns.
                str += lengthString + System.Environment.NewLine;
                str += reactionString + System.Environment.NewLine;
            }

            return str;
        }

        ///////////////////////////////////////////////////////////////////////
        // [DesignSummaryHelper.GetHangerSummary()][public][static]
        // Returns a new copy of the hanger design summary
        ///////////////////////////////////////////////////////////////////////
        public static string GetHangerSummary(HangerDesignRecord designRecord, HangerDataManager database, HangerDesignOptions options, ConnectionAttributeData connectionAttributes, EngineeredConnection connection, MANAGED_CTRY_CODE country, bool addReactionSummary)
        {
            // Summary for one hanger design record. Every section after the fixing check is built
            // from the selected fixing record, so that record must exist for anything beyond the
            // first line to appear.
            string str = string.Empty;

            // When no fixing record is selected, the method returns one line with the hanger
            // description and a fixed message. That line has no trailing newline and skips every
            // other section, including reactions.
            FixingDesignRecord fixingRecord = ConnectionDesignHelper.GetSelectedFixingDesignRecord(designRecord);
            if (fixingRecord == null)
            {
                str += string.Format("{0}:\t\t{1}\tCould not find fixing information for this item.", Resources.hanger, designRecord.HangerDescription);
                return str;
            }

            // USA and Canada use the description label with one tab. Other countries use the
            // hanger label with two tabs, matching the early-return line above.
            if (country == MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_USA || country == MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_CANADA)
                str += string.Format("{0}:\t{1}", Resources.description, designRecord.HangerDescription);
            else
                str += string.Format("{0}:\t\t{1}", Resources.hanger, designRecord.HangerDescription);

            str += System.Environment.NewLine;

            // Show "Fixing:" label (instead of 'Not Applicable')
            // for fasteners (with no capacity and no nails)
            if (country == MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_USA || country == MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_CANADA)
            {
                // USA and Canada show the connection description from the fixing record. The
                // supplier line is added only when GetMaterialManufacturer returns true for the
                // mapped material.
                str += string.Format("{0}:\t{1}", Resources.connection, fixingRecord.GetConnectionDescription());
                str += System.Environment.NewLine;
                string supplier = string.Empty;
                if (SuiteApiHelper.GetMaterialManufacturer(designRecord.MappedMaterial, ref supplier))
                {
                    str += string.Format("{0}:\t\t{1}", Resources.supplier, supplier);
                    str += System.Environment.NewLine;
                }
            }
            else
            {
                // Other countries show the fixing description instead of a connection and supplier
                // line.
                str += string.Format("{0}:\t\t{1}", Resources.fixing, fixingRecord.FixingDescription);
                str += System.Environment.NewLine;
            }

            // Status text is produced from the fixing record by DesignFailureLogUtilities.
            string statusString = DesignFailureLogUtilities.FixingRecordStatusToString(fixingRecord);
            str += string.Format("{0}\t\t{1}", Resources.status, statusString);
            str += System.Environment.NewLine;

            // Cost and sell start at zero, so when no source fills them the lines still appear and
            // show a zero currency amount.
            float cost = 0.0f;
            float sell = 0.0f;
            // Show cost/sell for fasteners (with no capacity and no nails)
            bool costAndSellAvailable = false;
            // USA and Canada read prices through GetExtraHangerData by hanger id. Other countries
            // read them from the hanger database, but only when a database was passed in.
            if (country == MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_USA || country == MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_CANADA)
                SuiteApiHelper.GetExtraHangerData(designRecord.HangerId, ref costAndSellAvailable, ref cost, ref sell);
            else
            {
                if (database != null) //24666 - hangers may be missing from kernel db
                {
                    cost = database.GetHangerCost(designRecord.HangerId);
                    sell = database.GetHangerSell(designRecord.HangerId);
                }
            }
            // The "C" format uses the current culture's currency symbol and decimal places.
            str += string.Format("{0}\t{1}", Resources.cost_price, string.Format("{0:C}", cost));
            str += System.Environment.NewLine;
            str += string.Format("{0}\t{1}", Resources.sell_price, string.Format("{0:C}", sell));
            str += System.Environment.NewLine;
            // The second newline leaves a blank line between the price block and the notes.
            str += System.Environment.NewLine;

            // NOTES
            if (designRecord.IsFactoryFitted)
            {
                // Each note flag adds its own line followed by a blank line. Several flags can be
                // true at once, and their notes appear in this fixed order.
                str += "Factory fitted." + System.Environment.NewLine;
                str += System.Environment.NewLine;
            }
            if (designRecord.IsFastenerOnly)
            {
                str += "Fastener only." + System.Environment.NewLine;
                str += System.Environment.NewLine;
            }
            if (designRecord.IsSpecifiedByOthers)
            {
                str += "Specified by others." + System.Environment.NewLine;
                str += System.Environment.NewLine;
            }
            // The standard connection note needs the record to be marked as a preferred standard
            // and both connectionAttributes and its StandardConnection to be non-null. Otherwise
            // the note is silently omitted.
            if (designRecord.IsPreferredStandard && connectionAttributes != null && connectionAttributes.StandardConnection != null)
            {
                string standardConnection = connectionAttributes.StandardConnection.ConnectionName;
                str += "Standard connection: " + standardConnection + System.Environment.NewLine;
                str += System.Environment.NewLine;
            }
            if (DesignFailureLogUtilities.FailProductUsage(fixingRecord.FailureLog))
            {
                // Usage failures are listed only when FailProductUsage reports one in the fixing
                // record's failure log.
                str += DesignFailureLogUtilities.UsageFailuresToString(fixingRecord.FailureLog);
                str += System.Environment.NewLine;
            }

            if (designRecord.IsGeometryOnly)
            {
                // The geometry-only line has no blank line after it. The same flag also suppresses
                // the reaction section at the end of this method.
                str += Resources.design_geometricalfitonly + System.Environment.NewLine;
            }

            // Notes:
            if (!string.IsNullOrWhiteSpace(fixingRecord.SolutionNotes))
            {
                // Solution notes are indented with the ThreeSpaceTab resource and followed by a
                // blank line. They are skipped when empty or whitespace.
                str += "Solution Notes:" + System.Environment.NewLine;
                str += Resources.ThreeSpaceTab + fixingRecord.SolutionNotes + System.Environment.NewLine;
                str += System.Environment.NewLine;
            }

            // Failures:
            if (!fixingRecord.PassedDesign)
            {
                // The failure heading is followed by the design failures from the log. The
                // optional postfix note is appended directly after them with no separator, and one
                // newline closes the block.
                str += Resources.failure + System.Environment.NewLine;
                str += DesignFailureLogUtilities.DesignFailuresToString(fixingRecord.FailureLog);
                if (!string.IsNullOrWhiteSpace(fixingRecord.HangerDialogDetailsNotePostFix))
                {
                    str += fixingRecord.HangerDialogDetailsNotePostFix;
                }

                str += System.Environment.NewLine;
            }
            // Extensions:

            // Do not add this section if one does not exist
            bool measuresSummarySectionAdded = false;
            // RequiredWebFillersAndStiffeners is compared with None, so any other value, whatever
            // its flags, produces the single web filler/stiffener line.
            if (fixingRecord.RequiredWebFillersAndStiffeners != WebFillerStiffener.None)
            {
                if (!measuresSummarySectionAdded)
                {
                    str += Resources.designExtension + System.Environment.NewLine;
                    measuresSummarySectionAdded = true;
                }

                str += Resources.ThreeSpaceTab + Resources.webFillerStiffenerRequired + System.Environment.NewLine;
            }

            if (fixingRecord.IsAntiSplitPlateRequired)
            {
                if (!measuresSummarySectionAdded)
                {
                    str += Resources.designExtension + System.Environment.NewLine;
                    measuresSummarySectionAdded = true;
                }

                // Anti-split plates add a second indented line under the same heading when web
                // fillers were also required.
                str += Resources.ThreeSpaceTab + Resources.antiSplitPlatesRequired + System.Environment.NewLine;
            }

            // Ensure a '\n' is present at the end if any were shown
            if (measuresSummarySectionAdded)
                str += System.Environment.NewLine;

            // Reactions are appended only when the caller asks for them and the record is not
            // geometry-only.
            if (!designRecord.IsGeometryOnly && addReactionSummary)
            {
                bool supportsWall = false;
                // supportsWall is true when the hanger's application type has the Wall flag set,
                // tested by masking with Wall. Without a database it stays false, which selects
                // the girder and numbered-member layout in non-NA regions.
                if (database != null) //24666 - hangers may be missing from kernel db
                    supportsWall = (database.GetHangerApplicationType(designRecord.HangerId) & HangerDesignApplicationType.Wall) == HangerDesignApplicationType.Wall;
                str += GetReactionSummary(fixingRecord, connection, options, supportsWall, country);
            }

            return str;
        }

        ///////////////////////////////////////////////////////////////////////
        // [DesignSummaryHelper.GetReactionSummary()][private][static]
        // Returns the appended reaction summary
        ///////////////////////////////////////////////////////////////////////
        private static string GetReactionSummary(FixingDesignRecord fixingRecord, EngineeredConnection connection,
            HangerDesignOptions options, bool supportsWall, MANAGED_CTRY_CODE country)
        {
            // topMount is read once and passed to every per-construct call. Only the South region
            // branch of the innermost overload acts on it.
            var topMount = connection.TopMount;
            string str = string.Empty;

            // Set up the header string in the appropriate units
            string measure = string.Format("{0}    ({1})", Resources.reactions, UnitsUtilities.ReactionOutputUnitSymbol);
            // NA and MexicoUSA share one layout: a supporting table, then one numbered table per
            // supported member. Every other region uses the total-based layout in the else branch.
            LormeNixRegion region = DesignOptionsHandler.GetDesignRegion(options);
            if (region == LormeNixRegion.NA || region == LormeNixRegion.MexicoUSA)
            {
                // USA reaction format
                if (connection.SupportingConstructs.Count > 0)
                {
                    // Only the first supporting construct is summarised, and it is passed with
                    // supporting true, so each of its non-null forces gets its own row.
                    str += string.Format("{0} {1}{2}",
                        Resources.supporting,
                        measure,
                        System.Environment.NewLine);

                    // Write the appropriate header for Canada or the USA
                    if (options.Country == MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_CANADA)
                        str += GetReactionTableHeaderInHangerSummaryCA();
                    else
                        str += GetReactionTableHeaderInHangerSummary();

                    str += GetReactionSummary(fixingRecord, connection.SupportingConstructs[0],
                        options, true, topMount);
                    
                    str += System.Environment.NewLine;
                }

                if (connection.SupportedConstructs.Count > 0)
                {
                    for (int i = 0; i < connection.SupportedConstructs.Count; i++)
                    {
                        // Supported members are numbered from 1 in collection order. Each gets its
                        // own heading and table header, with supporting false.
                        str += string.Format("{0} {1} {2}{3}",
                            Resources.member,
                            (i + 1).ToString(),
                            measure,
                            System.Environment.NewLine);

                        // Write the appropriate header for Canada or the USA
                        if (options.Country == MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_CANADA)
                            str += GetReactionTableHeaderInHangerSummaryCA();
                        else
                            str += GetReactionTableHeaderInHangerSummary();

                        str += GetReactionSummary(fixingRecord, connection.SupportedConstructs[i], options, false, topMount);
                    }

                    // One blank line follows the whole block of supported member tables, not each
                    // table.
                    str += System.Environment.NewLine;
                }

                // Inside this branch the region is NA or MexicoUSA, so the capacities line is
                // added only for MexicoUSA. Resources.Capacities is a format string taking the up
                // capacity first and then the down capacity.
                if (region != LormeNixRegion.NA)
                {
                    ICapacities capacities = fixingRecord.Capacities;
                    if (capacities != null)
                    {
                        var reactionHint = UnitsUtilities.ReactionOutputUnit.GetHint(false);
                        var upCap = UnitsUtilities.ConvertToString(capacities.Up, UnitsUtilities.ReactionOutputUnit, reactionHint);
                        var downCap = UnitsUtilities.ConvertToString(capacities.Down, UnitsUtilities.ReactionOutputUnit, reactionHint);

                        str = str + string.Format(Resources.Capacities, upCap, downCap) + System.Environment.NewLine;
                    }
                }
            }
            else
            {
                // This branch indexes SupportingConstructs[0], so it expects at least one
                // supporting construct. The total table from that construct is written only when
                // the hanger does not support wall use and the construct is a girder.
                if (!supportsWall && connection.SupportingConstructs[0].Girder)
                {
                    str += string.Format("{0} {1}{2}",
                       Resources.total,
                       measure,
                       System.Environment.NewLine);

                    str += GetReactionTableHeaderInHangerSummary();

                    str += GetReactionSummary(fixingRecord, connection.SupportingConstructs[0], options, true, topMount);
                    str += System.Environment.NewLine;
                }

                // Add the 'Total' and correct truss numbering
                if (connection.SupportedConstructs.Count > 1 | supportsWall)
                {
                    // With wall support one total heading is written, and the supported tables
                    // below follow without member numbers. Without wall support tables are written
                    // only when there are two or more supported members. A single supported member
                    // with no wall support therefore produces no supported table at all.
                    if (supportsWall)
                    {
                        str += string.Format("{0} {1}{2}",
                                    Resources.total,
                                    measure,
                                    System.Environment.NewLine);
                    }

                    for (int i = 0; i < connection.SupportedConstructs.Count; i++)
                    {
                        if (!supportsWall)
                        {
                            str += string.Format("{0} {1} {2}{3}",
                                        Resources.member,
                                        (i + 1).ToString(),
                                        measure,
                                        System.Environment.NewLine);
                        }
                        // The table header is repeated before each supported construct's rows,
                        // including when they follow a single total heading.
                        str += GetReactionTableHeaderInHangerSummary();

                        // Supported constructs are passed with supporting false, so horizontal
                        // forces go through the equilibrium rules of the innermost overload.
                        str += GetReactionSummary(fixingRecord, connection.SupportedConstructs[i], options, false, topMount);
                    }
                }
            }

            return str;
        }

        ///////////////////////////////////////////////////////////////////////
        // [DesignSummaryHelper::GetReactionSummary_NA()][private][static]
        // Retrieves summary for the North American region
        ///////////////////////////////////////////////////////////////////////
        private static string GetReactionSummary_NA(FixingDesignRecord fixingRecord, EngineeredConstruct construct,
            HangerDesignOptions options)
        {
            string str = string.Empty;
            // Returns an empty string when either argument is null. The same happens when neither
            // checking mode flag is set.
            if (fixingRecord != null && construct != null)
            {
                // Service mode reports ConnectionLoads against Capacities, and strength mode
                // reports OverallConnectionLoads against OverallCapacities. Headings are added
                // only when both modes ran, so a single mode's rows appear with no heading. If the
                // capacities are not of type Capacities, the "as" cast gives null and that mode
                // contributes no rows.
                bool serviceMode = fixingRecord.ProcessedCapacityCheckingMode.HasFlag(CapacityCheckingMode.ServiceMode);
                bool factoredMode = fixingRecord.ProcessedCapacityCheckingMode.HasFlag(CapacityCheckingMode.StrengthMode);
                if (serviceMode)
                {
                    if (factoredMode)
                    {
                        str += string.Format("Single capacity check results:{0}",
                                        System.Environment.NewLine);
                    }
                    str += GetReactionSummary_NA(construct.ConnectionLoads, fixingRecord.Capacities as Capacities, options);
                }
                if (factoredMode)
                {
                    if (serviceMode)
                    {
                        str += string.Format("Overall capacity check results:{0}",
                                        System.Environment.NewLine);
                    }
                    str += GetReactionSummary_NA(construct.OverallConnectionLoads, fixingRecord.OverallCapacities as Capacities, options);
                }
            }
            return str;
        }

        ///////////////////////////////////////////////////////////////////////
        // [DesignSummaryHelper::GetReactionSummary_NA()][private][static]
        // Retrieves summary for the North American region
        ///////////////////////////////////////////////////////////////////////
        private static string GetReactionSummary_NA(EngineeredLoadCollection constructConnectionLoads, Capacities fixingRecordCapacities,
            HangerDesignOptions options)
        {
            string str = string.Empty;
            LormeNixRegion region = DesignOptionsHandler.GetDesignRegion(options);
            // The force tolerance comes from the options when options and their DataAccess exist,
            // and falls back to 0.001 otherwise. It is passed through to the ratio calculation.
            var forceTolerance = (options != null && options.DataAccess != null) ? DesignOptionsHandler.GetForceTolerance(options) : 0.001f;

            // Only a single capacity exists, but each unique duration is displayed, so go through first to determine the unique durations
            var durations = new List<float>();
            // Durations are collected with exact float equality and sorted ascending, so output is
            // grouped by duration even though loads may arrive in any order.
            foreach (var load in constructConnectionLoads)
            {
                if (!durations.Contains(load.Duration))
                    durations.Add(load.Duration);
            }
            durations.Sort();

            // Then we go through each duration and get the down force with the correct duration and also the up force
            foreach (var duration in durations)
            {
                // Each duration starts from zero-force placeholders. A load replaces a placeholder
                // only if its force is strictly greater, so the largest down load and the largest
                // up load are chosen independently. With down loads 500 and 800 at 1.00, the 800
                // load supplies the down row.
                EngineeredLoad downForce = new EngineeredLoad() { Duration = duration, ForceDown = 0.0f};
                EngineeredLoad upForce = new EngineeredLoad() { Duration = duration, ForceUp = 0.0f };

                foreach (EngineeredLoad load in constructConnectionLoads)
                {
                    if (load.Duration.Equals(duration))
                    {
                        if (load.ForceDown != null && load.ForceDown > downForce.ForceDown)
                            downForce = load;
                        if (load.ForceUp != null && load.ForceUp > upForce.ForceUp)
                            upForce = load;
                    }
                }

                // Limits are looked up by the chosen down load's Guid first and, if none are found
                // or the list is empty, by the chosen up load's Guid. Only the first
                // ReactionAttributeData is used. If neither lookup finds limits, nothing is
                // written for that duration.
                ICollection<ReactionAttributeData> reaction = fixingRecordCapacities?.LoadReactionLimits != null && fixingRecordCapacities.LoadReactionLimits.ContainsKey(downForce.Guid) ? fixingRecordCapacities.LoadReactionLimits[downForce.Guid] : null;
                if (reaction == null || reaction.Count <= 0)
                {
                    reaction = fixingRecordCapacities?.LoadReactionLimits != null && fixingRecordCapacities.LoadReactionLimits.ContainsKey(upForce.Guid) ? fixingRecordCapacities.LoadReactionLimits[upForce.Guid] : null;
                }

                ReactionAttributeData firstReaction = (reaction != null && reaction.Count > 0) ? reaction.First() : null;
                if (firstReaction != null)
                {
                    // Show a side nailing column for Canada
                    if (options.Country == MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_CANADA)
                    {
                        AddReactionInfoCA(ref str,
                                    downForce.Duration,
                                    Resources.downDir,
                                    firstReaction.DownLoad,
                                    (float)downForce.ForceDown,
                                    downForce.Reference,
                                    forceTolerance,
                                    firstReaction.SideNailingCapacity,
                                    region);

                        AddReactionInfo(ref str,
                            upForce.Duration,
                            Resources.upDir,
                            firstReaction.UpLift,
                            (float)upForce.ForceUp,
                            upForce.Reference,
                            forceTolerance,
                            region);
                    }
                    else
                    {
                        // Other countries write two rows per duration, down then up. A row is
                        // written even when its force is still the zero placeholder.
                        AddReactionInfo(ref str,
                                    downForce.Duration,
                                    Resources.downDir,
                                    firstReaction.DownLoad,
                                    (float)downForce.ForceDown,
                                    downForce.Reference,
                                    forceTolerance,
                                    region);

                        AddReactionInfo(ref str,
                            upForce.Duration,
                            Resources.upDir,
                            firstReaction.UpLift,
                            (float)upForce.ForceUp,
                            upForce.Reference,
                            forceTolerance,
                            region);
                    }
                }
            }

            return str;
        }

        ///////////////////////////////////////////////////////////////////////
        // [DesignSummaryHelper.GetReactionSummary()][private][static]
        // Returns the appended reaction summary
        ///////////////////////////////////////////////////////////////////////
        private static string GetReactionSummary(FixingDesignRecord fixingRecord, EngineeredConstruct construct,
                        HangerDesignOptions options, bool supporting, bool topMount)
        {
            // NA goes to the duration-grouped overloads. Every other region, MexicoUSA included,
            // goes to the per-load overloads, which also take the supporting flag, topMount and
            // region.
            LormeNixRegion region = DesignOptionsHandler.GetDesignRegion(options);
            if (region == LormeNixRegion.NA)
            {
                return GetReactionSummary_NA(fixingRecord, construct, options);
            }
            else
            {
                return GetReactionSummary(fixingRecord, construct, options, supporting, topMount, region);
            }
        }

        ///////////////////////////////////////////////////////////////////////
        // [DesignSummaryHelper.GetReactionSummary()][private][static]
        // Returns the appended reaction summary
        ///////////////////////////////////////////////////////////////////////
        private static string GetReactionSummary(FixingDesignRecord fixingRecord, EngineeredConstruct construct,
                        HangerDesignOptions options, bool supporting, bool topMount, LormeNixRegion region)
        {
            string str = string.Empty;
            // Applies the same service and strength mode logic as the NA version, but each mode's
            // loads are listed one row per load instead of grouped by duration.
            if (fixingRecord != null && construct != null)
            {
                bool serviceMode = fixingRecord.ProcessedCapacityCheckingMode.HasFlag(CapacityCheckingMode.ServiceMode);
                bool factoredMode = fixingRecord.ProcessedCapacityCheckingMode.HasFlag(CapacityCheckingMode.StrengthMode);
                if (serviceMode)
                {
                    if (factoredMode)
                    {
                        str += string.Format("Single capacity check results:{0}",
                                        System.Environment.NewLine);
                    }
                    str += GetReactionSummary(construct.ConnectionLoads, fixingRecord.Capacities as Capacities, options, supporting, topMount, region);
                }
                if (factoredMode)
                {
                    if (serviceMode)
                    {
                        str += string.Format("Overall capacity check results:{0}",
                                        System.Environment.NewLine);
                    }
                    str += GetReactionSummary(construct.OverallConnectionLoads, fixingRecord.OverallCapacities as Capacities, options, supporting, topMount, region);
                }
            }
            return str;
        }

        ///////////////////////////////////////////////////////////////////////
        // [DesignSummaryHelper.GetReactionSummary()][private][static]
        // Returns the appended reaction summary
        ///////////////////////////////////////////////////////////////////////
        private static string GetReactionSummary(EngineeredLoadCollection constructConnectionLoads, Capacities fixingRecordCapacities,
                        HangerDesignOptions options, bool supporting, bool topMount, LormeNixRegion region)
        {
            string str = string.Empty;
            // A null load collection yields an empty string. A null capacities object does not:
            // rows are still written, with allowed values of zero.
            if (constructConnectionLoads != null)
            {
                float forceTolerance = (options != null && options.DataAccess != null) ? DesignOptionsHandler.GetForceTolerance(options) : 0.001f;

                foreach (EngineeredLoad load in constructConnectionLoads)
                {
                    // Allowed values default to zero when the load's Guid has no limits. Unlike
                    // the NA path, rows are still written; AddReactionInfo then computes a ratio
                    // with 0.001 as divisor, capped at 99.99.
                    float maxXLoad = 0.0f;
                    float maxYUpLoad = 0.0f;
                    float maxYDownLoad = 0.0f;
                    float maxXLeftLoad = 0.0f;
                    float maxXRightLoad = 0.0f;
                    float maxZFrontLoad = 0.0f;
                    float maxZBackLoad = 0.0f;
                    float uplift = 0.0f;

                    float? actualYUpLoad = load.ForceUp;
                    float? actualYDownLoad = load.ForceDown;
                    float? actualXLeftLoad = load.ForceLeft;
                    float? actualXRightLoad = load.ForceRight;
                    float? actualZFrontLoad = load.ForceFront;
                    float? actualZBackLoad = load.ForceBack;

                    ICollection<ReactionAttributeData> reaction = fixingRecordCapacities?.LoadReactionLimits != null && fixingRecordCapacities.LoadReactionLimits.ContainsKey(load.Guid) ? fixingRecordCapacities.LoadReactionLimits[load.Guid] : null;
                    ReactionAttributeData firstReaction = (reaction != null && reaction.Count > 0) ? reaction.First() : null;
                    if (firstReaction != null)
                    {
                        // Limits map as follows: DownLoad goes to maxXLoad, used for down rows;
                        // UpLift goes to uplift; ReactionX goes to maxYDownLoad, used as the
                        // allowed value for the single horizontal row. The other four limits map
                        // to their own directions.
                        maxXLoad = firstReaction.DownLoad;
                        uplift = firstReaction.UpLift;
                        maxZFrontLoad = firstReaction.FrontLoad;
                        maxZBackLoad = firstReaction.BackLoad;
                        maxXRightLoad = firstReaction.RightLoad;
                        maxXLeftLoad = firstReaction.LeftLoad;
                        maxYDownLoad = firstReaction.ReactionX;
                    }

                    // A supporting construct gets one row for each non-null force, in the order
                    // down, up, left, right, front, back, each compared with its own limit.
                    if (supporting == true)
                    {
                        // Joist?
                        // This uses the endpoint load sent to the designer by the analysis
                        if (actualYDownLoad != null)
                        {
                            AddReactionInfo(ref str,
                                    load.Duration,
                                    Resources.downDir,
                                    maxXLoad,
                                    (float)actualYDownLoad,
                                    load.Reference,
                                    forceTolerance,
                                    region);
                        }

                        if (actualYUpLoad != null)
                        {
                            AddReactionInfo(ref str,
                                    load.Duration,
                                    Resources.upDir,
                                    uplift,
                                    (float)actualYUpLoad,
                                    load.Reference,
                                    forceTolerance,
                                    region);
                        }
                        if (actualXLeftLoad != null)
                        {
                            AddReactionInfo(ref str,
                                    load.Duration,
                                    Resources.leftDir,
                                    maxXLeftLoad,
                                    (float)actualXLeftLoad,
                                    load.Reference,
                                    forceTolerance,
                                    region);
                        }
                        if (actualXRightLoad != null)
                        {
                            AddReactionInfo(ref str,
                                    load.Duration,
                                    Resources.rightDir,
                                    maxXRightLoad,
                                    (float)actualXRightLoad,
                                    load.Reference,
                                    forceTolerance,
                                    region);
                        }
                        if (actualZFrontLoad != null)
                        {
                            AddReactionInfo(ref str,
                                    load.Duration,
                                    Resources.frontDir,
                                    maxZFrontLoad,
                                    (float)actualZFrontLoad,
                                    load.Reference,
                                    forceTolerance,
                                    region);
                        }
                        if (actualZBackLoad != null)
                        {
                            AddReactionInfo(ref str,
                                    load.Duration,
                                    Resources.backDir,
                                    maxZBackLoad,
                                    (float)actualZBackLoad,
                                    load.Reference,
                                    forceTolerance,
                                    region);
                        }
                    }
                    else
                    {
                        // Truss?
                        // This uses the calculated x load required to satisfy equilibrium which is then written into the
                        // 'Load.ForceDown' or 'Load.ForceUp' (CalculateEndLoads). However this is not done for Y, ONLY for X.
                        // Note, the 'Load.ForceDown' or 'Load.ForceUp' for the x is no longer the endpoint load
                        // sent to the designer by the analysis, since the endpoint loads are changed by what
                        // reactions are converged on by the fastener.
                        if (region == LormeNixRegion.South)
                        {
                            // Down loads are not shown if the connection is top mounted
                            if (actualYDownLoad != null && !topMount)
                            {
                                AddReactionInfo(ref str,
                                    load.Duration,
                                    Resources.downDir,
                                    maxXLoad,
                                    (float)actualYDownLoad,
                                    load.Reference,
                                    forceTolerance,
                                    region);
                            }

                            // If the connection is top mounted show the uplift against the up force
                            if (actualYUpLoad != null & topMount)
                            {
                                AddReactionInfo(ref str,
                                        load.Duration,
                                        Resources.upDir,
                                        uplift,
                                        (float)actualYUpLoad,
                                        load.Reference,
                                        forceTolerance,
                                        region); ;
                            }
                        }
                        else
                        {
                            // Other regions show both the down and up loads
                            if (actualYDownLoad != null)
                            {
                                AddReactionInfo(ref str,
                                    load.Duration,
                                    Resources.downDir,
                                    maxXLoad,
                                    (float)actualYDownLoad,
                                    load.Reference,
                                    forceTolerance,
                                    region);
                            }
                            if (actualYUpLoad != null)
                            {
                                AddReactionInfo(ref str,
                                    load.Duration,
                                    Resources.upDir,
                                    uplift,
                                    (float)actualYUpLoad,
                                    load.Reference,
                                    forceTolerance,
                                    region);
                            }
                        }
                        // This block runs when either horizontal force is present. It chooses
                        // between one equilibrium row and separate rows, depending on whether the
                        // ReactionX limit holds the float maximum value.
                        if (actualXLeftLoad != null || actualXRightLoad != null)
                        {
                            // Use the calculated load required to satisfy equilibrium
                            if (maxYDownLoad != System.Single.MaxValue)
                            {
                                // One row is written for the larger horizontal force. Left wins
                                // only if it is strictly greater, so a tie or a missing left force
                                // goes to right. With left 200 and right 150 the row shows left
                                // and 200. When no limits were found maxYDownLoad is 0, not the
                                // maximum value, so this path is used.
                                if (actualXLeftLoad != null && (actualXRightLoad == null || actualXLeftLoad > actualXRightLoad))
                                {
                                    AddReactionInfo(ref str,
                                        load.Duration,
                                        Resources.leftDir,
                                        maxYDownLoad,
                                        (float)actualXLeftLoad,
                                        load.Reference,
                                        forceTolerance,
                                        region);
                                }
                                else if (actualXRightLoad != null)
                                {
                                    AddReactionInfo(ref str,
                                        load.Duration,
                                        Resources.rightDir,
                                        maxYDownLoad,
                                        (float)actualXRightLoad,
                                        load.Reference,
                                        forceTolerance,
                                        region);
                                }
                            }
                            else
                            {
                                // Otherwise use the actual load sent from the analysis.
                                if (actualXLeftLoad != null)
                                {
                                    // When ReactionX holds the float maximum value, each present
                                    // horizontal force gets its own row against its own left or
                                    // right limit.
                                    AddReactionInfo(ref str,
                                        load.Duration,
                                        Resources.leftDir,
                                        maxXLeftLoad,
                                        (float)actualXLeftLoad,
                                        load.Reference,
                                        forceTolerance,
                                        region);
                                }
                                if (actualXRightLoad != null)
                                {
                                    AddReactionInfo(ref str,
                                        load.Duration,
                                        Resources.rightDir,
                                        maxXRightLoad,
                                        (float)actualXRightLoad,
                                        load.Reference,
                                        forceTolerance,
                                        region);
                                }
                            }
                        }
                        if (actualZFrontLoad != null)
                        {
                            // Front and back rows are written the same way for supported and
                            // supporting constructs.
                            AddReactionInfo(ref str,
                                    load.Duration,
                                    Resources.frontDir,
                                    maxZFrontLoad,
                                    (float)actualZFrontLoad,
                                    load.Reference,
                                    forceTolerance,
                                    region);
                        }
                        if (actualZBackLoad != null)
                        {
                            AddReactionInfo(ref str,
                                    load.Duration,
                                    Resources.backDir,
                                    maxZBackLoad,
                                    (float)actualZBackLoad,
                                    load.Reference,
                                    forceTolerance,
                                    region);
                        }
                    }
                }
            }
            return str;
        }

        /// <summary>
        /// Describes the engine's standard connection: its name, preferred connectors, loading
        /// condition, supported span and height ranges, and the supported and supporting constructs
        /// with their entity types and members. Returns an empty string when designEngine is null,
        /// and a single "NOT Standard" line when the engine has no standard connection.
        /// </summary>
        public static string GetStandardConnectionSummary(HangerDesignRecord designRecord, HangerDesignEngine designEngine, EngineeredConnection connection)
        {
            string str = string.Empty;

            if (designEngine != null)
            {
                StandardConnection standardConnection = designEngine.ConnectionAttributes.StandardConnection;
                if (standardConnection != null)
                {
                    // Labels are literal text rather than resources, and the tabs inside them set
                    // the layout of each line.
                    string strNotFound = "Not found";
                    string strLoadingCondition = "Loading Condition: \t";
                    string strSupportedSpan = "Supported span range:   ";
                    string strSupportedHeight = "Supported height range:  ";
                    string strSupportedEntityTypes = "\t\tEntity Types:";
                    string strSupportedEntityMembers = "\t\tEntity Type Members:";
                    string strSupportedConstruct = "Supported trusses: \t";
                    string strSupportingConstruct = "Supporting trusses: \t";

                    // Get entity type collection
                    if (_entityTypeCollection == null)
                        _entityTypeCollection = EntityTypeManager.GetInstance(Infrastructure.Entity.DataContextBuilder.DefaultContext).GetDefinedEntityTypes();

                    LoadingCondition loadingCondition = null;
                    ConnectionConstruct constructSupported = null;
                    ConnectionConstruct constructSupporting = null;
                    // Loading condition and constructs are looked up by id in the cached standard
                    // connection options. If those options are null, all three stay null and each
                    // section prints "Not found".
                    StandardConnectionOptions standardConnectionOptions = HangerDataCache.StandardConnectionOptions;
                    if (standardConnectionOptions != null)
                    {
                        loadingCondition = standardConnectionOptions.LoadingConditionCollection[standardConnection.LoadingConditionID];
                        constructSupported = standardConnectionOptions.ConnectionConstructCollection[standardConnection.SupportedConstructID];
                        constructSupporting = standardConnectionOptions.ConnectionConstructCollection[standardConnection.SupportingConstructID];
                    }

                    // Standard Name
                    string constructName = designEngine.ConnectionAttributes.StandardConnection.ConnectionName;
                    str += "Standard:   ";
                    str += constructName + System.Environment.NewLine;
                    str += System.Environment.NewLine;

                    // Preferred connectors
                    // Show all preferred connectors selected
                    var connectorGuids = standardConnection.PreferredConnectors;
                    // The label is pluralised only when there is more than one connector. Zero or
                    // null connectors still get the singular label, followed by no entries.
                    str += string.Format("Preferred connector{0}:", connectorGuids != null && connectorGuids.Count > 1 ? "s" : "") + System.Environment.NewLine;
                    if (connectorGuids != null && connectorGuids.Count > 0)
                    {
                        foreach (Guid connectorGuid in connectorGuids)
                        {
                            var connectorMatName = string.Empty;
                            // Show description of preferred connectors selected
                            string connectorMatDescription;
                            // Connectors whose name comes back empty are skipped entirely, so the
                            // list can be shorter than the number of ids.
                            DesignOptionsHandler.GetConnectorMaterialNameAndDescription(connectorGuid, out connectorMatName, out connectorMatDescription);

                            // Print:  [ Connector Name ]  description
                            if (!string.IsNullOrEmpty(connectorMatName))
                            {
                                str += "\t" + "[ " + connectorMatName + " ]" + "   " + connectorMatDescription;
                                str += System.Environment.NewLine;
                            }
                        }                        
                    }
                    str += System.Environment.NewLine;

                    // Loading condition
                    if (loadingCondition != null)
                    {
                        str += strLoadingCondition + loadingCondition.Name + System.Environment.NewLine;
                        str += "\t\t" + loadingCondition.Description + System.Environment.NewLine;
                    }
                    else
                        str += strLoadingCondition + strNotFound;
                    str += System.Environment.NewLine;

                    // Supported Span
                    float rangeSpan0 = UnitsUtilities.ConvertToExternalDistance(standardConnection.SupportedSpanMin);
                    // Range bounds are converted to external distance units and printed with the
                    // default float ToString, as "[ min symbol , max symbol ]".
                    float rangeSpan1 = UnitsUtilities.ConvertToExternalDistance(standardConnection.SupportedSpanMax);
                    float rangeHeight0 = UnitsUtilities.ConvertToExternalDistance(standardConnection.SupportedHeightMin);
                    float rangeHeight1 = UnitsUtilities.ConvertToExternalDistance(standardConnection.SupportedHeightMax);
                    string distanceSymbol = UnitsUtilities.DistanceOutputUnitSymbol;
                    // Makes one blank line follow the range block only when at least one range was
                    // printed.
                    bool needNewLine = false;
                    if (standardConnection.UseSupportedSpan)
                    {
                        str += strSupportedSpan + "[ " + rangeSpan0.ToString() + " " + distanceSymbol + " , " + rangeSpan1.ToString() + " " + distanceSymbol + " ]" + System.Environment.NewLine;
                        needNewLine = true;
                    }
                    if (standardConnection.UseSupportedHeight)
                    {
                        str += strSupportedHeight + "[ " + rangeHeight0.ToString() + " " + distanceSymbol + " , " + rangeHeight1.ToString() + " " + distanceSymbol + " ]" + System.Environment.NewLine;
                        needNewLine = true;
                    }
                    if (needNewLine)
                        str += System.Environment.NewLine;

                    // Supported construct
                    if (constructSupported != null)
                    {
                        str += strSupportedConstruct + constructSupported.ConstructName + System.Environment.NewLine;
                        str += "\t\t" + constructSupported.Description + System.Environment.NewLine;

                        // Entity Types
                        if (constructSupported.EntityTypes != null)
                        {
                             // Entity type names and members are de-duplicated while keeping
                             // first-seen order. A type id not found in the cache is skipped
                             // together with its members. Members are printed through their
                             // ToString.
                             EntityMemberTypeListGuidMap memberMap= constructSupported.EntityTypeIDsAndMembersTable;
                            List<string> entityTypeStringList = new List<string>();
                            List<EntityTypeMember> memberList = new List<EntityTypeMember>();

                            str += System.Environment.NewLine + strSupportedEntityTypes + System.Environment.NewLine;
                            foreach (var typeGuid in constructSupported.EntityTypes)
                            {
                                var type = _entityTypeCollection.Find(typeGuid);
                                if (type != null)
                                {
                                    if (!entityTypeStringList.Contains(type.Name))
                                        entityTypeStringList.Add(type.Name);

                                    // Add members
                                    if (memberMap != null)
                                    {
                                        var members = memberMap.GetEntityMemberTypes(typeGuid);
                                        if (members != null)
                                        {
                                            foreach (var member in members)
                                            {
                                                if (!memberList.Contains(member))
                                                    memberList.Add(member);
                                            }
                                        }
                                    }
                                }
                            }

                            foreach (var typeName in entityTypeStringList)
                            {
                                str += "\t\t\t" + typeName + System.Environment.NewLine;
                            }

                            str += System.Environment.NewLine + strSupportedEntityMembers + System.Environment.NewLine;
                            foreach (var member in memberList)
                            {
                                str += "\t\t\t" + member.ToString() + System.Environment.NewLine;
                            }
                        }
                    }
                    else
                        str += strSupportedConstruct + strNotFound;
                    // A missing supported construct prints "Not found" without a newline, and this
                    // line ends it.
                    str += System.Environment.NewLine;

                    // Supporting construct
                    if (constructSupporting != null)
                    {
                        str += strSupportingConstruct + constructSupporting.ConstructName + System.Environment.NewLine;
                        str += "\t\t" + constructSupporting.Description + System.Environment.NewLine;

                        // Entity Types
                        if (constructSupporting.EntityTypes != null)
                        {
                            EntityMemberTypeListGuidMap memberMap = constructSupporting.EntityTypeIDsAndMembersTable;
                            List<string> entityTypeStringList = new List<string>();
                            List<EntityTypeMember> memberList = new List<EntityTypeMember>();

                            // The supporting block reuses the entity type and member labels of the
                            // supported block. Apart from its source construct and heading it
                            // builds the same lists in the same way.
                            str += System.Environment.NewLine + strSupportedEntityTypes + System.Environment.NewLine;
                            foreach (var typeGuid in constructSupporting.EntityTypes)
                            {
                                var type = _entityTypeCollection.Find(typeGuid);
                                if (type != null)
                                {
                                    if (!entityTypeStringList.Contains(type.Name))
                                        entityTypeStringList.Add(type.Name);

                                    // Add members
                                    if (memberMap != null)
                                    {
                                        var members = memberMap.GetEntityMemberTypes(typeGuid);
                                        if (members != null)
                                        {
                                            foreach (var member in members)
                                            {
                                                if (!memberList.Contains(member))
                                                    memberList.Add(member);
                                            }
                                        }
                                    }
                                }
                            }

                            foreach (var typeName in entityTypeStringList)
                            {
                                str += "\t\t\t" + typeName + System.Environment.NewLine;
                            }

                            str += System.Environment.NewLine + strSupportedEntityMembers + System.Environment.NewLine;
                            foreach (var member in memberList)
                            {
                                str += "\t\t\t" + member.ToString() + System.Environment.NewLine;
                            }
                        }
                    }
                    else
                        str += strSupportingConstruct + strNotFound;
                    // Closes the supporting construct section in the same way as the supported
                    // one.
                    str += System.Environment.NewLine;
                }
                else
                    str += "NOT Standard" + System.Environment.NewLine;
            }
            return str;
        }

        ///////////////////////////////////////////////////////////////////////
        // [DesignSummaryHelper::AddReactionInfo()][private][static]
        // Given the parameters, append a tabulated line.
        ///////////////////////////////////////////////////////////////////////
        private static void AddReactionInfo(ref string str, float DOL, string direction,
             float maxLoad, float reqLoad, string LC, float forceTolerance, LormeNixRegion region)
        {
            // Determine the csi from the given info
            float csi = 0.0f;
            // The ratio is required divided by allowed, so 1200 against 1500 gives 0.80. When
            // allowed is at most 0.001 or at most the tolerance, required is divided by 0.001 and
            // capped at 99.99: required 0.05 gives 50, required 1 gives 99.99, and required 0
            // gives 0.
            if ((maxLoad <= 0.001) || (maxLoad <= forceTolerance))
            {
                csi = (float)System.Math.Min(99.99, reqLoad / 0.001);
            }
            else
            {
                csi = reqLoad / maxLoad;
            }

            // USA displays 0 precision for reactions
            var reactionHint = UnitsUtilities.ReactionOutputUnit.GetHint(false);
            // Zero precision applies only to the NA region. MexicoUSA and other regions keep the
            // hint's default precision.
            if (region == LormeNixRegion.NA)
                reactionHint.Precision = 0;

            var maxLoadString = UnitsUtilities.ConvertToString(maxLoad, UnitsUtilities.ReactionOutputUnit, reactionHint);
            var reqLoadString = UnitsUtilities.ConvertToString(reqLoad, UnitsUtilities.ReactionOutputUnit, reactionHint);

            // Column order is duration, direction, allowed, required, load case, ratio, matching
            // GetReactionTableHeaderInHangerSummary. Duration and ratio are both shown with two
            // decimals.
            str = str + string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}{6}",
                                string.Format("{0:0.00}", DOL),
                                direction,
                                maxLoadString,
                                reqLoadString,       
                                LC,
                                string.Format("{0:0.00}", csi),
                                System.Environment.NewLine);
        }


        ///////////////////////////////////////////////////////////////////////
        // [DesignSummaryHelper::AddReactionInfoCA()][private][static]
        // Given the parameters, append a tabulated line with the side nailing capacity.
        ///////////////////////////////////////////////////////////////////////
        private static void AddReactionInfoCA(ref string str, float DOL, string direction,
            float maxLoad, float reqLoad, string LC, float forceTolerance, float sideNailCapacity, LormeNixRegion region)
        {
            // Determine the csi from the given info
            float csi = 0.0f;
            // The ratio is computed exactly as in AddReactionInfo, with the same 0.001 divisor and
            // the 99.99 cap when allowed is near zero.
            if ((maxLoad <= 0.001) || (maxLoad <= forceTolerance))
            {
                csi = (float)System.Math.Min(99.99, reqLoad / 0.001);
            }
            else
            {
                csi = reqLoad / maxLoad;
            }

            // USA displays 0 precision for reactions
            var reactionHint = UnitsUtilities.ReactionOutputUnit.GetHint(false);
            if (region == LormeNixRegion.NA)
                reactionHint.Precision = 0;

            var maxLoadString = UnitsUtilities.ConvertToString(maxLoad, UnitsUtilities.ReactionOutputUnit, reactionHint);
            var reqLoadString = UnitsUtilities.ConvertToString(reqLoad, UnitsUtilities.ReactionOutputUnit, reactionHint);
            // The side nailing capacity is formatted with the same hint as the loads, so it gets
            // zero precision in the NA region too.
            var sideNailLoadString = UnitsUtilities.ConvertToString(sideNailCapacity, UnitsUtilities.ReactionOutputUnit, reactionHint);

            // Adds the side nailing value as a seventh column after the ratio, matching
            // GetReactionTableHeaderInHangerSummaryCA.
            str = str + string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}{7}",
                                string.Format("{0:0.00}", DOL),
                                direction,
                                maxLoadString,
                                reqLoadString,
                                LC,
                                string.Format("{0:0.00}", csi),
                                sideNailLoadString,
                                System.Environment.NewLine);
        }


        ///////////////////////////////////////////////////////////////////////
        // [DesignSummaryHelper::GetReactionTableHeaderInHangerSummaryCA()][private][static]
        // Common helper method to return a header line that includes the
        // side nailing capacity column used for Canada.
        ///////////////////////////////////////////////////////////////////////
        private static string GetReactionTableHeaderInHangerSummaryCA()
        {
            // The column order must match AddReactionInfoCA rows: the six standard columns
            // followed by the side nailing capacity.
            return string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}{7}",
                                    Resources.DOL,
                                    Resources.direction,
                                    Resources.allowed,
                                    Resources.required,
                                    Resources.LC,
                                    Resources.CSI,
                                    Resources.SideNailingCapacity,
                                    System.Environment.NewLine);
        }

        /// <summary>
        /// Six-column header matching rows written by AddReactionInfo. It is used in every region
        /// and for Canada's non-NA tables.
        /// </summary>
        private static string GetReactionTableHeaderInHangerSummary()
        {
            return string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}{6}",
                                    Resources.DOL,
                                    Resources.direction,
                                    Resources.allowed,
                                    Resources.required,
                                    Resources.LC,
                                    Resources.CSI,
                                    System.Environment.NewLine);
        }
    }
}
