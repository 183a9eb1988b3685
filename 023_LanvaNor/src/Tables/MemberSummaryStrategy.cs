/*
 * Renders the member summary section of a report into a MigraDoc table, with one bold heading per
 * design folder, one row per member and grouped rows for walls. DisplayTable writes the header,
 * turns each analysis folder into a local tree by splitting member descriptions and wall names on
 * backslashes, and then walks that tree depth first. Member rows take their pass/fail result,
 * product, plies and worst control from the MemberReportData entry that matches each payload.
 * GetWorstControl sets the controlRed flag and the per-type counter controlIndices, and
 * AddMemberRow reads that flag right away, so the two must run in that order for each row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using RenteVio;
using LanvaNor.Resources;
using CSUtil;
using static RenteVio.ControlValueDO;
using AlveRen;
using LanvaNor.Utils;
using LanvaNor.Tables.CoverTables;

namespace LanvaNor.Tables
{
    internal class MemberSummaryStrategy : TableStrategy
    {
        /// <summary>
        /// Tree node built from backslash-separated paths; the root built from an analysis folder
        /// has the name "" and holds the items whose path has no backslash.
        /// </summary>
        protected class Folder
        {
            public string name { get; set; }
            public List<MemberPayload> memberPayloadColl { get; set; }
            public List<Folder> subFolderColl { get; set; }
            public List<WallPayload> wallPayloadColl { get; set; }
            public Folder(string name, List<MemberPayload> memberPayloadColl, List<WallPayload> wallPayloadColl, List<Folder> subFolderColl)
            {
                this.name = name;
                this.memberPayloadColl = memberPayloadColl;
                this.wallPayloadColl = wallPayloadColl;
                this.subFolderColl = subFolderColl;
            }
            /// <summary>
            /// Builds the tree in one pass over members and one over walls. Example: member
            /// description "Floor\Joists\J1" creates or reuses "Floor", then "Joists" under it, and
            /// adds the member there; the last segment is never turned into a folder.
            /// </summary>
            public Folder(AlveRen.AnalysisProblems.Folder folder)
            {
                char delim = '\\';
                this.name = "";
                memberPayloadColl = new List<MemberPayload>();
                wallPayloadColl = new List<WallPayload>();
                subFolderColl = new List<Folder>();
                foreach (var member in folder.memberPayloadColl)
                {
                    // Wall components are left out here; they appear only through their wall's
                    // payload in AddWallRows.
                    if (!member.bIsWallComponent)
                    {
                        var path = member.strMemberDescription.Split(delim);
                        if (path.Length == 1)
                        {
                            memberPayloadColl.Add(member);
                        }
                        else
                        {
                            Folder currentFolder = this;
                            // Find the subfolder to add to
                            for (int i = 0; i < path.Length - 1; i++)
                            {
                                // Folders are reused by exact, case-sensitive name match, so
                                // "Floor" and "floor" become separate siblings.
                                Folder folderToAdd = currentFolder.subFolderColl.FirstOrDefault(x => x.name == path[i]);
                                if (folderToAdd == null)
                                {
                                    Folder addFolder = new Folder(path[i], new List<MemberPayload>(), new List<WallPayload>(), new List<Folder>());
                                    currentFolder.subFolderColl.Add(addFolder);
                                    currentFolder = addFolder;
                                }
                                else
                                {
                                    currentFolder = folderToAdd;
                                }
                            }
                            if (currentFolder != null)
                            {
                                currentFolder.memberPayloadColl.Add(member);
                            }
                        }
                    }

                }

                foreach (var wall in folder.wallPayloadColl)
                {
                    // Walls are placed by their own name, with the same rule as members: every
                    // segment except the last becomes a folder.
                    var path = wall.name.Split(delim);
                    if (path.Length == 1)
                    {
                        wallPayloadColl.Add(wall);
                    }
                    else
                    {
                        Folder currentFolder = this;
                        for (int i = 0; i < path.Length - 1; i++)
                        {
                            Folder folderToAdd = currentFolder.subFolderColl.FirstOrDefault(x => x.name == path[i]);
                            if (folderToAdd == null)
                            {
                                Folder addFolder = new Folder(path[i], new List<MemberPayload>(), new List<WallPayload>(), new List<Folder>());
                                currentFolder.subFolderColl.Add(addFolder);
                                currentFolder = addFolder;
                            }
                            else
                            {
                                currentFolder = folderToAdd;
                            }
                        }
                        if (currentFolder != null)
                        {
                            currentFolder.wallPayloadColl.Add(wall);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Set by GetWorstControl when the chosen control is at or above 100 percent allowable;
        /// AddMemberRow reads it straight after the call.
        /// </summary>
        private bool controlRed;
        /// <summary>
        /// Must be set before DisplayTable runs; each entry becomes one top-level tree.
        /// </summary>
        public List<AlveRen.AnalysisProblems.Folder> Folders { get; set; }
        /// <summary>
        /// Looked up for every member row, either by GUID (folder members) or by payload equality
        /// (wall components); payloads with no matching entry produce no row.
        /// </summary>
        public List<MemberReportData> MemberReports { get; set; }

        /// <summary>
        /// Writes nothing at all, not even the header, when there are no folders or when
        /// CoverErrorStrategy reports errors for them.
        /// </summary>
        public override void DisplayTable(Table table)
        {
            if (Folders.Any() && !CoverErrorStrategy.Errors(Folders))
            {
                // This is all the columns for the table
                DisplayHeader(table);
                foreach (var f in Folders)
                {
                    Folder fold = new Folder(f);
                    // The root is passed an empty path, so its own rows go under the
                    // Language.DESIGN heading and its children's paths start with their own names.
                    AddFolder(table, fold, "");
                }

            }
        }

        /// <summary>
        /// Fills the six columns in the order set by DisplayHeader: name, notes, pass/fail,
        /// product, plies, control.
        /// </summary>
        protected void AddMemberRow(Row addRow, MemberReportData data, bool isWallComponent)
        {
            Cell cell = addRow[0];
            // Must come before the controlRed check, because this call is what sets controlRed for
            // this member.
            string control = GetWorstControl(data);
            if (controlRed)
            {
                //Check to see if the row should be colored.
                addRow.Format.Font.Color = Colors.Red;
            }
            // Wall components are right-aligned so they read as indented under their group row.
            if (isWallComponent)
            {
                cell.Format.Alignment = ParagraphAlignment.Right;
            }

            cell.AddParagraph(data.Member.memberName);
            addRow[1].AddParagraph(data.Member.strUserNotesDescription);
            addRow[2].AddParagraph(data.PassesAnalysis ? Language.PASSED : Language.FAILED);
            addRow[3].AddParagraph(data.ProductDisplayString());
            addRow[4].AddParagraph(data.Member.product.plies.ToString());
            addRow[5].AddParagraph(control);
        }

        /// <summary>
        /// Depth first: subfolders, sorted by name with the default string comparer, are written
        /// before the folder's own heading, members and walls. A folder's heading is written only
        /// if it has members or walls, so empty intermediate folders add no rows.
        /// </summary>
        protected void AddFolder(Table table, Folder folder, string folderPath)
        {
            if (folder.subFolderColl.Any())
            {
                List<Folder> subFolders = folder.subFolderColl.OrderBy(x => x.name).ToList();
                var tempFolderPath = folderPath;
                // Path building: folderPath "Floor" and name "Joists" give "Floor\Joists"; an
                // empty parent path gives just the name.
                if (tempFolderPath == "")
                {
                    tempFolderPath = folder.name;
                }
                else
                {
                    tempFolderPath = tempFolderPath + "\\" + folder.name;
                }
                // Recursion happens before this folder's own heading is added, so child sections
                // appear above the parent's direct items.
                subFolders.ForEach(x => AddFolder(table, x, tempFolderPath));
                if (folder.memberPayloadColl.Any())
                {
                    AddFolderName(tempFolderPath, table);
                    foreach (var mp in folder.memberPayloadColl.OrderBy(x => x.memberName))
                    {
                        // In this branch, as in the leaf branch below, report data is matched by
                        // GUID.
                        var member = MemberReports.FirstOrDefault(x => x.Member.GUID == mp.GUID);
                        // Guards against report data flagged as a wall component being listed as a
                        // loose member.
                        if (member != null && !member.Member.bIsWallComponent)
                        {
                            AddMemberRow(table.AddRow(), member, false);
                        }
                    }
                    // Walls follow the members under the same heading; they are not sorted and
                    // keep the order of the payload list.
                    if (folder.wallPayloadColl.Any())
                    {
                        folder.wallPayloadColl.ForEach(x => AddWallRows(table, x));
                    }
                }
                else
                {
                    // With no members, the heading is still written when walls exist so the wall
                    // rows have a section.
                    if (folder.wallPayloadColl.Any())
                    {
                        AddFolderName(tempFolderPath, table);
                        folder.wallPayloadColl.ForEach(x => AddWallRows(table, x));
                    }
                }
            }
            else
            {
                // Leaf folder: same output as the branch above, only without the recursion.
                if (folder.memberPayloadColl.Any())
                {
                    string tempFolderPath = folderPath;
                    if (tempFolderPath == "")
                    {
                        tempFolderPath = folder.name;
                    }
                    else
                    {
                        tempFolderPath = tempFolderPath + "\\" + folder.name;
                    }
                    AddFolderName(tempFolderPath, table);
                    foreach (var mp in folder.memberPayloadColl.OrderBy(x => x.memberName))
                    {
                        var member = MemberReports.FirstOrDefault(x => x.Member.GUID == mp.GUID);
                        if (member != null && !member.Member.bIsWallComponent)
                        {
                            AddMemberRow(table.AddRow(), member, false);
                        }
                    }
                    if (folder.wallPayloadColl.Any())
                    {
                        folder.wallPayloadColl.ForEach(x => AddWallRows(table, x));
                    }
                }
                else
                {
                    // A folder with neither members nor walls writes nothing.
                    if (folder.wallPayloadColl.Any())
                    {
                        string tempFolderPath = folderPath;
                        if (tempFolderPath == "")
                        {
                            tempFolderPath = folder.name;
                        }
                        else
                        {
                            tempFolderPath = tempFolderPath + "\\" + folder.name;
                        }
                        AddFolderName(tempFolderPath, table);
                        folder.wallPayloadColl.ForEach(x => AddWallRows(table, x));
                    }
                }
            }
        }

        /// <summary>
        /// Groups the components of one opening or beam pocket under a display name; GUID links it
        /// to its members' parentGUID.
        /// </summary>
        private class Composite
        {
            public string Name { get; set; }
            public int Tag { get; set; }
            public byte[] GUID { get; set; }
            public List<DesignComponent> CompColl = new List<DesignComponent>();
            /// <summary>
            /// Stable sort into five bands: members matching the first set of position statuses,
            /// then the second set, then the non-cripple third set plus the plain bottom status,
            /// then the cripple variants, then everything else. Each key is a bool sorted
            /// descending, so true comes first, and ties keep their original order.
            /// </summary>
            public void OrderComponents()
            {
                this.CompColl = CompColl.OrderByDescending(y => (y.position.status == PositionMemberTypeEnum._BC_member_top_) || (y.position.status == PositionMemberTypeEnum._BC_member_tox_jack_) || (y.position.status == PositionMemberTypeEnum._BC_member_hdr_bcript_) || (y.position.status == PositionMemberTypeEnum._BC_member_bxb_link_out_) || (y.position.status == PositionMemberTypeEnum._BC_member_nog_))
                .ThenByDescending(y => y.position.status == PositionMemberTypeEnum._BC_member_bxb_sill_ || y.position.status == PositionMemberTypeEnum._BC_member_bxb_strap_ || y.position.status == PositionMemberTypeEnum._BC_member_bxb_dbl_strap_ || y.position.status == PositionMemberTypeEnum._BC_member_hcs_bottom_)
                .ThenByDescending(y =>
                    (y.position.status == PositionMemberTypeEnum._BC_member_rim_ && !y.attribute.isCripple) || (y.position.status == PositionMemberTypeEnum._BC_member_bot_plt_8ft_ && !y.attribute.isCripple) || (y.position.status == PositionMemberTypeEnum._BC_member_bot_)
                ).ThenByDescending(y => (y.position.status == PositionMemberTypeEnum._BC_member_rim_ && y.attribute.isCripple) || (y.position.status == PositionMemberTypeEnum._BC_member_bot_plt_8ft_ && y.attribute.isCripple))
                .ToList();
            }
        }

        /// <summary>
        /// Adds a wall row, then one group per opening, one per beam pocket, then the studs group.
        /// The wall fails if any group has a failing member that has report data.
        /// </summary>
        private void AddWallRows(Table table, WallPayload wall)
        {
            bool passAnalysis = true;
            // The wall row is added before the group rows so it sits above them; its result cell
            // is filled only at the end, once every group has been checked.
            Row r = table.AddRow();
            //Only Display the "last" part of the file system.
            char[] delim = { '\\' };
            string[] splitName = wall.name.Split(delim);
            // True when no member is flagged for the report, so all members are listed; an empty
            // member list also gives true.
            bool showAll = wall.memberPayloadColl.TrueForAll(x => !x.bShowInReport);
            List<Composite> openings = new List<Composite>();
            List<Composite> pockets = new List<Composite>();
            List<DesignComponent> studs = new List<DesignComponent>();
            //Group studs, opening members, and beamPocket members
            wall.openingColl.ForEach(x => openings.Add(new Composite { Name = $"{Web.OPENING} {x.tag}", Tag = x.tag, GUID = x.GUID }));
            wall.beamPocketColl.ForEach(x => pockets.Add(new Composite { Name = $"{Web.BEAMPOCKET} {x.tag}", Tag = x.tag, GUID = x.GUID }));
            foreach (var member in wall.memberPayloadColl)
            {
                // A member is added to each opening whose GUID, read as UTF-8 text, equals the
                // member's parentGUID. If none matches, the member goes into no group at all, not
                // into studs.
                if (WallUtils.inOpening(member))
                {
                    foreach (var i in openings)
                    {
                        var GUID = Encoding.UTF8.GetString(i.GUID);
                        var memberGUID = Encoding.UTF8.GetString(member.parentGUID);
                        if (GUID == memberGUID) { i.CompColl.Add(member); }
                    }
                }
                else if (WallUtils.inBeamPocket(member))
                {
                    foreach (var i in pockets)
                    {
                        if (Encoding.UTF8.GetString(i.GUID).Equals(Encoding.UTF8.GetString(member.parentGUID)))
                        {
                            i.CompColl.Add(member);
                        }
                    }
                }
                else
                {
                    // Anything not in an opening or beam pocket counts as a stud.
                    studs.Add(member);
                }
            }
            // Only the last path segment is shown, because the folder heading already shows the
            // rest; "Floor\Walls\W1" shows "W1".
            r[0].AddParagraph(splitName.Last());
            r[1].AddParagraph(wall.strUserNotesDescription);
            // Each composite is sorted before any of its rows are written.
            openings.ForEach(x =>
            {
                x.OrderComponents();
            });
            openings.ForEach(
                x =>
                {
                    passAnalysis &= AddWallComposite(table, x.CompColl, x.Name, showAll);
                });
            pockets.ForEach(x =>
            {
                x.OrderComponents();
            });
            pockets.ForEach(
                x =>
                {
                    passAnalysis &= AddWallComposite(table, x.CompColl, x.Name, showAll);
                });
            // Studs get a group row but no result in it (showGroupResults false), though their
            // outcome still counts toward the wall result.
            passAnalysis &= AddWallComposite(table, studs, Web.STUDS, showAll, false);

            if (!passAnalysis)
            {
                r.Format.Font.Color = Colors.Red;
            }
            r[2].AddParagraph(passAnalysis ? Language.PASSED : Language.FAILED);
        }

        /// <summary>
        /// Writes a group header row, then rows for the visible members, and returns whether every
        /// member with report data passes. The header shows the result only when showGroupResults
        /// is set.
        /// </summary>
        private bool AddWallComposite(Table table, List<DesignComponent> components, string name, bool showAll, bool showGroupResults = true)
        {
            bool passAnalysis = true;
            Row r = table.AddRow();
            // The group name spans columns 0 and 1, leaving column 2 free for the group result.
            r[0].MergeRight = 1;
            r[0].AddParagraph(name);

            // Both flags compare the report type as ints; when either one holds, every member in
            // the group is listed whatever its show flags are.
            var AllFramingPlansReport       = (int) ReportGeneralInformation.WallReportType == (int)WallReportPrintTypeEnum._BC_All_Framing_Plans;
            var WallDesignCompositeReports  = (int) ReportGeneralInformation.WallReportType == (int)WallReportPrintTypeEnum._BC_Wall_Design_Composite;

            foreach (var dc in components)
            {
                // Matched with == against the payload, so report data whose Member does not
                // compare equal is skipped and does not affect the result.
                var mr = MemberReports.FirstOrDefault(x => x.Member == dc.memberPayload);
                if (mr != null)
                {
                    if(dc.bShowInReport||showAll||AllFramingPlansReport||WallDesignCompositeReports)
                    { 
                        AddMemberRow(table.AddRow(), mr, true);
                    }

                    // Hidden members still count: a failing member that is not shown still fails
                    // the group.
                    passAnalysis &= mr.PassesAnalysis;
                }
            }
            if (showGroupResults)
            {
                if (!passAnalysis)
                {
                    r.Format.Font.Color = Colors.Red;
                }
                r[2].AddParagraph(passAnalysis ? Language.PASSED : Language.FAILED);
            }
            return passAnalysis;
        }

        /// <summary>
        /// Writes a bold 10-point heading row that spans all six columns; an empty path means the
        /// root and shows Language.DESIGN.
        /// </summary>
        private void AddFolderName(string folderPath, Table tbl)
        {
            if (folderPath == "") folderPath = Language.DESIGN;
            var r = tbl.AddRow();
            r[0].Format.Font.Bold = true;
            // MergeRight = 5 joins column 0 with the five columns to its right, covering the full
            // table width.
            r[0].MergeRight = 5;
            var para = r[0].AddParagraph(folderPath);
            para.Format.Font.Size = Unit.FromPoint(10);
        }

        /// <summary>
        /// Adds the six columns with widths read from the "MemberReportSummary" entries 0 to 5.
        /// Only the first column's alignment depends on isWallTable.
        /// </summary>
        protected void initTable(Table table, bool isWallTable)
        {
            if (isWallTable)
            {
                TableUtils.AddColumn(table, _widths.Get("MemberReportSummary", 0), ParagraphAlignment.Right);
            }
            else
            {
                TableUtils.AddColumn(table, _widths.Get("MemberReportSummary", 0), ParagraphAlignment.Left);
            }
            TableUtils.AddColumn(table, _widths.Get("MemberReportSummary", 1), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("MemberReportSummary", 2), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("MemberReportSummary", 3), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("MemberReportSummary", 4), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("MemberReportSummary", 5), ParagraphAlignment.Left);
        }
        /// <summary>
        /// Sets up the columns and then adds two header rows: a title spanning two columns, and the
        /// column captions in the order AddMemberRow fills them.
        /// </summary>
        protected override void DisplayHeader(Table table)
        {
            initTable(table, false);
            var r = table.AddRow();
            TableUtils.InitHeaderRow(r, true, false, false, VerticalAlignment.Top, false);
            r[0].MergeRight = 1;
            r[0].AddParagraph(Web.MEMBERSUMMARY);
            var r2 = table.AddRow();
            TableUtils.InitHeaderRow(r2, false, true, false, VerticalAlignment.Top, false);
            r2[0].AddParagraph(Language.DESIGN);
            r2[1].AddParagraph(Language.DESCRIPTION);
            r2[2].AddParagraph(Language.RESULTS);
            r2[3].AddParagraph(Language.PRODUCT);
            r2[4].AddParagraph(Language.PLIES);
            r2[5].AddParagraph(Language.CONTROL);
        }

        /// <summary>
        /// Chooses the control with the highest percent allowable, ignoring types excluded for this
        /// member and validation controls below 100. It returns "" when none is left, sets
        /// controlRed when the winner is at 100 or above, and adds the percent only for
        /// non-validation controls. Example: A at 80, B at 95, B again at 95 gives the second B,
        /// with index 2, because ties go to the later control.
        /// </summary>
        private string GetWorstControl(MemberReportData data)
        {
            // Resets the per-type counters so the occurrence index starts again at 1 for each
            // member.
            this.controlIndices = new Dictionary<ControlValueDO.ComplianceTypeEnum, int>();
            ControlValueDO worstControl = null;
            controlRed = false;
            int worstIndex = 0;
            List<ControlValueDO.ComplianceTypeEnum> invalidTypes = GetInvalidControlTypes(data);
            foreach (var controlValue in data.Solution.rawControlValuesColl)
            {
                bool redText = controlValue.percentAllowable < 100;
                if (invalidTypes.Contains(controlValue.complianceType)) { continue; }
                // Validation controls take part only when they are at or above 100, so a
                // validation control can win only in the red case.
                if (redText && IsValidationControl(controlValue.complianceType)) continue;
                // Called for every control that passes the filters, whether or not it wins, so the
                // index counts how many times that compliance type has come up so far.
                var index = this.GetControlIndex(controlValue);
                if (worstControl == null)
                {
                    worstControl = controlValue;
                }
                else if (worstControl.percentAllowable <= controlValue.percentAllowable)
                {
                    worstControl = controlValue;
                    worstIndex = index;
                }
            }
            if (worstControl == null) { return ""; }
            // Exactly 100 already counts as red.
            if (worstControl.percentAllowable >= 100) { controlRed = true; }
            string controlString = LanguageUtils.GetControlName(worstControl, 
                data.Member.product.isRotated, 
                data.Member.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum._BC_lateral,
                worstIndex);

            // A validation control is shown by name only, with no percentage.
            if (!IsValidationControl(worstControl.complianceType))
            {
                controlString += " " + LanguageUtils.GetPercentAllowable(worstControl.percentAllowable);
            }
            return controlString;

        }

        /// <summary>
        /// Horizontal payloads are checked first; a member with neither payload has no exclusions.
        /// Vertical members also drop the SP control unless they are king columns.
        /// </summary>
        private List<ControlValueDO.ComplianceTypeEnum> GetInvalidControlTypes(MemberReportData data)
        {
            var invalidTypes = new List<ControlValueDO.ComplianceTypeEnum>();
            if (data.Member.horizontalMemberPayload != null)
            {
                invalidTypes.Add(ControlValueDO.ComplianceTypeEnum._BC_ct_stud_spacing_);
                invalidTypes.Add(ControlValueDO.ComplianceTypeEnum._BC_ct_plate_bottom_bearing);
                invalidTypes.Add(ControlValueDO.ComplianceTypeEnum._BC_ct_plate_top_bearing);
                invalidTypes.Add(ControlValueDO.ComplianceTypeEnum._BC_ct_plate_washer);
                invalidTypes.Add(ControlValueDO.ComplianceTypeEnum._BC_ct_GBR_compression);
            }
            else if (data.Member.verticalMemberPayload != null)
            {
                invalidTypes.Add(ControlValueDO.ComplianceTypeEnum._BC_ct_stud_spacing_);
                invalidTypes.Add(ControlValueDO.ComplianceTypeEnum._BC_ct_plate_bottom_bearing);
                invalidTypes.Add(ControlValueDO.ComplianceTypeEnum._BC_ct_plate_washer);
                invalidTypes.Add(ControlValueDO.ComplianceTypeEnum._BC_ct_GBR_compression);
                invalidTypes.Add(ControlValueDO.ComplianceTypeEnum._BC_ct_plate_top_bearing);
                if (data.Member.verticalMemberPayload.columnUsage != VerticalMemberPayloadDTO.ColumnUsageEnum._BC_column_king_)
                {
                    invalidTypes.Add(ControlValueDO.ComplianceTypeEnum._BC_ct_SP_);
                }
            }
            return invalidTypes;
        }

        /// <summary>
        /// These two types are treated as validation checks: they are filtered differently and
        /// shown without a percentage.
        /// </summary>
        private bool IsValidationControl(ComplianceTypeEnum type)
        {
            return type == ControlValueDO.ComplianceTypeEnum._BC_ct_val_stud_depth_comp ||
                    type == ControlValueDO.ComplianceTypeEnum._BC_ct_ASD_pl_Yielding_Limit_;
        }

        /// <summary>
        /// Counts how many times each compliance type has been seen; GetWorstControl replaces it
        /// for each member.
        /// </summary>
        private Dictionary<ControlValueDO.ComplianceTypeEnum, int> controlIndices = new Dictionary<ControlValueDO.ComplianceTypeEnum, int>();
        /// <summary>
        /// Returns 1 the first time a type is seen and one more each time after that; calls from
        /// outside GetWorstControl add to the current member's count.
        /// </summary>
        public int GetControlIndex(ControlValueDO control)
        {
            var index = 1;
            if (controlIndices.ContainsKey(control.complianceType))
            {
                //Add to the key.
                index = controlIndices[control.complianceType] + 1;
                controlIndices[control.complianceType] = index;
            }
            else
            {
                //Add it.
                controlIndices.Add(control.complianceType, index);
            }
            return index;
        }
    }
}
