/*
 * Builds the header-jack report rows for wood walls and beams under the selected parts, and
 * appends rows for shoulder member assemblies. DoQuery goes one wall at a time and collects rows
 * in a scratch table. For each header it adds rows for its members, and optionally for horizontal
 * pads that touch them, then stamps the summed length and width on that header's rows. When a wall
 * is done, CreateHeaderAssemblyIDs gives matching openings a shared ComponentID, the rows are
 * merged into the result, and the scratch table is cleared. Beams and shoulder assemblies are
 * added after all walls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lormenix.PanelReports.MemberAssemblies;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.General.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Utilities;
using Daldaren.Entity;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using WoodWallComponentEntity = Daldaren.Entity.WoodWallComponentEntity;

namespace LormeNix.Structure.Reporting.Panel.HeaderJack {
    /// <summary>
    /// Gets all the parts needed for header jacks on 1 wall
    /// </summary>
    public class HeaderJackQuery : BasePanelQuery {
        /// <summary>
        /// Default units instance shared by all queries; every length and the tolerance pass
        /// through it before they are stored in or compared with row values.
        /// </summary>
        private static Units units = UnitsFactory.DefaultInstance;
        /// <summary>
        /// Set from the "GroupByBundle" parameter at the start of DoQuery and read later by
        /// CreateShoulderAssemblyRow, so rows must not be created before DoQuery has run.
        /// </summary>
        private bool GroupByBundle;

        public override string ReportingEngineKey {
            get { return "HeaderJack"; }
        }

        /// <summary>
        /// Only one data context type is offered: assembly-group panel members.
        /// </summary>
        protected override IEnumerable<LormeNix.Reporting.ReportEngine.DataContext.DataContextType> PreferredReportingType => new LormeNix.Reporting.ReportEngine.DataContext.DataContextType[1] { LormeNix.Reporting.ReportEngine.DataContext.DataContextType.PanelMen_AssemblyGroup};

        /// <summary>
        /// The four excluded fields hold entity IDs or IDs built per run, which would differ
        /// between two otherwise identical reports; every other field is compared.
        /// </summary>
        public override bool ShouldFieldBeCompared(string fieldName, bool newJob) {
            HeaderJackRow headerJackRow = new HeaderJackRow();
            if (fieldName == "BundleUniqueID" || fieldName == "ComponentID" || fieldName == "OpeningID" || fieldName == "HeaderID") {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the parameter again on every access instead of caching it. A missing parameter, or
        /// a value Convert.ToBoolean cannot handle, counts as false.
        /// </summary>
        private bool ShouldIncludePadInformation
        {
            get
            {
                var parameterName = ReportConstStrings.GetParameterString("IncludePads");
                if (Parameters.Contains(parameterName))
                {
                    try
                    {
                        return Convert.ToBoolean((((LormeNix.Reporting.ReportEngine.DataProvider.LormeNixOutputParameter)Parameters[parameterName]).Value));
                    }
                    catch { }
                }
                return false;
            }
        }

        /// <summary>
        /// Produces the typed table that DoQuery later casts dataTable back to.
        /// </summary>
        public override IReportingTable CreateTable() {
            return new HeaderJackTable();
        }

        /// <summary>
        /// Wall rows are grouped per wall, so assembly IDs are only shared between openings of the
        /// same wall. Beam rows and shoulder rows get no grouping pass.
        /// </summary>
        protected override void DoQuery(IReportingTable dataTable, IEnumerable<LormeNix.Reporting.ReportEngine.DataContext.DataContextPart> allParts) {
            HeaderJackTable table = dataTable as HeaderJackTable;
            IJob mJob;
            IJobPortalEx mPortal;
            string jobName;
            JobUtils.GetJobInfo(out mPortal, out mJob, out jobName);
            var wallTypes = GeneralUtils.GetStringParameterValue(Parameters, ReportConstStrings.GetParameterString("WallTypes"));
            // Keeps only the entities (Item1) returned for the given wall types, then splits them
            // into walls and beams.
            EntityCollection children = new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, wallTypes, typeof(IWoodWall), typeof(IBeam)).Select(e => e.Item1));
            var woodWalls = children.GetAllEntitiesOfType(typeof(IWoodWall), false);
            var beams = children.GetAllEntitiesOfType(typeof(IBeam), false);
            
            GroupByBundle = GeneralUtils.GetBoolParameterValue(Parameters, ReportConstStrings.GetParameterString("GroupByBundle"));
            // Scratch table reused for each wall. It must be empty when a wall starts, because the
            // header-ID updates and the assembly grouping scan all of its rows.
            var tempHeaders = new HeaderJackTable();
            foreach (IWoodWall wall in woodWalls) {
                string bundleID;
                var bundleName = WallUtils.GetBundleName(wall, out bundleID);
                // Only children that are wood wall components or generic portal components are
                // examined for headers.
                foreach (IEntity entity in wall.Entities.Filter(false, typeof(WoodWallComponentEntity), typeof(IPortalWoodComponent))) {
                    var component = (IEntityParent)entity;
                    // Patterned wall fill area sometimes have headers under them as well
                    List<IWoodWallMember> bufferBars = new List<IWoodWallMember>();
                    // Components without a header are skipped entirely, including their pads.
                    if (component.Entities.Contains(typeof(WoodWallHeader), false)) {
                        if (ShouldIncludePadInformation)
                        {
                            // Pad candidates are horizontal members of the component that are not
                            // inside a header. The list belongs to the component, so a pad claimed
                            // by the first header is not offered to the later ones.
                            foreach (IWoodWallMember bufferBar in component.Entities.Filter(true, typeof(IWoodWallMember)))
                            {
                                if (bufferBar.CenterSegment.IsHorizontal(Units.ToleranceAngle) &&
                                    bufferBar.FindParent<WoodWallHeader>() == null)
                                {
                                    bufferBars.Add(bufferBar);
                                }
                            }
                        }

                        string label;
                        // The label groups openings later, so plates use the name of their parent
                        // wall, generic components use their type name, and anything else uses its
                        // own name.
                        if (entity is Daldaren.Entity.Plates plate) {
                            //Plate entities are tied to a wood wall component with something with the openings are part of.
                            label = plate.ParentWall.EntityName;
                        } else if (entity is IPortalWoodComponent generic) {
                            label = generic.EntityTypeName;
                        } else {
                            label = ((IEntity)entity).EntityName;
                        }

                        foreach (WoodWallHeader header in component.Entities.Filter(false, typeof(WoodWallHeader))) {
                            HeaderStylePropertiesBase headerStyle = ((HeaderBase)header).GetDisplayProperties().HeaderStyleProps;
                            // A header with no style properties gets an empty style, which still
                            // takes part in the matching in CreateHeaderAssemblyIDs.
                            string opening_name = headerStyle == null ? string.Empty : headerStyle.Name;
                            // Copied into a list because pads found below are appended to it, so
                            // that pads touching other pads are also caught.
                            var members = new List<IWoodWallMember>(header.Entities.Filter<IWoodWallMember>(true));
                            string headerID = header.ID.ToString();
                            // Raw sums of MaterialListEntry length and width over every added
                            // member, one per member, not per row. For example, two 96-unit
                            // headers add 192 to the length even though they share one row.
                            var collectiveMemberLength = 0f;
                            var collectiveMemberWidth = 0f;
                            foreach (IWoodWallMember member in members) {
                                // Member types outside these five produce no row and add nothing
                                // to the totals.
                                switch (member.Type) {
                                    case MemberType.Header:
                                    case MemberType.Sill:
                                    case MemberType.Cap:
                                    case MemberType.Filler:
                                    case MemberType.Backer:
                                        AddHeaderRow(member, opening_name, label, tempHeaders, jobName, bundleName, bundleID, headerID);
                                        collectiveMemberLength += member.MaterialListEntry.length;
                                        collectiveMemberWidth += member.MaterialListEntry.width;
                                        break;
                                }
                            }

                            if (ShouldIncludePadInformation)
                            {
                                var actualCount = 0;
                                // Repeats passes until one pass adds nothing, so chains such as
                                // pad on pad on header are fully collected.
                                do
                                {
                                    actualCount = members.Count;
                                    // Walks backwards so RemoveAt(ii) only moves items that have
                                    // already been visited.
                                    for (int ii = bufferBars.Count - 1; ii >= 0; ii--)
                                    {
                                        var bufferBar = bufferBars[ii];
                                        foreach (var member in members)
                                        {
                                            // A pad is attached when its top meets a member's
                                            // bottom or its bottom meets a member's top within
                                            // tolerance, or when their regions overlap.
                                            if (Math.Abs(bufferBar.Regions.TopMostY - member.Regions.BottomMostY) <
                                                Units.ToleranceDistance ||
                                                Math.Abs(bufferBar.Regions.BottomMostY - member.Regions.TopMostY) <
                                                Units.ToleranceDistance ||
                                                bufferBar.Regions.Intersects(member.Regions))
                                            {
                                                AddHeaderRow(bufferBar, opening_name, label, tempHeaders, jobName,
                                                    bundleName, bundleID, headerID);
                                                // The break right after this is required: members
                                                // has just been changed inside its own foreach, and
                                                // going on would make the enumerator throw.
                                                members.Add(bufferBar);
                                                bufferBars.RemoveAt(ii);
                                                collectiveMemberLength += bufferBar.MaterialListEntry.length;
                                                collectiveMemberWidth += bufferBar.MaterialListEntry.width;
                                                break;
                                            }
                                        }
                                    }
                                } while (actualCount != members.Count);
                            }
                            

                            // Totals are converted once per header, after all of its members and
                            // pads have been summed.
                            var convertedHeaderLength =
                                ConvertUtils.ConvertDistanceToReportInternal(units, collectiveMemberLength);
                            var convertedHeaderWidth =
                                ConvertUtils.ConvertDistanceToReportInternal(units, collectiveMemberWidth);

                            // The scratch table holds rows from earlier headers of the same wall,
                            // so only rows with this header's ID get these totals.
                            foreach (HeaderJackRow row in tempHeaders.DataRows) {
                                if (row.HeaderID == headerID) {
                                    row.HeaderTotalLength = convertedHeaderLength;
                                    row.HeaderTotalWidth = convertedHeaderWidth;
                                }
                            }
                        }
                    }
                }

                // Must run before the merge, while the scratch table holds exactly one wall's
                // rows.
                CreateHeaderAssemblyIDs(tempHeaders);

                table.Merge(tempHeaders);
                // Clearing here keeps the next wall's pass, and the later beam rows, free of this
                // wall's rows.
                tempHeaders.Clear();
            }

            // Generic-material beams are skipped. Each other beam becomes one row of its own.
            foreach (IBeam beam in beams) {
                if (!beam.Properties.IsGenericMaterial) {
                    AddHeaderRow(beam, tempHeaders, jobName);
                }
            }

            // The scratch table is empty after the wall loop, so this merge adds only beam rows.
            table.Merge(tempHeaders);

            // all assembly groups for all walls
            var shoulderGroups = ShoulderAssemblyUtility.GetShoulderAssemblyGroups(woodWalls);
            CreateShoulderAssemblyRows(table, shoulderGroups, jobName);
        }

        /// <summary>
        /// Adds one row per member assembly in every shoulder assembly of every group. No merging
        /// and no assembly-ID pass are applied.
        /// </summary>
        private void CreateShoulderAssemblyRows(HeaderJackTable table, List<ShoulderAssemblyGroup> shoulderGroups, string jobName) {
            foreach (var shoulderGroup in shoulderGroups) {
                foreach (var shoulderAssembly in shoulderGroup.ContainedShoulderAssemblies) {
                    foreach (var memberAssembly in shoulderAssembly.MemberAssemblies) {
                        CreateShoulderAssemblyRow(table, jobName, shoulderGroup, memberAssembly);
                    }
                }
            }
        }

        /// <summary>
        /// The row is added to the table before its fields are set; PartTypeID is left at its
        /// default here.
        /// </summary>
        private void CreateShoulderAssemblyRow(HeaderJackTable table, string jobName, ShoulderAssemblyGroup shoulderGroup, MemberAssembly memberAssembly) {
            var row = new HeaderJackRow();
            table.Add(row);

            row.AssemblyGroup = shoulderGroup.GroupNum;
            // Quantity comes from the group for this assembly's bundle, depending on
            // GroupByBundle.
            row.AssemblyQty = shoulderGroup.GetQuantity(memberAssembly.BundleID, GroupByBundle);
            row.MbrQty = memberAssembly.Ply;
            row.PartTypeName = memberAssembly.Type.ToString();
            row.PartTypeDisplayName = EnumDataExtractor.ExtractDisplayName(memberAssembly.Type);
            row.PartMaterial = memberAssembly.MaterialName;
            row.PartActualLength = ConvertUtils.ConvertDistanceToReportInternal(units, memberAssembly.Length);
            row.JobName = jobName;
            row.LevelName = memberAssembly.LevelName;
            row.BundleName = memberAssembly.BundleName;
            row.BundleUniqueID = memberAssembly.BundleID;
            row.MFBaseUnit = memberAssembly.MFBaseUnitName;
            row.MFRefUnit = memberAssembly.MFReferenceUnitName;
            // Shoulder rows belong to no header, so the header ID is empty and the totals are
            // zero.
            row.HeaderID = string.Empty;
            row.HeaderTotalLength = 0;
            row.HeaderTotalWidth = 0;
        }

        /// <summary>
        /// Builds one fingerprint per OpeningID from the number of rows of each member type.
        /// Openings whose label, style and counts all match another opening share a ComponentID;
        /// the others keep their OpeningID. Materials and lengths are not part of the fingerprint,
        /// and counts are of rows, not of MbrQty.
        /// </summary>
        private void CreateHeaderAssemblyIDs(HeaderJackTable tempHeaders) {
            /* Gets all unique openings */
            var uniqueHeaders = new List<HeaderGrouping>();
            // Linear search over the groups found so far; the first row of an opening creates its
            // group and later rows increase its counts.
            foreach (HeaderJackRow row in tempHeaders.DataRows) {
                var duplicate = false;
                foreach (var heaaderGroup in uniqueHeaders) {
                    if (row.OpeningID == heaaderGroup.OpeningID) {
                        duplicate = true;
                        switch ((MemberType)row.PartTypeID) {
                            case MemberType.Header:
                                heaaderGroup.HeaderCount++;
                                break;
                            case MemberType.Sill:
                                heaaderGroup.SillCount++;
                                break;
                            case MemberType.Cap:
                                heaaderGroup.CapCount++;
                                break;
                            case MemberType.Filler:
                                heaaderGroup.FillerCount++;
                                break;
                            case MemberType.Backer:
                                heaaderGroup.BackerCount++;
                                break;
                        }
                    }
                }

                /* Creates fingerprint for each unique opening */
                if (!duplicate) {
                    // A new group starts with the count of this first row's type. Row types
                    // outside the five leave every count at zero.
                    var header = new HeaderGrouping();

                    switch ((MemberType)row.PartTypeID) {
                        case MemberType.Header:
                            header.HeaderCount++;
                            break;
                        case MemberType.Sill:
                            header.SillCount++;
                            break;
                        case MemberType.Cap:
                            header.CapCount++;
                            break;
                        case MemberType.Filler:
                            header.FillerCount++;
                            break;
                        case MemberType.Backer:
                            header.BackerCount++;
                            break;
                    }

                    header.Label = row.Label;
                    header.Style = row.Style;
                    header.OpeningID = row.OpeningID;
                    uniqueHeaders.Add(header);
                }
            }

            /* Labels Original Assembly IDs */
            foreach (var header in uniqueHeaders) {
                foreach (var check in uniqueHeaders) {
                    // Compares every pair of different openings, so all members of a matching set
                    // end up with the same ID, whichever pair is met first.
                    if (header.OpeningID != check.OpeningID && header.Label == check.Label && header.Style == check.Style && header.HeaderCount == check.HeaderCount
                        && header.FillerCount == check.FillerCount && header.CapCount == check.CapCount && header.SillCount == check.SillCount
                        && header.BackerCount == check.BackerCount) {
                        // Example: label "W1", style "Std", 2 header rows, 1 sill row and nothing
                        // else gives "W1StdH2F0S1C0B0".
                        var groupingID = header.Label + header.Style + 'H' + header.HeaderCount + 'F' +
                                         header.FillerCount + 'S' + header.SillCount + 'C' + header.CapCount + 'B' + header.BackerCount;
                        // Openings with no match keep a null ComponentID, and the last loop checks
                        // for that.
                        header.ComponentID = check.ComponentID = groupingID;
                    }
                }
            }

            /* Provides Temp IDs for those without Assembly ID */
            foreach (HeaderJackRow row in tempHeaders.DataRows) {
                // Default for every row: its own OpeningID, replaced below only when the opening
                // belongs to a matching set.
                row.ComponentID = row.OpeningID;
            }

            /* Creates the final component IDs */
            foreach (HeaderJackRow row in tempHeaders.DataRows) {
                foreach (var header in uniqueHeaders) {
                    if (row.OpeningID == header.OpeningID && header.ComponentID != null) {
                        row.ComponentID = header.ComponentID;
                    }
                }
            }
        }

        /// <summary>
        /// Adds one wall member to the scratch table, or merges it into an existing row.
        /// HeaderTotalLength and HeaderTotalWidth are not set here; DoQuery fills them once the
        /// header is complete.
        /// </summary>
        private void AddHeaderRow(IWoodWallMember entity, string headerStyle, string label, HeaderJackTable tempHeaders, string jobName, string bundleName, string bundleID, string headerID) {
            MaterialListItem item = entity.MaterialListEntry;
            float convertedLength = ConvertUtils.ConvertDistanceToReportInternal(units, item.length);
            // The tolerance is converted with the same units as the length, so both sides of the
            // comparison are in report units.
            float convertedTolerance = ConvertUtils.ConvertDistanceToReportInternal(units, Units.ToleranceDistance);
            string material = item.material;
            bool hasBeenAdded = false;
            // The member's parent component ID serves as the opening ID that
            // CreateHeaderAssemblyIDs groups rows by.
            string uniqueOpeningID = entity.ParentComponent.ID.ToString();

            foreach (HeaderJackRow row in tempHeaders.DataRows) {
                // Rows merge only when material, opening and header all match and the lengths
                // differ by no more than the tolerance. For example, with a tolerance of 0.01,
                // lengths of 48.000 and 48.005 share a row, which then has MbrQty 2.
                if (row.PartMaterial == material && Math.Abs(row.PartActualLength - convertedLength) <= convertedTolerance && row.OpeningID == uniqueOpeningID && row.HeaderID == headerID) {
                    hasBeenAdded = true;
                    row.MbrQty += 1;
                    break;
                }
            }

            // A new row starts with MbrQty 1; its header ID lets DoQuery find it when it stamps
            // the totals.
            if (!hasBeenAdded) {
                var row = new HeaderJackRow();
                tempHeaders.Add(row);
                row.JobName = jobName;
                row.BundleName = bundleName;
                row.MFBaseUnit = WallUtils.MFBaseUnitName(entity);
                row.MFRefUnit = WallUtils.MFReferenceUnitName(entity);
                row.LevelName = entity.ContainingLevel.EntityName;
                row.PartActualLength = convertedLength;
                row.PartMaterial = material;
                row.PartTypeID = (int)entity.Type;
                row.PartTypeName = entity.Type.ToString();
                row.PartTypeDisplayName = EnumDataExtractor.ExtractDisplayName(entity.Type);
                row.MbrQty = 1;
                row.Style = headerStyle;
                row.Label = label;
                row.OpeningID = uniqueOpeningID;
                row.BundleUniqueID = bundleID;
                row.HeaderID = headerID;
            }
        }

        /// <summary>
        /// Beams are reported as Generic parts with their ply as quantity, using the entity type
        /// name as both display name and style.
        /// </summary>
        private void AddHeaderRow(IBeam beam, HeaderJackTable tempHeaders, string jobName) {
            var row = new HeaderJackRow();
            tempHeaders.Add(row);
            row.JobName = jobName;
            row.BundleName = string.Empty;
            row.MFBaseUnit = WallUtils.MFBaseUnitName(beam);
            row.MFRefUnit = WallUtils.MFReferenceUnitName(beam);
            row.LevelName = beam.ContainingLevel.EntityName;
            row.PartActualLength = ConvertUtils.ConvertDistanceToReportInternal(units, beam.CutLength);
            row.PartMaterial = beam.Properties.Material.SelectedMaterialName;
            row.PartTypeID = (int)MemberType.Generic;
            row.PartTypeName = MemberType.Generic.ToString();
            row.PartTypeDisplayName = beam.EntityTypeName;
            row.MbrQty = beam.Ply;
            row.Style = beam.EntityTypeName;
            row.Label = beam.EntityName;
            // The beam's own ID is used as the opening ID, because beams never go through assembly
            // grouping.
            row.OpeningID = beam.ID.ToString();
            row.BundleUniqueID = string.Empty;
            row.HeaderID = string.Empty;
            row.HeaderTotalLength = 0;
            row.HeaderTotalWidth = 0;
        }

    }

    /// <summary>
    /// Fingerprint of one opening, built by CreateHeaderAssemblyIDs: row counts per member type
    /// plus label and style. ComponentID stays null unless another opening in the same wall has the
    /// same fingerprint.
    /// </summary>
    internal class HeaderGrouping {
        public int HeaderCount { get; set; }
        public int CapCount { get; set; }
        public int SillCount { get; set; }
        public int FillerCount { get; set; }
        public int BackerCount { get; set; }
        public string Label { get; set; }
        public string Style { get; set; }
        public string OpeningID { get; set; }
        public string ComponentID { get; set; }
    }
}
