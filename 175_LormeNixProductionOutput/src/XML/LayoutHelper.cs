/*
 * Converts output assembly and member records into layout objects for an XML panel export: parts,
 * cut features and cut planes, print features, custom attributes, transforms and plate profiles.
 * It also groups assemblies by panel, floor cassette, bundle or level. The main path is
 * ConvertIOutputCuttingMemberToLayoutPart, which orders a member's end cuts, flips them for
 * top-side members or top chords, and turns each cut into a plane measured from the first leading
 * cut. Marks are then shifted by that same leading-cut offset. Wall members run through marking
 * limits, mark conversion, duplicate and flat-stud merging, sheathing overhang marks and an
 * optional panel label, and end in a comma-separated "WallPrint" attribute; top chords get front,
 * edge and rear print features instead. Lookup tables held as fields decide which member types are
 * marked and flipped and which symbol each one gets.
 */
using LormeNix.Production.Output.Enums;
using LormeNix.Production.Output.XML;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlImplementations;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;
using LormeNix.ProductionShared.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace LormeNix.Production.Output.XML
{
    /// <summary>
    /// Besides the lookup tables below, which are only read in this class, the instance stores no
    /// state between calls. Several methods do change the marks and print features handed to them
    /// (positions, text, extent flags), so callers should not expect those inputs to stay as they
    /// were.
    /// </summary>
    public class LayoutHelper : ILayoutHelper
    {
        /// <summary>
        /// Text that stands for a pipe in print features. Edge printing places it at mark
        /// boundaries, GetMarkingLabelLength counts it as zero width, and the floor WallPrint
        /// attribute writes it as "|".
        /// </summary>
        private const string PIPE_TEXT = "-";
        private const double PIPE_WIDTH = 0.0;
        private const string PRECISION = "N2";
        private const int TRUNCATE = 2;
        /// <summary>
        /// Angle rounding passed to RoundingOutputFormat.RoundAndTruncate when bevel and miter
        /// values, converted to degrees, are written into cut descriptions.
        /// </summary>
        private const string ANGLEPRECISION = "N1";
        private const int ANGLETRUNCATE = 1;
        private const float oneCharacterPrintSize = 1f;
        /// <summary>
        /// Half-stud symbols. A non-raked stud that starts before the marking range is drawn as "]"
        /// pinned to the range start; one that ends past the range is drawn as "[" pinned to the
        /// range end. FlipHorizontalHalfStudMarks is applied to them when top-side members are
        /// mirrored.
        /// </summary>
        private const string LeftHalfStudMark = "[";
        private const string RightHalfStudMark = "]";
        /// <summary>
        /// Symbols for merged flat-stud pairs in FixOverlappingFlatStudMarks: "=" followed by the
        /// nominal width, plus "&gt;" or "&lt;" when the two studs differ in width and share their
        /// left or right edge.
        /// </summary>
        private const string doubleFlatStudMark = "=";
        private const string doubleFlatStudLeftJustifyMark = ">";
        private const string doubleFlatStudRightJustifyMark = "<";
        /// <summary>
        /// Nominal widths that GenerateSymbolMark recognises for flat members. Appended to text
        /// they print as "4", "6" and "8", which is the form the flat-stud regex and the merge
        /// table expect.
        /// </summary>
        private const double flatStud2x4NominalWidth = 4.0;
        private const double flatStud2x6NominalWidth = 6.0;
        private const double flatStud2x8NominalWidth = 8.0;
        /// <summary>
        /// Keys of the file-level attributes written by GenerateFileCreationInfos.
        /// </summary>
        private const string APPLICATION_NAME = "ApplicationName";
        private const string APPLICATION_VERSION = "ApplicationVersion";
        private const string INTERFACE_VERSION = "InterfaceVersion";
        private const string PLUGIN_VERSION = "PluginVersion";
        private const string DATE_CREATED = "Created";
        private const string INTERFACE_NAME = "LormeNix.ProductionShared.DriverControlInterfaces";
        /// <summary>
        /// Group names used by GroupByFloorCassette. Assemblies named "beams" in any letter case go
        /// under BEAMS; floor assemblies without a floor container go under LOOSE, or under their
        /// own name plus "-loose".
        /// </summary>
        private const string LOOSE = "loose";
        private const string BEAMS = "beams";
        private const double filler1_2 = 0.5;
        /// <summary>
        /// Filler and packer span that prints as ":.75". fillerTolerance is the allowed difference
        /// for this test and for the 0.5 test in GenerateBoundaryMarks.
        /// </summary>
        private const double filler3_4 = 0.75;
        private const double fillerTolerance = 0.1;

        /// <summary>
        /// Plate types, compared by enum name, that can receive sheathing holdback or overhang
        /// marks in FillMemberCustomAttributes.
        /// </summary>
        private List<string> wallPlateMarkingTypes = new List<string>()
        {
            OutputMemberType.BottomPlate.ToString(),
            OutputMemberType.VeryBottomPlate.ToString(),
            OutputMemberType.TopPlate.ToString(),
            OutputMemberType.VeryTopPlate.ToString()
        };

        private List<string> wallTopPlateMarkingTypes = new List<string>()
        {
            OutputMemberType.TopPlate.ToString(),
            OutputMemberType.VeryTopPlate.ToString()
        };

        /// <summary>
        /// Member types that get wall print marks built from their attachments. Members of other
        /// types still reach the panel-label step, but with the marking range reset to their whole
        /// overall length.
        /// </summary>
        private List<OutputMemberType> wallMemberMarkingTypes = new List<OutputMemberType>()
        {
            OutputMemberType.TopPlate,
            OutputMemberType.HeaderTopNailer,
            OutputMemberType.HeaderCap,
            OutputMemberType.HeaderBottomNailer,
            OutputMemberType.Header,
            OutputMemberType.NoncontinuousBlocking,
            OutputMemberType.BottomPlate,
            OutputMemberType.Sill,
            OutputMemberType.WindowSill,
            OutputMemberType.SillPlate,
            OutputMemberType.SillNailer,
            OutputMemberType.BottomPlatePacker,
            OutputMemberType.FillerBottomNailer
        };

        /// <summary>
        /// Fallback symbol per attached member type name. GenerateBoundaryMarks uses it only after
        /// the filler, flat/staggered/post and part-definition rules give nothing, and
        /// GetWallMemberMarking exposes it as default part definitions. The stud kinds share "S",
        /// the three cripple kinds share "C", and MultiPly maps to empty text.
        /// </summary>
        private Dictionary<string, string> wallMemberMarkingSymbols = new Dictionary<string, string>()
        {
            { OutputMemberType.VeryTopPlate.ToString(), "V" },
            { OutputMemberType.Stud.ToString(), "S" },
            { OutputMemberType.CriticalStud.ToString(), "S" },
            { OutputMemberType.PackingStud.ToString(), "S" },
            { OutputMemberType.Jack.ToString(), "J" },
            { OutputMemberType.KingStud.ToString(), "K" },
            { OutputMemberType.HeaderCripple.ToString(), "C" },
            { OutputMemberType.SillCripple.ToString(), "C" },
            { OutputMemberType.FillerCripple.ToString(), "C" },
            { OutputMemberType.MultiPly.ToString(), "" }
        };

        /// <summary>
        /// Types whose marks get "S" in ConvertIOutputMarkToLayoutPrintmark ahead of any scheme
        /// part definition. This lets them pass its non-empty-symbol test even when the scheme
        /// gives them no symbol.
        /// </summary>
        private Dictionary<string, string> _markingSpecialTypes = new Dictionary<string, string>()
        {
            { OutputMemberType.PackingStud.ToString(), "S" },
            { OutputMemberType.CriticalStud.ToString(), "S" }
        };

        private List<string> flatMembersMarkingSymbols = new List<string>()
        {
            OutputMemberType.Stud.ToString(),
            OutputMemberType.CriticalStud.ToString(),
            OutputMemberType.PackingStud.ToString()
        };

        /// <summary>
        /// Sheet-type members that FillWallMemberParts leaves out when it selects members by cut
        /// id.
        /// </summary>
        private List<OutputMemberType> sheathingTypes = new List<OutputMemberType>()
        {
            OutputMemberType.SheetInfo,
            OutputMemberType.Ceiling,
            OutputMemberType.Floor
        };

        /// <summary>
        /// Bottom plates, sills, and their nailers and packers. For these types, side references
        /// use the polygon side nearest a point on the +Y side of the centre. Their end cuts are
        /// flipped before conversion, face-5 marks are kept instead of face-6 marks, and wall marks
        /// are mirrored along the member before the cut shift is applied.
        /// </summary>
        private List<OutputMemberType> TopSideMembersMarkingTypes = new List<OutputMemberType>()
        {
            OutputMemberType.BottomPlate,
            OutputMemberType.VeryBottomPlate,
            OutputMemberType.Sill,
            OutputMemberType.WindowSill,
            OutputMemberType.SillPlate,
            OutputMemberType.SillNailer,
            OutputMemberType.BottomPlatePacker,
            OutputMemberType.FillerBottomNailer
        };

        /// <summary>
        /// Builds one LayoutPart for a member: identity and stock fields first, then end cuts as
        /// cut planes, then rip cuts for trusses, and finally custom attributes. If the member has
        /// no end cut on face 1 or face 2, the part comes back with no cut features and no custom
        /// attributes. When it has end cuts, at least one must be on face 1, because the leading
        /// cut's shift is read with First.
        /// </summary>
        public LayoutPart ConvertIOutputCuttingMemberToLayoutPart(IOutputMemberRecord member, IOutputAssemblyRecord assembly, bool includeMaterialIdTags, XmlPanelScheme xmlPanelScheme, Dictionary<long, long> membersWithUniqueId)
        {
            // Material id tags are requested only when the caller asks for them and the member
            // actually has a material id.
            includeMaterialIdTags = includeMaterialIdTags && member.MaterialId != null;
            // The unique id is the member record id unless membersWithUniqueId remaps it. With the
            // map {42: 1001}, member 42 gets 1001 while member 7 keeps 7; a null map keeps every
            // record id.
            long uniqueId = 0;
            if (membersWithUniqueId == null || !membersWithUniqueId.ContainsKey(member.MemberRecordId))
            {
                uniqueId = member.MemberRecordId;
            }
            else
            {
                uniqueId = membersWithUniqueId[member.MemberRecordId];
            }

            // The first part definition whose PartType equals the member type name supplies the
            // label. Without one, or with an empty label, the member's external name is used.
            PartDefinitionMember partDefinitionMember = xmlPanelScheme.PartDefinitionList.FirstOrDefault(m => m.PartType == member.MemberType.ToString());
            string memberDescription = string.Empty;
            // Wall members are described as panel name, a dash, then the label (for example "W12-"
            // followed by the label); other assemblies use the label alone.
            if (assembly is IOutputWallPanelRecord)
            {
                memberDescription = $"{assembly.NameExternal}-";
            }

            if (partDefinitionMember != null && !string.IsNullOrEmpty(partDefinitionMember.Label))
            {
                memberDescription += $"{partDefinitionMember.Label}";
            }
            else
            {
                memberDescription += $"{member.NameExternal}";
            }           

            // Grade joins grade and species, and adds the treatment unless it is "-". MaterialsId
            // is the member's own for non-wall assemblies, but for walls only when the scheme
            // includes material ids. StockLength is the integer part of the stock length, so 143.9
            // gives "143".
            var newLayoutPart = new LayoutPart
            {
                UniqueId = uniqueId,
                Job = assembly.OrderRecord.OrderReference,
                Assembly = assembly.NameExternal,
                Description = memberDescription,
                Grade = member.Treatment == "-" ? member.Grade + " " + member.Species : member.Grade + " " + member.Species + " " + member.Treatment,
                MaterialsId = (!(assembly is IOutputWallPanelRecord) || xmlPanelScheme.IncludeMaterialsID ? member.MaterialId : null),
                StockLength = $"{(int)member.StockLength}",
                StockThickness = new LayoutMeasure(member.Thickness, "Actual"),
                StockWidth = new LayoutMeasure(member.Width, "Actual"),
                PartType = ConvertPartType(member.MemberType.ToString()),
                Crown = member.Crown,
                Side = member.GetRelativeSidePositionToAssembly(),
                AssemblyOrderSide = member.GetRelativeSidePositionToAllOrderAssemblies(),
                MaterialsIdSpecified = includeMaterialIdTags,
                CustomAttributes = new List<LayoutCustomAttribute>()
            };

            // A stock length that truncates to zero (none given, or one under 1) is replaced by a
            // nominal length rounded up from the overall length by ComputeMissingStockLength.
            if (string.IsNullOrWhiteSpace(newLayoutPart.StockLength) || newLayoutPart.StockLength == "0")
            {
                newLayoutPart.StockLength = string.Format($"{ComputeMissingStockLength(member.OverallLength):n4}");
            }

            // Both flags stay false here, so GetMemberOrientedAndSortedCuts returns the face-1
            // cuts and then the face-2 cuts, each by descending offset; rip cuts on other faces
            // are not included. The list decides whether any end cut exists and whether one of
            // them is bevelled.
            var flip = false;
            var verticalFlip = false;
            // Records whether the member is a top-side type. It selects the horizontal flip below
            // and is passed on to each cut conversion.
            bool applyVerticalFlip = member.MemberIsOfType(TopSideMembersMarkingTypes);
            IEnumerable<IOutputCut> allCuts = GetMemberOrientedAndSortedCuts(member, flip, verticalFlip);

            if (allCuts.Any())
            {
                // The flips below work on every end cut taken straight from PieceFeatures, not on
                // the sorted list.
                IEnumerable<IOutputCut> allEndCuts = member.PieceFeatures.OfType<IOutputCut>().Where(cut => cut.Face == PieceFace.Face1 || cut.Face == PieceFace.Face2);

                // A bottom plate with a bevel on either end cut is flipped vertically (angles
                // negated, offsets moved across width and thickness). Any other top-side member is
                // flipped horizontally (faces 1 and 2 swapped, offsets mirrored along the length).
                // A bevelled bottom plate therefore takes only the vertical flip, even though
                // bottom plates are top-side types.
                if (member.MemberType.ToString().Equals(OutputMemberType.BottomPlate.ToString(), StringComparison.InvariantCultureIgnoreCase) && allCuts.Any(cut => (cut.Face == PieceFace.Face1 || cut.Face == PieceFace.Face2) && NumericComparisonHelper.IsNotZero(cut.Bevel, Tolerance.Angle)))
                {
                    allEndCuts = FlipCutFeaturesVertically(member, allEndCuts);
                }
                else if (applyVerticalFlip)
                {
                    allEndCuts = FlipHorizontallyCutFeatures(member, allEndCuts);
                }

                // Leading (face 1) cuts come first, then trailing (face 2) cuts, each by
                // descending offset. Cut features are written in this order, and the leading cut
                // with the largest offset sets the shift that every cut plane and mark is measured
                // from.
                IEnumerable<IOutputCut> leadingCuts = allEndCuts.Where(cut => cut.Face == PieceFace.Face1);
                IEnumerable<IOutputCut> trailingCuts = allEndCuts.Where(cut => cut.Face == PieceFace.Face2);
                List<IOutputCut> allSortedByOffsetCuts = new List<IOutputCut>();
                allSortedByOffsetCuts.AddRange(leadingCuts.OrderByDescending(cut => cut.Offset));
                allSortedByOffsetCuts.AddRange(trailingCuts.OrderByDescending(cut => cut.Offset));

                // Top chords take the printing path. Their cut angles are corrected, their front
                // line is found against the other members of the assembly, and their marks become
                // front, edge and rear print features.
                if (member.MemberIsOfType(new List<OutputMemberType>() { OutputMemberType.TopChord }))
                {
                    allSortedByOffsetCuts = HandleTrussAngle(member, allSortedByOffsetCuts);
                    var wallMembers = assembly.GetAssemblyAllMemberList();
                    (LineSeg frontLine, bool viewReversed) = GetFrontLine(member, wallMembers);
                    if (frontLine != null)
                    {
                        // Marks are requested for a floor panel; for other assembly types the
                        // as-cast passes null.
                        var outputMarkList = member.CreateIOutputMarkList((assembly as IOutputFloorPanelRecord)).ToList();
                        // A reversed view flips the cuts vertically and leaves the marks as they
                        // are. Otherwise the cuts are flipped horizontally and each mark is
                        // mirrored over the same overall length.
                        if (viewReversed)
                        {
                            allSortedByOffsetCuts = FlipCutFeaturesVertically(member, allSortedByOffsetCuts);
                        }
                        else
                        {
                            allSortedByOffsetCuts = FlipHorizontallyCutFeatures(member, allSortedByOffsetCuts);
                            outputMarkList = FlipHorizontallyOutputMark(outputMarkList, member);
                        }
                        // Face 3 and 4 marks are moved back by the leading cut's shift, which puts
                        // them in the frame of the cut planes, whose origin is that cut.
                        outputMarkList = AdjustOutputMarkForFloor(member, outputMarkList, allSortedByOffsetCuts);

                        // Front printing uses only face-3 marks and may add one member-name label
                        // in a gap between them. Edge printing uses face-3 and face-4 marks. Rear
                        // printing uses face-4 marks against cuts flipped end for end.
                        if (xmlPanelScheme.IsFrontPrinting)
                        {
                            List<LayoutPrintFeature> printFeatures = ConvertIOutputMarkToFrontPrintFeatures(outputMarkList.Where(m => m.Face == PieceFace.Face3).ToList(), allSortedByOffsetCuts);
                            newLayoutPart.PrintFeatures.AddRange(printFeatures);
                            LayoutPrintFeature memberNamePrint = AddMemberNameMarkingToFrontPrintFeature(member.NameExternal, assembly.NameExternal, assembly.OrderRecord.OrderReference, printFeatures, xmlPanelScheme);

                            if (memberNamePrint != null)
                            {
                                newLayoutPart.PrintFeatures.Add(memberNamePrint);
                            }
                        }

                        if (xmlPanelScheme.IsEdgePrinting)
                        {
                            List<LayoutPrintFeature> printFeatures = ConvertIOutputMarkToEdgePrintFeatures(outputMarkList, allSortedByOffsetCuts);
                            newLayoutPart.PrintFeatures.AddRange(printFeatures);
                        }

                        if (xmlPanelScheme.IsRearPrinting)
                        {
                            List<LayoutPrintFeature> printFeatures = ConvertIOutputMarkToRearPrintFeatures(member, outputMarkList.Where(m => m.Face == PieceFace.Face4).ToList(), allSortedByOffsetCuts);
                            newLayoutPart.PrintFeatures.AddRange(printFeatures);
                        }
                    }

                    // The flips can swap faces 1 and 2, so the list is split and sorted again.
                    // leadingCuts is reassigned here so that the shift below comes from the
                    // leading cuts as they are after flipping.
                    leadingCuts = allSortedByOffsetCuts.Where(cut => cut.Face == PieceFace.Face1);
                    trailingCuts = allSortedByOffsetCuts.Where(cut => cut.Face == PieceFace.Face2);
                    allSortedByOffsetCuts = new List<IOutputCut>();
                    allSortedByOffsetCuts.AddRange(leadingCuts.OrderByDescending(cut => cut.Offset));
                    allSortedByOffsetCuts.AddRange(trailingCuts.OrderByDescending(cut => cut.Offset));
                }            
        
                // Shift of the leading cut with the highest offset. That cut's plane then has D =
                // 0, and every other plane is placed relative to it. Throws if no face-1 cut
                // exists.
                double firstCutShift = GetCutShiftOffset(leadingCuts.OrderByDescending(cut => cut.Offset).First());
                foreach (var endCut in allSortedByOffsetCuts)
                {
                    if (xmlPanelScheme != null)
                    {
                        newLayoutPart.Features.CutFeatures.Add(ConvertIOutputCutToLayoutCutFeature(endCut, member.Width, member.Thickness, member.OverallLength, firstCutShift, newLayoutPart, applyVerticalFlip, xmlPanelScheme));
                    }
                    else
                    {
                        newLayoutPart.Features.CutFeatures.Add(ConvertIOutputCutToLayoutCutFeature(endCut, member.Width, member.Thickness, member.OverallLength, firstCutShift, newLayoutPart, applyVerticalFlip));
                    }
                }

                // Truss members also get their rip cuts (faces other than 1 and 2) as separate
                // features, written after all end cuts.
                if (assembly is IOutputTrussRecord)
                {
                    foreach (var ripCut in member.PieceFeatures.OfType<IOutputCut>().Where(cut => cut.Face != PieceFace.Face1 & cut.Face != PieceFace.Face2))
                    {
                        newLayoutPart.Features.CutFeatures.Add(ConvertIOutputCutToLayoutRipCutFeature(ripCut, member.Width, member.Thickness));
                    }
                }
                // Custom attributes are built last. The floor branch reads and then clears the
                // print features filled above, and the wall branch takes its mark shift from the
                // sorted cuts.
                newLayoutPart.CustomAttributes.AddRange(FillMemberCustomAttributes(member, assembly, xmlPanelScheme, newLayoutPart, uniqueId, allSortedByOffsetCuts));
            }
           
            return newLayoutPart;
        }

        /// <summary>
        /// Works out the slope of the member's left edge. When the leading cut's bevel differs from
        /// it by more than 0.01 rad, all cuts are turned half a turn (horizontal then vertical
        /// flip). The list is returned unchanged when every cut has the same bevel or when all
        /// member points share one Y.
        /// </summary>
        private List<IOutputCut> HandleTrussAngle(IOutputMemberRecord member, List<IOutputCut> allCuts)
        {
            if (allCuts.GroupBy(c => c.Bevel).Count() <= 1)
            {
                return allCuts;
            }

            if (member.Points.Select(p => p.Y).Distinct().Count() <= 1)
            {
                return allCuts;
            }

            // The left edge runs from the first point at the smallest X to the first point in the
            // left half whose Y differs. theta is that edge's angle from the vertical: for points
            // (0,0) and (3,4), the X distance is 3, the length 5, and theta = asin(0.6) ≈ 0.6435
            // rad (36.87°).
            double minX = member.Points.Min(p => p.X);
            double maxX = member.Points.Max(p => p.X);

            double midX = (maxX + minX) / 2;

            var leftMinPoint = member.Points.Where(p => p.X <= midX && p.X == minX).First();
            var topLeftPoint = member.Points.Where(p => p.X <= midX && p.Y != leftMinPoint.Y).First();

            double xProject = (leftMinPoint.XDistanceTo(topLeftPoint));
            double distance = (leftMinPoint.Distance(topLeftPoint));
            double theta = Math.Asin(xProject/distance);
            // The sign depends on which end of the edge has the larger Y: when the leftmost point
            // is the one with larger Y, theta is negated.
            if (leftMinPoint.Y > topLeftPoint.Y)
            {
                theta *= -1;
            }

            // Only the leading cut is compared, and it must be an OutputCutFeature for its bevel
            // to be read.
            if (!NumericComparisonHelper.IsEqual((allCuts.First(c => c.Face == PieceFace.Face1) as OutputCutFeature).Bevel, theta, 0.01))
            {
                allCuts = FlipHorizontallyCutFeatures(member, allCuts);
                allCuts = FlipCutFeaturesVertically(member, allCuts);
            }

            return allCuts;
        }

        /// <summary>
        /// Position of a cut along the member: a bevel-only cut is placed by its bevel offset,
        /// every other cut by its offset.
        /// </summary>
        private double GetCutShiftOffset(IOutputCut cut)
        {
            var cutFeature = new OutputCutFeature(cut);
            return (cutFeature.IsBevelOnly()) ? cut.BevelOffset : (cutFeature.IsMiterOnly() ? cut.Offset : cut.Offset);
        }

        /// <summary>
        /// Builds one stack per distinct workstation value, in the order each station first appears
        /// in the input.
        /// </summary>
        public List<LayoutAssemblyStack> CreateLayoutAssemblyStacks(IEnumerable<IOutputAssemblyRecord> assemblyList)
        {
            List<LayoutAssemblyStack> listToReturn = new List<LayoutAssemblyStack>();
            foreach (var assembly in assemblyList.GroupBy(assembly => assembly.Workstation))
            {
                listToReturn.Add(new LayoutAssemblyStack
                {
                    Station = assembly.Key,
                    BuildAssemblies = FillLayoutBuildAssemblies(assembly.ToList())
                });
            }
            return listToReturn;
        }

        /// <summary>
        /// Takes all of the truss's members when includePartAssemblies is set; otherwise only those
        /// whose record id is in memberCutIds, which must then be non-null. The scheme's
        /// included-members list filters both cases. The Select is deferred, so each enumeration of
        /// the result converts the members again.
        /// </summary>
        public IEnumerable<LayoutPart> FillTrussMemberParts(IOutputTrussRecord trussAssembly, bool includeMaterialIdTags, XmlPanelScheme xmlPanelScheme, List<long> memberCutIds, bool includePartAssemblies, Dictionary<long, long> membersWithUniqueId)
        {
            return (includePartAssemblies ? trussAssembly.MemberList.ToList() : trussAssembly.MemberList.Where(member => memberCutIds.Contains(member.MemberRecordId)).ToList()).Where(member => IsIncludedMember(member.MemberType.ToString(), xmlPanelScheme.IncludedMembersList)).Select(member => ConvertIOutputCuttingMemberToLayoutPart(member, trussAssembly, includeMaterialIdTags, xmlPanelScheme, membersWithUniqueId));
        }

        /// <summary>
        /// Same selection and deferred conversion as FillTrussMemberParts, applied to floor panels.
        /// </summary>
        public IEnumerable<LayoutPart> FillFloorMemberParts(IOutputFloorPanelRecord floorAssembly, bool includeMaterialIdTags, XmlPanelScheme xmlPanelScheme, List<long> memberCutIds, bool includePartAssemblies, Dictionary<long, long> membersWithUniqueId)
        {
            return (includePartAssemblies ? floorAssembly.MemberList.ToList() : floorAssembly.MemberList.Where(member => memberCutIds.Contains(member.MemberRecordId)).ToList()).Where(member => IsIncludedMember(member.MemberType.ToString(), xmlPanelScheme.IncludedMembersList)).Select(member => ConvertIOutputCuttingMemberToLayoutPart(member, floorAssembly, includeMaterialIdTags, xmlPanelScheme, membersWithUniqueId));
        }

        /// <summary>
        /// An empty list includes every type. Otherwise the type must equal an entry, either
        /// exactly or after the entry's underscores become spaces: the entry "StrongBack_Bracing"
        /// matches both "StrongBack_Bracing" and "StrongBack Bracing". Matching is case-sensitive,
        /// so "stud" does not match "Stud".
        /// </summary>
        public static bool IsIncludedMember(string memberType, List<string> memberTypeList)
        {
            if ((memberTypeList).Any() == true)
            {
                foreach (string item in memberTypeList)
                {
                    if (memberType.Equals(item) ||
                        memberType.Equals(FormatMemberType(item)))
                    {
                        return true;
                    }
                }
                return false;
            }
            else
            {
                return true;
            }
        }

        private static string FormatMemberType(string memberType)
        {
            string memberTypeWithUnderscore = memberType;

            if (memberTypeWithUnderscore.Contains("_"))
            {
                 memberTypeWithUnderscore = memberTypeWithUnderscore.Replace("_", " ");
            }          

            return memberTypeWithUnderscore;
        }

        /// <summary>
        /// Wall members are first narrowed by the scheme's thickness, width and length limits. With
        /// includePartAssemblies every remaining member is converted; otherwise only members named
        /// in memberCutIds that are not sheet types. Both paths then apply the included-members
        /// filter, and conversion waits until the result is enumerated.
        /// </summary>
        public IEnumerable<LayoutPart> FillWallMemberParts(IOutputWallPanelRecord wallAssembly, bool includeMaterialIdTags, XmlPanelScheme xmlPanelScheme, List<long> memberCutIds, bool includePartAssemblies, Dictionary<long, long> membersWithUniqueId)
        {
            var wallMemberRecords = AssemblyUtilities.GetAssemblyAllMemberList(wallAssembly);
            wallMemberRecords = FilterMemberBaseOnConfigurations(wallMemberRecords, xmlPanelScheme);

            if (includePartAssemblies)
            {
                return wallMemberRecords.Where(member => IsIncludedMember(member.MemberType.ToString(), xmlPanelScheme.IncludedMembersList)).Select(member => ConvertIOutputCuttingMemberToLayoutPart(member, wallAssembly, includeMaterialIdTags, xmlPanelScheme, membersWithUniqueId));
            }

            var memberToConvert = new List<IOutputMemberRecord>();

            foreach (IOutputMemberRecord member in wallMemberRecords)
            {
                if (memberCutIds.Contains(member.MemberRecordId) && !member.MemberIsOfType(sheathingTypes))
                {
                    memberToConvert.Add(member);
                }
            }

            return memberToConvert.Where(member => IsIncludedMember(member.MemberType.ToString(), xmlPanelScheme.IncludedMembersList)).Select(member => ConvertIOutputCuttingMemberToLayoutPart(member, wallAssembly, includeMaterialIdTags, xmlPanelScheme, membersWithUniqueId));
        }

        /// <summary>
        /// Copies id, quantity and position of each assembly into a build entry, in input order.
        /// </summary>
        public List<LayoutBuildAssembly> FillLayoutBuildAssemblies(IEnumerable<IOutputAssemblyRecord> assemblyList)
        {
            List<LayoutBuildAssembly> layoutBuildAssemblyList = new List<LayoutBuildAssembly>();

            // The typed loop variable casts each assembly, so every entry must be an
            // IOutputTrussRecord; any other record type throws InvalidCastException.
            foreach (IOutputTrussRecord assembly in assemblyList)
            {
                layoutBuildAssemblyList.Add(new LayoutBuildAssembly()
                {
                    AssemblyId = assembly.AssemblyId,
                    Quantity = assembly.AssemblyQuantity,
                    Sequence = assembly.AssemblyPosition
                });
            }

            return layoutBuildAssemblyList;
        }

        private string GetMemberDescription(IOutputAssemblyRecord assembly, IOutputMemberRecord member)
        {
            string memberDescription = $"{assembly.NameExternal}-{member.NameExternal}";

            List<string> topPlateList = new List<string> { OutputMemberType.TopPlate.ToString().ToUpper() };
            List<string> bottomPlateList = new List<string> { OutputMemberType.BottomPlate.ToString().ToUpper() };
            List<string> veryTopPlateList = new List<string> { OutputMemberType.VeryTopPlate.ToString().ToUpper() };
            List<string> veryBottomPlateList = new List<string> { OutputMemberType.VeryBottomPlate.ToString().ToUpper() };

            if (topPlateList.Contains(member.MemberType.ToString().ToUpper()))
            {
                memberDescription += "-TP";
            }
            else if (bottomPlateList.Contains(member.MemberType.ToString().ToUpper()))
            {
                memberDescription += "-BP";
            }
            else if (veryTopPlateList.Contains(member.MemberType.ToString().ToUpper()))
            {
                memberDescription += "-VTP";
            }
            else if (veryBottomPlateList.Contains(member.MemberType.ToString().ToUpper()))
            {
                memberDescription += "-VBP";
            }

            return memberDescription;
        }

        /// <summary>
        /// Writes each mark as face, X rounded to four places, and trimmed text, all joined by
        /// commas. Marks (1, 12.34567, " S ") and (2, 30, "'W1") give "1,12.3457,S,2,30,'W1".
        /// </summary>
        private string CreateMarkingAttribute(List<LayoutPrintMark> marks)
        {
            StringBuilder memberMarking = new StringBuilder();
            foreach (var mark in marks)
            {
                var commaText = memberMarking.Length > 0 ? "," : string.Empty;
                var markText = mark.Text.Trim();

                // A negative X within distance tolerance of zero is set to 0 on the mark itself,
                // so a value just below zero is written as 0.
                if (mark.LocationX < 0 && NumericComparisonHelper.IsZero(mark.LocationX, Tolerance.Distance))
                {
                    mark.LocationX = 0;
                }

                memberMarking.Append($"{commaText}{mark.Face},{Math.Round(mark.LocationX, 4)},{markText}");
            }
            return memberMarking.ToString();
        }

        private List<LayoutPrintMark> GenerateBoundaryMarks(IOutputMemberRecord member, IOutputMemberRecord piece, LayoutPrintMark mark, ref int vtpCounter, LineSeg intersectionSegment, LineSeg memberReferenceSegment, double minMarkLocation, double maxMarkLocation, XmlPanelScheme xmlPanelScheme)
        {
            List<LayoutPrintMark> marksForSide = new List<LayoutPrintMark>();

            mark.LocationX = memberReferenceSegment.StartPoint.Distance(intersectionSegment.StartPoint);
            mark.EndLocationX = memberReferenceSegment.StartPoint.Distance(intersectionSegment.EndPoint);

            PartDefinitionMember partDefinitionMember = xmlPanelScheme.PartDefinitionList.FirstOrDefault(m => m.PartType == piece.MemberType.ToString());

            if (mark.MarkCategory != OutputMarkCategory.Member)
            {
                var face1Reference = 1;
                LayoutPrintMark newMark = new LayoutPrintMark(mark);
                var face = face1Reference;
                newMark.Face = face;

                if (mark.MarkCategory == OutputMarkCategory.VeryTopPlateJoint)
                {
                    newMark.Text = $"V{vtpCounter++}";
                    newMark.EndLocationX = mark.LocationX + mark.Text.Length;
                    marksForSide.Add(newMark);
                }
                else if (mark.MarkCategory == OutputMarkCategory.Attachment)
                {
                    if (!mark.AttachedMemberIsRaked && mark.AttachedMemberType.Equals("Stud") && (intersectionSegment.StartPoint.X < memberReferenceSegment.StartPoint.X))
                    {
                        newMark.Text = RightHalfStudMark;
                        newMark.LocationX = 0;
                    }
                    else if (!mark.AttachedMemberIsRaked && mark.AttachedMemberType.Equals("Stud") && (intersectionSegment.EndPoint.X > memberReferenceSegment.EndPoint.X))
                    {
                        newMark.Text = LeftHalfStudMark;
                        newMark.EndLocationX = memberReferenceSegment.Length();
                    }
                    else if (mark.AttachedMemberIsFlat || mark.AttachedMemberIsStaggered || mark.AttachedMemberIsPost)
                    {
                        newMark.Text = GenerateSymbolMark(piece, mark);
                    }
                    else if ((mark.AttachedMemberType.Contains("Filler") && !mark.AttachedMemberType.Contains("Cripple")) || mark.AttachedMemberType.Contains("Packer"))
                    {
                        if (NumericComparisonHelper.IsEqual(mark.EndLocationX - mark.LocationX, 0.5, Tolerance.Distance) || NumericComparisonHelper.IsEqual(mark.EndLocationX - mark.LocationX, filler3_4, Tolerance.Distance))
                        {
                            newMark.Text = NumericComparisonHelper.IsEqual(mark.EndLocationX - mark.LocationX, 0.5, Tolerance.Distance) ? ":.5" : ":.75";
                        }
                    }
                    else if (partDefinitionMember != null && !string.IsNullOrEmpty(partDefinitionMember.MarkingSymbol))
                    {
                        newMark.Text = partDefinitionMember.MarkingSymbol;
                    }
                    else if (wallMemberMarkingSymbols.TryGetValue(mark.AttachedMemberType, out string memberSymbol))
                    {
                        newMark.Text = memberSymbol;
                    }

                }

                if (!mark.AttachedMemberIsRaked || !mark.AttachedMemberIsFlat)
                {
                    double pipeTextLength = newMark.Text.Length; 
                    if (mark.AttachedMemberIsRaked || mark.AttachedMemberIsPost)
                    {
                        char memberOrientation = '\'';
                        if (!newMark.Text.Contains(memberOrientation.ToString()))
                        {
                            newMark.Text = $"{memberOrientation}{newMark.Text}";
                        }
                        else
                        {
                            pipeTextLength -= 1;
                        }
                        mark.MarkAttachedMemberExtents = true;
                    }

                    if (mark.MarkAttachedMemberExtents)
                    {
                        marksForSide.AddRange(MarkPipeForMAttachmentExtents(newMark));

                        newMark.LocationX = ((mark.LocationX + mark.EndLocationX) / 2) - (pipeTextLength * 1 / 2);
                        newMark.EndLocationX = ((mark.LocationX + mark.EndLocationX) / 2) + (pipeTextLength * 1 / 2);
                    }
                }
                marksForSide.Add(newMark);
            }

            return marksForSide;
        }

        /// <summary>
        /// Returns two zero-width "|" marks, one at the start and one at the end of the mark's
        /// span; all other properties are copied from the mark.
        /// </summary>
        private static List<LayoutPrintMark> MarkPipeForMAttachmentExtents(LayoutPrintMark mark)
        {
            List<LayoutPrintMark> layoutPrintMarks = new List<LayoutPrintMark>();
            var firstPayDownbyExtention = new LayoutPrintMark(mark)
            {
                Text = "|",
                LocationX = mark.LocationX,
                EndLocationX = mark.LocationX
            };

            layoutPrintMarks.Add(firstPayDownbyExtention);

            var secondPayDownbyExtention = new LayoutPrintMark(mark)
            {
                Text = "|",
                LocationX = mark.EndLocationX,
                EndLocationX = mark.EndLocationX
            };

            layoutPrintMarks.Add(secondPayDownbyExtention);

            return layoutPrintMarks;
        }

        /// <summary>
        /// Places one holdback or overhang mark on face 1 of a plate: the full text when a gap fits
        /// it, otherwise the one-letter shorthand, otherwise nothing. A zero overhang gives an
        /// empty list. The left search runs from minMarkLocation to half the overall length, the
        /// right search from half the length to maxMarkLocation.
        /// </summary>
        private List<LayoutPrintMark> AddSheetZoneOverhangMarkingAttribute(IOutputMemberRecord member, List<LayoutPrintMark> otherMarkings, double overhang, WallSheathingOverhangType overhangType, double minMarkLocation, double maxMarkLocation)
        {
            var face = 1;
            var listToReturn = new List<LayoutPrintMark>();

            if (NumericComparisonHelper.IsZero(overhang, Tolerance.Distance))
            {
                return listToReturn;
            }

            List<LayoutPrintMark> markings = new List<LayoutPrintMark>();

            if (otherMarkings.Any())
            {
                // Left searches walk the existing marks from the start of the member and right
                // searches from the far end, so the label lands in the first suitable gap from
                // that end.
                markings = (overhangType == WallSheathingOverhangType.RightHoldbackOverhang) ? otherMarkings.OrderByDescending(mrk => mrk.LocationX).ToList() : otherMarkings.OrderBy(mrk => mrk.LocationX).ToList();
            }

            var start = minMarkLocation;
            var end = member.OverallLength / 2;
           
            if (overhangType == WallSheathingOverhangType.RightHoldbackOverhang)
            {
                start = member.OverallLength / 2;
                end = maxMarkLocation;
            }

            // A negative overhang prints as "M:" with its absolute value to two decimals, a
            // positive one as "P:". For an overhang of -0.5 the text is "M:0.50" and the shorthand
            // is "M".
            var holdbackOverhang = (Math.Sign(overhang) == -1) ? $"M:{-overhang:N2}" : $"P:{overhang:N2}";
            var holdbackShorthand = (Math.Sign(overhang) == -1) ? "M" : "P";
            var holdbackOverhangLocationX = 0.0;
            var holdbackOverhangLocationY = 0.0;
            bool findHoldbackShorthandLocation = false;
            bool findHoldbackOverhangLocation = false;

            // With no marks, a left label starts one unit after the range start and a right label
            // ends one unit before the range end. With range 0 to 100 and length 100, "M:0.50" is
            // tried from 1 to 50, accepted, and spans 2 to 8. With max 100, "P:0.25" is tried from
            // 91 to 99 and spans 92 to 98.
            if (!markings.Any())
            {
                // No markings, place anywhere
                if (overhangType == WallSheathingOverhangType.LeftHoldbackOverhang)
                {
                    if (start + 1 + holdbackOverhang.Length < end)
                    {
                        FindMarkingLocation((start + 1), end, holdbackOverhang, ref holdbackOverhangLocationY, ref findHoldbackOverhangLocation);
                    }

                    if (start + 1 + holdbackShorthand.Length < end)
                    {
                        FindMarkingLocation((start + 1), end, holdbackShorthand, ref holdbackOverhangLocationX, ref findHoldbackShorthandLocation);
                    }
                }
                else // RightHoldbackOverhang
                {
                    if (end - 1 - holdbackOverhang.Length < end - 1)
                    {
                        FindMarkingLocation((end - 1 - holdbackOverhang.Length - 2), (end - 1), holdbackOverhang, ref holdbackOverhangLocationY, ref findHoldbackOverhangLocation);
                    }

                    if (end - 1 - holdbackShorthand.Length < end - 1)
                    {
                        FindMarkingLocation((end - 1 - holdbackShorthand.Length - 2), (end - 1), holdbackShorthand, ref holdbackOverhangLocationX, ref findHoldbackShorthandLocation);
                    }
                }
            }
            else
            {
                // Each mark closes the current gap. On the left, the gap runs from start to the
                // mark's start, capped at mid-length. On the right, it runs from the mark's end
                // (at least mid-length) to end, with the text pushed as close to end as fits. The
                // shorthand is tried alongside so it is ready if the full text never fits, and the
                // loop stops once the full text fits or the gap passes mid-length.
                foreach (var mrk in markings)
                {
                    var endOfPreviousMark = 0.0;
                    if (overhangType == WallSheathingOverhangType.LeftHoldbackOverhang)
                    {
                        if (start > member.OverallLength / 2)
                        {
                            break;
                        }
                        end = Math.Min(mrk.LocationX, member.OverallLength / 2);
                        endOfPreviousMark = start;

                        if (!findHoldbackOverhangLocation)
                        {
                            FindMarkingLocation(endOfPreviousMark, end, holdbackOverhang, ref holdbackOverhangLocationY, ref findHoldbackOverhangLocation);
                        }
                        if (!findHoldbackShorthandLocation)
                        {
                            FindMarkingLocation(endOfPreviousMark, end, holdbackShorthand, ref holdbackOverhangLocationX, ref findHoldbackShorthandLocation);
                        }
                    }
                    else
                    {
                        if (end < member.OverallLength / 2)
                        {
                            break;
                        }
                        start = Math.Max(mrk.EndLocationX, member.OverallLength / 2);
                        if (!findHoldbackOverhangLocation)
                        {
                            endOfPreviousMark = Math.Max(start, end - holdbackOverhang.Length - 2);
                            FindMarkingLocation(endOfPreviousMark, end, holdbackOverhang, ref holdbackOverhangLocationY, ref findHoldbackOverhangLocation);
                        }
                        if (!findHoldbackShorthandLocation)
                        {
                            endOfPreviousMark = Math.Max(start, end - holdbackShorthand.Length - 2);
                            FindMarkingLocation(endOfPreviousMark, end, holdbackShorthand, ref holdbackOverhangLocationX, ref findHoldbackShorthandLocation);
                        }
                    }

                    if (findHoldbackOverhangLocation)
                    {
                        break;
                    }

                    // Set new start location
                    if (overhangType == WallSheathingOverhangType.LeftHoldbackOverhang)
                    {
                        start = mrk.EndLocationX;
                    }
                    else
                    {
                        end = mrk.LocationX;
                    }
                }
            }

            // Check if no end mark location found still
            if (overhangType == WallSheathingOverhangType.LeftHoldbackOverhang)
            {
                // A last attempt on the gap left open after the loop, for whichever texts still
                // have no place; the right-side version below starts one unit further in.
                if (!findHoldbackOverhangLocation)
                {
                    if (!findHoldbackOverhangLocation)
                    {
                        FindMarkingLocation(start, end, holdbackOverhang, ref holdbackOverhangLocationY, ref findHoldbackOverhangLocation);
                    }
                    if (!findHoldbackShorthandLocation)
                    {
                        FindMarkingLocation(start, end, holdbackShorthand, ref holdbackOverhangLocationX, ref findHoldbackShorthandLocation);
                    }
                }
            }
            else
            {
                if (!findHoldbackOverhangLocation)
                {
                    if (!findHoldbackOverhangLocation)
                    {
                        FindMarkingLocation(start + 1, end, holdbackOverhang, ref holdbackOverhangLocationY, ref findHoldbackOverhangLocation);
                    }
                    if (!findHoldbackShorthandLocation)
                    {
                        FindMarkingLocation(start + 1, end, holdbackShorthand, ref holdbackOverhangLocationX, ref findHoldbackShorthandLocation);
                    }
                }
            }

            // The full text wins over the shorthand. Either one is prefixed with an apostrophe and
            // starts one unit after the found location, spanning location + 1 to location + 1 +
            // text length.
            if (findHoldbackOverhangLocation)
            {
                const char memberOrientation = '\'';
                listToReturn.Add(new LayoutPrintMark(face, holdbackOverhangLocationY + 1, holdbackOverhang.Length + holdbackOverhangLocationY + 1, $"{memberOrientation}{holdbackOverhang}", OutputMarkCategory.Member));
            }
            else if (findHoldbackShorthandLocation)
            {
                const char memberOrientation = '\'';
                listToReturn.Add(new LayoutPrintMark(face, holdbackOverhangLocationX + 1, holdbackShorthand.Length + holdbackOverhangLocationX + 1, $"{memberOrientation}{holdbackShorthand}", OutputMarkCategory.Member));
            }

            return listToReturn;
        }

        /// <summary>
        /// Accepts the gap when the text plus two units fits: from 1 to 9, a six-character text
        /// fits exactly (1 + 6 + 2 = 9). On failure neither ref value changes, so an earlier result
        /// is kept.
        /// </summary>
        private static void FindMarkingLocation(double startLocation, double endLocation, string markText, ref double markLocation, ref bool findMarkLocation)
        {
            if ((startLocation) + (markText.Length) + 2 <= endLocation)
            {
                findMarkLocation = true;
                markLocation = startLocation;
            }
        }

        /// <summary>
        /// Rounds an overall length up to a multiple of 12 for lengths up to 96, and to a multiple
        /// of 24 above that. Subtracting 0.01 from the ratio keeps a length a hair above a multiple
        /// on that multiple. So 95.5 gives 96, 96 gives 96 and 97 gives 120; 120.1 / 24 = 5.004,
        /// minus 0.01 is 4.994, which rounds up to 5 and gives 120.
        /// </summary>
        private string ComputeMissingStockLength(double memberOveralLength)
        {
            const double lengthStep24 = 24.0;
            const double lengthStep12 = 12.0;
            const double lengthLimit = lengthStep24 * 4;
            const double precisionTolerance = 0.01f;
            if (memberOveralLength <= lengthLimit)
            {
                return string.Format("{0}", (Math.Ceiling((memberOveralLength / lengthStep12) - precisionTolerance) * lengthStep12));
            }

            return string.Format("{0}", (Math.Ceiling((memberOveralLength / lengthStep24) - precisionTolerance) * lengthStep24));
        }

        /// <summary>
        /// Narrows a member's marking range to where its elevation outline overlaps its opposite
        /// side. When the reference side is horizontal, the range is narrowed further to the
        /// plan-view outline. If either side lookup fails, the caller's range (0 to overall length)
        /// is left as it was.
        /// </summary>
        private void GetMemberMarkingLimit(IOutputMemberRecord memberRecord, ref double minMarkLocation, ref double maxMarkLocation)
        {
            if (TryGetWallMemberSideReferences(memberRecord, false, out PolygonN polygonToMark, out LineSeg referenceSegment, out LineSeg markingLimitSegment) &&
                TryGetWallMemberSideReferences(memberRecord, true, out PolygonN planViewPolygonToMark, out LineSeg planViewReferenceSegment, out LineSeg planViewLimitSegment))
            {
                bool memberHasPlumsAndLeans = memberRecord.GetCutList().Any(cut => cut.Bevel != 0.0 || cut.Miter != 0.0);

                // Distances are measured along the reference side. With a reference from (0,0) to
                // (100,0) and an overlap from (5,0) to (97,0), the range is 5 to 97; if the
                // plan-view limit then starts at X 8, the minimum grows by 8 to 13.
                minMarkLocation = referenceSegment.StartPoint.Distance(markingLimitSegment.StartPoint);
                maxMarkLocation = referenceSegment.StartPoint.Distance(markingLimitSegment.EndPoint);
                if (NumericComparisonHelper.IsEqual(referenceSegment.StartPoint.Y, referenceSegment.EndPoint.Y, Tolerance.Distance))
                {
                    if (planViewLimitSegment.StartPoint.X > referenceSegment.StartPoint.X)
                    {
                        minMarkLocation += (planViewLimitSegment.StartPoint.X - referenceSegment.StartPoint.X);
                    }

                    if (planViewLimitSegment.EndPoint.X < referenceSegment.EndPoint.X)
                    {
                        maxMarkLocation -= (referenceSegment.EndPoint.X - planViewLimitSegment.EndPoint.X);
                    }
                }

                // A member with any non-zero bevel or miter has its range pulled in by 0.01 at
                // each end.
                if (memberHasPlumsAndLeans)
                {
                    minMarkLocation += 0.01f;
                    maxMarkLocation -= 0.01f;
                }
            }
        }

        /// <summary>
        /// Builds the per-part custom attributes by assembly kind. Trusses get only the MVP
        /// identifiers. Walls get PartTypeInfo, then a WallPrint list built from attachment marks,
        /// overhang marks, edge copies and a panel label, then the MVP identifiers. Floors get
        /// PartTypeInfo and UniqueId and may fold the part's print features into WallPrint. Other
        /// assembly kinds get an empty list.
        /// </summary>
        private List<LayoutCustomAttribute> FillMemberCustomAttributes(IOutputMemberRecord member, IOutputAssemblyRecord assembly, XmlPanelScheme xmlPanelScheme, LayoutPart newLayoutPart,  long uniqueId, List<IOutputCut> allCuts)
        {
            List<LayoutCustomAttribute> customAttributeList = new List<LayoutCustomAttribute>();

            if (assembly is IOutputTrussRecord)
            {
                PopulateMVPCustomAttributes(member, assembly, customAttributeList);
            }
            else if (assembly is IOutputWallPanelRecord)
            {
                customAttributeList.Add(new LayoutCustomAttribute()
                {
                    Key = "PartTypeInfo",
                    Value = member.MemberTypeDisplayName
                });

                // The default range is the whole member; GetMemberMarkingLimit narrows it when
                // side references are found.
                double minMarkLocation = 0;
                double maxMarkLocation = member.OverallLength;
                GetMemberMarkingLimit(member, ref minMarkLocation, ref maxMarkLocation);

                var marks = new List<LayoutPrintMark>();
                if (member.MemberIsOfType(wallMemberMarkingTypes))
                {
                    IOutputWallPanelRecord wallRecord = (IOutputWallPanelRecord)assembly;
                    var wallOutputMarkList = member.CreateIOutputMarkList(wallRecord).ToList();
                    var wallMarkings = ConvertIOutputMarkToLayoutPrintmark(member, wallOutputMarkList, wallRecord, minMarkLocation, maxMarkLocation, xmlPanelScheme);

                    // Coincident pipes are removed and out-of-range marks dropped both before and
                    // after flat-stud merging. Merging appends new marks, and pipes for raked
                    // pairs, at the end of the list.
                    wallMarkings = FixDuplicateBoundaryMarks(wallMarkings, minMarkLocation, maxMarkLocation);

                    wallMarkings = FixOverlappingFlatStudMarks(wallMarkings);

                    marks.AddRange(FixDuplicateBoundaryMarks(wallMarkings, minMarkLocation, maxMarkLocation));

                    // Overhang marks need a plate type, a panel member whose type name contains
                    // "SHEAT", and the scheme option. Each side is added only to the leftmost or
                    // rightmost plate of its type, and the right search sees any left mark already
                    // added.
                    if (wallPlateMarkingTypes.Contains((member.MemberType.ToString())))
                    {
                        bool hasSheating = AssemblyUtilities.GetAssemblyAllMemberList(wallRecord).Any(mbr => mbr.MemberType.ToString().ToUpper().Contains("SHEAT"));

                        if (hasSheating && xmlPanelScheme.IncludeSheathingHoldbackAndOverhangMarking)
                        {
                            if (IsWallPlateMatchingSheatingOverangPosition(member, wallRecord, WallSheathingOverhangType.LeftHoldbackOverhang))
                            {
                                marks.AddRange(AddSheetZoneOverhangMarkingAttribute(member, marks, wallRecord.LeftEdgeHoldBack, WallSheathingOverhangType.LeftHoldbackOverhang, minMarkLocation, maxMarkLocation));
                            }

                            if (IsWallPlateMatchingSheatingOverangPosition(member, wallRecord, WallSheathingOverhangType.RightHoldbackOverhang))
                            {
                                marks.AddRange(AddSheetZoneOverhangMarkingAttribute(member, marks, wallRecord.RightEdgeHoldBack, WallSheathingOverhangType.RightHoldbackOverhang, minMarkLocation, maxMarkLocation));
                            }
                        }
                    }

                    // Marks are shifted back by the leading cut's shift to match the cut planes.
                    // For top-side members they are first mirrored over the overall length and
                    // FlipHorizontalHalfStudMarks is applied, and only then shifted.
                    if (marks.Any())
                    {
                        double cutShift = GetCutShiftOffset(allCuts.First(c => c.Face == PieceFace.Face1));

                        if (member.MemberIsOfType(TopSideMembersMarkingTypes))
                        {
                            marks.ForEach(markToFlip => markToFlip.FlipHorizontalPosition(member.OverallLength));
                            marks.ForEach(markToFlip => markToFlip.FlipHorizontalHalfStudMarks());
                            marks.ForEach(markToShift => markToShift.ShiftHorizontal(-(cutShift)));
                        }
                        else
                        {
                            marks.ForEach(markToShift => markToShift.ShiftHorizontal(-(cutShift)));
                        }
                    }
                }

                // Adds face-2 copies of all attachment marks, at the same positions and with the
                // same text.
                if (xmlPanelScheme.IncludeIntersectionsOnEdge && marks.Any())
                {
                    var side1PrintMarks = marks.Where(m => m.MarkCategory == OutputMarkCategory.Attachment);
                    var side2PrintMarks = AddIntersectionMarksToSide2(side1PrintMarks);
                    marks.AddRange(side2PrintMarks);
                }

                // For member types outside the marking list the label range is reset to the whole
                // length. The label goes into the first face-2 gap that is wide enough.
                if (xmlPanelScheme.IncludeWallPanelIdOnEdge)
                {
                    if (!member.MemberIsOfType(wallMemberMarkingTypes))
                    {
                        minMarkLocation = 0;
                        maxMarkLocation = member.OverallLength;
                    }
                    var side2PrintMarks = marks.Where(m => m.Face == 2);
                    if (TryAddPanelLabelOnEdge(side2PrintMarks, assembly.NameExternal, minMarkLocation, maxMarkLocation,
                        out LayoutPrintMark wallLabelMark))
                    {
                        marks.Add(wallLabelMark);
                    }
                }

                // All marks, on both faces, are written as one attribute ordered by X.
                if (marks.Any())
                {
                    customAttributeList.Add(new LayoutCustomAttribute
                    {
                        Key = "WallPrint",
                        Value = CreateMarkingAttribute(marks.OrderBy(mrk => mrk.LocationX).ToList())
                    });
                }

                PopulateMVPCustomAttributes(member, assembly, customAttributeList);
            }
            else if (assembly is IOutputFloorPanelRecord)
            {
                customAttributeList.Add(new LayoutCustomAttribute
                {
                    Key = "PartTypeInfo",
                    Value = member.MemberType.ToString()
                });

                customAttributeList.Add(new LayoutCustomAttribute
                {
                    Key = "UniqueId",
                    Value = uniqueId.ToString()
                });
                // When the scheme's print type names walls and the part has print features, they
                // are folded into one WallPrint value and then removed from the part. Edge
                // features write face 2 and every other direction writes face 1. The pipe text
                // becomes "|" and other text gets a leading backtick, so a front "J1" at 12.5 and
                // an edge pipe at 20 give "1,12.5,`J1,2,20,|".
                if ((xmlPanelScheme.PrintType.Contains("Wall")) & (newLayoutPart.PrintFeatures.Any()))
                {
                    var customAttribute = new LayoutCustomAttribute();
                    customAttribute.Key = "WallPrint";
                    var output = string.Empty;

                    foreach(var printFeature in newLayoutPart.PrintFeatures)
                    {
                        var face = 1;
                        if (printFeature.FaceDirection == FaceDirection.Front)
                        {
                            face = 1;
                        }
                        else if (printFeature.FaceDirection == FaceDirection.Edge)
                        {
                            face = 2;
                        }
                        var printText = printFeature.PrintText;
                        if (printText == PIPE_TEXT)
                        {
                            printText = "|";
                        }
                        else
                        {
                            printText = "`" + printText;
                        }

                        output += $"{face},{Math.Round(printFeature.PositionX, 4)},{printText},";
                    }

                    // Drops the trailing comma left by the loop. The print-feature check above
                    // guarantees at least one entry, so the string is not empty here.
                    output = output.Remove(output.Length - 1);
                    customAttribute.Value = output;
                    customAttributeList.Add(customAttribute);

                    newLayoutPart.PrintFeatures = new List<LayoutPrintFeature>();
                }
            }

            return customAttributeList;
        }

        /// <summary>
        /// Adds five MVP attributes: project, delivery order and delivery package from the order
        /// record, then the assembly id and the member record id.
        /// </summary>
        private void PopulateMVPCustomAttributes(IOutputMemberRecord member, IOutputAssemblyRecord assembly, List<LayoutCustomAttribute> customAttributeList)
        {
            customAttributeList.Add(new LayoutCustomAttribute
            {
                Key = "MVPProjectId",
                Value = assembly.OrderRecord.ProjectReference
            });
            customAttributeList.Add(new LayoutCustomAttribute
            {
                Key = "MVPDeliveryOrderId",
                Value = assembly.OrderRecord.OrderTransactionReference
            });
            customAttributeList.Add(new LayoutCustomAttribute
            {
                Key = "MVPDeliveryPackageId",
                Value = assembly.OrderRecord.DeliveryGroup
            });
            customAttributeList.Add(new LayoutCustomAttribute
            {
                Key = "MVPTrussItemId",
                Value = assembly.AssemblyId.ToString()
            });
            customAttributeList.Add(new LayoutCustomAttribute
            {
                Key = "MVPMemberId",
                Value = member.MemberRecordId.ToString()
            });
        }

        /// <summary>
        /// When only one plate of this type exists, it matches both sides. With several, plates are
        /// ordered by their smallest point X; the left side matches only the first and the right
        /// side only the last.
        /// </summary>
        private bool IsWallPlateMatchingSheatingOverangPosition(IOutputMemberRecord plateToMark, IOutputWallPanelRecord wallRecord, WallSheathingOverhangType overhangType)
        {
            bool isMatchingPlate1 = false;
            var allSimilarMemberTypeList = AssemblyUtilities.GetAssemblyAllMemberList(wallRecord).Where(mbr => mbr.MemberType.Equals(plateToMark.MemberType)).ToList();
            if (allSimilarMemberTypeList.Any())
            {
                isMatchingPlate1 = true;
                if (allSimilarMemberTypeList.Count > 1)
                {
                    allSimilarMemberTypeList = allSimilarMemberTypeList.OrderBy(mbr => mbr.Points.Min(pt => pt.X)).ToList();
                    IOutputMemberRecord lastMemberRecord = (overhangType == WallSheathingOverhangType.LeftHoldbackOverhang) ? allSimilarMemberTypeList.First() : allSimilarMemberTypeList.Last();
                    isMatchingPlate1 = plateToMark.MemberRecordId == lastMemberRecord.MemberRecordId;
                }
            }

            return isMatchingPlate1;
        }

        /// <summary>
        /// Keeps marks in X order, but drops a "|" at the same X as the previously kept "|" and
        /// drops any mark whose start lies outside the range. Marks "|" at 10, "|" at 10 and "S" at
        /// 10 keep the first pipe and the "S". Only the last kept mark is compared, so two pipes
        /// with another mark between them both stay.
        /// </summary>
        private List<LayoutPrintMark> FixDuplicateBoundaryMarks(List<LayoutPrintMark> marks, double minMarkLocation, double maxMarkLocation)
        {
            var fixedMarks = new List<LayoutPrintMark>();

            foreach (var layoutPrintMark in marks.OrderBy(mrk => mrk.LocationX))
            {
                if ((!fixedMarks.Any()) || !(layoutPrintMark.Text.Equals("|") && (fixedMarks.Last().Text.Equals("|")) && (layoutPrintMark.LocationX.IsEqual(fixedMarks.Last().LocationX, Tolerance.Distance))))
                {
                    if (layoutPrintMark.LocationX.IsBetweenOrEqual(minMarkLocation, maxMarkLocation, Tolerance.Distance))
                    {
                        fixedMarks.Add(layoutPrintMark);
                    }
                }
            }

            return fixedMarks;
        }

        /// <summary>
        /// On the member's elevation or plan-view outline, finds the reference side nearest a point
        /// one member width from the centre in Y (plus for top-side types, minus for others). It
        /// then finds the first other side parallel to it. Returns false when no parallel side
        /// exists.
        /// </summary>
        private bool TryGetWallMemberSideReferences(IOutputMemberRecord member, bool isPlanView, out PolygonN polygonToMark, out LineSeg referenceSegment, out LineSeg markingLimitSegment)
        {
            polygonToMark = null;
            referenceSegment = null;
            markingLimitSegment = null;

            // plan view sides are in the reverse order
            polygonToMark = GetMemberPolygon(member, !isPlanView);
            var memberCenter = polygonToMark.Centre();

            int updatedMemberTopIndex;
            var referenceSegmentCopy = member.MemberIsOfType(TopSideMembersMarkingTypes) ? polygonToMark.ClosestSideToPoint(new FPoint(memberCenter.X, (float)(memberCenter.Y + member.Width)), out updatedMemberTopIndex) :
                polygonToMark.ClosestSideToPoint(new FPoint(memberCenter.X, (float)(memberCenter.Y - member.Width)), out updatedMemberTopIndex);

            // Set the reference segment pointing from left to right
            if (referenceSegmentCopy.StartPoint.X > referenceSegmentCopy.EndPoint.X)
            {
                referenceSegmentCopy.SwapEnds();
            }

            var opposeSide = polygonToMark.Sides.FirstOrDefault(segment => !segment.Equals(referenceSegmentCopy) && segment.IsParallel(referenceSegmentCopy, Tolerance.Distance));
            if (opposeSide != null)
            {
                // Set the opposing side pointing from left to right
                if (opposeSide.StartPoint.X > opposeSide.EndPoint.X)
                {
                    opposeSide.SwapEnds();
                }

                // The opposite side is projected onto the reference line. markingLimitSegment is
                // the overlap of the two (later start, earlier end) and referenceSegment is their
                // union (earlier start, later end). A reference of 0 to 100 and a projection of 5
                // to 97 give a limit of 5 to 97 and a reference of 0 to 100.
                var lineEquation = new LineEq(referenceSegmentCopy);
                var project1 = lineEquation.Project(opposeSide.StartPoint);
                var project2 = lineEquation.Project(opposeSide.EndPoint);
                var projectedSegment = new LineSeg(project1, project2);

                markingLimitSegment = new LineSeg(projectedSegment.StartPoint.X <= referenceSegmentCopy.StartPoint.X ? referenceSegmentCopy.StartPoint : projectedSegment.StartPoint,
                      projectedSegment.EndPoint.X >= referenceSegmentCopy.EndPoint.X ? referenceSegmentCopy.EndPoint : projectedSegment.EndPoint);

                referenceSegment = new LineSeg(projectedSegment.StartPoint.X >= referenceSegmentCopy.StartPoint.X ? referenceSegmentCopy.StartPoint : projectedSegment.StartPoint,
                                                 projectedSegment.EndPoint.X <= referenceSegmentCopy.EndPoint.X ? referenceSegmentCopy.EndPoint : projectedSegment.EndPoint);
            }

            return polygonToMark != null && referenceSegment != null;
        }

        /// <summary>
        /// Assembly-level MVP attributes, the same as for members but without the member id;
        /// non-truss assemblies get an empty list.
        /// </summary>
        private List<LayoutCustomAttribute> FillMemberCustomAttributes(IOutputAssemblyRecord assembly)
        {
            List<LayoutCustomAttribute> customAttributeList = new List<LayoutCustomAttribute>();

            if (assembly is IOutputTrussRecord)
            {
                customAttributeList.Add(new LayoutCustomAttribute
                {
                    Key = "MVPProjectId",
                    Value = assembly.OrderRecord.ProjectReference
                });
                customAttributeList.Add(new LayoutCustomAttribute
                {
                    Key = "MVPDeliveryOrderId",
                    Value = assembly.OrderRecord.OrderTransactionReference
                });
                customAttributeList.Add(new LayoutCustomAttribute
                {
                    Key = "MVPDeliveryPackageId",
                    Value = assembly.OrderRecord.DeliveryGroup
                });
                customAttributeList.Add(new LayoutCustomAttribute
                {
                    Key = "MVPTrussItemId",
                    Value = assembly.AssemblyId.ToString()
                });
            }

            return customAttributeList;
        }

        /// <summary>
        /// Camber is read only from truss records and is 0 for others, written with four decimals.
        /// Job takes the project name here, whereas layout parts take the order reference.
        /// </summary>
        public LayoutPartAssembly FillLayoutPartAssembly(IOutputAssemblyRecord assembly)
        {
            double camber = 0;

            if (assembly is IOutputTrussRecord outputTrussRecord)
            {
                camber = outputTrussRecord.Camber;
            }

            LayoutPartAssembly newLayoutPartAssembly = new LayoutPartAssembly()
            {
                UniqueId = assembly.AssemblyId,
                Job = assembly.OrderRecord.ProjectName,
                Description = assembly.NameExternal,
                Camber = string.Format($"{camber:n4}"),
                AssemblyParts = FillLayoutAssemblyParts(assembly.MemberList),
                AssemblyPlates = FillLayoutAssemblyPlates(assembly.PlateList),
                CustomAttributes = FillMemberCustomAttributes(assembly)
            };

            return newLayoutPartAssembly;
        }

        /// <summary>
        /// Uses side view face 0 for elevation and face 1 for plan view; without that side view the
        /// polygon is built from no points. Points become floats and are reordered clockwise when
        /// needed, so side lookups see the same winding for every member.
        /// </summary>
        private PolygonN GetMemberPolygon(IOutputMemberRecord member, bool elevationView)
        {
            var points = new List<FPoint>();
            var sideView = member.SideViews.Where(sv => elevationView ? sv.Face == 0 : sv.Face == 1).FirstOrDefault();
            if (sideView != null)
            {
                points = sideView.PointList.Select(point => new FPoint((float)point.X, (float)point.Y)).ToList();
            }

            // Make sure the points are clockwise
            var polygonPoints = new PolygonN(points.ToArray());
            if (!polygonPoints.IsClockwise())
            {
                polygonPoints.MakeClockwiseOrAntiClockwise(true);
            }

            return polygonPoints;
        }

        /// <summary>
        /// Converts only IOutputPlateRecord entries; a null list gives an empty list.
        /// </summary>
        private List<LayoutAssemblyPlate> FillLayoutAssemblyPlates(IEnumerable<IOutputPlateCommon> plateList)
        {
            List<LayoutAssemblyPlate> layoutAssemblyPlateList = new List<LayoutAssemblyPlate>();

            if (plateList != null)
            {
                if (plateList.Any())
                {
                    foreach (var plate in plateList.OfType<IOutputPlateRecord>())
                    {
                        layoutAssemblyPlateList.Add(ConvertPlateToLayoutAssemblyPlate(plate));
                    }
                }

            }

            return layoutAssemblyPlateList;
        }

        /// <summary>
        /// Members without a face-0 side view give no entry and are skipped.
        /// </summary>
        private List<LayoutAssemblyPart> FillLayoutAssemblyParts(IEnumerable<IOutputMemberRecord> memberList)
        {
            List<LayoutAssemblyPart> layoutAssemblyPartList = new List<LayoutAssemblyPart>();

            if (memberList != null)
            {
                if (memberList.Any())
                {
                    foreach (var member in memberList)
                    {
                        var newLayoutAssemblyPart = ConvertMemberToLayoutAssemblyPart(member);
                        if (newLayoutAssemblyPart != null)
                        {
                            layoutAssemblyPartList.Add(newLayoutAssemblyPart);
                        }
                    }
                }

            }

            return layoutAssemblyPartList;
        }

        /// <summary>
        /// The plate's angle is turned a further quarter turn (π/2) and rotated about the plate's
        /// reference point.
        /// </summary>
        private LayoutAssemblyPlate ConvertPlateToLayoutAssemblyPlate(IOutputPlateRecord plate)
        {
            LayoutAssemblyPlate layoutAssemblyPlate = new LayoutAssemblyPlate
            {
                PlateId = plate.Id,
                PanelPoint = plate.JointLabel,
                Transform = GeneratePartLayoutTransform((float)plate.AssemblyPositionAngle + ((float)Math.PI / 2), plate.ReferencePoint, 0, 0)
            };

            return layoutAssemblyPlate;
        }

        /// <summary>
        /// Uses the first point of the elevation side view as the rotation centre. Returns null
        /// when there are no side views or no face-0 view.
        /// </summary>
        private LayoutAssemblyPart ConvertMemberToLayoutAssemblyPart(IOutputMemberRecord member)
        {
            if (member.SideViews != null)
            {
                var sideView = member.SideViews.Where(sv => sv.Face == 0).FirstOrDefault();
                if (sideView != null)
                {
                    var referencePoint = sideView.PointList.First();
                    var zOrder = (float)0;
                    LayoutAssemblyPart newLayoutAssemblyPart = new LayoutAssemblyPart
                    {
                        PartId = member.MemberRecordId.ToString(),
                        Transform = GeneratePartLayoutTransform((float)member.AssemblyPositionAngle, referencePoint, zOrder, (float)member.OverallLength)
                    };

                    return newLayoutAssemblyPart;
                }
            }

            return null;
        }

        /// <summary>
        /// The description gives bevel and miter in degrees, then "Leading" for face 1 or
        /// "Trailing" for any other face. The plane comes from GenerateLayoutCutPlane, relative to
        /// the first leading cut.
        /// </summary>
        private LayoutCutFeature ConvertIOutputCutToLayoutCutFeature(IOutputCut cut, double width, double thickness, double overallLength, double firstCutShift, LayoutPart layoutPart, bool flipPlateForMarking ,XmlPanelScheme xmlPanelScheme = null)
        {
            var cutFeature = new OutputCutFeature(cut);
            string endCutType = cutFeature.Face == PieceFace.Face1 ? "Leading" : "Trailing";

            LayoutCutFeature newLayoutCutFeature = new LayoutCutFeature()
            {
                Description = $"Bevel {RoundingOutputFormat.RoundAndTruncate(ConvertRadiansToDegrees(cutFeature.Bevel), ANGLEPRECISION, ANGLETRUNCATE)} , Miter {RoundingOutputFormat.RoundAndTruncate(ConvertRadiansToDegrees(cutFeature.Miter), ANGLEPRECISION, ANGLETRUNCATE)}, {endCutType}",
                CutPlane = GenerateLayoutCutPlane(cutFeature, firstCutShift, xmlPanelScheme != null)
            };

            return newLayoutCutFeature;
        }

        /// <summary>
        /// Rip cuts use the negated bevel b: the plane has A = 0, B = -cos b, C = sin b and D =
        /// -offset · sin b. A bevel of -15° (b = 0.2618 rad) with offset 1.5 gives B ≈ -0.9659, C ≈
        /// 0.2588 and D ≈ -0.3882. Face 3 is prefixed "Top", with "Back " for non-negative b and
        /// "Front " for negative b; face 4 is prefixed "Bottom" with that pair reversed; other
        /// faces get no prefix.
        /// </summary>
        private LayoutCutFeature ConvertIOutputCutToLayoutRipCutFeature(IOutputCut cut, double width, double thickness)
        {
            var bevelAngle = -cut.Bevel;

            string description = $"bevel, {RoundingOutputFormat.RoundAndTruncate(ConvertRadiansToDegrees(bevelAngle), ANGLEPRECISION, ANGLETRUNCATE)} degrees";

            Point3 normalVector = new Point3(bevelAngle, 0, 0);
            Point3 planeVector = new Point3(0, -Math.Cos(normalVector.X), Math.Sin(normalVector.X));
            double planeD = -(cut.Offset) * Math.Sin(bevelAngle);

            switch (cut.Face)
            {
                case PieceFace.Face3:
                    description = $"Top{((Math.Sign(bevelAngle) < 0) ? "Front " : "Back ")}{description}";
                    break;
                case PieceFace.Face4:
                    description = $"Bottom{((Math.Sign(bevelAngle) < 0) ? "Back " : "Front ")}{description}";
                    break;
            }

            LayoutCutPlane cutPlane = new LayoutCutPlane()
            {
                A = $"{planeVector.X:n4}",
                B = $"{planeVector.Y:n4}",
                C = $"{planeVector.Z:n4}",
                D = $"{planeD:n4}"
            };

            LayoutCutFeature newLayoutCutFeature = new LayoutCutFeature()
            {
                Description = description,
                CutPlane = cutPlane
            };

            return newLayoutCutFeature;
        }

        /// <summary>
        /// Returns only end cuts: face-1 cuts, then face-2 cuts, each by descending offset. When
        /// either flag is set the list comes back empty.
        /// </summary>
        private IEnumerable<IOutputCut> GetMemberOrientedAndSortedCuts(IOutputMemberRecord member, bool horizontalFlip, bool verticalFlip)
        {
            var cuts = member.PieceFeatures.OfType<IOutputCut>();
            var allCuts = new List<IOutputCut>();
            if (cuts.Any() && (!horizontalFlip && !verticalFlip))
            {
                allCuts.AddRange(cuts.Where(ctByFace => ctByFace.Face == PieceFace.Face1).OrderByDescending(cutByOffset => cutByOffset.Offset));
                allCuts.AddRange(cuts.Where(ctByFace => ctByFace.Face == PieceFace.Face2).OrderByDescending(cutByOffset => cutByOffset.Offset));
            }

            return allCuts;
        }

        /// <summary>
        /// Builds the plane through the point (cut shift − first cut shift, 0, 0) with the normal
        /// from GetCutPlaneNormalVector, so D = −(x · A). A square trailing cut at shift 120, with
        /// the first leading cut at 0, has normal (1, 0, 0) and D = −120, the plane x = 120. The
        /// first leading cut itself gets D = 0.
        /// </summary>
        private LayoutCutPlane GenerateLayoutCutPlane(IOutputCut cut, double firstCutShift, bool wallOnly = false)
        {
            wallOnly = true;
            var cutShift = GetCutShiftOffset(cut);
            Point3 normal = new Point3
            {
                X = cutShift - firstCutShift,
                Y = 0,
                Z = 0
            };

            var normalVector = GetCutPlaneNormalVector(cut);

            LayoutCutPlane newLayoutCutPlane = new LayoutCutPlane()
            {
                A = $"{ normalVector.X:n4}",
                B = $"{ normalVector.Y:n4}",
                C = $"{ normalVector.Z:n4}",
                D = $"{ -((normal.X * normalVector.X) + (normal.Y * normalVector.Y) + (normal.Z * normalVector.Z)):n4}",
            };

            return newLayoutCutPlane;
        }

        /// <summary>
        /// Builds the normal from absolute angles: X = cos|miter|, Y = sin|miter|, and Z =
        /// tan|bevel| when the bevel exceeds 0.01 rad, then signs it by face and normalises it.
        /// Face 1 points X negative, with Y and Z following the miter and bevel signs; face 2
        /// points X positive with those signs reversed; other faces keep Z at 0. Face 2 with a 45°
        /// bevel gives (0.7071, 0, −0.7071), and face 1 with a 30° miter gives (−0.8660, 0.5, 0).
        /// </summary>
        private Point3 GetCutPlaneNormalVector(IOutputCut cut)
        {
            int k1 = 1, k2 = 1, k3 = 1;

            var normalVector = new Point3(1, 0, 0);
            var angle = new Point3(0, (Math.PI / 2) - Math.Abs(cut.Bevel), (Math.PI / 2) - Math.Abs(cut.Miter));
            normalVector.X = Math.Sin(angle.Z);
            normalVector.Y = Math.Cos(angle.Z);

            switch (cut.Face)
            {
                case PieceFace.Face1:
                    k1 = -1;
                    k2 = cut.Miter.IsNotZero(0.01) ? Math.Sign(cut.Miter) : 1;
                    k3 = cut.Bevel.IsNotZero(0.01) ? Math.Sign(cut.Bevel) : 1;
                    normalVector.Z = cut.Bevel.IsNotZero(0.01) ? 1 / Math.Tan(angle.Y) : 0;
                    break;
                case PieceFace.Face2:
                    k1 = 1;
                    k2 = cut.Miter.IsNotZero(0.01) ? -Math.Sign(cut.Miter) : 1;
                    k3 = cut.Bevel.IsNotZero(0.01) ? -Math.Sign(cut.Bevel) : 1;
                    normalVector.Z = cut.Bevel.IsNotZero(0.01) ? 1 / Math.Tan(angle.Y) : 0;
                    break;
            }

            var magnitude = Math.Sqrt((normalVector.X * normalVector.X) + (normalVector.Y * normalVector.Y) + (normalVector.Z * normalVector.Z));

            normalVector.X = normalVector.X * k1 / magnitude;
            normalVector.Y = normalVector.Y * k2 / magnitude;
            normalVector.Z = normalVector.Z * k3 / magnitude;

            return normalVector;

        }

        /// <summary>
        /// Initialises a 4×4 matrix and rotates it about Z by rotationAngle around the reference
        /// point. The rows are written as "{(m00, m01, m02, m03),(…),(…),(…)}" with six decimals
        /// each.
        /// </summary>
        private LayoutTransform GeneratePartLayoutTransform(float rotationAngle, Point2 referencePoint, float zOrder, float xTranslation)
        {
            Matrix4D m = new Matrix4D();
            double[,] matrix = new double[4, 4];

            m.InitializeMat(matrix);
            m.RotateZ(matrix, rotationAngle, referencePoint.X, referencePoint.Y, 0);

            StringBuilder matrixValueList = new StringBuilder();
            string transformMatrix = "{";

            for (var i = 0; i < 4; i++)
            {
                matrixValueList.Append($"({matrix[i, 0]:n6}, {matrix[i, 1]:n6}, {matrix[i, 2]:n6}, {matrix[i, 3]:n6})");

                if (i < 3)
                {
                    matrixValueList.Append(",");
                }
            }

            transformMatrix += "}";

            LayoutTransform newLayoutTransform = new LayoutTransform()
            {
                Matrix = "{" + matrixValueList.ToString() + "}"
            };

            return newLayoutTransform;
        }

        /// <summary>
        /// Returns the corners of a rectangle centred on the origin, with half the width along X
        /// and half the length along Y, in the order (−w,−l), (−w,+l), (+w,+l), (+w,−l). A plate 3
        /// wide and 5 long gives (−1.5,−2.5), (−1.5,2.5), (1.5,2.5), (1.5,−2.5).
        /// </summary>
        public IEnumerable<Point2> GeneratePlateNormalizedCoordinateList(IOutputPlateRecord plate)
        {
            var width = plate.Width / 2;
            var length = plate.Length / 2;
            Point2 UpperRight = new Point2(-width, -length);
            Point2 LowerRight = new Point2(-width, length);
            Point2 LowerLeft = new Point2(width, length);
            Point2 UpperLeft = new Point2(width, -length);

            return new List<Point2> { UpperRight, LowerRight, LowerLeft, UpperLeft };
        }

        /// <summary>
        /// Thickness is the plate gauge with four decimals, and the profile is the centred
        /// rectangle from GeneratePlateNormalizedCoordinateList.
        /// </summary>
        public LayoutPlate ConvertOutputPlateToLayout(IOutputPlateRecord plate)
        {

            LayoutPlate newLayoutPlate = new LayoutPlate()
            {
                PlateId = plate.Id,
                Description = plate.Label,
                Thickness = $"{plate.Gauge:n4}",
                Profile = ConvertLayoutCoords(GeneratePlateNormalizedCoordinateList(plate)).ToList()
            };

            return newLayoutPlate;
        }

        private LayoutCoords PointToLayoutCoords(Point2 point)
        {
            LayoutCoords newLayoutCoords = new LayoutCoords()
            {
                X = $"{point.X:n4}",
                Y = $"{point.Y:n4}"
            };

            return newLayoutCoords;
        }

        private IEnumerable<LayoutCoords> ConvertLayoutCoords(IEnumerable<Point2> points)
        {
            return points.ToList().ConvertAll(new Converter<Point2, LayoutCoords>(PointToLayoutCoords));
        }

        /// <summary>
        /// π/6 radians gives 30 degrees.
        /// </summary>
        private double ConvertRadiansToDegrees(double radians)
        {
            var degrees = (180 / Math.PI) * radians;

            return degrees;
        }

        /// <summary>
        /// Reduces detailed member type names to the part types of the layout output. The types
        /// listed first keep their own name, while chord, web, block, stud and other families each
        /// collapse to one name. Anything not listed, and Ribbon, becomes "NotSpecified". Matching
        /// is exact and case-sensitive, and both StrongBack spellings map to "StrongBackBracing".
        /// </summary>
        private string ConvertPartType(string memberType)
        {
            switch (memberType)
            {
                case "Post":
                case "TopPlate":
                case "BottomPlate":
                case "VeryTopPlate":
                case "VeryBottomPlate":
                case "CriticalStud":
                case "Header":
                case "FlatBlock":
                case "FlatStud":
                case "HeaderSill":
                case "PackingStud":
                case "Pad":
                case "HeaderTopNailer":
                case "HeaderBottomNailer":
                case "HeaderCripple":
                case "HeaderCap":
                case "FillerCripple":
                case "SillNailer":
                case "SillCripple":
                case "Cap":
                case "Rung":
                case "Angle45DegStud":
                case "AngledStud":
                case "RippedStud":
                case "Packer":
                case "Trimmer":
                    return memberType;
                case "TopChord":
                case "HorizontalTopChord":
                case "TailBearingTopChord":
                case "CeilingChord":
                case "AdditionalTopChord":
                case "AdditionalTopChordVertical":
                case "RakingTopChord":
                    return "TopChord";
                case "BottomChord":
                case "AdditionalBottomChord":
                case "TailBearingBottomChord":
                    return "BottomChord";
                case "Web":
                case "CantileverStrut":
                case "EndVertical":
                case "FillerWeb":
                case "ReinforcingWeb":
                case "Scab":
                case "TurboWeb":
                case "WallMember":
                case "TrimmableWeb":
                case "EndFireCutVertical":
                case "IntermediateVertical":
                case "LeftChaseVertical":
                case "RightChaseVertical":
                    return "Web";
                case "Block":
                case "NibBlock":
                case "PosiBlock":
                case "BearingBlock":
                case "SpliceBlock":
                case "RippedBlock":
                case "FillerBlock":
                case "Nog":
                case "PanelBlock":
                    return "Block";
                case "LeftReinforcingMember":
                case "RightReinforcingMember":
                    return "Slider";
                case "CappingPlate":
                case "TiePlates":
                    return "VeryTopPlate";
                case "Stud":
                case "JunctionStud":
                case "GableStud":
                case "OutsideGableStud":
                    return "Stud";
                case "BottomPlatePacker":
                    return "Packer";
                case "TrimStud":
                case "KingStud":
                    return "KingStud";
                case "UnderStud":
                    return "Jack";
                case "FillerTopNailer":
                case "FillerBottomNailer":
                    return "SillNailer";
                case "WindowSill":
                case "SafetyRail":
                case "SillPlate":
                    return "Sill";
                case "StripBracing":
                case "Strapping":
                case "StrongbackVertical":
                case "JoistWebStiffener":
                case "RoofBracing":
                    return "Bracing";
                case "ExternalSheathing":
                case "InternalSheathing":
                case "ExteriorWallSheathing":
                case "InteriorWallSheathing":
                    return "Sheathing";
                case "StrongBack_Bracing":
                case "StrongBack Bracing":
                    return "StrongBackBracing";
                case "Ribbon":
                    return "NotSpecified";
                default:
                    return "NotSpecified";
            }
        }

        /// <summary>
        /// Sets and returns the symbol for a post, staggered or flat attachment, writing mark.Text
        /// itself. Posts give an apostrophe plus nominal thickness x width, such as "'2x6" for
        /// nominal 2 and 6. Staggered members give "U" when aligned bottom right and "D" otherwise.
        /// Flat members give "_" for bottom left or "-" for bottom right, followed by 4, 6 or 8 for
        /// those nominal widths; other alignments and widths leave that part out, so the text can
        /// end up empty.
        /// </summary>
        private string GenerateSymbolMark(IOutputMemberRecord member, LayoutPrintMark mark)
        {
            if (mark.AttachedMemberIsPost)
            {
                const char memberOrientation = '\'';
                mark.Text = $"{memberOrientation}{member.NominalThickness}x{member.NominalWidth}";
            }
            else if (mark.AttachedMemberIsStaggered)
            {
                mark.Text = mark.AttachedMemberAlignment == PieceFeatureAlignment.BottomRight ? "U" : "D";
            }
            else if (mark.AttachedMemberIsFlat)
            {
                mark.Text = string.Empty;
                var attachedMarkEndLocationX = mark.EndLocationX;
                var attachedMarkLocationX = mark.LocationX;

                if (mark.AttachedMemberAlignment == PieceFeatureAlignment.BottomLeft || mark.AttachedMemberAlignment == PieceFeatureAlignment.BottomRight)
                {
                    mark.Text = mark.AttachedMemberAlignment == PieceFeatureAlignment.BottomLeft ? "_" : "-";
                }

                if (NumericComparisonHelper.IsEqual(member.NominalWidth, flatStud2x4NominalWidth, Tolerance.Distance))
                {
                    mark.Text += flatStud2x4NominalWidth;
                }
                else if (NumericComparisonHelper.IsEqual(member.NominalWidth, flatStud2x6NominalWidth, Tolerance.Distance))
                {
                    mark.Text += flatStud2x6NominalWidth;
                }
                else if (NumericComparisonHelper.IsEqual(member.NominalWidth, flatStud2x8NominalWidth, Tolerance.Distance))
                {
                    mark.Text += flatStud2x8NominalWidth;
                }
            }

            return mark.Text;
        }

        /// <summary>
        /// Merges flat-stud marks that share an edge. Marks whose text contains "-" or "_" followed
        /// by 4 or 6 are taken out and sorted by X. They are grouped while each mark shares its
        /// start or end with the previous mark in the group. Each group becomes one mark, and all
        /// other marks are returned as they were.
        /// </summary>
        private List<LayoutPrintMark> FixOverlappingFlatStudMarks(List<LayoutPrintMark> marks)
        {
            List<LayoutPrintMark> flatMemberMarking = new List<LayoutPrintMark>();
            Regex flatMemberMarkingFirstPart = new Regex("([-_][46]){1}");

            var marksToReturn = new List<LayoutPrintMark>();
            marksToReturn.AddRange(marks);

            foreach (var mark in marks)
            {
                if (flatMemberMarkingFirstPart.IsMatch(mark.Text))
                {
                    flatMemberMarking.Add(mark);
                    marksToReturn.Remove(mark);
                }
            }

            List<List<LayoutPrintMark>> flatGroupMarking = new List<List<LayoutPrintMark>>();
            List<LayoutPrintMark> firstMarkGroup = new List<LayoutPrintMark>();
            foreach (var mark in flatMemberMarking.OrderBy(mark => mark.LocationX))
            {
                if (!firstMarkGroup.Any())
                {
                    firstMarkGroup.Add(mark);
                    continue;
                }

                if (mark.LocationX.IsEqual(firstMarkGroup.Last().LocationX, Tolerance.Distance) ||
                    mark.EndLocationX.IsEqual(firstMarkGroup.Last().EndLocationX, Tolerance.Distance))
                {
                    firstMarkGroup.Add(mark);
                    continue;
                }

                flatGroupMarking.Add(firstMarkGroup);
                firstMarkGroup = new List<LayoutPrintMark>();
                firstMarkGroup.Add(mark);
            }

            if (firstMarkGroup.Any())
            {
                flatGroupMarking.Add(firstMarkGroup);
            }

            foreach (var flatOvelappingStudMarkingCollection in flatGroupMarking)
            {
                // Group texts are joined in X order. The joined text is prefixed "L" when the
                // first and last marks share a start, or "R" when they share an end. "L_4-4"
                // becomes "=4" and "L-4_6" becomes "=4>"; combinations not in the table, including
                // single marks, keep the joined text.
                string markingCollection = string.Join("", flatOvelappingStudMarkingCollection.Select(mrk => mrk.Text));
                if (flatOvelappingStudMarkingCollection.Count > 1)
                {
                    if (flatOvelappingStudMarkingCollection.First().LocationX.IsEqual(flatOvelappingStudMarkingCollection.Last().LocationX, Tolerance.Distance))
                    {
                        markingCollection = "L" + markingCollection;
                    }
                    else if (flatOvelappingStudMarkingCollection.First().EndLocationX.IsEqual(flatOvelappingStudMarkingCollection.Last().EndLocationX, Tolerance.Distance))
                    {
                        markingCollection = "R" + markingCollection;
                    }
                }

                string markingText = string.Empty;
                switch (markingCollection)
                {
                    case "L-4_4":
                    case "L_4-4":
                    case "R-4_4":
                    case "R_4-4":
                        markingText = doubleFlatStudMark + flatStud2x4NominalWidth;
                        break;
                    case "L-6_6":
                    case "L_6-6":
                    case "R-6_6":
                    case "R_6-6":
                        markingText = doubleFlatStudMark + flatStud2x6NominalWidth;
                        break;
                    case "L-4_6":
                    case "L_6-4":
                        markingText = doubleFlatStudMark + flatStud2x4NominalWidth + doubleFlatStudLeftJustifyMark;
                        break;
                    case "R_6-4":
                    case "R-4_6":
                        markingText = doubleFlatStudMark + flatStud2x4NominalWidth + doubleFlatStudRightJustifyMark;
                        break;
                    case "L_4-6":
                    case "L-6_4":
                        markingText = doubleFlatStudMark + flatStud2x6NominalWidth + doubleFlatStudLeftJustifyMark;
                        break;
                    case "R-6_4":
                    case "R_4-6":
                        markingText = doubleFlatStudMark + flatStud2x6NominalWidth + doubleFlatStudRightJustifyMark;
                        break;
                    default:
                        markingText = markingCollection;
                        break;
                }

                // The merged mark spans from the first mark's start to the larger end of the first
                // and last marks. It carries only face, span, text and the Attachment category;
                // the group's attached-member flags are not passed to it.
                if (!string.IsNullOrEmpty(markingText))
                {
                    var overLappingMarkPrint = new LayoutPrintMark(flatOvelappingStudMarkingCollection.First().Face,
                            Math.Min(flatOvelappingStudMarkingCollection.First().LocationX, flatOvelappingStudMarkingCollection.Last().LocationX),
                            Math.Max(flatOvelappingStudMarkingCollection.First().EndLocationX, flatOvelappingStudMarkingCollection.Last().EndLocationX),
                            markingText,
                            OutputMarkCategory.Attachment);

                    // A raked group whose text is not a double mark gets pipes at its span ends.
                    // Its text becomes "2X4", "2X6" or "2X8", checking for 4, then 6, then 8, and
                    // is prefixed with an apostrophe and centred on the span. A span of 10 to 11.5
                    // with "2X4" (three characters) is centred at 10.75 and runs from 9.25 to
                    // 12.25.
                    if (flatOvelappingStudMarkingCollection.First().AttachedMemberIsRaked && !overLappingMarkPrint.Text.Contains(doubleFlatStudMark))
                    {
                        marksToReturn.AddRange(MarkPipeForMAttachmentExtents(overLappingMarkPrint));

                        if (overLappingMarkPrint.Text.Contains("4"))
                        {
                            overLappingMarkPrint.Text = "2X4";
                        }
                        else if (overLappingMarkPrint.Text.Contains("6"))
                        {
                            overLappingMarkPrint.Text = "2X6";
                        }
                        else if (overLappingMarkPrint.Text.Contains("8"))
                        {
                            overLappingMarkPrint.Text = "2X8";
                        }

                        const char memberOrientation = '\'';
                        double pipeTextLength = overLappingMarkPrint.Text.Length;
                        overLappingMarkPrint.Text = $"{memberOrientation}{overLappingMarkPrint.Text}";

                        // Both ends are computed from the centre of the original span.
                        var overLappingMarkCentre = (overLappingMarkPrint.LocationX + overLappingMarkPrint.EndLocationX) / 2;
                        overLappingMarkPrint.LocationX = overLappingMarkCentre - (pipeTextLength * 1 / 2);
                        overLappingMarkPrint.EndLocationX = overLappingMarkCentre + (pipeTextLength * 1 / 2);
                    }

                    marksToReturn.Add(overLappingMarkPrint);
                }
            }

            return marksToReturn;
        }

        /// <summary>
        /// Mirrors cuts end for end. End cuts swap faces 1 and 2, have offset and bevel offset
        /// mirrored along the overall length, and have bevel and miter negated; on a member 120
        /// long, a leading cut at 0.5 becomes a trailing cut at 119.5. Rip bevels swap faces 3 and
        /// 4 instead, move the bevel offset by tan(bevel) × thickness, and take the old bevel
        /// offset as offset. New cut objects are returned, sorted by ascending offset.
        /// </summary>
        private List<IOutputCut> FlipHorizontallyCutFeatures(IOutputMemberRecord member, IEnumerable<IOutputCut> endCuts)
        {
            List<IOutputCut> mirroredEndCuts = new List<IOutputCut>();
            foreach (IOutputCut cut in endCuts)
            {
                OutputCutFeature co = new OutputCutFeature(cut);
                if (co.IsRipBevel)
                {
                    // Flip front and back edges for ripping bevels
                    co.Face = GetOppositeFace(cut.Face);
                    co.BevelOffset = GetOffsetForXMirror(cut.Bevel, member.Thickness, cut.BevelOffset);
                    co.Bevel = -cut.Bevel;
                    co.Offset = cut.BevelOffset;
                }
                else
                {
                    co.Face = GetOppositeFace(co.Face);
                    co.Offset = GetOffsetForYMirror(member.OverallLength, cut.Offset);
                    co.BevelOffset = GetOffsetForYMirror(member.OverallLength, cut.BevelOffset);
                    co.Bevel = -cut.Bevel;
                    co.Miter = -cut.Miter;
                }

                mirroredEndCuts.Add(co);
            }

            return mirroredEndCuts.OrderBy(cut => cut.Offset).ToList();
        }

        /// <summary>
        /// Mirrors each mark's start so its span keeps its extent: on a member 120 long, a mark at
        /// 10 with width 1.5 moves to 120 − 11.5 = 108.5. Every item must be an OutputMark.
        /// </summary>
        private List<IOutputMark> FlipHorizontallyOutputMark(IEnumerable<IOutputMark> outputMarkList, IOutputMemberRecord memberRecord)
        {
            var horizontalyFlippedOutputMarkList = new List<IOutputMark>();

            foreach (OutputMark mark in outputMarkList)
            {
                mark.EdgeDistance = memberRecord.OverallLength - (mark.EdgeDistance + mark.Width);
                horizontalyFlippedOutputMarkList.Add(mark);
            }

            return horizontalyFlippedOutputMarkList;
        }

        /// <summary>
        /// Turns cuts over, top to bottom. End cuts have miter and bevel negated and their offsets
        /// moved by tan(angle) × width or thickness, using the original angles; a miter with tan
        /// 0.5 on a member 3.5 wide moves offset 10 to 11.75. Rip bevels swap faces 3 and 4 and
        /// take the half-turn offset for both offset and bevel offset.
        /// </summary>
        private List<IOutputCut> FlipCutFeaturesVertically(IOutputMemberRecord member, IEnumerable<IOutputCut> endCuts)
        {
            List<IOutputCut> flippedPolies = new List<IOutputCut>();
            foreach (IOutputCut cut in endCuts)
            {
                OutputCutFeature co = new OutputCutFeature(cut);
                if (co.IsRipBevel)
                {
                    // Flip front and back edges for ripping bevels
                    co.Face = GetOppositeFace(cut.Face);
                    co.BevelOffset = GetOffsetFor180DegreeRotation(member.Width, cut.Bevel, member.Thickness, cut.BevelOffset);
                    co.Offset = co.BevelOffset;
                }
                else
                {
                    co.Miter = -cut.Miter;
                    co.Bevel = -cut.Bevel;
                    co.Offset = GetOffsetForXMirror(cut.Miter, member.Width, cut.Offset);
                    co.BevelOffset = GetOffsetForXMirror(cut.Bevel, member.Thickness, cut.BevelOffset);
                }
                flippedPolies.Add(co);
            }

            return flippedPolies.OrderBy(cut => cut.Offset).ToList();
        }

        /// <summary>
        /// Swaps faces 1 and 2 and faces 3 and 4; any other face, including 5 and 6, maps to face
        /// 5.
        /// </summary>
        private static PieceFace GetOppositeFace(PieceFace face)
        {
            switch (face)
            {
                case PieceFace.Face1:
                    return PieceFace.Face2;
                case PieceFace.Face2:
                    return PieceFace.Face1;
                case PieceFace.Face4:
                    return PieceFace.Face3;
                case PieceFace.Face3:
                    return PieceFace.Face4;
                default:
                    return PieceFace.Face5;
            }
        }

        /// <summary>
        /// Half-turn offset: an X mirror across the height followed by a Y mirror over the length,
        /// giving length − (tan(angle) × height + offset).
        /// </summary>
        private static double GetOffsetFor180DegreeRotation(double length, double angle, double height, double originalOffset)
        {
            return GetOffsetForYMirror(length, GetOffsetForXMirror(angle, height, originalOffset));
        }

        private static double GetOffsetForYMirror(double length, double originalOffset)
        {
            return length - originalOffset;
        }

        private static double GetOffsetForXMirror(double angle, double height, double originalOffset)
        {
            return Math.Tan(angle) * height + originalOffset;
        }

        /// <summary>
        /// Finds which horizontal side of the member is the front. It uses the first other member
        /// whose elevation outline one of this member's horizontal sides crosses or lies inside;
        /// touching alone does not count. If that member reaches a smaller Y than this one, the
        /// view is reversed and the side not at this member's smallest Y is chosen; otherwise the
        /// side at its smallest Y is chosen. Returns (null, false) when no member qualifies.
        /// </summary>
        private (LineSeg, bool) GetFrontLine(IOutputMemberRecord ribbonMember, IEnumerable<IOutputMemberRecord> memberList)
        {
            PolygonN polyRib = GetMemberPolygon(ribbonMember, true);


            foreach (var member in memberList)
            {
                if (member.MemberRecordId != ribbonMember.MemberRecordId)
                {
                    var memberPolygon = GetMemberPolygon(member, true);
                    for (var index = 0; index < polyRib.Sides.Count(); index++)
                    {
                        var side = polyRib.Side(index);
                        if (side.IsHorizontal(Tolerance.Distance) && memberPolygon.IsLineIntersectingOrInsideButNotOn(side, Tolerance.Distance))
                        {
                            // Set the reference segment pointing from left to right
                            side.SetDirection(LineSeg.Direction.RightAboveToLeftBelow);
                            var topOfAssemblyMemberPolygon = memberPolygon.Points.Min(p => p.Y);
                            var topOfPanelPolygon = polyRib.Points.Min(p => p.Y);
                            bool viewReversed = false;
                            int segmentIndex = index;

                            if (NumericComparisonHelper.IsLessThan(topOfAssemblyMemberPolygon, topOfPanelPolygon, Tolerance.Distance))
                            {
                                viewReversed = true;
                                if (NumericComparisonHelper.IsEqual(side.StartPoint.Y, topOfPanelPolygon, Tolerance.Distance))
                                {
                                    segmentIndex = polyRib.IndexStartOfOppositeSide(index);
                                }
                            }
                            else
                            {
                                if (NumericComparisonHelper.IsNotEqual(side.StartPoint.Y, topOfPanelPolygon, Tolerance.Distance))
                                {
                                    segmentIndex = polyRib.IndexStartOfOppositeSide(index);
                                }
                            }
                            var segmentOutput = polyRib.Side(segmentIndex);
                            // Set the reference segment pointing from left to right
                            segmentOutput.SetDirection(LineSeg.Direction.RightAboveToLeftBelow);
                            return (segmentOutput, viewReversed);
                        }
                    }
                }
            }
            return (null, false);
        }

        private IEnumerable<IOutputMemberRecord> FilterMemberBaseOnConfigurations( IEnumerable<IOutputMemberRecord> membersList, XmlPanelScheme xmlPanelScheme)
        {
            var memberFilteredByConfigurationList = new List<IOutputMemberRecord>();
            foreach (var member in membersList)
            {
                if (MemberInRange(member, xmlPanelScheme))
                {                    
                    memberFilteredByConfigurationList.Add(member);
                }
            }

            return memberFilteredByConfigurationList;
        }

        /// <summary>
        /// A member passes when its thickness and width lie within the scheme's minimum and maximum
        /// and its overall length does not exceed the maximum, all with distance tolerance. With
        /// width limits 3 to 12, a member 2.5 wide is left out.
        /// </summary>
        public bool MemberInRange(IOutputMemberRecord member, XmlPanelScheme xmlPanelScheme)
        {
            var isInRangeOfThickness = member.Thickness.IsBetweenOrEqual(xmlPanelScheme.MinThickness, xmlPanelScheme.MaxThickness, Tolerance.Distance);
            var isInRangeOfWidth = member.Width.IsBetweenOrEqual(xmlPanelScheme.MinWidth, xmlPanelScheme.MaxWidth, Tolerance.Distance);
            var isLessThanOrEqualToMaxLength = member.OverallLength.IsLessThanOrEqual(xmlPanelScheme.MaxLength, Tolerance.Distance);

            return isInRangeOfThickness && isInRangeOfWidth && isLessThanOrEqualToMaxLength;
        }

        /// <summary>
        /// Makes one single-item group per assembly, keyed by its external name; two assemblies
        /// with the same name make ToDictionary throw.
        /// </summary>
        public Dictionary<string, List<IOutputAssemblyRecord>> GroupByPanel(IOutputAssemblyTransferData assemblyTransferData)
        {
            var groupedAssemblies = assemblyTransferData.AssemblyList.ToDictionary
            (
                a => a.NameExternal,
                a => new List<IOutputAssemblyRecord>() { a }
            );
            return groupedAssemblies;
        }

        /// <summary>
        /// Groups only floor panels; other assemblies are left out. An assembly named "beams" in
        /// any letter case goes under "beams". One without a floor container goes under "loose", or
        /// under its own name plus "-loose" when subfolders are created (for example "F3-loose").
        /// The rest group under their own name.
        /// </summary>
        public Dictionary<string, List<IOutputAssemblyRecord>> GroupByFloorCassette(IOutputAssemblyTransferData assemblyTransferData, bool isCreateFloorContainerSubfolder)
        {
            var groupedAssemblies = new Dictionary<string, List<IOutputAssemblyRecord>>();

            foreach (var assembly in assemblyTransferData.AssemblyList)
            {
                if (assembly is IOutputFloorPanelRecord floorAssembly)
                {
                    var panelName = assembly.NameExternal;

                    if (panelName.ToLower() == BEAMS)
                    {
                        panelName = BEAMS;
                    }                    
                    else if (string.IsNullOrEmpty(floorAssembly.FloorContainer))
                    {
                        if (isCreateFloorContainerSubfolder)
                        {
                            panelName = panelName + "-" + "loose";
                        }
                        else
                        {
                            panelName = LOOSE;
                        }
                    }

                    if (!groupedAssemblies.ContainsKey(panelName))
                    {
                        groupedAssemblies.Add(panelName, new List<IOutputAssemblyRecord>
                    {
                        assembly
                    });
                    }
                    else
                    {
                        groupedAssemblies[panelName].Add(assembly);
                    }
                }
            }

            return groupedAssemblies;
        }

        /// <summary>
        /// Bundle records group by bundle name; assemblies that are not wall bundle records go
        /// under "unbundled".
        /// </summary>
        public Dictionary<string, List<IOutputAssemblyRecord>> GroupByBundle(IOutputAssemblyTransferData assemblyTransferData)
        {
            const string bundleMissingText = "unbundled";
            var groupedAssemblies = new Dictionary<string, List<IOutputAssemblyRecord>>();

            foreach (var assembly in assemblyTransferData.AssemblyList)
            {
                var bundleName = bundleMissingText;
                if (assembly is IOutputWallPanelBundleDataRecord wallBundleRecord)
                {
                    bundleName = wallBundleRecord.BundleName;
                }

                if (groupedAssemblies.ContainsKey(bundleName))
                {
                    groupedAssemblies[bundleName].Add(assembly);
                }
                else
                {
                    groupedAssemblies.Add(bundleName, new List<IOutputAssemblyRecord>
                    {
                        assembly
                    });
                }
            }
            return groupedAssemblies;
        }

        /// <summary>
        /// Groups by the level string exactly as stored.
        /// </summary>
        public Dictionary<string, List<IOutputAssemblyRecord>> GroupByLevel(IOutputAssemblyTransferData assemblyTransferData)
        {
            var groupedAssemblies = new Dictionary<string, List<IOutputAssemblyRecord>>();

            foreach (var assembly in assemblyTransferData.AssemblyList)
            {
                var levelName = assembly.Level;

                if (groupedAssemblies.ContainsKey(levelName))
                {
                    groupedAssemblies[levelName].Add(assembly);
                }
                else
                {
                    groupedAssemblies.Add(levelName, new List<IOutputAssemblyRecord>
                    {
                        assembly
                    });
                }
            }
            return groupedAssemblies;
        }

        /// <summary>
        /// Builds five file-level attributes: application name and version split from the design
        /// software string, the scheme's interface version, this assembly's version as the plugin
        /// version, and the file date from the transfer data.
        /// </summary>
        public static List<LayoutCustomAttribute> GenerateFileCreationInfos(IOutputAssemblyTransferData assemblyTransferData, XmlPanelScheme scheme)
        {
            List<LayoutCustomAttribute> mPartDataList = new List<LayoutCustomAttribute>();
            var applicationNameAndVersion = GetApplicationNameAndVersion(assemblyTransferData.DesignSoftware);
            var pluginVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            mPartDataList.Add(new LayoutCustomAttribute(LayoutHelper.APPLICATION_NAME, applicationNameAndVersion.FirstOrDefault()));
            mPartDataList.Add(new LayoutCustomAttribute(LayoutHelper.APPLICATION_VERSION, applicationNameAndVersion.LastOrDefault()));
            mPartDataList.Add(new LayoutCustomAttribute(LayoutHelper.INTERFACE_VERSION, scheme.InterfaceVersion));
            mPartDataList.Add(new LayoutCustomAttribute(LayoutHelper.PLUGIN_VERSION, pluginVersion));
            mPartDataList.Add(new LayoutCustomAttribute(LayoutHelper.DATE_CREATED, assemblyTransferData.FileDateTime));
            return mPartDataList;
        }

        /// <summary>
        /// Splits at the first digit: the name is the text before it minus one separator character,
        /// and the version is the rest. "Tool 5.1" has its first digit at index 5, giving name
        /// "Tool" and version "5.1"; an empty string gives two empty strings.
        /// </summary>
        private static List<string> GetApplicationNameAndVersion(string designSoftware)
        {
            if (designSoftware.Length > 0)
            {
                var appData = new List<string>();

                var startOfVersionInfo = designSoftware.Length;
                for (int index = 0; index < designSoftware.Length; index++)
                {
                    if (char.IsDigit(designSoftware.ElementAt(index)))
                    {
                        startOfVersionInfo = index;
                        break;
                    }
                }

                // Without a digit the whole string is the name and the version is empty; a digit at
                // index 0 gives an empty name.
                appData.Add(startOfVersionInfo < designSoftware.Length ? designSoftware.Substring(0, Math.Max(startOfVersionInfo - 1, 0)) : designSoftware);
                appData.Add(designSoftware.Substring(startOfVersionInfo));

                return appData;
            }
            else
            {
                return new List<string>() { "", "" };
            }
        }

        /// <summary>
        /// Returns the built-in symbol table as part definitions with empty labels, one per entry.
        /// </summary>
        public List<PartDefinitionMember> GetWallMemberMarking()
        {
            var memberMarkingList = new List<PartDefinitionMember>();
           
            foreach (var memberMarkPair in wallMemberMarkingSymbols)
            {
                var memberMark = new PartDefinitionMember
                {
                    PartType = memberMarkPair.Key,
                    Label = string.Empty,
                    MarkingSymbol = memberMarkPair.Value
                };

                memberMarkingList.Add(memberMark);
            }
            return memberMarkingList;
        }

        #region Folded Truss
            /// <summary>
            /// Print width of a label: the pipe text takes no width, and any other text takes one
            /// unit per character.
            /// </summary>
            private double GetMarkingLabelLength(string text)
        {
            if (text == PIPE_TEXT)
            {
                return 0;
            }
            else
            {
                return text.Length;
            }
        }
            
        /// <summary>
        /// Moves face-3 and face-4 marks back by the leading cut's shift and leaves marks on other
        /// faces unchanged. The same list is returned, and every item must be an OutputMark.
        /// </summary>
        private List<IOutputMark> AdjustOutputMarkForFloor(IOutputMemberRecord memberRecord, List<IOutputMark> outputMarkList, List<IOutputCut> endCuts)
        {
          
            var cutShift = GetCutShiftOffset(endCuts.First(c => c.Face == PieceFace.Face1));

            foreach (OutputMark mark in outputMarkList)
            {
                if (mark.Face == PieceFace.Face3 || mark.Face == PieceFace.Face4)
                {
                    mark.EdgeDistance -= cutShift;
                }                
            }

            return outputMarkList;
        }

        /// <summary>
        /// Places face-3 marks as front text in edge-distance order, between 0 and the printable
        /// end (the trailing cut's shift less the leading cut's). previousWidth holds where the
        /// last placed mark's body ends (distance plus width), not where its text ends.
        /// </summary>
        private List<LayoutPrintFeature> ConvertIOutputMarkToFrontPrintFeatures(IEnumerable<IOutputMark> outputMarkList, List<IOutputCut> endCuts)
        {
            var cutShift = GetCutShiftOffset(endCuts.First(c => c.Face == PieceFace.Face1));
            var printStart = 0.0;
            var printEnd = GetCutShiftOffset(endCuts.First(c => c.Face == PieceFace.Face2)) - cutShift;

            var frontPrintList = new List<LayoutPrintFeature>();
            double previousWidth = 0;
            const int unusedIndex = 0;
            int duplicateIndex = unusedIndex;

            foreach (var mark in outputMarkList.OrderBy(m => m.EdgeDistance))
            {
                var markingLoc = mark.EdgeDistance;

                // The first mark is placed at its own distance, or at 0 if it starts before the
                // print start.
                if (!frontPrintList.Any())
                {
                    if (NumericComparisonHelper.IsLessThan(markingLoc, printStart, Tolerance.Distance))
                    {
                        frontPrintList.Add(new LayoutPrintFeature(FaceDirection.Front, 0, mark.Text, PrintType.Text));
                    }
                    else
                    {
                        frontPrintList.Add(new LayoutPrintFeature(FaceDirection.Front, markingLoc, mark.Text, PrintType.Text));
                    }
                    previousWidth = markingLoc + mark.Width;
                }
                else
                {
                    var lastLayoutPrintFeature = frontPrintList.Last();
                    double textWidth = GetMarkingLabelLength(mark.Text);
                    double endMarkingLoc = markingLoc + textWidth;
                   
                    // A mark that starts exactly where the previous mark's body ended, and whose
                    // text begins the previous label, is merged into that label. The label is
                    // rewritten as the text, a dash and the running count in duplicateIndex, and
                    // the body end moves on by the mark's width.
                    if (lastLayoutPrintFeature.PrintText.StartsWith(mark.Text) && NumericComparisonHelper.IsEqual(previousWidth, markingLoc, Tolerance.Distance))
                    {
                        duplicateIndex++;
                        previousWidth = previousWidth + mark.Width;
                        lastLayoutPrintFeature.PrintText = $"{mark.Text}-{duplicateIndex}";
                    }
                    else if (NumericComparisonHelper.IsGreaterThan(endMarkingLoc, printEnd, Tolerance.Distance))
                    {
                        // Text that would run past the print end is right-aligned to it when it
                        // fits after the previous body end; otherwise it is dropped. With print
                        // end 100, previous body end 92 and "W14" at 98 (ending at 101), the space
                        // is 8, so the text is printed at 97.
                        double markSpaceRemaining = printEnd - previousWidth;
                        if (NumericComparisonHelper.IsLessThanOrEqual(textWidth, markSpaceRemaining, Tolerance.Distance))
                        {
                            frontPrintList.Add(new LayoutPrintFeature(FaceDirection.Front, printEnd - textWidth, mark.Text, PrintType.Text));
                            previousWidth = markingLoc + mark.Width;
                            duplicateIndex = unusedIndex + 1;
                        }
                    }
                    else
                    {
                        frontPrintList.Add(new LayoutPrintFeature(FaceDirection.Front, markingLoc, mark.Text, PrintType.Text));
                        previousWidth = markingLoc + mark.Width;
                        duplicateIndex = unusedIndex + 1;
                    }
                }
            }

            var adjustedFrontPrintList = new List<LayoutPrintFeature>();
            for (int index = 0; index < frontPrintList.Count; index++)
            {
                if (index == 0)
                {
                    adjustedFrontPrintList.Add(frontPrintList[index]);
                }
                else
                {
                    var printItem = frontPrintList[index];
                    var previousPrintItem = frontPrintList[index - 1];
                    var endOfLastPrintPositionX = previousPrintItem.PositionX + GetMarkingLabelLength(previousPrintItem.PrintText);
                    if (NumericComparisonHelper.IsGreaterThanOrEqual(printItem.PositionX, endOfLastPrintPositionX, Tolerance.Distance))
                    {
                        adjustedFrontPrintList.Add(printItem);
                    }
                    else
                    {
                        if (IsAdjustablePosition(index, endOfLastPrintPositionX, frontPrintList, printEnd))
                        {
                            printItem.PositionX = endOfLastPrintPositionX;
                            adjustedFrontPrintList.Add(printItem);
                        }
                    }
                }
            }
            return frontPrintList;
        }

        /// <summary>
        /// Uses the same placement rules as the front print, for face-4 marks on the rear face. The
        /// print end comes from the cuts flipped end for end.
        /// </summary>
        private List<LayoutPrintFeature> ConvertIOutputMarkToRearPrintFeatures(IOutputMemberRecord memberRecord, IEnumerable<IOutputMark> outputMarkList, List<IOutputCut> endCuts)
        {
            var flipedCuts = FlipHorizontallyCutFeatures(memberRecord, endCuts);
            var cutShift = GetCutShiftOffset(flipedCuts.First(c => c.Face == PieceFace.Face1));
            var printStart = 0.0;
            var printEnd = GetCutShiftOffset(flipedCuts.First(c => c.Face == PieceFace.Face2)) - cutShift;
            var rearPrintList = new List<LayoutPrintFeature>();
            double previousWidth = 0;
            const int unusedIndex = 0;
            int duplicateIndex = unusedIndex;

            foreach (var mark in outputMarkList.OrderBy(m => m.EdgeDistance))
            {
                var markingLoc = mark.EdgeDistance;

                if (!rearPrintList.Any())
                {
                    if (NumericComparisonHelper.IsLessThan(markingLoc, printStart, Tolerance.Distance))
                    {
                        rearPrintList.Add(new LayoutPrintFeature(FaceDirection.Rear, 0, mark.Text, PrintType.Text));
                    }
                    else
                    {
                        rearPrintList.Add(new LayoutPrintFeature(FaceDirection.Rear, markingLoc, mark.Text, PrintType.Text));
                    }
                    previousWidth = markingLoc + mark.Width;
                }
                else
                {
                    var lastLayoutPrintFeature = rearPrintList.Last();
                    double textWidth = GetMarkingLabelLength(mark.Text);
                    double endMarkingLoc = markingLoc + textWidth;

                    if (lastLayoutPrintFeature.PrintText.StartsWith(mark.Text) && NumericComparisonHelper.IsEqual(previousWidth, markingLoc, Tolerance.Distance))
                    {
                        duplicateIndex++;
                        previousWidth = previousWidth + mark.Width;
                        lastLayoutPrintFeature.PrintText = $"{mark.Text}-{duplicateIndex}";
                    }
                    else if (NumericComparisonHelper.IsGreaterThan(endMarkingLoc, printEnd, Tolerance.Distance))
                    {
                        var markSpaceRemaining = printEnd - previousWidth;
                        if (NumericComparisonHelper.IsLessThanOrEqual(textWidth, markSpaceRemaining, Tolerance.Distance))
                        {
                            rearPrintList.Add(new LayoutPrintFeature(FaceDirection.Rear, printEnd - textWidth, mark.Text, PrintType.Text));
                            previousWidth = markingLoc + mark.Width;
                            duplicateIndex = unusedIndex + 1;
                        }
                    }
                    else
                    {
                        rearPrintList.Add(new LayoutPrintFeature(FaceDirection.Rear, markingLoc, mark.Text, PrintType.Text));
                        previousWidth = markingLoc + mark.Width;
                        duplicateIndex = unusedIndex + 1;
                    }
                }
            }

            var adjustedRearPrintList = new List<LayoutPrintFeature>();
            for (int index = 0; index < rearPrintList.Count; index++)
            {
                if (index == 0)
                {
                    adjustedRearPrintList.Add(rearPrintList[index]);
                }
                else
                {
                    var printItem = rearPrintList[index];
                    var previousPrintItem = rearPrintList[index - 1];
                    var endOfLastPrintPositionX = previousPrintItem.PositionX + GetMarkingLabelLength(previousPrintItem.PrintText);
                    if (NumericComparisonHelper.IsGreaterThanOrEqual(printItem.PositionX, endOfLastPrintPositionX, Tolerance.Distance))
                    {
                        adjustedRearPrintList.Add(printItem);
                    }
                    else
                    {
                        if (IsAdjustablePosition(index, endOfLastPrintPositionX, rearPrintList, printEnd))
                        {
                            printItem.PositionX = endOfLastPrintPositionX;
                            adjustedRearPrintList.Add(printItem);
                        }
                    }
                }
            }
            return rearPrintList;
        }

        /// <summary>
        /// Walks forward from lastIndex and succeeds as soon as the next feature starts at or after
        /// adjustedEndPosition. Otherwise it adds that feature's label length and checks the one
        /// after. Past the last feature it succeeds only when the position does not exceed
        /// printEnd.
        /// </summary>
        private bool IsAdjustablePosition(int lastIndex, double adjustedEndPosition, List<LayoutPrintFeature> printFeatureList, double printEnd)
        {
            var nextIndex = lastIndex + 1;

            if (nextIndex == printFeatureList.Count)
            {
                return NumericComparisonHelper.IsGreaterThanOrEqual(printEnd, adjustedEndPosition, Tolerance.Distance);
            }
            
            var currentPrintFeature = printFeatureList[nextIndex];

            if (NumericComparisonHelper.IsGreaterThanOrEqual(currentPrintFeature.PositionX, adjustedEndPosition, Tolerance.Distance))
            {
                return true;
            }

            return IsAdjustablePosition(nextIndex, adjustedEndPosition + GetMarkingLabelLength(currentPrintFeature.PrintText), printFeatureList, printEnd);
        }

        /// <summary>
        /// When the scheme asks for it, adds one member-name label in a gap between consecutive
        /// front features. Each gap is keyed by where a label ends and valued at the space up to
        /// the next feature. With fewer than two features there is no gap, and null is returned.
        /// </summary>
        private LayoutPrintFeature AddMemberNameMarkingToFrontPrintFeature(string memberName, string floorName, string jobName, List<LayoutPrintFeature> fronPrintList, XmlPanelScheme scheme)
        {
            if (scheme.IsIncludeMemberLabel)
            {
                var printGaps = new Dictionary<double, double>();

                for (var index = 0; index < fronPrintList.Count - 1; index++)
                {
                    var printItem = fronPrintList[index];
                    var endOfLastPrintPositionX = printItem.PositionX + GetMarkingLabelLength(printItem.PrintText);
                    var remainingSpace = fronPrintList[index + 1].PositionX - endOfLastPrintPositionX;

                    printGaps.Add(endOfLastPrintPositionX, remainingSpace);
                }

                // The label grows in stages: the member name, then "-" and the floor name if the
                // panel label is enabled, then "-" and the job name if the job name is enabled.
                // Each stage is kept only if some gap is wider than its length plus 2. Features
                // "A" at 0 and "B" at 20 leave a gap of 19 starting at 1; "TC1-F1" needs more than
                // 8, so it fits.
                var content = string.Empty;
                var checkContent = memberName;

                if (printGaps.Any(s => NumericComparisonHelper.IsLessThan(checkContent.Length + 2, s.Value, Tolerance.Distance)))
                {
                    content = checkContent;
                    if (scheme.IsIncludePanelLabel)
                    {
                        checkContent = checkContent + "-" + floorName;
                    }

                    if (printGaps.Any(s => NumericComparisonHelper.IsLessThan(checkContent.Length + 2, s.Value, Tolerance.Distance)))
                    {
                        content = checkContent;

                        if (scheme.IsIncludeJobName)
                        {
                            checkContent = checkContent + "-" + jobName;
                        }

                        if (printGaps.Any(s => NumericComparisonHelper.IsLessThan(checkContent.Length + 2, s.Value, Tolerance.Distance)))
                        {
                            content = checkContent;
                        }
                    }

                    // The label goes one unit into the first gap wide enough for the final text,
                    // so in the example above it is printed at 2.
                    var spaceFound = printGaps.First(s => NumericComparisonHelper.IsLessThan(content.Length + 2, s.Value, Tolerance.Distance));

                    return new LayoutPrintFeature(FaceDirection.Front, (spaceFound.Key + 1), content, PrintType.Text);
                }
            }
            return null;
        }

        /// <summary>
        /// Turns face-3 and face-4 marks into edge pipes and text, in edge-distance order, between
        /// 0 and the printable end (trailing cut shift less leading cut shift). The result is
        /// sorted by position.
        /// </summary>
        private List<LayoutPrintFeature> ConvertIOutputMarkToEdgePrintFeatures(List<IOutputMark> outputMarks, List<IOutputCut> endCuts)
        {
            double cutShift = GetCutShiftOffset(endCuts.First(c => c.Face == PieceFace.Face1));
            double printStart = 0.0;
            double printEnd = GetCutShiftOffset(endCuts.First(c => c.Face == PieceFace.Face2)) - cutShift;
            var printList = new List<LayoutPrintFeature>();

            foreach (IOutputMark mark in outputMarks.OrderBy(m => m.EdgeDistance))
            {
                if (mark.Face == PieceFace.Face3 || mark.Face == PieceFace.Face4)
                {
                    // Earlier features whose label ends at or after this mark's start are removed
                    // from the end of the list, so a later mark replaces whatever it overlaps.
                    // lastPrintFeature is left as the feature before this mark and is used for the
                    // fallback placement.
                    LayoutPrintFeature lastPrintFeature = printList.LastOrDefault();
                    while (printList.Any() && NumericComparisonHelper.IsLessThanOrEqual(mark.EdgeDistance, lastPrintFeature.PositionX + GetMarkingLabelLength(lastPrintFeature.PrintText), Tolerance.Distance))
                    {
                        printList.RemoveAt(printList.Count - 1);
                        lastPrintFeature = printList.LastOrDefault();
                    }

                    // Adds a pipe at the mark's start only when it lies strictly inside the
                    // printable span, and one at its end if that is before the print end. The text
                    // then goes one unit past the end. A mark at 10 with width 1.5 and text "W3",
                    // with print end 100, gives pipes at 10 and 11.5 and text at 12.5.
                    if (NumericComparisonHelper.IsGreaterThan(mark.EdgeDistance, printStart, Tolerance.Distance) && NumericComparisonHelper.IsLessThan(mark.EdgeDistance, printEnd, Tolerance.Distance))
                    {
                        printList.Add(new LayoutPrintFeature(FaceDirection.Edge, mark.EdgeDistance, PIPE_TEXT, PrintType.CharacterGraphicSpecial));
                    }

                    if (NumericComparisonHelper.IsLessThan(mark.EdgeDistance + mark.Width, printEnd, Tolerance.Distance))
                    {
                        printList.Add(new LayoutPrintFeature(FaceDirection.Edge, mark.EdgeDistance + mark.Width, PIPE_TEXT, PrintType.CharacterGraphicSpecial));
                    }

                    if (NumericComparisonHelper.IsLessThan(mark.EdgeDistance + mark.Width + 1, printEnd, Tolerance.Distance) &&
                        NumericComparisonHelper.IsLessThan(mark.EdgeDistance + mark.Width + 1 + mark.Text.Length, printEnd, Tolerance.Distance))
                    {
                        printList.Add(new LayoutPrintFeature(FaceDirection.Edge, mark.EdgeDistance + mark.Width + 1, mark.Text, PrintType.Text));
                    }
                    else
                    {
                        // When the text does not fit after the mark, it is placed to end one unit
                        // before the mark's start. This happens only if the space after the
                        // previous feature's label, less that unit, can hold it.
                        if (lastPrintFeature != null)
                        {
                            double endBeingUsedPosition = lastPrintFeature.PositionX + GetMarkingLabelLength(lastPrintFeature.PrintText);
                            double remainingSpaceBefore = mark.EdgeDistance - endBeingUsedPosition - 1;
                            double textWidth = GetMarkingLabelLength(mark.Text);
                            if (NumericComparisonHelper.IsLessThanOrEqual(textWidth, remainingSpaceBefore, Tolerance.Distance))
                            {
                                printList.Add(new LayoutPrintFeature(FaceDirection.Edge, mark.EdgeDistance - textWidth - 1, mark.Text, PrintType.Text));
                            }
                        }
                    }
                }
            }

            return printList.OrderBy(p => p.PositionX).ToList();
        }

        /// <summary>
        /// Turns a wall member's output marks into face-1 layout marks. Each mark's attached member
        /// must be found in the wall by MatchingId. The symbol comes from the special types and
        /// then from the scheme's part definitions, not from the built-in table. A mark is kept
        /// when it has a symbol or its attached member is a filler (not a cripple), a packer or
        /// sheet material; kept marks then go through GenerateBoundaryMarks.
        /// </summary>
        private List<LayoutPrintMark> ConvertIOutputMarkToLayoutPrintmark(IOutputMemberRecord member, IEnumerable<IOutputMark> outputMarks, IOutputWallPanelRecord wall, double minMarkLocation, double maxMarkLocation, XmlPanelScheme scheme)
        {
            var markingsForMember = new List<LayoutPrintMark>();
            var memberPolygon = GetMemberPolygon(member, true);

            // Chooses which of faces 5 and 6 is dropped. By default face-5 marks are dropped,
            // while top-side members drop face 6 instead. Noncontinuous blocking drops face 5 when
            // face 6 carries more cripple attachments, and drops face 6 otherwise, ties included.
            bool ignorePlateMarkingFace = true;
            if (member.MemberIsOfType(new List<OutputMemberType>() { OutputMemberType.NoncontinuousBlocking }))
            {
                var plate1CrippleCount = outputMarks.Count(m => m.Face == PieceFace.Face5 && m.AttachedMemberType.Contains("Cripple"));
                var plateTwoCrippleCount = outputMarks.Count(m => m.Face == PieceFace.Face6 && m.AttachedMemberType.Contains("Cripple"));
                ignorePlateMarkingFace = plateTwoCrippleCount > plate1CrippleCount;

            }
            else if (member.MemberIsOfType(TopSideMembersMarkingTypes))
            {
                ignorePlateMarkingFace = false;
            }

            foreach (var outputMark in outputMarks)
            {
                var matchingMember = wall.GetAssemblyAllMemberList().FirstOrDefault(m => m.MemberRecordId == outputMark.MatchingId);
                if (matchingMember != null)
                {
                    var pieceDefinition = scheme.PartDefinitionList.FirstOrDefault(im => im.PartType == outputMark.AttachedMemberType);
                    string symbolMark = string.Empty;
                    if (_markingSpecialTypes.ContainsKey(outputMark.AttachedMemberType))
                    {
                        symbolMark = _markingSpecialTypes[outputMark.AttachedMemberType];
                    }

                    else if (pieceDefinition != null && !string.IsNullOrEmpty(pieceDefinition.MarkingSymbol))
                    {
                        symbolMark = pieceDefinition.MarkingSymbol;
                    }

                    var matchingPolygon = GetMemberPolygon(matchingMember, true);
                    var matchingPlanViewPolygon = GetMemberPolygon(matchingMember, false);

                    // A MultiPly attached member whose elevation X extent is larger than its width
                    // is skipped entirely.
                    if (matchingMember.MemberType.ToString().Equals(OutputMemberType.MultiPly.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        var matchingMemberMaxX = matchingPolygon.Right();
                        var matchingMemberMinX = matchingPolygon.Left();
                        var matchingMemberMaxY = matchingPolygon.Top();
                        var matchingMemberMinY = matchingPolygon.Bottom();

                        var actualLenghtX = matchingMemberMaxX - matchingMemberMinX;
                        var actualLenghtY = matchingMemberMaxY - matchingMemberMinY;

                        if (NumericComparisonHelper.IsGreaterThan(actualLenghtX, matchingMember.Width, Tolerance.Distance))
                        {
                            continue;
                        }
                    }
                    if (!string.IsNullOrEmpty(symbolMark) ||
                        (matchingMember.MemberType.ToString().Contains("Filler") && !matchingMember.MemberType.ToString().Contains("Cripple")) ||
                        matchingMember.MemberType.ToString().Contains("Packer") ||
                        matchingMember.MaterialCategory == "SheetMaterial")
                    {
                        if (!(outputMark.Face == PieceFace.Face5 && ignorePlateMarkingFace) &&
                           !(outputMark.Face == PieceFace.Face6 && !ignorePlateMarkingFace))
                        {
                            // The layout mark spans from the output mark's edge distance to that
                            // distance plus its width. It copies the attached-member flags, which
                            // decide the symbol rules that follow.
                            var mark1Reference = 1;
                            var markDistanceFromStart = outputMark.EdgeDistance;
                            var layoutMark = new LayoutPrintMark(mark1Reference, markDistanceFromStart, markDistanceFromStart + outputMark.Width, symbolMark, outputMark.MarkCategory);
                            layoutMark.AttachedMemberIsRaked = outputMark.AttachedMemberIsRaked;
                            layoutMark.AttachedMemberType = outputMark.AttachedMemberType;
                            layoutMark.AttachedMemberIsPost = outputMark.AttachedMemberIsPost;
                            layoutMark.AttachedMemberIsFlat = outputMark.AttachedMemberIsFlat;
                            layoutMark.MarkAttachedMemberExtents = outputMark.MarkAttachedMemberExtents;
                            layoutMark.AttachedMemberIsStaggered = outputMark.AttachedMemberIsStaggered;
                            layoutMark.AttachedMemberAlignment = outputMark.AttachedMemberAlignment;

                            var generateBoundaryMarks = GenerateBoundaryMarks(matchingMember, layoutMark, minMarkLocation, maxMarkLocation, scheme);
                            markingsForMember.AddRange(generateBoundaryMarks);
                        }
                    }
                }
            }

            return markingsForMember;
        }

        /// <summary>
        /// Produces the face-1 marks for one attachment; Member-category marks give nothing.
        /// Attachment text comes from the first rule that applies: half-stud for non-raked studs
        /// past either end of the range (pinned to that end); ":.5" or ":.75" for fillers, packers
        /// and sheet material; a post, staggered or flat symbol; the piece's part-definition
        /// symbol; then the built-in table. Other categories keep their copied text.
        /// </summary>
        private List<LayoutPrintMark> GenerateBoundaryMarks(IOutputMemberRecord piece, LayoutPrintMark mark, double minMarkLocation, double maxMarkLocation, XmlPanelScheme xmlPanelScheme)
        {
        
            var marksForSide = new List<LayoutPrintMark>();
            var markingLocationStart = mark.LocationX;
            var markingLocationEnd = mark.EndLocationX;
            PartDefinitionMember partDefinitionMember = xmlPanelScheme.PartDefinitionList.FirstOrDefault(m => m.PartType == piece.MemberType.ToString());

            if (mark.MarkCategory != OutputMarkCategory.Member)
            {
                var face1Reference = 1;
                LayoutPrintMark newMark = new LayoutPrintMark(mark);
                var face = face1Reference;
                newMark.Face = face;

                if (mark.MarkCategory == OutputMarkCategory.Attachment)
                {
                    if (!mark.AttachedMemberIsRaked && mark.AttachedMemberType.Equals("Stud") && NumericComparisonHelper.IsLessThan(markingLocationStart, minMarkLocation, Tolerance.Distance))
                    {
                        newMark.Text = RightHalfStudMark;
                        newMark.LocationX = minMarkLocation;
                    }
                    else if (!mark.AttachedMemberIsRaked && mark.AttachedMemberType.Equals("Stud") && NumericComparisonHelper.IsGreaterThan(markingLocationEnd, maxMarkLocation, Tolerance.Distance))
                    {
                        newMark.Text = LeftHalfStudMark;
                        newMark.EndLocationX = maxMarkLocation;
                    }
                    else if ((mark.AttachedMemberType.Contains("Filler") && !mark.AttachedMemberType.Contains("Cripple")) || mark.AttachedMemberType.Contains("Packer") || piece.MaterialCategory == "SheetMaterial")
                    {
                        // A span of 0.45 is within 0.1 of 0.5 and prints ":.5"; a span of 0.7 is
                        // within 0.1 only of 0.75 and prints ":.75". Other spans keep the symbol
                        // already on the mark.
                        if (NumericComparisonHelper.IsEqual(mark.EndLocationX - mark.LocationX, 0.5, fillerTolerance) || NumericComparisonHelper.IsEqual(mark.EndLocationX - mark.LocationX, filler3_4, fillerTolerance))
                        {
                            newMark.Text = NumericComparisonHelper.IsEqual(mark.EndLocationX - mark.LocationX, 0.5, fillerTolerance) ? ":.5" : ":.75";
                        }
                    }
                    else if (mark.AttachedMemberIsFlat || mark.AttachedMemberIsStaggered || mark.AttachedMemberIsPost)
                    {
                        newMark.Text = GenerateSymbolMark(piece, mark);
                    }
                    else if (partDefinitionMember != null && !string.IsNullOrEmpty(partDefinitionMember.MarkingSymbol))
                    {
                        newMark.Text = partDefinitionMember.MarkingSymbol;
                    }
                    else if (wallMemberMarkingSymbols.TryGetValue(mark.AttachedMemberType, out string memberSymbol))
                    {
                        newMark.Text = memberSymbol;
                    }

                }
               
                // This block runs unless the attachment is both raked and flat. Raked and post
                // attachments get an apostrophe prefix, which is not counted in the centred width
                // when it was already there. They also switch on extent marking, including on the
                // incoming mark.
                if (!mark.AttachedMemberIsRaked || !mark.AttachedMemberIsFlat)
                {
                    double pipeTextLength = newMark.Text.Length; 
                    if (mark.AttachedMemberIsRaked || mark.AttachedMemberIsPost)
                    {
                        const char memberOrientation = '\'';
                        if (!newMark.Text.Contains(memberOrientation.ToString()))
                        {
                            newMark.Text = $"{memberOrientation}{newMark.Text}";
                        }
                        else
                        {
                            pipeTextLength -= 1;
                        }

                        mark.MarkAttachedMemberExtents = true;
                    }

                    // With extents, pipes go at the span's ends and the text is centred on the
                    // original span, at one unit per character. A post from 20 to 23.5 with "'2x6"
                    // counts three characters and is centred at 21.75, running from 20.25 to
                    // 23.25, with pipes at 20 and 23.5.
                    if (mark.MarkAttachedMemberExtents)
                    {
                        marksForSide.AddRange(MarkPipeForMAttachmentExtents(newMark));

                        newMark.LocationX = ((mark.LocationX + mark.EndLocationX) / 2) - (pipeTextLength * 1 / 2);
                        newMark.EndLocationX = ((mark.LocationX + mark.EndLocationX) / 2) + (pipeTextLength * 1 / 2);
                    }
                }
               
                marksForSide.Add(newMark);
            }

            return marksForSide;
        }

        /// <summary>
        /// Checks against its own copy of the sheet type list, the same three types held in the
        /// sheathingTypes field.
        /// </summary>
        public static bool IsSheathing(IOutputMemberRecord memberRecord)
        {
            var sheathingTypes = new List<OutputMemberType>()
            {
                OutputMemberType.SheetInfo,
                OutputMemberType.Ceiling,
                OutputMemberType.Floor
            };

            return memberRecord.MemberIsOfType(sheathingTypes);
        }

        public static bool IsNullOrEmpty<T>(IEnumerable<T> list)
        {
            return list == null || list.Any() == false;
        }

        /// <summary>
        /// Copies each mark onto face 2 as a separate object, with position and text unchanged.
        /// </summary>
        private List<LayoutPrintMark> AddIntersectionMarksToSide2(IEnumerable<LayoutPrintMark> side1PrintMarks)
        {
            var printMarksForSide2 = new List<LayoutPrintMark>();

            foreach (var side1PrintMark in side1PrintMarks)
            {
                LayoutPrintMark newPrintMark = new LayoutPrintMark(side1PrintMark);
                newPrintMark.Face = 2;

                printMarksForSide2.Add(newPrintMark);
            }

            return printMarksForSide2;
        }

        /// <summary>
        /// Collects face-2 gaps: from the range start to the first mark, from each mark's end to
        /// the next mark's start, and from the last mark's end to the range end, or the whole range
        /// when there are no marks. The label goes one unit into the first gap wider than its
        /// length plus 2, with an apostrophe prefix and the PanelId category. With range 0 to 96,
        /// marks at 5–6 and 40–41 and label "W12", the first gap (5) is not wider than 5, so the
        /// label runs from 7 to 10.
        /// </summary>
        private bool TryAddPanelLabelOnEdge(IEnumerable<LayoutPrintMark> side2PrintMarks, string wallLabel, double minMarkLocation, double maxMarkLocation,
            out LayoutPrintMark wallLabelMark)
        {
            var printGaps = new Dictionary<double, double>();

            if (side2PrintMarks.Any())
            {
                var orderedMarkings = side2PrintMarks.OrderBy(s => s.LocationX).ToList();
                var firstMarkToStart = orderedMarkings.First().LocationX;
                printGaps.Add(minMarkLocation, firstMarkToStart - minMarkLocation);

                for (var index = 0; index < orderedMarkings.Count - 1; index++)
                {
                    var print = orderedMarkings[index];
                    var remainingSpace = orderedMarkings[index + 1].LocationX - print.EndLocationX;
                    printGaps.Add(print.EndLocationX, remainingSpace);
                }

                var lastMarkLocation = orderedMarkings.Last().EndLocationX;
                printGaps.Add(lastMarkLocation, maxMarkLocation - lastMarkLocation);
            }
            else
            {
                printGaps.Add(minMarkLocation, maxMarkLocation - minMarkLocation);
            }

            if (printGaps.Any(s => NumericComparisonHelper.IsLessThan(wallLabel.Length + 2, s.Value, Tolerance.Distance)))
            {
                var spaceFound = printGaps.First(s => NumericComparisonHelper.IsLessThan(wallLabel.Length + 2, s.Value, Tolerance.Distance));
                const char memberOrientation = '\'';

                wallLabelMark =  new LayoutPrintMark(2, (spaceFound.Key + 1), (spaceFound.Key + 1) + wallLabel.Length,
                    $"{memberOrientation}{wallLabel}", OutputMarkCategory.PanelId);

                return true;
            }

            wallLabelMark = null;
            return false;
        }
        #endregion
    }
}
