/*
 * Wraps a repair scab fabricated item as a drawable, labelled truss-design member. The scab passed
 * to the constructor is kept in a typed field. Display properties, hover text and labels read its
 * scab-specific data such as RepairStatus, ApplicationFace, MLine, Angle and FailureNotes.
 * Geometry comes from the scab's lines and notched polygon. It is moved into structure coordinates
 * by adding the parent truss profile's MessyOffset and CapOriginOffset, so a parent profile must
 * be present before drawing or computing segments. Elevation drawing emits a status-coloured
 * outline, edge and offset lines and diagonal hatch marks. Separate paths build a 3D solid, a
 * birds-eye pair of rectangles and a label anchored to a chosen polygon vertex.
 */
using System;
using System.Collections.Generic;
using Daldaren.Foundation.Utilities;
using System.Linq;
using System.Windows.Forms;
using LormeNix.BuildingCode.Objects;
using LormeNix.BuildingCode.Utilities;
using LormeNix.FabricatedItems;
using LormeNix.MaterialManagement.BusinessInterfaces;
using Daldaren.Data;
using Daldaren.Data.Cutting;
using Daldaren.Analysis;
using Daldaren.DataAccess;
using Daldaren.Geometry;
using Daldaren.Geometry.Utilities;
using Daldaren.Interfaces;
using static Daldaren.Interfaces.EntityInfo;
using Daldaren.Interfaces.ModelData;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.Auditing;
using Daldaren.Shared.DisplayProperties;
using LormeNix.TrussHelper;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.History;
using Daldaren.Shared.Log;
using Daldaren.Utilities;
using ModelObjects;
using MemberProblem.TrussDesignEngine.Properties.Repairs;
using Daldaren.HelperObjects.Displaying;
using Daldaren.ModelObjects.Elements;
using Daldaren.Shared.Bearings;
using Daldaren.Shared.Builder;
using LormeNix.Geometry.Objects;
using Daldaren.TrussBase.DataAccess;
using Daldaren.Utilities.VisualComponents;
using System.Drawing;
using LormeNix.Persistence.Utilities.ObjectSerialization;
using System.Xml.Linq;
using LormeNix.Foundation.Objects;
using ModelObjects.Layout.Strongback;
using Daldaren.Utilities.Comparers;
using System.IO;
using LormeNix.TrussBase.BusinessLogic.Utilities.TopologyExtensions;
using LormeNix.TrussHelper.UtilityObjects;
using LormeNix.TrussBase.Database.Utility;
using LormeNix.TrussBase.DataAccess;
using Point2D = LormeNix.Geometry.Point2D;
using Math = System.Math;
using Vector2D = LormeNix.Geometry.Vector2D;
using ElevationTransformUtility = Daldaren.Engineering.ElevationTransformUtility;
using ProgramSettings = LormeNix.DisplayProperties.ProgramSettings;

namespace Daldaren.Entity
{
    /// <summary>
    ///     An entity subclass for repair scabs, used in TrussDesign.
    ///     This class provides display and label services for repair scabs.
    /// </summary>
    public class TrussDesignRepairScab : TrussDesignMember, ITrussDesignRepairPart, ISimpleModify
    {
        /// <summary>
        /// Typed reference to the scab given to the constructor; it stays null when the constructor
        /// receives null. GetHoverOverText tests RepairScab for null, while most other members read
        /// it directly.
        /// </summary>
        private LormeNix.FabricatedItems.IRepairScab repairScab;

        /// <summary>
        /// The same object goes to the base constructor as Member and, when non-null, into
        /// repairScab. This keeps scab-only properties reachable without casting Member.
        /// </summary>
        public TrussDesignRepairScab(LormeNix.FabricatedItems.IRepairScab member)
            : base(member)
        {
            if (member != null)
            {
                repairScab = member;
            }
        }

        /// <summary>
        /// The associated scab.
        /// </summary>
        public LormeNix.FabricatedItems.IRepairScab RepairScab
        {
            get { return repairScab; }
        }

        /// <summary>
        ///     Display properties for RepairScab
        /// </summary>
        /// <param name="scab"></param>
        /// <param name="job"></param>
        /// <returns></returns>
        public DisplayTrussDesignRepairScabProperties DisplayProperties(LormeNix.FabricatedItems.IRepairScab scab, IJob job, Guid considerListID)
        {
            // Builds a fresh RepairScabInfo from the scab argument rather than from this
            // instance's field. The result is wrapped for display with the job, so any scab can be
            // shown through this instance.
            LormeNix.FabricatedItems.RepairScabInfo Props = new LormeNix.FabricatedItems.RepairScabInfo();
            float lengthOffset = scab.ParallelOffset;
            // The origin is RefPoint1 moved ParallelOffset along the scab direction, with Angle in
            // radians because Math.Cos and Math.Sin use radians. Example: RefPoint1 (10, 5) with
            // ParallelOffset 3 gives (13, 5) at Angle 0 and (10, 8) at Angle π/2.
            var ori = new Point2D((float)(scab.RefPoint1.X + Math.Cos(scab.Angle) * lengthOffset), (float)(scab.RefPoint1.Y + Math.Sin(scab.Angle) * lengthOffset));
            Props.Label = scab.Label;
            Props.IsStructural = true;
            Props.PerpendicularOffset = scab.PerpendicularOffset;
            Props.RefPoint1 = scab.RefPoint1;
            Props.Origin = ori;
            Props.LineType = scab.RepairLineDefinition;
            // The offset direction is always FromReferenceLine here, whatever the scab holds.
            Props.OffsetDirection = LormeNix.FabricatedItems.RepairOffsetDir.FromReferenceLine;
            Props.Length = scab.Length;
            Props.RepairSizeDetermination = scab.RepairSizeDetermination;
            Props.Angle = scab.Angle;
            Props.ApplicationFace = scab.ApplicationFace;
            Props.Material = scab.Material;
            // Reads Material.Name, so the scab must have a material.
            Props.MaterialName = scab.Material.Name;
            Props.LateralJustification = scab.ScabLateralPosition;
            Props.MedialJustification = scab.ScabMedialPosition;
            Props.ParallelOffset = scab.ParallelOffset;
            Props.PerpendicularOffset = scab.PerpendicularOffset;
            Props.ConsiderListID = considerListID;
            // Props is wrapped twice: first in TrussDesignRepairScabProperties, then in the
            // display wrapper tied to the job.
            var addd = new DisplayTrussDesignRepairScabProperties(new TrussDesignRepairScabProperties(Props), job);

            return addd;
        }

