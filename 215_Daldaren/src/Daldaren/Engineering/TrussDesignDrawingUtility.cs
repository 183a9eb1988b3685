/*
 * Builds the drawing primitives for a truss elevation view from a truss profile and its design.
 * These include the jigging-origin cross, joint, member and repair labels, analog bearing and
 * node-fixity symbols, design and truss information text, bevel notes, max-height reference lines,
 * analog joints and members, and point-load arrows. Each drawing method appends Line, PolyLine,
 * Ellipse, TextString or MultiLineTextString primitives to a GroupPrimitive supplied by the
 * caller, tagged with masks taken from the FamilyType or DesignFamily families. Model points are
 * moved into structure coordinates by adding the profile's MessyOffset and CapOriginOffset.
 * DrawElevationDesignOverlays calls DrawLineIfOverMaxHeight first, and that result moves the text
 * column to the right. The only shared state is the lazily cached cap-and-base flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using LormeNix.Analogs;
using LormeNix.Analogs.Analysis;
using LormeNix.DisplayProperties;
using LormeNix.EntityTypes;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.Units;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;
using LormeNix.Settings;
using LormeNix.TrussBase;
using LormeNix.TrussDesignEngine;
using LormeNix.TrussHelper;

using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Utilities;
using Distance = LormeNix.DisplayProperties.UnitDisplayTypes.Distance; // the length display type
using Line = Daldaren.Shared.DrawingPrimitives.Line; // LormeNix.Geometry has a Line too

namespace Daldaren.Engineering
{
    public partial class TrussDesignDrawingUtility
    {
        /// <summary>
        /// Null means the setting has not been read yet. Once it holds a value, the getter keeps
        /// returning it.
        /// </summary>
        private static bool? _areCapAndBaseDrawnTogether = null;
        /// <summary>
        /// The first get copies ProgramSettings.ViewProperties.DisplayCapAndBase into the cache.
        /// After that, the getter never re-reads the setting, so a later settings change is seen
        /// only if the setter is called. The setter replaces the cached value for every later
        /// caller.
        /// </summary>
        public static bool AreCapAndBaseDrawnTogether
        {
            get
            {
                if (!_areCapAndBaseDrawnTogether.HasValue)
                {
                    _areCapAndBaseDrawnTogether = ProgramSettings.ViewProperties.DisplayCapAndBase;
                }
                return _areCapAndBaseDrawnTogether.Value;
            }
            set
            {
                _areCapAndBaseDrawnTogether = value;
            }
        }

        /// <summary>
        /// Draws an X at the design's jigging origin: four segments of length TolInchToInternal
        /// running out from the origin along the 45° and 135° lines. Nothing is drawn when
        /// trussDesign is null.
        /// </summary>
        internal static void DrawJiggingOrigin(GroupPrimitive buffer, ITrussProfile trussProfile, IDesignTruss trussDesign, DrawingBufferArgs args)
        {
            if (trussDesign != null)
            {
                // The combined offset that turns model coordinates into structure coordinates for
                // this profile. The same sum is used by the analog and load drawing below.
                FPoint capOriginOffset = trussProfile.MessyOffset + trussProfile.CapOriginOffset;
                FPoint jiggingOrigin = TrussHelperFactory.CreateTrussHelper(true).GetTrussInformation(trussDesign, -1).JiggingOrigin.ToStructurePoint(FPoint.NewInstance, capOriginOffset);
                LineEq lineDR = new LineEq(jiggingOrigin, (float)(Math.PI / 4));
                LineEq lineUR = new LineEq(jiggingOrigin, (float)(3 * Math.PI / 4));
                // Half-length of each diagonal. Each diagonal is built from two segments that meet
                // at the origin, so the full diagonal spans twice this value.
                float jigSize = Units.TolInchToInternal;
                // The positive and negative lengths give the two halves of the 45° diagonal, one
                // on each side of the origin.
                LineSeg snapDR_Start = lineDR.GetASegment(jiggingOrigin,    jigSize);
                LineSeg snapDR_End = lineDR.GetASegment(jiggingOrigin,    -jigSize);
                LineSeg snapUR_Start = lineUR.GetASegment(jiggingOrigin,   jigSize);
                LineSeg snapUR_End = lineUR.GetASegment(jiggingOrigin,   -jigSize);

                Mask mask = FamilyType.Elevation.MaskDetail(TrussElevationLineID.JiggingOrigin);
                // The last Line argument is true only when DrawingFlags is None, for example a
                // normal redraw. It is false for any other drawing context, such as rubber-band
                // buffering.
                buffer.Primitives.Add(new Line(mask, snapDR_Start.StartPoint, snapDR_Start.EndPoint, (args.DrawingFlags == DrawingBufferContextFlags.None)));
                buffer.Primitives.Add(new Line(mask, snapDR_End.StartPoint, snapDR_End.EndPoint, (args.DrawingFlags == DrawingBufferContextFlags.None)));
                buffer.Primitives.Add(new Line(mask, snapUR_Start.StartPoint, snapUR_Start.EndPoint, (args.DrawingFlags == DrawingBufferContextFlags.None)));
                buffer.Primitives.Add(new Line(mask, snapUR_End.StartPoint, snapUR_End.EndPoint, (args.DrawingFlags == DrawingBufferContextFlags.None)));
            }
        }

        /// <summary>
        /// Chooses one joint source and labels it. AnalogModel joints are used only on the
        /// WindowsDesktop configuration, and only when that model and its joint list exist.
        /// Otherwise the AnalysisModel joints are used if present. If neither source is available,
        /// nothing is drawn.
        /// </summary>
        internal static void DrawJointLabels(GroupPrimitive buffer, ITrussProfile trussProfile, IDesignTruss trussDesign, float defaultMaterialDepth, DrawingBufferArgs args)
        {
            if (trussDesign != null)
            {
                // The drawer is built before the source is chosen, because both branches label
                // through the same profile and default material depth.
                JointLabelDrawer jointLabelDrawer = new JointLabelDrawer(trussProfile, defaultMaterialDepth);
                if (trussDesign.AnalogModel != null && trussDesign.AnalogModel.Joints != null &&
                    ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.WindowsDesktop))
                {
                    jointLabelDrawer.DrawJointLabels(buffer, trussDesign.AnalogModel.Joints, args);
                }
                else if (trussDesign.AnalysisModel != null && trussDesign.AnalysisModel.Joints != null)
                {
                    jointLabelDrawer.DrawJointLabels(buffer, trussDesign.AnalysisModel.Joints, args);
                }
            }
        }

        /// <summary>
        /// Labels every wood member that has a reference segment, optionally showing one label per
        /// duplicated name. Every label that is drawn is registered as a collider, and collision is
        /// resolved once at the end. The whole set is processed in one pass, so labels from
        /// different groups can still push each other apart.
        /// </summary>
        internal static void DrawMemberLabels(GroupPrimitive gp, ITrussProfile trussProfile, bool isDetailedTruss, ViewType viewType, DrawingBufferArgs args)
        {
            // Only members with a reference segment are kept. Later steps call Length, MidPoint
            // and IsVertical on that segment without checking it.
            List<TrussDesignWoodMember> allWoodMembers = trussProfile.TrussDesignEntities.Filter<TrussDesignWoodMember>(true, (mem) => { return mem.ReferenceSegment != null; }).ToList();
            // When no member qualifies, the method returns before RunCollision, so nothing is
            // added to gp.
            if (allWoodMembers == null || allWoodMembers.IsEmpty())
                return;

            List<ICauseTextCollision> labelColliders = new List<ICauseTextCollision>();

            // If the job cannot supply these settings as this type, the cast yields null and the
            // else branch draws all labels.
            DisplayTrussElevationMemberLabelSettings memberLabelSettings = trussProfile.ContainingJob.CreatePropertiesFromType(typeof(DisplayTrussElevationMemberLabelSettings)) as DisplayTrussElevationMemberLabelSettings;
            // Detailed trusses follow the floor flag and all others follow the roof flag. For
            // example, SuppressDuplicateIDsFloor true with SuppressDuplicateIDsRoof false
            // suppresses duplicates on detailed trusses only.
            if (memberLabelSettings != null && 
                (((bool)memberLabelSettings.SuppressDuplicateIDsFloor && isDetailedTruss)
                || ((bool)memberLabelSettings.SuppressDuplicateIDsRoof && !isDetailedTruss)))
            {
                //suppress duplicates is on
                //group main chords so that we only get 1 each even if we have top chord A and A(1) or something
                //filter out members with no reference segment
                var groups = allWoodMembers.GroupBy(mem => mem.EntityName)
                                           .OrderByDescending(group => group.Count())
                                           .ThenByDescending(group => group.FirstOrDefault().ReferenceSegment.Length());
                // Groups are visited largest first. Ties are broken by the longer reference
                // segment of each group's first member, so labels are drawn and registered in that
                // order.
                foreach (var memberGroup in groups)
                {
                    var firstItemOfGroup = memberGroup.First();
                    var entityTypeMember = firstItemOfGroup.Member.EntityMemberType;
                    // Only the first member of the group is tested, so the whole group follows its
                    // type. Hip rafters, kingposts vertical within ToleranceAngle, any web member,
                    // King, NailerVariable and members whose default type is GableNailer get a
                    // single label. Every other group gets all of its labels.
                    if (entityTypeMember == EntityTypeMember.HipRafter || (entityTypeMember == EntityTypeMember.Kingpost && firstItemOfGroup.ReferenceSegment.IsVertical(Units.ToleranceAngle)) ||
                        firstItemOfGroup is TrussDesignWebMember || entityTypeMember == EntityTypeMember.King || entityTypeMember == EntityTypeMember.NailerVariable ||
                        firstItemOfGroup.Member.DefaultEntityTypeMember == LormeNix.EntityTypes.EntityTypeMember.GableNailer)
                    {
                        // Picks the member whose reference-segment midpoint has the smallest X.
                        // For midpoints at X = 30, 10 and 50, the member at 10 is labelled.
                        var memberToUse = memberGroup.OrderBy(m => m.ReferenceSegment.MidPoint.X).First();
                        //draw actual centered label of middle-most piece of member design
                        GroupPrimitive labelPrimitive;
                        FPoint pt;
                        memberToUse.DrawMemberLabel(gp, viewType, memberToUse.GetPolygon(), args, out labelPrimitive, out pt);
                        // The collider keeps the label primitive, the member's reference segment
                        // and the point returned by DrawMemberLabel, which RunCollision uses to
                        // move overlapping labels.
                        labelColliders.Add(new MemberLabelCollisionObject(labelPrimitive, memberToUse.ReferenceSegment, pt));
                    }
                    else
                    {
                        //draw all labels
                        DrawAllMemberLabels(gp, trussProfile, viewType, args, memberGroup, labelColliders);
                    }
                }
            }
            else
            {
                //draw all labels
                DrawAllMemberLabels(gp, trussProfile, viewType, args, allWoodMembers, labelColliders);
            }

            //run collision on all labels at the end
            MemberLabelCollisionObject.RunCollision(labelColliders);
        }

        /// <summary>
        /// Labels every repair scab from its notched polygon, passing whether the scab sits on the
        /// bottom chord. It then labels every repair gusset from its polygon. These labels are not
        /// registered for collision, and the returned primitive and point are discarded.
        /// </summary>
        internal static void DrawRepairLabels(GroupPrimitive gp, ITrussProfile trussProfile, bool isDetailedTruss, ViewType viewType, DrawingBufferArgs args)
        {
            List<TrussDesignRepairScab> allWoodMembers = trussProfile.TrussDesignEntities.Filter<TrussDesignRepairScab>(true, (mem) => { return mem != null; }).ToList();
            List<TrussDesignRepairGusset> allGussets = trussProfile.TrussDesignEntities.Filter<TrussDesignRepairGusset>(true, (gus) => { return gus != null; }).ToList();
            foreach (TrussDesignRepairScab mem in allWoodMembers)
            {
                GroupPrimitive labelPrimitive;
                FPoint pt;
                mem.DrawMemberLabel(gp, viewType, mem.NotchedPolygon(),args, mem.RepairScab.IsOnBottomChord, out labelPrimitive, out pt);
            }
            foreach (TrussDesignRepairGusset gus in allGussets)
            {
                // The label text is reset from EntityName before drawing, so the gusset shows its
                // current name.
                gus.UpdateLabelText(gus.EntityName); //copied logic for repair gusset update name on drawbuffer
                GroupPrimitive labelPrimitive;
                FPoint pt;
                gus.DrawGussetLabel(gp, viewType, gus.Polygon,args ,out labelPrimitive, out pt);
            }
        }

        /// <summary>
        /// Draws one label per member and registers a collider for each one. Field-gap members are
        /// skipped only when the profile is foldable and drawn folded down. Non-foldable profiles
        /// leave areMembersFoldedDown false, so every member passed in is labelled.
        /// </summary>
        private static void DrawAllMemberLabels(GroupPrimitive gp, ITrussProfile trussProfile, ViewType viewType, DrawingBufferArgs args,
            IEnumerable<TrussDesignWoodMember> members, List<ICauseTextCollision> labelColliders)
        {
            var foldable = trussProfile as IFoldableTrussProfile;
            bool areMembersFoldedDown = foldable != null && !foldable.DrawFoldableMembersFoldedUp;
            foreach (var member in members.Where(m => !areMembersFoldedDown || !TrussDesignWoodMember.UseAsFieldGapMember(m.Member)))
            {
                GroupPrimitive labelPrimitive;
                FPoint pt;
                member.DrawMemberLabel(gp, viewType, member.GetPolygon(), args,out labelPrimitive, out pt);
                labelColliders.Add(new MemberLabelCollisionObject(labelPrimitive, member.ReferenceSegment, pt));
            }
            return;
        }

        /// <summary>
        /// For each analysis joint fixed in at least one of X, Y or Z, draws a bearing symbol. On
        /// the WindowsDesktop configuration it also draws the fixity glyph. DrawAnalogBearing
        /// itself returns early for joints that are not bearings. Nothing is drawn without a design
        /// or an analysis model.
        /// </summary>
        internal static void DrawAnalog(GroupPrimitive gp, ITrussProfile trussProfile, IDesignTruss trussDesign)
        {
            if (trussDesign != null && trussDesign.AnalysisModel != null)
            {
                // Draw node layouts
                foreach (IEngrJoint jntPtr in trussDesign.AnalysisModel.Joints)
                {
                    // Only joints that have fixity are considered for drawing...
                    if (jntPtr.IsFixedX || jntPtr.IsFixedY || jntPtr.IsFixedZ)
                    {
                        DrawAnalogBearing(gp, jntPtr, trussProfile);
                        if (ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.WindowsDesktop))
                        {
                            DrawAnalogNodeFixity(gp, jntPtr, trussProfile);
                        }
                    }
                }
            }
        }

        //draws loads and trussdesigninformation text on elevation view of truss profile
        public static void DrawElevationDesignOverlays(GroupPrimitive gp, ITrussProfile trussProfile, IDesignTruss trussDesign)
        {
            // These settings supply the font size and name for the design-information,
            // truss-information and bevel-note text blocks below.
            ILabelSettings settings = trussProfile.ContainingJob.CreatePropertiesFromType(typeof(DisplayTrussElevationDesignInformationLabelSettings)) as ILabelSettings;

            // Foldable profiles pass true to the extents call, so the text column is placed
            // against the extents computed for that case.
            bool isDetailedGreenFoldedMemberTruss = trussProfile is IFoldableTrussProfile;
            FRect extents = trussProfile.GetElevationViewExtents(true, isDetailedGreenFoldedMemberTruss);
            // The design and truss information blocks stack downward from the top of the extents.
            // Each block that is added lowers y by its own world height.
            float y = extents.Top;

            // When DrawLineIfOverMaxHeight draws height lines, this offset moves the text to the
            // right of extents.Right. Linked ITrusses, including cap-only and base-only links, use
            // 4 × TolTwelveInchToInternal. Every other case uses 2 ×.
            float maxHeightOffset = 0.0f;  //0 normally
            if (DrawLineIfOverMaxHeight(gp, trussProfile))
            {
                if (trussProfile is TrussDesignITruss)
                {
                    TrussDesignITruss.ModelLinkageStatus linkageStatus = (trussProfile as TrussDesignITruss).ModelLinkageEnum;
                    switch (linkageStatus)
                    {
                        case TrussDesignITruss.ModelLinkageStatus.Linked:
                        case TrussDesignITruss.ModelLinkageStatus.LinkedCapOnly:
                        case TrussDesignITruss.ModelLinkageStatus.LinkedBaseOnly:
                            maxHeightOffset = 4.0f * Units.TolTwelveInchToInternal;
                            break;
                        default:
                            maxHeightOffset = 2.0f * Units.TolTwelveInchToInternal;
                            break;
                    }
                }
                else
                {
                    //not a configuration we recognize
                    maxHeightOffset = 2.0f * Units.TolTwelveInchToInternal;
                }
            }

            //draw desing info labels(if we have engineering truss design)
            if (trussProfile.ModeledTrussFrame().TrussIsDesigned())
            {
                // Each design-info entry carries its text and a TextType. The TextType picks the
                // text mask, while the block mask stays TrussDesignMaxDesignValues.
                var designInfoLines = TrussDesignEngineUtility.GetDesignInfoText(trussProfile.ModeledTrussFrame());
                Mask mask = FamilyType.DesignInformation.MaskDetail(TrussElevationDesignInformation.TrussDesignMaxDesignValues);

                foreach (var line in designInfoLines)
                {
                    var lines = DesignInfoUtility.BreakIntoMultipleLines(line.Text).ToList();
                    // Stays default if TextType is none of Regular, Warning or Error.
                    Mask textMask = default(Mask);
                    switch (line.TextType)
                    {
                        case TextInfoType.Regular:
                            textMask = FamilyType.DesignInformation.MaskDetail(TrussElevationDesignInformation.TrussDesignMaxDesignValues);
                            break;

                        case TextInfoType.Warning:
                            textMask = DesignFamily.State.MaskDetail(DesignStateLineIDs.DpemConnectorBailoutWarning);
                            break;

                        case TextInfoType.Error:
                            textMask = DesignFamily.State.MaskDetail(DesignStateLineIDs.TrussFailedDesignCode);
                            break;
                    }
                    var mlt = new MultiLineTextString(mask, settings.Font.Size, new PointF(extents.Right + maxHeightOffset, y), lines, 0,
                            System.Drawing.FontStyle.Regular, TextJustificationStyles.Left, settings.Font.Name, textMask);

                    // Only blocks that produced text strings are added and move y down, so empty
                    // entries leave no gap.
                    if (mlt.TextStrings.Any())
                    {
                        gp.Primitives.Add(mlt);
                        // Snapping is turned off so the information text cannot become a snap
                        // target.
                        mlt.SnapTypes = Primitive.SnapType.None;
                        y -= mlt.WorldBounds().Height;
                    }
                }
            }

            //draw truss info labels(they are drawn even after the truss has been unset)
            if (trussDesign != null)
            {
                // A six-inch gap separates the design information from the truss information. This
                // block runs whenever trussDesign exists, even when the truss is not designed.
                y -= Units.TolSixInchToInternal;

                var trussInfoLines = TrussDesignEngineUtility.GetTrussInfoText(trussProfile.ModeledTrussFrame());

                Mask mask = FamilyType.DesignInformation.MaskDetail(TrussElevationDesignInformation.TrussDesignMemberMaterials);
                Mask textMask = FamilyType.DesignInformation.MaskDetail(TrussElevationDesignInformation.TrussDesignMemberMaterials);

                List<string> materialsWithDifferentThickness;
                // The check runs once for the whole design and fills the list with the names of
                // materials whose thickness differs.
                bool addThicknessWarning = TrussDesignEngineUtility.HasInconsistentMaterialThickness(trussDesign, out materialsWithDifferentThickness);

                foreach (var line in trussInfoLines)
                {
                    var lines = DesignInfoUtility.BreakIntoMultipleLines(line.Text).ToList();
                    var mlt = new MultiLineTextString(mask, settings.Font.Size, new PointF(extents.Right + maxHeightOffset, y), lines, 0,
                            System.Drawing.FontStyle.Regular, TextJustificationStyles.Left, settings.Font.Name, textMask);

                    // The thickness check runs once for the whole design. Only the first regular
                    // line gets the warning when mismatches are found.
                    if (line.TextType == TextInfoType.Regular && addThicknessWarning)
                    {
                        string warningText = Strings.Text(Strings.ID.InconsistentMemberThicknesses);
                        // The line reads the localized heading, a colon, then the names joined by
                        // commas, for example heading + ": A, B".
                        warningText += ": " + string.Join(", ", materialsWithDifferentThickness);
                        Mask warningTextMask = FamilyType.Elevation.MaskDetail(TrussElevationLineIdExt.InconsistentThicknessMembers);
                        mlt.AddNewLine(warningText, settings.Font.Size, System.Drawing.FontStyle.Regular, settings.Font.Name, warningTextMask);
                        // Clearing the flag keeps the warning to the first Regular line. Later
                        // Regular lines draw plainly.
                        addThicknessWarning = false;
                    }

                    if (mlt.TextStrings.Any())
                    {
                        gp.Primitives.Add(mlt);
                        mlt.SnapTypes = Primitive.SnapType.None;
                        y -= mlt.WorldBounds().Height;
                    }
                }
            }

            //draw bevel notes
            if (trussProfile != null)
            {
                // Bevel notes are placed near the top-left of the extents using the fixed offsets
                // below. They do not read or change y, so they are independent of the two stacked
                // blocks.
                var bevelNotesLines = getBevelNotes(trussProfile);
                if (bevelNotesLines != null && bevelNotesLines.Any())
                {
                    Mask mask = FamilyType.DesignInformation.MaskDetail(TrussElevationDesignInformation.TrussDesignMemberBevelNote);
                    Mask textMask = FamilyType.DesignInformation.MaskDetail(TrussElevationDesignInformation.TrussDesignMemberBevelNote);

                    // Raw offsets in drawing units from the left edge and the top of the extents.
                    float xOffset = 1.2f;
                    float yOffset = 2.8f;

                    var mlt = new MultiLineTextString(mask, settings.Font.Size, new PointF(extents.Left + xOffset, extents.Top - yOffset), bevelNotesLines, 0,
                        System.Drawing.FontStyle.Regular, TextJustificationStyles.Left, settings.Font.Name, textMask);

                    gp.Primitives.Add(mlt);
                    mlt.SnapTypes = Primitive.SnapType.None;
                }
            }
        }

        /// <summary>
        /// Builds bevel-note lines for chord members that have a member material and a mitre long.
        /// Each member's EntityName is listed under the heading of every HasSpecifiedBevel test
        /// that passes. Both top-chord tests add to the same heading. The method returns null when
        /// the profile or its entities are null, or when no test passes.
        /// </summary>
        public static List<string> getBevelNotes(ITrussProfile trussProfile)
        {
            if(trussProfile?.Entities == null)
                return null;

            ///used to track member labels with bevel angles & what type they are
            Dictionary<string, List<string>> memLabels = new Dictionary<string, List<string>>();

            // These flags are fixed values passed as arguments to HasSpecifiedBevel. The out
            // values are overwritten by each call and never read afterwards.
            bool applyBevel = true;
            //Chords only
            bool topChord = false;
            bool bottomChord = true;
            bool isRightEnd = false;
            //Default constructed values:
            float bevelAngle = 0.0f;
            float bevelDepth = 0.0f;
            BevelAngleDisplayMethod bevelAngleDisplayMethod = BevelAngleDisplayMethod.Undefined;

            // Only chord members are considered. Web and other wood members are skipped by the
            // type test below.
            foreach (TrussDesignWoodMember member in trussProfile.Entities.Filter<TrussDesignWoodMember>(true).ToList())
            {
                if (member is TrussDesignChordMember)
                {
                    IWoodMember woodMember = member.Member as IWoodMember;

                    if (woodMember != null && (woodMember.Piece as Piece).Material is IMemberMaterial)
                    {
                        //Get mitreLong
                        IMitreLong mitreLong = woodMember.MitreLong;
                        //Can only do this is a MITRE LONG is present (bevel is determined at a MITRE LONG joint)

                        if (mitreLong != null)
                        {
                            // The member label recorded under each heading whose bevel test
                            // passes.
                            string memberLabel = member.EntityName;
                            
                            //Bottom Chord - Left End External
                            if (mitreLong.HasSpecifiedBevel(applyBevel, bottomChord, out bevelAngle, out bevelDepth, out bevelAngleDisplayMethod))
                            {
                                // The list for a heading is created the first time that heading is
                                // needed, then the label is appended.
                                if (!memLabels.ContainsKey(Strings.Text(Strings.ID.BevelNotesBottomChordLeftEnd)))
                                    memLabels[Strings.Text(Strings.ID.BevelNotesBottomChordLeftEnd)] = new List<string>();
                                memLabels[Strings.Text(Strings.ID.BevelNotesBottomChordLeftEnd)].Add(memberLabel);
                            }

                            //Bottom Chord - Right End External
                            if (mitreLong.HasSpecifiedBevel(applyBevel, isRightEnd, out bevelDepth, out bevelAngle, out bevelAngleDisplayMethod))
                            {
                                if (!memLabels.ContainsKey(Strings.Text(Strings.ID.BevelNotesBottomChordRightEnd)))
                                    memLabels[Strings.Text(Strings.ID.BevelNotesBottomChordRightEnd)] = new List<string>();
                                memLabels[Strings.Text(Strings.ID.BevelNotesBottomChordRightEnd)].Add(memberLabel);
                            }
                            
                            //Top Chord - Left End External
                            if (mitreLong.HasSpecifiedBevel(topChord, bottomChord, out bevelDepth, out bevelAngle, out bevelAngleDisplayMethod))
                            {
                                if (!memLabels.ContainsKey(Strings.Text(Strings.ID.BevelNotesTopChord)))
                                    memLabels[Strings.Text(Strings.ID.BevelNotesTopChord)] = new List<string>();
                                memLabels[Strings.Text(Strings.ID.BevelNotesTopChord)].Add(memberLabel);
                            }
                                
                            //Top Chord - Right End External
                            if (mitreLong.HasSpecifiedBevel(topChord, isRightEnd, out bevelDepth, out bevelAngle, out bevelAngleDisplayMethod))
                            {
                                if (!memLabels.ContainsKey(Strings.Text(Strings.ID.BevelNotesTopChord)))
                                    memLabels[Strings.Text(Strings.ID.BevelNotesTopChord)] = new List<string>();
                                memLabels[Strings.Text(Strings.ID.BevelNotesTopChord)].Add(memberLabel);
                            }

                        }
                    }
                }
            }
            //We have no bevel notes to add
            if(!memLabels.Any())
                return null;

            //return list of text to be displayed
            List<string> returnValue = new List<string>();

            // Each heading produces two lines: the heading followed by a colon, then an indented,
            // comma-joined list of labels. For example, labels A and B give "Heading:" and "  A,
            // B".
            foreach (var memlabelKVpair in memLabels)
            {
                if (memlabelKVpair.Value.Any())
                {
                    returnValue.Add(memlabelKVpair.Key + ":");
                    returnValue.Add("  " + string.Join(", ", memlabelKVpair.Value));
                }
            }

            return returnValue;
        }


        /// <summary>
        /// Draws max-height lines only for engineering trusses, and only when the full truss height
        /// exceeds a limit greater than zero. A limit of zero is ignored in the comparison. For
        /// example, a truss limit of 144 with no shipping limit and a height of 150 draws the lines
        /// and returns true. A height of 140 returns false.
        /// </summary>
        public static bool DrawLineIfOverMaxHeight(GroupPrimitive gp, ITrussProfile trussProfile)
        {
            if (trussProfile.HasEngineeringTruss())
            {
                ITrussHelper trussHelper = TrussHelperFactory.CreateTrussHelper(true);
                if (trussHelper != null)
                {
                    float maxTrussHeight;
                    float maxShippingHeight;
                    trussHelper.GetMaxHeightSettings(out maxTrussHeight, out maxShippingHeight, trussProfile.ModeledTrussFrame());
                    // Both limits are converted with DistanceFromSuite, as the member extents are
                    // in GetFullTrussHeight, so the comparison uses one unit system.
                    maxTrussHeight = (float)UnitsFactory.DefaultInstance.DistanceFromSuite(maxTrussHeight);
                    maxShippingHeight = (float)UnitsFactory.DefaultInstance.DistanceFromSuite(maxShippingHeight);

                    float trussBottom, trussTop;

                    // The full height is the distance from the lowest to the highest member point.
                    // trussBottom is also returned because the lines are drawn relative to it.
                    float trussHeightToCompare = GetFullTrussHeight(trussProfile, out trussBottom, out trussTop);

                    if ((trussHeightToCompare > maxTrussHeight && maxTrussHeight > 0f) ||
                       (trussHeightToCompare > maxShippingHeight && maxShippingHeight > 0f))
                    {
                        DrawMaxHeightLinesHelper(trussProfile, trussHeightToCompare, trussBottom, maxTrussHeight, maxShippingHeight, gp);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Scans every member of the design, skipping members with an infinite end and polygons of
        /// three or fewer points. It tracks the highest and lowest Y and returns top minus bottom.
        /// If no member qualifies, the extremes stay at float.MinValue and float.MaxValue and the
        /// difference overflows to negative infinity, so no limit comparison passes.
        /// </summary>
        private static float GetFullTrussHeight(ITrussProfile trussProfile, out float trussBottom, out float trussTop)
        {
            //Get truss height
            trussTop = float.MinValue;
            trussBottom = float.MaxValue;
            // Non-foldable profiles are always measured as fabricated, so every member counts with
            // its own polygon.
            bool fabricatedView = true;

            if (trussProfile is IFoldableTrussProfile)
            {
                fabricatedView = ((IFoldableTrussProfile)trussProfile).DrawFoldableMembersFoldedUp;
            }
            foreach (ITrussMember member in trussProfile.ModeledTrussFrame().TrussDesign.Pieces.Members.AllPieces())
            {
                if (!member.HasInfiniteEnd)
                {
                    Polygon2D p = member.Polygon;

                    if (p.Count > 3)
                    {
                        // In the folded-down view, field-gap members are left out. Foldable wood
                        // members are measured by their folded-down polygon instead.
                        if (fabricatedView || !TrussDesignWoodMember.UseAsFieldGapMember(member))
                        {
                            if (!fabricatedView && member is IWoodMember && ((IWoodMember)member).IsFoldableMember && member is IFoldableMember)
                            {
                                p = ((IFoldableMember)member).GetFoldedDownPolygon2D(p);
                            }

                            float yMax = (float)UnitsFactory.DefaultInstance.DistanceFromSuite(p.Max(pt => pt.Y));
                            float yMin = (float)UnitsFactory.DefaultInstance.DistanceFromSuite(p.Min(pt => pt.Y));

                            if (yMax > trussTop)
                                trussTop = yMax;
                            if (yMin < trussBottom)
                                trussBottom = yMin;
                        }
                    }
                }
            }
            // The same offset is added to both ends, so the returned height is unchanged. Only the
            // bottom moves into the profile's drawing position, where the lines are placed.
            float toOriginYOffset = trussProfile.MessyOffset.Y;
            trussBottom = trussBottom + toOriginYOffset;
            trussTop = trussTop + toOriginYOffset;
            return (trussTop - trussBottom);
        }

        /// <summary>
        /// Decides which limit lines to draw. Truss limit 144, shipping 168, height 150 gives the
        /// truss line only. Truss limit 168, shipping 144, height 150 gives the shipping line only.
        /// Height 200 against both gives both lines. Equal limits give the truss line only. A zero
        /// shipping limit gives the truss line, and a zero truss limit gives the shipping line.
        /// </summary>
        private static void DrawMaxHeightLinesHelper(ITrussProfile trussProfile, float fullTrussHeight, float trussBottom, float maxTrussHeight, float maxShippingHeight, GroupPrimitive gp)
        {
            bool drawMaxTrussHeight = false;
            bool drawMaxShippingHeight = false;
            if ((maxShippingHeight == 0 && fullTrussHeight > maxTrussHeight) ||
                (maxTrussHeight == maxShippingHeight ||
                (fullTrussHeight > maxTrussHeight && fullTrussHeight < maxShippingHeight)))
            {
                drawMaxTrussHeight = true;
            }
            else if ((maxTrussHeight == 0 && fullTrussHeight > maxShippingHeight ||
                fullTrussHeight > maxShippingHeight && fullTrussHeight < maxTrussHeight))
            {
                drawMaxShippingHeight = true;
            }
            else
            {
                drawMaxTrussHeight = true;
                drawMaxShippingHeight = true;
            }
            DrawMaxHeightLines(trussProfile, maxTrussHeight, maxShippingHeight, trussBottom, gp, drawMaxTrussHeight, drawMaxShippingHeight);
        }

        //helper method for Draw Max truss height and shipping height: takes an additional paramater to determine if we should draw a line
        private static void DrawMaxHeightLines(ITrussProfile trussProfile, float maxTrussHeight, float maxShippingHeight, float trussBottom, GroupPrimitive gp, bool shouldDrawMaxTrussHeight, bool shouldDrawMaxShippingHeight)
        {
            // Draws the selected lines horizontally at trussBottom plus each limit, from x = 0 to
            // the full truss length. Each line has its label at its right end.
            var design = trussProfile.ModeledTrussFrame().TrussDesign;

            // Length is span plus both overhangs. For example, a span of 240 with overhangs of 12
            // and 12 gives 264 before unit conversion.
            float xmax = (float)UnitsFactory.DefaultInstance.DistanceFromSuite(design.Span + design.LeftEnd.Overhang.OverhangLength + design.RightEnd.Overhang.OverhangLength);

            Mask mask = FamilyType.Elevation.MaskDetail(TrussElevationLineIdExt2.MaxTrussHeight);
            Mask maxShippingMask = FamilyType.Elevation.MaskDetail(TrussElevationLineIdExt2.MaxShippingHeight);
            bool drawLinesOnTop = false;
            // When both lines are drawn and the limits differ by less than this value, the label
            // of the higher line is raised by it so the two labels do not overlap. The truss label
            // wins a tie.
            const float TextCutoff = 0.6f;
            if (shouldDrawMaxTrussHeight & shouldDrawMaxShippingHeight)
            {
                if (Math.Abs(maxTrussHeight - maxShippingHeight) < TextCutoff)
                {
                    drawLinesOnTop = true;
                }
            }

            //for max truss height and shipping height: check to ensure we should be drawing the lines first
            if (shouldDrawMaxTrussHeight)
            {
                // The limit is treated as inches and converted back to internal units for the
                // Distance display. The label reads the localized name, " = ", then the formatted
                // distance.
                string maxText1 = Strings.Text(Strings.ID.MaxTrussHeightLineExt) + " = " + new Distance(UnitsFactory.DefaultInstance.DistanceToInternal(maxTrussHeight, Units.LengthUnits.Inches));

                Line maxLine = new Line(mask, new PointF(0.0f, trussBottom + maxTrussHeight), new PointF(xmax, trussBottom + maxTrussHeight))
                {
                    DrawOrderHint = Primitive.DrawingOrderHint.ExtendedBase
                };
                FPoint textPoint;
                // For example, truss limit 144.4 and shipping limit 144.0 are within the cutoff,
                // so the truss label is raised by 0.6 and the shipping label stays on its line.
                if (drawLinesOnTop && maxTrussHeight >= maxShippingHeight)
                {
                    textPoint = new FPoint(maxLine.End.X, maxLine.End.Y + TextCutoff);
                }
                else
                {
                    textPoint = new FPoint(maxLine.End.X, maxLine.End.Y);
                }

                // A fixed text height of 0.3 with no rotation, anchored at the line's right end.
                TextString maxText1Str = new TextString(mask, 0.3f, textPoint, maxText1, 0.0f);

                gp.Primitives.Add(maxLine);
                gp.Primitives.Add(maxText1Str);

            }

            if (shouldDrawMaxShippingHeight)
            {
                string maxText2 = Strings.Text(Strings.ID.MaxShippingHeightLineExt) + " = " + new Distance(UnitsFactory.DefaultInstance.DistanceToInternal(maxShippingHeight, Units.LengthUnits.Inches));


                Line maxLine2 = new Line(maxShippingMask, new PointF(0.0f, trussBottom + maxShippingHeight), new PointF(xmax, trussBottom + maxShippingHeight))
                {
                    DrawOrderHint = Primitive.DrawingOrderHint.ExtendedBase
                };
                FPoint textPoint2;
                // A strict greater-than is used here, so on equal limits only the truss label from
                // the block above is raised.
                if (drawLinesOnTop && maxShippingHeight > maxTrussHeight)
                {
                    textPoint2 = new FPoint(maxLine2.End.X, maxLine2.End.Y + TextCutoff);
                }
                else
                {
                    textPoint2 = new FPoint(maxLine2.End.X, maxLine2.End.Y);
                }

                TextString maxText2Str = new TextString(maxShippingMask, 0.3f, textPoint2, maxText2, 0.0f);

                gp.Primitives.Add(maxLine2);
                gp.Primitives.Add(maxText2Str);
            }

        }

        /// <summary>
        /// Draws a support symbol at an analog joint. It draws only when the joint, its lead analog
        /// joint, or that lead joint's master joint is a bearing. Gravity bearings get two
        /// diverging lines. Other bearings get a triangle, poly1, with its apex on the joint, plus
        /// an outline, poly2, whose shape depends on which axes are fixed.
        /// </summary>
        private static void DrawAnalogBearing(GroupPrimitive gp, IEngrJoint engrJoint, ITrussProfile trussProfile)
        {
            // The method returns when neither the joint nor its lead joint is a bearing and the
            // lead joint has no bearing master joint. A bearing master alone is enough to
            // continue.
            if (engrJoint.JointType.IsBearing == false && engrJoint.LeadAnalogJoint.JointType.IsBearing == false)
            {
                if (engrJoint.LeadAnalogJoint.MasterJoint == null ||
                    (engrJoint.LeadAnalogJoint.MasterJoint != null && engrJoint.LeadAnalogJoint.MasterJoint.JointType.IsBearing == false))
                {
                    return;
                }
            }

            Mask maskPrimary = FamilyType.Elevation.MaskDetail(DisplayDesignDiagramsInformation.Bearing);
            Mask maskSecondary = FamilyType.Elevation.MaskDetail(DisplayDesignDiagramsInformation.TrussDrawAnalog);

            PointF capOriginOffset = (trussProfile.MessyOffset + trussProfile.CapOriginOffset);
            // The symbol's main length is 3 ft and its cross size is 2 ft, both converted to
            // internal units.
            float size = UnitsFactory.DefaultInstance.DistanceToInternal(3, Units.LengthUnits.Feet);
            float sub_size = UnitsFactory.DefaultInstance.DistanceToInternal(2, Units.LengthUnits.Feet);

            PointF sptPt = engrJoint.Point.ToStructurePoint((x, y) => new PointF(x, y), (FPoint)capOriginOffset);

            PointF[] poly1 = new PointF[3];
            PointF[] poly2 = new PointF[4];
            // Start Apex 
            poly1[0] = new PointF(sptPt.X, sptPt.Y);

            // With both X and Y fixed, the triangle points up at the joint with its base one size
            // below and sub_size wide. poly2 runs from half a sub_size outside each base corner,
            // down 0.75 × size at both ends.
            if (engrJoint.IsFixedX && engrJoint.IsFixedY) //both X & Y fixed
            {
                poly1[1].X = sptPt.X - sub_size / 2;
                poly1[1].Y = sptPt.Y - size;

                poly1[2].X = sptPt.X + sub_size / 2;
                poly1[2].Y = sptPt.Y - size;

                poly2[0].X = poly1[1].X - sub_size / 2;
                poly2[0].Y = poly1[1].Y - size * 0.75f;

                poly2[1].X = poly1[1].X - sub_size / 2;
                poly2[1].Y = poly1[1].Y;

                poly2[2].X = poly1[2].X + sub_size / 2;
                poly2[2].Y = poly1[2].Y;

                poly2[3].X = poly1[2].X + sub_size / 2;
                poly2[3].Y = poly1[2].Y - size * 0.75f;
            }
            else if (!engrJoint.IsFixedX && engrJoint.IsFixedY) // X is free Y is fixed
            {
                poly1[1].X = sptPt.X - sub_size / 2;
                poly1[1].Y = sptPt.Y - size;

                poly1[2].X = sptPt.X + sub_size / 2;
                poly1[2].Y = sptPt.Y - size;

                poly2[0].X = poly1[1].X;
                poly2[0].Y = poly1[1].Y - size / 2;

                poly2[1].X = poly1[1].X - sub_size / 2;
                poly2[1].Y = poly1[1].Y;

                poly2[2].X = poly1[2].X + sub_size / 2;
                poly2[2].Y = poly1[2].Y;

                poly2[3].X = poly1[2].X;
                poly2[3].Y = poly1[2].Y - size / 2;
            }
            else if (engrJoint.IsFixedX && !engrJoint.IsFixedY)// X is fixed Y is free
            {
                poly1[1].X = sptPt.X - size;
                poly1[1].Y = sptPt.Y + sub_size / 2;

                poly1[2].X = sptPt.X - size;
                poly1[2].Y = sptPt.Y - sub_size / 2;

                poly2[0].X = poly1[1].X - sub_size / 2;
                poly2[0].Y = poly1[1].Y;

                poly2[1].X = poly1[1].X;
                poly2[1].Y = poly1[1].Y + sub_size / 2;

                poly2[2].X = poly1[2].X;
                poly2[2].Y = poly1[2].Y - sub_size / 2;

                poly2[3].X = poly1[2].X - sub_size / 2;
                poly2[3].Y = poly1[2].Y;
            }

            // A gravity bearing on the joint or its lead joint is drawn as two lines from the
            // joint to (X + 4 ft, Y − 2 ft) and (X + 4 ft, Y + 2 ft). In this case the triangle
            // geometry built above is not used.
            if ((engrJoint.JointType.IsBearing && engrJoint.IsGravityBearing) || (engrJoint.LeadAnalogJoint.JointType.IsBearing && engrJoint.LeadAnalogJoint.IsGravityBearing))
            { // Draw a Simple Downward Directed Arrow

                float localX = UnitsFactory.DefaultInstance.DistanceToInternal(2, Units.LengthUnits.Feet);
                float localY = UnitsFactory.DefaultInstance.DistanceToInternal(4, Units.LengthUnits.Feet);
                Line l1 = new Line(maskPrimary, new PointF(sptPt.X, sptPt.Y), new PointF(sptPt.X + localY, sptPt.Y - localX))
                {
                    DrawOrderHint = Primitive.DrawingOrderHint.ExtendedBinaryOp,
                    Mask = maskSecondary
                };
                gp.Primitives.Add(l1);

                l1 = new Line(maskPrimary, new PointF(sptPt.X, sptPt.Y), new PointF(sptPt.X + localY, sptPt.Y + localX))
                {
                    DrawOrderHint = Primitive.DrawingOrderHint.ExtendedBinaryOp,
                    Mask = maskSecondary
                };
                gp.Primitives.Add(l1);
            }
            else
            {
                // The triangle and the poly2 outline are added as separate PolyLines. Only the
                // triangle passes true as the third constructor argument.
                PolyLine pl = new PolyLine(maskPrimary, poly1, true)
                {
                    DrawOrderHint = Primitive.DrawingOrderHint.ExtendedBinaryOp,
                    Mask = maskSecondary
                };
                gp.Primitives.Add(pl);

                pl = new PolyLine(maskPrimary, poly2)
                {
                    Mask = maskSecondary,
                    DrawOrderHint = Primitive.DrawingOrderHint.ExtendedBinaryOp
                };
                gp.Primitives.Add(pl);
            }
        }

        /// <summary>
        /// Draws a glyph for each axis at an analog joint. A fixed X is a 4.5 ft line to the left
        /// ending in a bar 2 × width long. A free X is an arrow of that length pointing right. Y
        /// follows the same pattern, with a bar below for fixed and an arrow upward for free. A
        /// free Z adds a circle and a small mark at its lower right.
        /// </summary>
        private static void DrawAnalogNodeFixity(GroupPrimitive gp, IEngrJoint jntPtr, ITrussProfile trussProfile)
        {
            Mask maskPrimary = FamilyType.Elevation.MaskDetail(TrussElevationLineID.JointsFixed);
            Mask maskSecondary =FamilyType.Elevation.MaskDetail(DisplayDesignDiagramsInformation.TrussDrawAnalog);

            PointF capOriginOffset = (trussProfile.MessyOffset + trussProfile.CapOriginOffset);
            float height = UnitsFactory.DefaultInstance.DistanceToInternal(4.5f, Units.LengthUnits.Feet);
            float width = UnitsFactory.DefaultInstance.DistanceToInternal(2.0f, Units.LengthUnits.Feet);
            PointF sptPt = jntPtr.Point.ToStructurePoint((x, y) => new PointF(x, y), (FPoint)capOriginOffset);
            float cos30 = (float)0.9;
            float sin30 = (float)0.435;

            // X Fixity
            if (jntPtr.IsFixedX)
            {
                PointF[] poly = new PointF[2];
                poly[0] = sptPt;
                poly[1] = new PointF(sptPt.X - height, sptPt.Y);
                Line l1 = new Line(maskPrimary, poly[0], poly[1])
                {
                    DrawOrderHint = Primitive.DrawingOrderHint.ExtendedBinaryOp,
                    Mask = maskSecondary
                };
                gp.Primitives.Add(l1);

                // The array is reused: both points are moved to the far end, then shifted ±width
                // in Y, giving a bar of length 2 × width centred on that end.
                poly[0] = poly[1];
                poly[0].Y = poly[0].Y + width;
                poly[1].Y = poly[1].Y - width;
                Line l2 = new Line(maskPrimary, poly[0], poly[1])
                {
                    DrawOrderHint = Primitive.DrawingOrderHint.ExtendedBinaryOp,
                    Mask = maskSecondary
                };
                gp.Primitives.Add(l2);
            }
            else
            {
                PointF[] poly = new PointF[5];

                poly[0] = new PointF(sptPt.X, sptPt.Y);
                poly[1] = new PointF(sptPt.X + height, sptPt.Y);

                // The two head points sit width × cos30 back along the shaft from the tip and
                // width × sin30 to either side.
                poly[2] = new PointF(poly[1].X - (width * (cos30)), poly[1].Y - (width * (sin30)));
                poly[3] = new PointF(poly[1].X - (width * (cos30)), poly[1].Y - (width * (-sin30)));
                // Repeating the tip makes the path go start, tip, first head point, second head
                // point, tip, which closes the head.
                poly[4] = poly[1];

                PolyLine pl1 = new PolyLine(maskPrimary, poly, true)
                {
                    DrawOrderHint = Primitive.DrawingOrderHint.ExtendedBinaryOp,
                    Mask = maskSecondary
                };
                gp.Primitives.Add(pl1);
            }

            // Y Fixity
            if (jntPtr.IsFixedY)
            {
                PointF[] poly = new PointF[2];
                poly[0] = sptPt;
                poly[1] = new PointF(sptPt.X, sptPt.Y - height);
                Line l1 = new Line(maskPrimary, poly[0], poly[1])
                {
                    DrawOrderHint = Primitive.DrawingOrderHint.ExtendedBinaryOp,
                    Mask = maskSecondary
                };
                gp.Primitives.Add(l1);

                poly[0] = poly[1];
                // Same reuse as for X: the bar is horizontal, centred on the lower end of the Y
                // line, and 2 × width long.
                poly[0].X = poly[0].X + width;
                poly[1].X = poly[1].X - width;
                Line l2 = new Line(maskPrimary, poly[0], poly[1])
                {
                    DrawOrderHint = Primitive.DrawingOrderHint.ExtendedBinaryOp,
                    Mask = maskSecondary
                };
                gp.Primitives.Add(l2);
            }
            else
            {
                PointF[] poly = new PointF[5];

                poly[0] = new PointF(sptPt.X, sptPt.Y);
                poly[1] = new PointF(sptPt.X, sptPt.Y + height);

                // The head points are mirrored to the vertical arrow: back down the shaft by width
                // × cos30 and sideways by width × sin30.
                poly[2] = new PointF(poly[1].X - (width * (-sin30)), poly[1].Y - (width * (cos30)));
                poly[3] = new PointF(poly[1].X - (width * (sin30)), poly[1].Y - (width * (cos30)));
                poly[4] = poly[1];
                PolyLine pl1 = new PolyLine(maskPrimary, poly, true)
                {
                    DrawOrderHint = Primitive.DrawingOrderHint.ExtendedBinaryOp,
                    Mask = maskSecondary
                };
                gp.Primitives.Add(pl1);
            }

            if (jntPtr.IsFixedZ == false)
            {
                PointF[] poly = new PointF[3];

                // Both size arguments are 2 × width, centred on the joint.
                Ellipse e1 = new Ellipse(maskPrimary, new FPoint(sptPt.X, sptPt.Y), 2 * width, 2 * width)
                {
                    DrawOrderHint = Primitive.DrawingOrderHint.ExtendedBinaryOp,
                    Mask = maskSecondary
                };
                gp.Primitives.Add(e1);

                // 0.7071 places this point at distance width from the centre at −45°. The other
                // two points extend width/3 to the right and width/3 up from it, forming a small
                // corner mark.
                poly[1] = new PointF(sptPt.X + width * 0.7071f, sptPt.Y - width * 0.7071f);
                poly[0] = new PointF(poly[1].X + width / 3, poly[1].Y);
                poly[2] = new PointF(poly[1].X, poly[1].Y + width / 3);
                PolyLine pl2 = new PolyLine(maskPrimary, poly, true)
                {
                    DrawOrderHint = Primitive.DrawingOrderHint.ExtendedBinaryOp,
                    Mask = maskSecondary
                };
                gp.Primitives.Add(pl2);
            }
        }

        /// <summary>
        /// Each analog joint is drawn by TrussDesignJoint.DrawElevation. Nothing is drawn when the
        /// design or its analog model is null.
        /// </summary>
        public static void DrawJointsElevation(ITrussProfile trussProfile, GroupPrimitive gp)
        {
            IDesignTruss dt = trussProfile.ModeledTrussFrame().TrussDesign;
            if (dt != null && dt.AnalogModel != null)
            {
                foreach (IJoint2 joint in dt.AnalogModel.Joints)
                {
                    TrussDesignJoint.DrawElevation(gp, joint, trussProfile);
                }
            }
        }

        /// <summary>
        /// Walks analysis chords, then their panels, then the panel members, and draws each member.
        /// This happens only when the engine and its DesignResultsProvider exist and the design has
        /// an analysis model.
        /// </summary>
        public static void DrawAnalogMembersElevation(GroupPrimitive gp, IDesignTruss trussDesign, ITrussProfile trussProfile, List<IEntity> designEntities)
        {
            var trussDesignEngine = TrussDesignEngineUtility.Engine;

            if (trussDesignEngine != null && trussDesignEngine.DesignResultsProvider != null)
            {
                if (trussDesign != null)
                {
                    if(trussDesign.AnalysisModel != null)
                    {
                        foreach (IEngrChord chordPtr in trussDesign.AnalysisModel.Chords)
                        {
                            foreach (IEngrPanel panel in chordPtr.Panels)
                            {
                                foreach (IEngrMember memberPtr in panel.Members)
                                {
                                    TrussDesignAnalogMember.DrawElevation(gp, trussProfile, memberPtr);
                                }
                            }
                        }
                    }
                }
            }
        }

        public static void DrawPointLoadLocationArrows(DrawingBufferArgs args, GroupPrimitive gp, ITrussProfile trussProfile)
        {
            // When the job's selection includes truss design loads, the method returns without
            // drawing any arrows.
            if (trussProfile.ContainingJob.SelectedItems.Contains(typeof(ITrussDesignLoad)))
                return;

            //grab truss profile entities of type load if we have engineering results
            IEnumerable<TrussDesignLoad> allLoads;

            // During rubber-band buffering, the load entities are built fresh from the design. The
            // modeled entities are used otherwise. Both paths keep only load case 1.
            if (args.DrawingFlags == DrawingBufferContextFlags.RubberBandBuffering)
                // We're in the process of creating a new point or distributed mech local load;
                // therefore we should rely on the (temporary) metal parts in the TrussDesign object
                // to provide the arrow locations because the modeled load entities have not yet
                // been regenerated.
                allLoads = TrussDesignEntityCreator.Instance.CreateTrussDesignLoadEntities(trussProfile.ModeledTrussFrame().TrussDesign, trussProfile.Entities, trussProfile)
                                                            .InternalEntities.Filter<TrussDesignLoad>(true)
                                                            .Where(l => l.LoadDesignResultItem.LoadCase == 1); // load case that is selectable at elevation
            else
                allLoads = trussProfile.Entities.Filter<TrussDesignLoad>(true)
                                                .Where(l => l.LoadDesignResultItem.LoadCase == 1); // load case that is selectable at elevation 

            foreach (TrussDesignLoad trussLoad in allLoads)
            {
                //draw ones that have locations as well as the part that is attached to them
                var loadDesignResultItem = trussLoad.LoadDesignResultItem;
                // Display info for the load. A null result, or a load that is not a concentrated
                // truss-to-truss load, draws nothing.
                var partsWithSigns = loadDesignResultItem.GetLoadInfoForDisplay();

                // Only truss-to-truss loads are selectable at this time
                if (loadDesignResultItem.IsConcentratedLoad && loadDesignResultItem.IsTrussToTruss && partsWithSigns != null)
                {
                    Mask maskPrimary, maskSecondary;

                    // The outline and the fill use the same TrussToTruss mask detail.
                    maskPrimary = FamilyType.LocalLoadPtLocation.MaskDetail(LoadLocationLineID.TrussToTruss);
                    maskSecondary = FamilyType.LocalLoadPtLocation.MaskDetail(LoadLocationLineID.TrussToTruss);
                    FPoint capOriginOffset = (trussProfile.MessyOffset + trussProfile.CapOriginOffset);

                    // Only the first arrow polygon of the first part is drawn, converted to
                    // structure points with the cap-origin offset.
                    PolygonN polyn = new PolygonN(partsWithSigns[0].ArrowPolygons[0].ToStructurePoints(
                            (x, y) => (FPoint)new PointF(x, y), capOriginOffset));

                    var arrowOutline = new PolyLine(maskPrimary, polyn)
                    {
                        FillMask = maskSecondary,
                        DrawOrderHint = Primitive.DrawingOrderHint.ExtendedBinaryOp
                    };
                    gp.Primitives.Add(arrowOutline);
                }
            }
        }
    }
}