        /// <summary>
        /// Returns the scab's reference segment in structure coordinates, or null. It first trims
        /// the reference member line between the cut lines at its two ends. If that fails, it uses
        /// the first and last polygon vertices.
        /// </summary>
        public LineSeg ReferenceSegment()
        {
            // This offset converts model coordinates to structure coordinates. DrawElevation and
            // NotchedPolygon add the same two offsets, so all geometry from this class shares one
            // frame.
            FPoint TrussModelOffset = ParentTrussProfile.MessyOffset + ParentTrussProfile.CapOriginOffset;

            LineSeg Result = null;
            var rmline = this.ReferenceMLine;

            // The primary path runs only when a reference line exists and IsDefinedIMLine accepts
            // it. Otherwise Result stays null and the polygon fallback is used.
            if ((rmline != null) && TrussDesignMember.IsDefinedIMLine(rmline))
            {
                List<LineEq> FirstEq;
                List<LineEq> SecondEq;
                // Fills one list of cut lines per end of the member; both lists are read below.
                this.GetCutLines(out FirstEq, out SecondEq, true);

                LineEq rmLineElevation = ElevationTransformUtility.ToStructureLineEq(rmline, TrussModelOffset);

                // Both ends need at least one cut line. If either list is empty, no segment is
                // built here and the polygon fallback applies.
                if ((FirstEq.Count > 0) && (SecondEq.Count > 0))
                {
                    FPoint FirstPoint = FirstEq[0].Intersect(rmLineElevation);
                    FPoint SecondPoint = SecondEq[0].Intersect(rmLineElevation);

                    // Extra cut lines can only move an end inward. An intersection replaces the
                    // current end only if it lies on the current segment within tolerance.
                    // Example: ends at x=0 and x=10, with further first-end cuts meeting at x=2
                    // and x=-1. The one at x=2 becomes the new first point and the one at x=-1 is
                    // ignored.
                    for (int i = 1; i < FirstEq.Count; i++)
                    {
                        FPoint Temp = FirstEq[i].Intersect(rmLineElevation);
                        if (LineSeg.PointOn(FirstPoint, SecondPoint, Temp, Daldaren.Shared.Units.ToleranceDistance))
                        {
                            FirstPoint = Temp;
                        }
                    }

                    // Runs after the first-end loop, so the second-end checks test against the
                    // already trimmed first point.
                    for (int i = 1; i < SecondEq.Count; i++)
                    {
                        FPoint Temp = SecondEq[i].Intersect(rmLineElevation);
                        if (LineSeg.PointOn(FirstPoint, SecondPoint, Temp, Daldaren.Shared.Units.ToleranceDistance))
                        {
                            SecondPoint = Temp;
                        }
                    }

                    Result = new LineSeg(FirstPoint, SecondPoint);
                }
            }

            // Fallback when there is no usable reference line or either end has no cut lines.
            if (Result == null)
            {
                LormeNix.Geometry.Polygon2D polygon = repairScab.Polygon;
                // Needs at least two vertices. The segment joins the first and last vertex in
                // stored order, which need not be the polygon's extreme points.
                if (polygon != null && polygon.Count >= 2)
                {
                    Point2D PolyStart = polygon[0];
                    Point2D PolyEnd = polygon[polygon.Count - 1];

                    FPoint start = ElevationTransformUtility.ToStructurePoint(PolyStart, FPoint.NewInstance, TrussModelOffset);
                    FPoint end = ElevationTransformUtility.ToStructurePoint(PolyEnd, FPoint.NewInstance, TrussModelOffset);
                    Result = new LineSeg(start, end);
                }
            }
            // Null when neither path produced a segment, so callers must handle null.
            return Result;
        }

        #region Public Static (Shared) Methods and Properties

        /// <summary>
        /// Register local masks for the entity.
        /// </summary>
        public override bool RegisterLocalMaskEnums()
        {
            // Registers RepairTrussLineID as the mask enum for the RepairScab family. A default
            // colour style is registered here only for the Scab line ID; the other repair line IDs
            // used in this class get none in this method.
            Types.RegisterEntityEnum(FamilyType.RepairScab, typeof(RepairTrussLineID));
            Types.RegisterDefaultColorStyle(FamilyType.RepairScab, RepairTrussLineID.Scab, Color.DarkGreen, Color.Khaki, null, 2);
            //can modify default colors here.
            return true;
        }

        #endregion

        #region Drawing

        #region Generic Methods used in Drawing

        /// <summary>
        /// Name of the entity type.
        /// </summary>
        public override string EntityTypeName
        {
            // Same text as GetEntityTypeName returns.
            get { return "Repair Scab"; }

        }

        /// <summary>
        /// Color of the scab.
        /// </summary>
        protected override Color Color
        {
            // Takes the fill colour of the line style for the projection colour mask. A colour set
            // on the parent truss therefore overrides the scab's own Scab style.
            get
            {
                Mask detailsMask = GetMemberProjectionColorMask();
                return RuntimeDrawingDataManager.GetColorLineStyle(detailsMask).FillColor.Color;
            }
        }

        /// <summary>
        /// Indicates the name of the underlying entity in FabDef.
        /// </summary>
        protected override String GetEntityTypeName()
        {
            return "Repair Scab";
        }

        public override string EntityName
        {
            get
            {
                // The entity name is the scab label; repairScab must be non-null here.
                return repairScab.Label;
            }
        }

        /// <summary>
        /// Updates the info that will show up on hover-over, right-click on elements in the drawing
        /// editors and regular editor
        /// </summary>
        /// <param name="entityInfo"></param>
        public override void UpdateEntityInfo(EntityInfo entityInfo)
        {
            // The scab information
            entityInfo.Name = EntityTypeName;
            // The localized format is filled with the material name of Member, which is the same
            // object as repairScab.
            entityInfo.Properties = string.Format(Strings.Text(Strings.ID.EntityInfoRepairScab), Member.Material.Name);
            entityInfo.ShortInfo = string.Empty;

            // The hover pop-up is added only in elevation view; other views get the name and
            // properties only.
            if (entityInfo.CurrentView == ViewType.Elevation)
            {
                TrussDesignExtensions.ModeledTrussFrame(ParentTrussProfile);

                // The pop-up is placed at PointF.Empty, aligned below-right, with the Offset
                // layout flag added to its existing flags.
                EntityInfo.EntityInfoPopUp repairScabPopUp = new EntityInfo.EntityInfoPopUp(GetHoverOverText(), PointF.Empty, EntityInfo.PopUpAlignment.BelowRight);
                repairScabPopUp.LayoutFlags |= EntityInfo.PopUpLayoutFlags.Offset;

                entityInfo.PopUps.Add(repairScabPopUp);
            }
        }

        /// <summary>
        ///     Gets the hover text for repair scabs, replaces the tokens so that the text
        ///     is formatted when putting it in the EntityInfo struct
        /// </summary>
        /// <returns></returns>
        protected virtual string GetHoverOverText()
        {
            // Fills the hover-over template from program settings. Each internal token found in it
            // is replaced through HoverTokens.ParseLabelText. Tokens other than the six scab
            // tokens are left in the text unchanged, and a template with no tokens is returned as
            // is.
            string repairScabFormat = ProgramSettings.ViewProperties.RepairScabHoverOverTemplate;
            // Replacement values for the tokens: label and material name come from the scab. Max
            // CSI is rounded to two decimals, so 0.8765 shows as "0.88". The load case is shown
            // one-based, so a stored 0 shows as "1". The rev-cycle token always becomes "NA". When
            // the scab is null, and also for NotRepaired in the CSI, load-case and status tokens,
            // the localized ModelUnavailable text is used.
            List<string> tempTokenList = InternalTokenHelper.GetNewInternalTokensInString(repairScabFormat);

            //if no token string
            if (tempTokenList.Count == 0)
            {
                //returns input
                return repairScabFormat;
            }

            //for each hover token
            foreach (string hoverTokenName in tempTokenList)
            {
                //if label token
                if (hoverTokenName == HoverTokens.InternalConstant(HoverTokens.Token.RSLabel))
                {
                    //is scab label, unavailable text if scab is null
                    string hoverTokenValue = RepairScab != null ? RepairScab.Label : Strings.Text(Strings.ID.ModelUnavailable);

                    //replace in string
                    repairScabFormat = HoverTokens.ParseLabelText(repairScabFormat, hoverTokenName, hoverTokenValue);
                }
                else if (hoverTokenName == HoverTokens.InternalConstant(HoverTokens.Token.RSMaterial))
                {
                    //is material name from scab, unavailable text if scab null
                    string hoverTokenValue = RepairScab != null ? RepairScab.Material.Name : Strings.Text(Strings.ID.ModelUnavailable);

                    //replace
                    repairScabFormat = HoverTokens.ParseLabelText(repairScabFormat, hoverTokenName, hoverTokenValue);
                }
                else if (hoverTokenName == HoverTokens.InternalConstant(HoverTokens.Token.RSMaxCSILC))
                {
                    //is repair status is not NotRepaired: 
                    string hoverTokenValue = RepairScab != null && RepairScab.RepairStatus != RepairStatus.NotRepaired ?
                        //max CSI, else unavailable text
                        Math.Round(RepairScab.MaxCSI, 2).ToString() : Strings.Text(Strings.ID.ModelUnavailable);

                    //replace
                    repairScabFormat = HoverTokens.ParseLabelText(repairScabFormat, hoverTokenName, hoverTokenValue);
                }
                else if (hoverTokenName == HoverTokens.InternalConstant(HoverTokens.Token.RSLoadCase))
                {
                    //is repair status is not NotRepaired
                    string hoverTokenValue = RepairScab != null && RepairScab.RepairStatus != RepairStatus.NotRepaired ?
                        //max CSI load case, else unavailable text
                        (RepairScab.MaxCSILC + 1).ToString() : Strings.Text(Strings.ID.ModelUnavailable);

                    //replace
                    repairScabFormat = HoverTokens.ParseLabelText(repairScabFormat, hoverTokenName, hoverTokenValue);
                }
                else if (hoverTokenName == HoverTokens.InternalConstant(HoverTokens.Token.RSStatus))
                {
                    //is repair status notes, unavailable text at default (NotRepaired)
                    string hoverTokenValue = Strings.Text(Strings.ID.ModelUnavailable);

                    //if RepairScab isn't null and isn't set at NotRepaired for repair status:
                    if (RepairScab != null && RepairScab.RepairStatus != RepairStatus.NotRepaired)
                    {
                        //clear hoverTokenValue
                        hoverTokenValue = String.Empty;
                        //for all fail notes get fail notes strings and add to hoverTokenValue after each line is a new line
                        for (int i = 0; i < RepairScab.FailureNotes.Count; i++)
                        {
                            //failure note at index
                            string failNote = RepairScab.FailureNotes[i];
                            //add failure note to hoverTokenValue
                            hoverTokenValue += failNote;
                            //new line unless last note
                            if (i != RepairScab.FailureNotes.Count - 1)
                            {
                                // Status text joins the failure notes with newlines, with no
                                // newline after the last note. For example, notes "A" and "B" give
                                // "A\nB". An empty notes list on a repaired scab gives an empty
                                // string rather than the unavailable text.
                                hoverTokenValue += "\n";
                            }
                        }
                    }

                    //replace
                    repairScabFormat = HoverTokens.ParseLabelText(repairScabFormat, hoverTokenName, hoverTokenValue);
                }
                //else if provided rev cycle (which doesn't show up on truss)
                else if (hoverTokenName == HoverTokens.InternalConstant(HoverTokens.Token.RSRevCycle))
                {
                    //otherwise NA not valid for single truss view
                    string hoverTokenValue = "NA";
                    //replace
                    repairScabFormat = HoverTokens.ParseLabelText(repairScabFormat, hoverTokenName, hoverTokenValue);
                }
            }
            //return parsed format string
            return repairScabFormat;
        }

        /// <summary>
        /// Adds geometry for the scab.
        /// </summary>
        /// <param name="gp">The group to add the primitives to.</param>
        internal override void AddProjectionPrimitives(GroupPrimitive gp)
        {
            // Adds nothing when there is no parent exposing the member problem truss. It also adds
            // nothing when that parent is not IStructural or the member is an IWHeader.
            IExposesMemberProblemTruss trussImpl = FindParent<IExposesMemberProblemTruss>();
            if (trussImpl != null)
            {
                if (!(trussImpl is IStructural))
                {
                    return;
                }

                if (Member.MemberType == LormeNix.FabricatedItems.MemberType.IWHeader)
                {
                    return;
                }
                Mask switchMask;
                // The switch mask for the projection view comes from the parent truss. The colour
                // mask comes from GetMemberProjectionColorMask, so truss-level colour overrides
                // apply to the solid.
                trussImpl.GetSwitchMask(ViewType.ProjectionView, out switchMask);

                var maskSelct = GetMemberProjectionColorMask();
                Solid3D sld = new Solid3D(switchMask, maskSelct);

                // Each contact surface becomes one face. For Turbo web members the first two faces
                // are flat-shaded and every later face (count > 1) is smooth-shaded; per-vertex
                // normals are then computed for the whole solid.
                var count = 0;
                foreach (ContactSurface surf in GetSurfaces())
                {
                    Polygon3DImmutable profile = Geometry.Polygon3DImmutable.Create(surf.Vertices, true);
                    if (IsTurboWeb && count > 1)
                    {
                        sld.AddFace(profile, ShadingMode.Smooth);
                    }
                    else
                    {
                        sld.AddFace(profile);
                    }
                    count++;
                }
                if (IsTurboWeb)
                {
                    sld.CalculatePerVertexMeshNormals();
                }


                // The solid is added only if at least one surface produced a face, so members
                // without surfaces leave gp unchanged.
                if (count > 0 && sld.Faces.Count > 0)
                {
                    gp.Primitives.Add(sld);
                }
            }
        }

        /// <summary>
        /// Draws the scab in plan view.
        /// </summary>
        /// <param name="gp"></param>
        internal override void AddPlanPrimitives(GroupPrimitive gp)
        {
        }

        /// <summary>
        /// Gets the appropriate member LabelSettings for this FE Part.
        /// </summary>
        public override Type LabelSettingsType
        {
            get
            {
                // The label settings type for scabs is DisplayRepairTrussScabLabelSettings.
                return typeof(DisplayRepairTrussScabLabelSettings);
            }
        }

        /// <summary>
        /// Derived types can override this method to indicate that they are non-part-line items.
        /// This ensures that they don't get selected when doing deletes of part lines.
        /// </summary>
        /// <returns></returns>
        bool ISimpleModify.Delete()
        {
            //can't delete scabs, they're built into trusses.
            return false;
        }

        /// <summary>
        /// The mask used for the surfaces of the scab.
        /// </summary>
        public static Mask MLineMask
        {
            // Union of the TopLine, OffsetLine and ReferenceLine member-line masks. These are the
            // three masks DrawElevation uses for its top, bottom and offset lines.
            get { return TrussMemberDrawingMaskCache.MemberLineMask(ServiceInterfaces.TrussMemberLineID.TopLine) | TrussMemberDrawingMaskCache.MemberLineMask(ServiceInterfaces.TrussMemberLineID.OffsetLine) | TrussMemberDrawingMaskCache.MemberLineMask(ServiceInterfaces.TrussMemberLineID.ReferenceLine); }
        }

        /// <summary>
        /// Gets a mask that indicates what elevation label color to use. May be overridden.
        /// </summary>
        /// <param name="viewType"></param>
        /// <returns></returns>
        protected Mask GetElevLabelMask(ViewType viewType)
        {
            // The viewType argument is ignored; the RepairLabel mask is returned for every view.
            return Types.MaskDetail(FamilyType.RepairScab, RepairTrussLineID.RepairLabel);
        }

        /// <summary>
        /// Builds the objects in the specified group to represent truss line member.
        /// </summary>
        /// <param name="gp"></param>
        /// <param name="viewType"></param>
        /// <param name="args"></param>
        /// <param name="toolWindowType"></param>
        protected override void DrawElevation(GroupPrimitive gp, ViewType viewType, DrawingBufferArgs args, ToolWindowTypes toolWindowType)
        {
            // With a null Member nothing is drawn, but gp still gets the scab draw-order hint at
            // the end.
            if (Member != null)
            {
                PolygonN Poly = NotchedPolygon();

                // This early return also skips setting gp.DrawOrderHint at the end of the method.
                if (Poly.NumPoints == 0) return; // no polygon to draw, skip it

                Mask switchMask;

                // The repair status picks the outline mask: NotRepaired and any unlisted status
                // use InactiveScab, Scab uses Scab, and FailedScab uses FailedScab. The colour
                // style registered for that ID therefore shows the scab's state.
                switch (RepairScab.RepairStatus)
                {
                    case RepairStatus.NotRepaired:
                        switchMask = Types.MaskDetail(FamilyType.RepairScab, RepairTrussLineID.InactiveScab);
                        break;
                    case RepairStatus.Scab:
                        switchMask = Types.MaskDetail(FamilyType.RepairScab, RepairTrussLineID.Scab);
                        break;
                    case RepairStatus.FailedScab:
                        switchMask = Types.MaskDetail(FamilyType.RepairScab, RepairTrussLineID.FailedScab);
                        break;
                    default:
                        switchMask = Types.MaskDetail(FamilyType.RepairScab, RepairTrussLineID.InactiveScab);
                        break;
                }


                // The same status mask serves as switch, colour and fill mask, so outline and fill
                // share one style.
                PolyLine lineForElevation = new PolyLine(switchMask, Poly);
                lineForElevation.ColorMask = switchMask;
                lineForElevation.FillMask = switchMask;
                lineForElevation.DrawOrderHint = Primitive.DrawingOrderHint.RepairsScabChord;
                gp.Primitives.Add(lineForElevation);

                // The edge and offset lines are drawn only when the polyline reports as many
                // segment masks as the polygon has points.
                if (Poly.NumPoints == lineForElevation.NumberOfSegmentMasks)
                {
                    FPoint TrussModelOffset = ParentTrussProfile.MessyOffset + ParentTrussProfile.CapOriginOffset;
                    // MLine must hold an entry for each of TopLine, BottomLine and OffsetLine.
                    // First throws InvalidOperationException when none matches.
                    LineEq topScabLineElev = ElevationTransformUtility.ToStructureLineEq(RepairScab.MLine.Where(x => x.Where == LineLocn.TopLine).First(), TrussModelOffset);
                    LineEq bottomScabLineElev = ElevationTransformUtility.ToStructureLineEq(RepairScab.MLine.Where(x => x.Where == LineLocn.BottomLine).First(), TrussModelOffset);
                    LineEq offsetScabLineElev = ElevationTransformUtility.ToStructureLineEq(RepairScab.MLine.Where(x => x.Where == LineLocn.OffsetLine).First(), TrussModelOffset);
                    // These flags limit the output to at most one top edge line and one bottom
                    // edge line, even when several polygon edges lie on the same scab line.
                    bool topLineDrawn = false;
                    bool bottomLineDrawn = false;

                    // Walks every edge, including the closing edge from the last vertex back to
                    // vertex 0. For four points the edges are 0-1, 1-2, 2-3 and 3-0.
                    for (int i = 0; i < Poly.NumPoints; i++)
                    {
                        FPoint p1 = Poly[i];
                        FPoint p2 = Poly[(i + 1) == Poly.NumPoints ? 0 : (i + 1)];

                        // An edge counts as the top edge only if both of its ends lie on the top
                        // scab line within tolerance. Because of the else-if, an edge matching
                        // both lines is taken as top.
                        if (!topLineDrawn && topScabLineElev != null && topScabLineElev.IsPointOn(p1, Daldaren.Shared.Units.ToleranceDistance) && topScabLineElev.IsPointOn(p2, Daldaren.Shared.Units.ToleranceDistance))
                        {
                            topLineDrawn = true;
                            // Drawn under the TopLine member-line mask with transparent line and
                            // fill colours.
                            Line drawLine = new Line(TrussMemberDrawingMaskCache.MemberLineMask(TrussMemberLineID.TopLine), p1, p2)
                            {
                                DrawOrderHint = Primitive.DrawingOrderHint.RepairsScabChord,
                                ColorLineStyle = new ColorLineStyleInfo(Color.Transparent, Color.Transparent, 1f, 2f, null),
                            };
                            gp.Primitives.Add(drawLine);
                        }
                        else if (!bottomLineDrawn && bottomScabLineElev != null && bottomScabLineElev.IsPointOn(p1, Daldaren.Shared.Units.ToleranceDistance) && bottomScabLineElev.IsPointOn(p2, Daldaren.Shared.Units.ToleranceDistance))
                        {
                            bottomLineDrawn = true;
                            // The bottom edge is drawn under the OffsetLine member-line mask,
                            // again with transparent colours.
                            Line drawLine = new Line(TrussMemberDrawingMaskCache.MemberLineMask(TrussMemberLineID.OffsetLine), p1, p2)
                            {
                                DrawOrderHint = Primitive.DrawingOrderHint.RepairsScabChord,
                                ColorLineStyle = new ColorLineStyleInfo(Color.Transparent, Color.Transparent, 1f, 2f, null),
                            };
                            gp.Primitives.Add(drawLine);
                        }
                    }

                    // The points are copied into a new array to build the polygon used for the
                    // offset-line intersection.
                    FPoint[] polyPoints = new FPoint[Poly.NumPoints];
                    for (int i = 0; i < Poly.NumPoints; i++)
                    {
                        polyPoints[i] = new FPoint(Poly[i].X, Poly[i].Y);
                    }
                    PolygonN scabPolygon = new PolygonN(polyPoints);
                    FPoint[] intersectPoints = scabPolygon.GetIntersectPoints(offsetScabLineElev);
                    // The offset line is drawn only when the offset scab line crosses the polygon
                    // at exactly two points. It joins those points under the ReferenceLine mask.
                    if (intersectPoints.Length == 2)
                    {
                        PointF start = new PointF(intersectPoints[0].X, intersectPoints[0].Y);
                        PointF end = new PointF(intersectPoints[1].X, intersectPoints[1].Y);
                        Line offsetLine = new Line(TrussMemberDrawingMaskCache.MemberLineMask(TrussMemberLineID.ReferenceLine), start, end)
                        {
                            ColorLineStyle = new ColorLineStyleInfo(Color.Transparent, Color.Transparent, 1f, 2f, null),
                            DrawOrderHint = Primitive.DrawingOrderHint.RepairsScabChord
                        };
                        gp.Primitives.Add(offsetLine);
                    }
                }

                // Hatch marks are computed on a new PolygonN built from Poly and drawn under the
                // status mask chosen above.
                PolygonN drawingPoly = new PolygonN(Poly);
                DrawScabHatchMarks(gp, drawingPoly, switchMask);
            }
            gp.DrawOrderHint = Primitive.DrawingOrderHint.RepairsScabChord;
        }


        /// <summary>
        /// Builds the birds-eye pair of rectangles, or returns null when Member is null. Each
        /// rectangle spans the polygon's X extent and sits on one side of the band between edgeY1
        /// and edgeY2, with a height equal to the member thickness.
        /// </summary>
        public PrimitiveBuffer DrawBirdsEyeView(float edgeY1, float edgeY2)
        {
            if (Member != null)
            {
                PolygonN Poly = NotchedPolygon();

                float memberThicknessInIn = 0;

                IMemberMaterial memberMaterial = this.Member.Material as IMemberMaterial;

                if (memberMaterial != null)
                {
                    // The thickness is the material Depth when the member is on flat, otherwise
                    // its Width, converted from suite units. If the material is not an
                    // IMemberMaterial it stays 0 and both rectangles have zero height.
                    var memberthickness = this.Member.IsOnFlat ? memberMaterial.Depth : memberMaterial.Width;
                    memberThicknessInIn = UnitsFactory.DefaultInstance.DistanceFromSuite(memberthickness);
                }

                PointF[] bottomPoints = new PointF[5];
                PointF[] topPoints = new PointF[5];



                float minX = Poly.Left();
                float maxX = Poly.Right();

                float minY = edgeY1;
                float maxY = edgeY2;

                // Swaps the edges so minY ≤ maxY, letting callers pass them in either order.
                if (maxY < minY)
                {
                    float temp = maxY;
                    maxY = minY;
                    minY = temp;
                }

                PrimitiveBuffer birdsEye = new PrimitiveBuffer();

                // Every face except Bottom gets the rectangle above maxY. Example: X 0..10, edges
                // 4 and 2, thickness 1.5 give corners (0,4), (10,4), (10,5.5) and (0,5.5).
                if (RepairScab.ApplicationFace != RepairApplicationFace.Bottom)
                {
                    //create top polygon [top of scab points, top of member depth]
                    topPoints[0] = new PointF(minX, maxY);
                    topPoints[1] = new PointF(maxX, maxY);
                    topPoints[2] = new PointF(maxX, maxY + memberThicknessInIn);
                    topPoints[3] = new PointF(minX, maxY + memberThicknessInIn);
                    // The fifth point repeats the first so the outline closes.
                    topPoints[4] = topPoints[0];

                    PolyLine topPoly = new PolyLine(BirdsEyeViewMaskCache.Mask(BirdsEyeLineID.MemberOutline), topPoints, true);
                    Mask topMask = Types.MaskDetail(FamilyType.RepairScab, RepairTrussLineID.Scab);
                    topPoly.ColorMask = topMask;
                    topPoly.FillMask = topMask;
                    birdsEye.Add(topPoly);
                }

                // Every face except Top gets the rectangle below minY. With the same numbers its
                // corners are (0,2), (10,2), (10,0.5) and (0,0.5); a Both face gets both
                // rectangles.
                if (RepairScab.ApplicationFace != RepairApplicationFace.Top)
                {
                    //create bottom polygon [bottom of scab points, bottom of member depth]
                    bottomPoints[0] = new PointF(minX, minY);
                    bottomPoints[1] = new PointF(maxX, minY);
                    bottomPoints[2] = new PointF(maxX, minY - memberThicknessInIn);
                    bottomPoints[3] = new PointF(minX, minY - memberThicknessInIn);
                    bottomPoints[4] = bottomPoints[0];

                    PolyLine bottomPoly = new PolyLine(BirdsEyeViewMaskCache.Mask(BirdsEyeLineID.MemberOutline), bottomPoints, true);
                    Mask bottomMask = Types.MaskDetail(FamilyType.RepairScab, RepairTrussLineID.Scab);
                    bottomPoly.ColorMask = bottomMask;
                    bottomPoly.FillMask = bottomMask;
                    birdsEye.Add(bottomPoly);
                }

                return birdsEye;
            }
            return null;
        }

        /// <summary>
        /// The hatch area is the polygon's bounding box grown by 1 on each side. distanceRequired
        /// is its width plus height plus 1, which lets the diagonal sweep cover the whole box.
        /// Example: box x 0..10, y 0..4 gives left -1, right 11, top 5, bottom -1 and distance
        /// 12+6+1=19.
        /// </summary>
        private void DrawScabHatchMarks(GroupPrimitive gp, Geometry.PolygonN mbrPoly, Mask switchMask)
        {
            Mask hatchColorMask = Types.MaskDetail(FamilyType.RepairScab, RepairTrussLineID.ConnectionNailing);
            float loffset = mbrPoly.Left() - 1;
            float roffset = mbrPoly.Right() + 1;
            float toffset = mbrPoly.Top() + 1;
            float boffset = mbrPoly.Bottom() - 1;
            float distanceRequired = Math.Abs(loffset - roffset) + Math.Abs(toffset - boffset) + 1;

            // Bottom and Both faces sweep from the top-left corner with layer 1; Top and Both
            // faces sweep from the bottom-left corner with layer -1. A Both face therefore gets
            // two crossing hatch sets.
            if (RepairScab.ApplicationFace == RepairApplicationFace.Bottom || RepairScab.ApplicationFace == RepairApplicationFace.Both)
            {
                ScabHatchDirection(gp, mbrPoly, switchMask, hatchColorMask, distanceRequired, loffset, toffset, loffset, toffset, 1);
            }
            if (RepairScab.ApplicationFace == RepairApplicationFace.Top || RepairScab.ApplicationFace == RepairApplicationFace.Both)
            {
                ScabHatchDirection(gp, mbrPoly, switchMask, hatchColorMask, distanceRequired, loffset, boffset, loffset, boffset, -1);
            }
        }

        /// <summary>
        /// Sweeps diagonal lines across the polygon. Both ends start at the given corner. Each step
        /// moves the first end right by the hatch step along the starting Y and moves the second
        /// end's Y by the same step, down for layer 1 and up for layer -1, giving 45-degree lines.
        /// After n steps with layer 1 the line runs from (x0+n·s, y0) to (x0, y0−n·s).
        /// </summary>
        private static void ScabHatchDirection(GroupPrimitive gp, PolygonN mbrPoly, Mask switchMask, Mask hatchColorMask, float distanceRequired, float hatch1x, float hatch1y, float hatch2x, float hatch2y, int layer)
        {
            // The hatch step is 0.32 inches converted to internal units, so spacing stays the same
            // whatever the drawing units are.
            float zigHatchLength = UnitsFactory.DefaultInstance.DistanceToInternal(0.32f, Daldaren.Shared.Units.LengthUnits.Inches);
            float startValue = hatch1x;
            // The loop stops once the first end has moved distanceRequired from its start. For the
            // 19-unit example this gives about 19/s lines.
            while (hatch1x < startValue + distanceRequired)
            {
                // search a 45 degree skewed line
                FPoint p1 = new FPoint(hatch1x, hatch1y);
                FPoint p2 = new FPoint(hatch2x, hatch2y);
                LineSeg hatchLine = new LineSeg(p1, p2);
                // Only the parts of each diagonal that lie inside the polygon are drawn. One
                // diagonal can yield several pieces when the notched outline is concave.
                LineSeg[] found = mbrPoly.FindLineSegments(hatchLine);
                foreach (LineSeg ln in found)
                {
                    // add a line to the image primitive
                    Primitive prim = new Line(switchMask, ln[0], ln[1]);
                    prim.ColorMask = hatchColorMask;
                    // Hatch lines use the nailing colour mask under the status switch mask and are
                    // not snap targets.
                    prim.SnapTypes = Primitive.SnapType.None;
                    prim.DrawOrderHint = Primitive.DrawingOrderHint.RepairsScabChord;
                    gp.Primitives.Add(prim);
                    gp.DrawOrderHint = Primitive.DrawingOrderHint.RepairsScabChord;
                }
                hatch1x += zigHatchLength;
                // move the end of the 45 degree line by the hatch length, going up or down as indicated
                hatch2y -= (zigHatchLength * layer);
            }
        }

        private bool IsTurboWeb
        {
            get
            {
                // False whenever Member is null.
                return ((this.Member != null) && this.Member.IsTurbowebCut);
            }
        }

        public static bool UseAsFieldGapMember(ITrussMember member)
        {
            // True only in the rule-based configuration, and only for ScabChord or ScabWeb member
            // types.
            return ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.RuleBased) // only for the rule-based configuration
                    && ((member.MemberType == LormeNix.FabricatedItems.MemberType.ScabChord) || (member.MemberType == LormeNix.FabricatedItems.MemberType.ScabWeb));
        }

        /// <summary>
        /// Mask to use when member lines have a special mask.
        /// </summary>
        /// <returns></returns>
        protected virtual Mask GetMemberMask()
        {
            return Types.MaskDetail(FamilyType.RepairScab, RepairTrussLineID.Scab);
        }

        /// <summary>
        /// Color mask to draw different member types.
        /// </summary>
        /// <returns></returns>
        protected virtual Mask GetMemberColorMask()
        {
            return Types.MaskDetail(FamilyType.RepairScab, RepairTrussLineID.Scab);
        }

        /// <summary>
        /// Gets a color mask for the 3D member.
        /// </summary>
        /// <returns></returns>
        protected virtual Mask GetMemberProjectionColorMask()
        {
            // -1 marks that no mask has been chosen yet. A truss-level mask wins whenever the
            // parent returns something other than -1; otherwise the scab's Scab mask is used.
            // Example: no parent, or a parent returning -1, gives the Scab mask.
            var mask = new Mask(-1);

            ITrussProfile parentTrussProfile = ParentTrussProfile;
            if (parentTrussProfile != null)
            {
                mask = parentTrussProfile.EntityTypeColorMask();
            }

            // lowest priority (can only be overridden by the truss)
            if (mask == -1)
            {
                mask = GetMemberColorMask();
            }

            return mask;
        }

        /// <summary>
        /// Gets a mask for the label, when member labels are turned on.
        /// </summary>
        /// <returns></returns>
        protected virtual Mask GetMemberLabelMask()
        {
            // The elevation label mask comes from the truss elevation family rather than the
            // repair family.
            return Types.MaskDetail(FamilyType.TrussElevationProject, TrussElevationLineID.MembersLabel);
        }

        /// <summary>
        /// Gets the label color for the member.
        /// </summary>
        /// <returns></returns>
        protected virtual Mask GetMemberLabelColorMask()
        {
            return Types.MaskDetail(FamilyType.TrussElevationProject, TrussElevationLineID.MembersLabel);
        }

        /// <summary>
        /// The Polygon for this item.
        /// </summary>
        /// <returns></returns>
        public PolygonN NotchedPolygon()
        {
            // The truss helper computes the scab's notched outline. Each point is shifted into
            // structure coordinates with the parent profile offsets, so ParentTrussProfile must be
            // non-null.
            return new PolygonN(ElevationTransformUtility.ToStructurePoints(TrussHelperFactory.CreateTrussHelper(true).GetNotchedMemberPolygon(RepairScab), FPoint.NewInstance, this.ParentTrussProfile.MessyOffset + ParentTrussProfile.CapOriginOffset));
        }

        ///<summary>
        /// Gets the bounding box for the label.
        ///</summary>
        public virtual LineSeg GetLabelSegment()
        {
            // Returns a segment between two default-constructed points with the distance
            // tolerance. The method is virtual, so a derived type can supply another segment.
            return new LineSeg(new FPoint(), new FPoint(), LormeNix.Geometry.Utilities.Tolerance.Distance);
        }

        /// <summary>
        /// Draws the label for this member.
        /// </summary>
        /// <param name="gp">The GroupPrimitive to receive the graphic primitives.</param>
        /// <param name="poly">The polygon of this member. Used to compute the bounding box.</param>
        /// <param name="args">Extra information for drawing.</param>
        /// <param name="isBottomChord">Is this member a chord?</param>
        /// <param name="labelGroupPrimitive">The group that encloses the label.</param>
        /// <param name="viewType">The viewtype context for this member (required to find correct label to draw)</param>
        /// <param name="labelLocation">Action location of this member.</param>
        public void DrawMemberLabel(GroupPrimitive gp, ViewType viewType, PolygonN poly, DrawingBufferArgs args, bool isBottomChord, out GroupPrimitive labelGroupPrimitive, out FPoint labelLocation)
        {
            float angle;
            LabelProperties.HJustification horizontalJustificationInProjectView;
            LabelProperties.VJustification verticalJustificationInProjectView;

            // GetLabelLocation supplies the anchor point, the rotation angle and both
            // justifications in one call; they are passed through unchanged.
            labelLocation = GetLabelLocation(poly, isBottomChord, out angle, out horizontalJustificationInProjectView, out verticalJustificationInProjectView);

            // The RepairLabel mask serves as both switch and colour mask for the label.
            labelGroupPrimitive = DrawLabel(gp, Types.MaskDetail(FamilyType.RepairScab, RepairTrussLineID.RepairLabel), Types.MaskDetail(FamilyType.RepairScab, RepairTrussLineID.RepairLabel), labelLocation, angle, horizontalJustificationInProjectView, verticalJustificationInProjectView);
        }

        protected override GroupPrimitive DrawLabel(GroupPrimitive gp, Mask switchMask, Mask colorMask, PointF location, float angle = 0, LabelProperties.HJustification horizontalJustification = LabelProperties.HJustification.Center, LabelProperties.VJustification verticalJustification = LabelProperties.VJustification.Center)
        {
            // The label text is the member label with "Scab" appended without a space, so a label
            // "W3" draws as "W3Scab".
            return AddLabelPrimitives(gp.Primitives, Member.Label + "Scab", switchMask, colorMask, location, angle, horizontalJustification, verticalJustification);
        }

        /// <summary>
        /// Gets the label location.
        /// </summary>
        /// <param name="poly">The notched polygon for this member.</param>
        /// <param name="bottomChord"></param>
        /// <param name="angle">(Out) angle that label should be rotated.</param>
        /// <param name="horizontalJustification">(Out) The horizontal justification.</param>
        /// <param name="verticalJustification">(Out) The vertical justification.</param>
        public FPoint GetLabelLocation(PolygonN poly, bool bottomChord, out float angle, out LabelProperties.HJustification horizontalJustification, out LabelProperties.VJustification verticalJustification)
        {
            //project bounding box onto memberline to keep label bouding where line can take it
            var labelSeg = GetLabelSegment();
            var boundingPoint = labelSeg.FindPointProportionFromEnd(1);
            FPoint lineStart;
            FPoint lineEnd;
            horizontalJustification = LabelProperties.HJustification.Right;
            angle = TrussDesignJointUtility.StandardizeAngle(labelSeg.FindAngleToHorizontal());
            lineStart = GetMLineEx(LormeNix.FabricatedItems.LineLocn.OffsetLine).Project(boundingPoint);
            lineEnd = GetMLineEx(LormeNix.FabricatedItems.LineLocn.BottomLine).Project(boundingPoint);

            // A scab angle of zero or more, within the small-angle tolerance, counts as positive.
            // This choice decides the pivot, which tie-break wins and whether the label is left or
            // right justified.
            var isApperantPositive = RepairScab.Angle.IsGreaterThanOrEqual(0, LormeNix.Geometry.Utilities.Tolerance.SmallAngle);
            var moO = new LormeNix.Geometry.Polygon2D(poly.Points.Select(pt => new LormeNix.Geometry.Point2D(pt.X, pt.Y)).ToList());
            // Two copies of the polygon are made: moO is rotated, while ptO keeps the original
            // coordinates for the final anchor.
            var ptO = new LormeNix.Geometry.Polygon2D(poly.Points.Select(pt => new LormeNix.Geometry.Point2D(pt.X, pt.Y)).ToList());

            // The pivot is the lowest-Y vertex for positive angles and the highest-Y vertex
            // otherwise, with ties going to the smaller X.
            Point2D oRO = isApperantPositive ? ptO.OrderBy(x => x.Y).ThenBy(y => y.X).First() :
                ptO.OrderByDescending(x => x.Y).ThenBy(y => y.X).First();

            // Rotating by the negative scab angle turns the scab level, so its bottom and top
            // edges become the lowest and highest Y. The next step reads the rotated points back
            // from moO.
            LormeNix.Geometry.Utilities.Polygon2DUtils.RotatePolygonAboutPoint(moO, oRO, -RepairScab.Angle);

            // Rounding to four decimals makes vertices that are level after rotation compare
            // equal. The X tie-break below can then choose among them.
            var noInt = new LormeNix.Geometry.Polygon2D(
                moO.Select(x =>
               {
                   x = new Point2D((float)Math.Round(x.X, 4), (float)Math.Round(x.Y, 4));
                   return x;
               }).ToList());

            var cnt = 0;
            Point2D MinOR = default(Point2D);
            if (isApperantPositive)
            {
                // For positive angles the leftmost vertex of the lowest row (bottom chord) or
                // highest row (otherwise) is chosen, with Left justification. Example: angle 0,
                // rectangle (0,0), (10,0), (10,2), (0,2) gives (0,0) for a bottom chord and (0,2)
                // otherwise.
                MinOR = bottomChord ? noInt.OrderBy(x => x.Y).ThenBy(p => p.X).First() : noInt.OrderByDescending(x => x.Y).ThenBy(p => p.X).First();
                cnt = noInt.IndexOf(MinOR);
                horizontalJustification = (LabelProperties.HJustification.Left);
            }
            else
            {
                // For negative angles the rightmost vertex of the chosen row is taken and the
                // label is right justified. Both rules anchor at the same end of the scab along
                // its direction.
                MinOR = bottomChord ? noInt.OrderBy(x => x.Y).ThenByDescending(p => p.X).First() : noInt.OrderByDescending(x => x.Y).ThenByDescending(p => p.X).First();
                cnt = noInt.IndexOf(MinOR);
                horizontalJustification = LabelProperties.HJustification.Right;
            }

            // The index found in the rotated polygon picks the matching vertex of the unrotated
            // copy. This assumes rotation and rounding keep the vertex order, and it gives the
            // anchor in original coordinates.
            MinOR = ptO[cnt];
            FPoint min = new Daldaren.Geometry.FPoint(MinOR.X, MinOR.Y);
            // The label angle is the scab angle itself, replacing the value taken from the label
            // segment above.
            angle = RepairScab.Angle;
            // Bottom-chord labels are top justified and others bottom justified, so the text sits
            // on the side of the chosen edge away from the scab.
            verticalJustification = bottomChord ? LabelProperties.VJustification.Top : LabelProperties.VJustification.Bottom;
            return min;
        }
        #endregion
        #endregion
    }
}
