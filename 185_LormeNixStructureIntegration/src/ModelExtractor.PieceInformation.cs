/*
 * Fills a fabricated member piece with geometry and labelling data taken from a framing entity,
 * choosing what to copy by the entity's and the piece's runtime types. AddPieceInformation is the
 * dispatcher: each branch sets polygons, bevels, notches, end point counts and labels, converting
 * geometry into suite coordinates through shared helpers. AddTiePlatePieceInformation builds a tie
 * plate piece from a wall's front points and thickness. DebugTrace appends a text record of a
 * piece to the trace file when system tracing is on. GetLocalPlanPolygon, GetPlanViewTransformer
 * and NormalisePoints rotate a plan polygon into a reference segment's frame and shift it to the
 * origin.
 */
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Actions;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Utilities;
using Daldaren.Integration;
using Daldaren.Entity.Extensions;
using Daldaren.Entity.Common.Wall;
using Daldaren.Entity.Common.Wall.Members;
using Daldaren.Entity.Truss;
using Daldaren.Geometry;
using Daldaren.ModeledWall;
using Daldaren.Entity.Wall;
using Daldaren.Entity.Wall.Members;
using Daldaren.Entity.SheetZones;
using Daldaren.Entity.Truss.Members;
using Daldaren.Entity.Truss.Addins;
using Daldaren.Entity.Truss.Extensions;
using Settings = LormeNix.Settings;
using ArchimeteConfiguration = Daldaren.Utilities.ProgramConfiguration;
using Daldaren.Shared.DisplayProperties;
using IFabItems = LormeNix.FabricatedItems;
using Daldaren.Member;
using System.IO;
using StudioSuite.DesignConstraintSolver;
using Daldaren.Entity.Stacking;
using Daldaren.Entity.Floor.Joists;
using Daldaren.Security;

namespace LormeNix.Structure.Integration
{
    using Integration = LormeNix.Integration.FramingModel;
    using Shared = Daldaren.Shared;

    public partial class ModelExtractor : LormeNix.Integration.FramingModel.IModelManager
    {
        /// <summary>
        /// The branches are tested in order and only the first match runs, so an entity that
        /// implements several of these interfaces gets the first branch that fits. A piece whose
        /// type does not match what a branch casts to is left unchanged.
        /// </summary>
        private void AddPieceInformation(IEntity entity, LormeNix.FabricatedItems.IMemberPiece piece)
        {
            IWallMember simpleMember = entity as IWallMember;
            // Read once and reused by every branch that sets PolygonZLocation: when true the
            // entity's bottom height is converted with DistanceToSuite, otherwise the Z location
            // is 0.
            bool convertPieceToSuiteCoords = ArchimeteConfiguration.IsCurrentConfiguration(Settings.Configuration.LormeNix);
            // Wall members normally take this branch, but an area member piece skips it and falls
            // through to the area member branch, which falls back to simpleMember there.
            if (simpleMember != null && !(piece is LormeNix.Integration.FramingModel.IWoodWallAreaMemberPiece))
            {
                Integration.EntityPiece simplePiece = piece as Integration.EntityPiece;
                if (simplePiece != null)
                {
                    simplePiece.Polygon = GetWallMemberPolygon(simpleMember);
                    // Production builds use the outside bottom polygon converted to suite
                    // coordinates. Other builds use GetLocalPlanPolygon for the wall member.
                    if (_modelCreationArgs.IsProduction)
                    {
                        simplePiece.LocalPlanPolygon = ToSuiteCoordinates(simpleMember.BottomPolygon(Shared.BottomPlateViewSide.Outside));
                    }
                    else
                    {
                        simplePiece.LocalPlanPolygon = GetLocalPlanPolygon(simpleMember);
                    }

                    // Three points are recorded on end 0 only when the member has exactly two
                    // start lines and the piece is also an IEntityPiece. Every other case gets
                    // two.
                    if (simpleMember.StartLines.Count == 2 && piece as Integration.IEntityPiece != null)
                    {
                        simplePiece.PointsOnEnd0 = 3;
                    }
                    else
                    {
                        simplePiece.PointsOnEnd0 = 2;
                    }

                    simplePiece.ConsolidatedMemberLabel = GetConsolidatedWallMemberLabel(entity);
                    // Only modeled wall members supply a thinning cut list; ToList stores a list
                    // of the cuts. Other members leave ThinningCutList as it was.
                    if (simpleMember is LormeNix.ModeledWall.IModeledWallMember)
                        simplePiece.ThinningCutList = ((LormeNix.ModeledWall.IModeledWallMember)simpleMember).ThinningCutList.ToList();
                    simplePiece.HasLongEdgeBevel = DoesMemberHaveLongEdgeBevel(simpleMember);
                    simplePiece.Bevels = GetBevels(simpleMember);
                    simplePiece.IsManuallyAddedWoodWallMember = IsManuallyAddedMember(simpleMember);

                    // The LormeNix configuration fills two lists from one call, the merged notches
                    // and the unmerged ones. Other configurations use the overload that returns
                    // only Notches and leave UnmergedNotches unset.
                    if (Settings.ApplicationConfiguration.IsCurrentConfiguration(Settings.Configuration.LormeNix))
                    {
                        var notches = new List<Integration.IRegularNotch>();

                        var unmergedNotches = new List<Integration.IRegularNotch>();
                        GetWallMemberNotches(simpleMember, true, unmergedNotches, notches);
                        simplePiece.Notches = notches;
                        simplePiece.UnmergedNotches = unmergedNotches;
                    }
                    else
                    {
                        simplePiece.Notches = GetWallMemberNotches(simpleMember, true, true);
                    }
                }
            }
            else if (entity is IHeader)
            {
                Integration.EntityPiece simplePiece = piece as Integration.EntityPiece;
                if (simplePiece != null)
                {
                    // The header must hold an internal entity whose ID equals the piece's ID and
                    // which is an IWallMember: First throws when none matches, and the cast throws
                    // for another type.
                    IWallMember simpleWallMember = (IWallMember)((IHeader)entity).InternalEntities.First(a => a.ID == piece.ID);

                    simplePiece.Polygon = GetWallMemberPolygon(simpleWallMember);
                    simplePiece.PointsOnEnd0 = 2;
                    simplePiece.LocalPlanPolygon = GetLocalPlanPolygon(simpleWallMember);
                    // The height comes from the internal wall member, not from the header itself.
                    simplePiece.PolygonZLocation = convertPieceToSuiteCoords ? Shared.UnitsFactory.DefaultInstance.DistanceToSuite(simpleWallMember.BottomHeight) : 0;
                    simplePiece.ConsolidatedMemberLabel = GetConsolidatedWallMemberLabel(simpleWallMember);
                }
            }
            else if (piece is Integration.IWoodWallMetalMemberPiece)
            {
                var woodWallMetalMemberPiece = piece as Integration.IWoodWallMetalMemberPiece;
                // Always non-null here, because the enclosing test already checked the same
                // interface.
                if (woodWallMetalMemberPiece != null)
                {
                    if (entity is IStudTieMember)
                    {
                        var studTieMember = entity as IStudTieMember;
                        // Geometry is only written when the piece is the concrete
                        // WoodWallMetalMemberPiece class; another implementation of the interface
                        // gets just the label set below.
                        if (studTieMember != null && piece is Integration.WoodWallMetalMemberPiece)
                        {
                            woodWallMetalMemberPiece.Polygon = GetSuiteElevationPolygon(studTieMember.ElevationViewPolygon, studTieMember);

                            Daldaren.Geometry.PolygonN localPlanPolygon = studTieMember.LocalPlanPolygon;

                            // A missing local plan polygon stays null and is not converted.
                            woodWallMetalMemberPiece.LocalPlanPolygon = localPlanPolygon == null ? null : GetSuiteElevationPolygon(localPlanPolygon, entity);
                        }
                    }
                    else if (entity is IStripBraceMember)
                    {
                        var stripBraceMember = entity as IStripBraceMember;
                        if (stripBraceMember != null && piece is Integration.WoodWallMetalMemberPiece)
                        {
                            woodWallMetalMemberPiece.Polygon = GetStripBraceMemberPolygon(stripBraceMember);

                            Daldaren.Geometry.PolygonN localPlanPolygon = stripBraceMember.LocalPlanPolygon;

                            woodWallMetalMemberPiece.LocalPlanPolygon = localPlanPolygon == null ? null : GetSuiteElevationPolygon(localPlanPolygon, entity);

                            // The entity's enum is mapped onto the piece's nested enum: Top maps
                            // to Top, and any other value maps to StudFace.
                            if (stripBraceMember.Properties.AppliedAgainst == AppliedAgainstSurface.Top)
                                ((Integration.WoodWallMetalMemberPiece)piece).AppliedAgainst = Integration.WoodWallMetalMemberPiece.AppliedAgainstSurface.Top;
                            else
                                ((Integration.WoodWallMetalMemberPiece)piece).AppliedAgainst = Integration.WoodWallMetalMemberPiece.AppliedAgainstSurface.StudFace;

                            // Face maps to Face, and any other reference side maps to Back.
                            if (stripBraceMember.Properties.PlacementReferenceSide == ComponentPlacementReferenceSide.Face)
                                ((Integration.WoodWallMetalMemberPiece)piece).PlacementReferenceSide = Integration.WoodWallMetalMemberPiece.ComponentPlacementReferenceSide.Face;
                            else
                                ((Integration.WoodWallMetalMemberPiece)piece).PlacementReferenceSide = Integration.WoodWallMetalMemberPiece.ComponentPlacementReferenceSide.Back;
                        }
                    }
                    // The label is set for every metal member piece, including one whose entity is
                    // neither a stud tie nor a strip brace.
                    woodWallMetalMemberPiece.ConsolidatedMemberLabel = GetConsolidatedWallMemberLabel(entity);
                }
            }
            else if (piece is Integration.IWoodWallAreaMemberPiece)
            {
                var woodWallAreaMemberPiece = piece as Integration.IWoodWallAreaMemberPiece;
                if (woodWallAreaMemberPiece != null)
                {
                    // Sources are tried in order: a sheet member first, then a sheet zone, then a
                    // plain wall member as the last fallback.
                    if (entity is ISheetMember)
                    {
                        var sheetMember = entity as ISheetMember;
                        if (sheetMember != null && piece is Integration.WoodWallAreaMemberPiece)
                        {
                            woodWallAreaMemberPiece.Polygon = GetSheetMemberPolygon(sheetMember);

                            // Same production split as for wall members: the outside bottom
                            // polygon in production, otherwise the sheet's own local plan polygon
                            // mapped through GetSuiteElevationPolygon.
                            if (_modelCreationArgs.IsProduction)
                            {
                                woodWallAreaMemberPiece.LocalPlanPolygon = ToSuiteCoordinates(sheetMember.BottomPolygon(Shared.BottomPlateViewSide.Outside));
                            }
                            else
                            {
                                Daldaren.Geometry.PolygonN localPlanPolygon = sheetMember.LocalPlanPolygon;

                                woodWallAreaMemberPiece.LocalPlanPolygon = localPlanPolygon == null ? null : GetSuiteElevationPolygon(localPlanPolygon, entity);
                            }
                        }
                    }
                    else
                    {
                        var sheetZone = entity as ISheetZone;
                        if (sheetZone != null && piece is Integration.WoodWallAreaMemberPiece)
                        {
                            woodWallAreaMemberPiece.Polygon = GetSheetZonePolygon(sheetZone);
                            Daldaren.Geometry.PolygonN localPlanPolygon = sheetZone.LocalPlanPolygon;
                            woodWallAreaMemberPiece.LocalPlanPolygon = localPlanPolygon == null ? null : GetSuiteElevationPolygon(localPlanPolygon, entity);
                        }
                        else if (simpleMember != null && piece is Integration.WoodWallAreaMemberPiece)
                        {
                            woodWallAreaMemberPiece.Polygon = GetWallMemberPolygon(simpleMember);
                            woodWallAreaMemberPiece.LocalPlanPolygon = GetLocalPlanPolygon(simpleMember);
                        }
                    }

                    // Set for every area member piece, even when none of the sources above matched
                    // and no polygon was written.
                    woodWallAreaMemberPiece.ConsolidatedMemberLabel = GetConsolidatedWallMemberLabel(entity);
                }
            }
            else if (entity is ILedger)
            {
                var simplePiece = piece as Integration.EntityPiece;
                if (simplePiece != null)
                {
                    var ledger = (ILedger)entity;

                    // Ledgers get polygon, end point count, local plan polygon and Z location but
                    // no consolidated label.
                    simplePiece.Polygon = GetLedgerPolygon(ledger);
                    simplePiece.PointsOnEnd0 = 2;
                    var localPlanPolygon = ledger.LocalPlanPolygon;
                    simplePiece.LocalPlanPolygon = localPlanPolygon == null ? null : GetSuiteElevationPolygon(localPlanPolygon, entity);
                    simplePiece.PolygonZLocation = convertPieceToSuiteCoords ? Shared.UnitsFactory.DefaultInstance.DistanceToSuite(ledger.BottomHeight) : 0;
                }
            }
            else if (entity is IBottomPlatePackerMember)
            {
                var bottomPlatePacker = (IBottomPlatePackerMember)entity;
                var simplePiece = piece as Integration.EntityPiece;
                if (simplePiece != null)
                {
                    simplePiece.Polygon = GetSuiteElevationPolygon(bottomPlatePacker.ElevationViewPolygon, bottomPlatePacker);
                    simplePiece.PointsOnEnd0 = 2;
                    // Unlike the ledger and strip brace branches, the packer's local plan polygon
                    // is passed on without a null check.
                    simplePiece.LocalPlanPolygon = GetSuiteElevationPolygon(bottomPlatePacker.LocalPlanPolygon, entity);
                    simplePiece.ConsolidatedMemberLabel = GetConsolidatedWallMemberLabel(entity);
                }
            }
            else if (entity is IBeam)
            {
                var simplePiece = piece as Integration.EntityPiece;
                if (simplePiece != null)
                {
                    IBeam beam = (IBeam)entity as IBeam;

                    // Beam geometry: the plan polygon is converted as it is, while the local plan
                    // polygon is first moved into the reference segment's frame and shifted to the
                    // origin, then converted. Bevels come from the same segment and plan polygon.
                    simplePiece.Polygon = GetPolygon(beam, simplePiece);
                    simplePiece.PointsOnEnd0 = 2;
                    simplePiece.PlanPolygon = ToSuiteCoordinates(beam.PlanPolygon);
                    simplePiece.LocalPlanPolygon = ToSuiteCoordinates(GetLocalPlanPolygon(beam.RefSegment, beam.PlanPolygon));
                    simplePiece.PolygonZLocation = convertPieceToSuiteCoords ? Shared.UnitsFactory.DefaultInstance.DistanceToSuite(beam.BottomHeight) : 0;
                    simplePiece.Bevels = GetBevels(beam.RefSegment, beam.PlanPolygon);
                    simplePiece.FrameLocationType = GetFrameLocation(beam);
                    DebugTrace(beam, simplePiece);
                }
            }
            else if (entity is IPost)
            {
                var simplePiece = piece as Integration.EntityPiece;
                if (simplePiece != null)
                {
                    IPost post = entity as IPost;
                    // The post must also implement IExposesMemberProblem and
                    // IExposesMemberProblemVerticalSolid. The as casts yield null otherwise, and
                    // the member access that follows throws.
                    simplePiece.Polygon = ToSuiteCoordinates((post as IExposesMemberProblem).MemberProblem.Center2DPoly);
                    simplePiece.PointsOnEnd0 = 2;
                    simplePiece.LocalPlanPolygon = ToSuiteCoordinates((post as IExposesMemberProblemVerticalSolid).MemberProblemPlanPoly);
                    simplePiece.PolygonZLocation = convertPieceToSuiteCoords ? Shared.UnitsFactory.DefaultInstance.DistanceToSuite(post.BottomHeight) : 0;
                    DebugTrace(post, simplePiece);
                }
            }
            else if (entity is IAddinFloorJoist)
            {
                var simplePiece = piece as Integration.EntityPiece;
                if (simplePiece != null)
                {
                    IAddinFloorJoist joist = entity as IAddinFloorJoist;

                    // Same sequence as the beam branch except that no frame location is set.
                    simplePiece.Polygon = GetPolygon(joist, simplePiece);
                    simplePiece.PointsOnEnd0 = 2;
                    simplePiece.PlanPolygon = ToSuiteCoordinates(joist.PlanPolygon);
                    simplePiece.LocalPlanPolygon = ToSuiteCoordinates(GetLocalPlanPolygon(joist.RefSegment, joist.PlanPolygon));
                    simplePiece.PolygonZLocation = convertPieceToSuiteCoords ? Shared.UnitsFactory.DefaultInstance.DistanceToSuite(joist.BottomHeight) : 0;
                    simplePiece.Bevels = GetBevels(joist.RefSegment, joist.PlanPolygon);

                    DebugTrace(joist, simplePiece);
                }
            }
            else if (entity is IAddinAccessoryContainer)
            {
                var simplePiece = piece as Integration.EntityPiece;
                if (simplePiece != null)
                {
                    // The container must hold an IAccessory whose ID equals the piece's ID.
                    // FirstOrDefault and the as cast give null otherwise, and the lines below
                    // dereference accessory.
                    IAccessory accessory = (entity as IAddinAccessoryContainer).Entities.FirstOrDefault(e => e.ID == piece.ID) as IAccessory;

                    simplePiece.Polygon = GetPolygon(accessory, simplePiece);
                    simplePiece.PointsOnEnd0 = 2;
                    simplePiece.PlanPolygon = ToSuiteCoordinates(accessory.PlanPolygon);
                    simplePiece.LocalPlanPolygon = ToSuiteCoordinates(GetLocalPlanPolygon(accessory.RefSegment, accessory.PlanPolygon));
                    simplePiece.PolygonZLocation = convertPieceToSuiteCoords ? Shared.UnitsFactory.DefaultInstance.DistanceToSuite(accessory.BottomHeight) : 0;
                    simplePiece.Bevels = GetBevels(accessory.RefSegment, accessory.PlanPolygon);

                    var blockingPanel = accessory as Daldaren.Entity.IBlockingPanel;

                    // Notches are added only for blocking panels. Other accessories keep whatever
                    // notch lists the piece already has.
                    if (blockingPanel != null)
                    {
                        if (Settings.ApplicationConfiguration.IsCurrentConfiguration(Settings.Configuration.LormeNix))
                        {
                            var notches = new List<Integration.IRegularNotch>();

                            var unmergedNotches = new List<Integration.IRegularNotch>();
                            blockingPanel.GetMemberNotches(true, unmergedNotches, notches);
                            simplePiece.Notches = notches;
                            simplePiece.UnmergedNotches = unmergedNotches;
                        }
                        else
                        {
                            var notches = new List<Integration.IRegularNotch>();

                            // Outside the LormeNix configuration null is passed for the unmerged
                            // list, so only merged notches are produced.
                            blockingPanel.GetMemberNotches(true, null, notches);
                            simplePiece.Notches = notches;
                        }
                    }

                    DebugTrace(accessory, simplePiece);
                }
            }
            else if (entity is IFloorTrussAccessory)
            {
                var simplePiece = piece as Integration.EntityPiece;
                if (simplePiece != null)
                {
                    IFloorTrussAccessory floorTrussAccessory = entity as IFloorTrussAccessory;

                    // Floor truss accessories get no local plan polygon or bevels, and their Z
                    // location comes from MemberBottomHeight rather than BottomHeight.
                    simplePiece.Polygon = GetPolygon(floorTrussAccessory, simplePiece);
                    simplePiece.PointsOnEnd0 = 2;
                    simplePiece.PlanPolygon = ToSuiteCoordinates(floorTrussAccessory.PlanPolygon);
                    simplePiece.PolygonZLocation = convertPieceToSuiteCoords ? Shared.UnitsFactory.DefaultInstance.DistanceToSuite(floorTrussAccessory.MemberBottomHeight) : 0;
                    DebugTrace(floorTrussAccessory, simplePiece);
                }
            }
            else if (entity is IFloorTrussAccessoryMember)
            {
                var simplePiece = piece as Integration.EntityPiece;
                if (simplePiece != null)
                {
                    IFloorTrussAccessoryMember floorTrussAccessoryMember = entity as IFloorTrussAccessoryMember;
                    simplePiece.Polygon = GetPolygon(floorTrussAccessoryMember, simplePiece);
                    simplePiece.PointsOnEnd0 = 2;
                    simplePiece.PlanPolygon = ToSuiteCoordinates(floorTrussAccessoryMember.PlanPolygon);
                    simplePiece.PolygonZLocation = convertPieceToSuiteCoords ? Shared.UnitsFactory.DefaultInstance.DistanceToSuite(floorTrussAccessoryMember.BottomHeight) : 0;
                    DebugTrace(floorTrussAccessoryMember, simplePiece);
                }
            }
            else if (entity is IFloorDeckingSheet)
            {
                var floorDeckingSheet = entity as IFloorDeckingSheet;

                var deckingSheetEntityPiece = piece as Integration.MemberPiece;
                if (deckingSheetEntityPiece != null)
                {
                    // PlanPolygon must be set first, because the next line builds Polygon from the
                    // already converted plan polygon.
                    deckingSheetEntityPiece.PlanPolygon = ToSuiteCoordinates(floorDeckingSheet.SheetPolygon);
                    deckingSheetEntityPiece.Polygon = GetPolygon(floorDeckingSheet, deckingSheetEntityPiece.PlanPolygon);
                    deckingSheetEntityPiece.PolygonZLocation = convertPieceToSuiteCoords ? Shared.UnitsFactory.DefaultInstance.DistanceToSuite(floorDeckingSheet.BottomHeight) : 0;
                }
            }

            else if (entity is IShearPanelMember)
            {
                var shearPanelMember = entity as IShearPanelMember;
                var shearPanelMemberEntityPiece = piece as Integration.MemberPiece;
                if (shearPanelMemberEntityPiece != null)
                {
                    // Shear panels only receive a plan polygon, taken from the member's elevation
                    // polygon called with false.
                    shearPanelMemberEntityPiece.PlanPolygon = ToSuiteCoordinates(shearPanelMember.ElevationPolygon(false));
                }
            }
            else if (entity is ShearPanelStrap)
            {
                var shearPanelStrapMember = entity as ShearPanelStrap;
                var shearPanelMemberEntityPiece = piece as Integration.MemberPiece;
                if (shearPanelMemberEntityPiece != null)
                {
                    // Strap pieces likewise only receive a plan polygon, from the strap's
                    // elevation polygon.
                    shearPanelMemberEntityPiece.PlanPolygon =ToSuiteCoordinates( shearPanelStrapMember.GetElevationPolygon());
                }
            }
        }

        /// <summary>
        /// Builds an elevation polygon and a local plan rectangle for a tie plate. It only writes
        /// to pieces that are EntityPiece instances.
        /// </summary>
        private void AddTiePlatePieceInformation(IWoodWall woodWall, TiePlates tiePlate, IFabItems.IMemberPiece piece, float memberWidth)
        {
            var simplePiece = piece as Integration.EntityPiece;
            if (simplePiece != null)
            {
                if (tiePlate.Dependencies != null)
                {
                    // Dependency names are joined with colons and prefixed, so dependencies named
                    // A and B give the label "Ti-A:B". Without dependencies the label is not set.
                    string label = string.Join(":", tiePlate.Dependencies.Select(dep => dep.EntityName).ToArray());
                    simplePiece.Label = "Ti-" + label;
                }

                float thickness = woodWall.Thickness;
                System.Collections.ArrayList points = tiePlate.Member.ExtractFrontPoints();
                var polygon = new PolygonN();

                // Each ArrayList element is cast to Point3D, so any other element type throws.
                // Points are mapped back out of the wall's plan view, lowered by the wall's level
                // height, and projected onto X and Z to give an elevation outline.
                foreach (Point3D point in points)
                {
                    Point3D p = woodWall.PlanViewTransformer.Reverse(point);
                    p = new Point3D(p.X, p.Y, p.Z - woodWall.LevelHeight);
                    polygon.AddPoint(new FPoint(p.X, p.Z));
                }

                simplePiece.Polygon = ToSuiteCoordinates(polygon);
                // A rectangle spans the elevation polygon's left to right extent and runs from the
                // wall thickness down by memberWidth. For example, thickness 140 and width 38 give
                // Y from 102 to 140.
                var localPolygon = new PolygonN();
                localPolygon.AddPoint(new FPoint(polygon.Left(), thickness));
                localPolygon.AddPoint(new FPoint(polygon.Left(), thickness - memberWidth));
                localPolygon.AddPoint(new FPoint(polygon.Right(), thickness - memberWidth));
                localPolygon.AddPoint(new FPoint(polygon.Right(), thickness));
                simplePiece.LocalPlanPolygon =  ToSuiteCoordinates(localPolygon);
            }
        }

        /// <summary>
        /// Appends a readable dump of an entity and its piece to TraceFileName, opened in append
        /// mode. It returns immediately unless system tracing is enabled, so callers may call it
        /// without checking.
        /// </summary>
        private void DebugTrace(IEntity entity, Integration.EntityPiece piece)
        {
            if (!SecurityChecker.IsSystemTrace)
            {
                return;
            }

            using (System.IO.StreamWriter sw = new StreamWriter(TraceFileName, true))
            {
                // The reference edge and the plan polygon are written only for IStructural
                // entities.
                string referenceEdge = "";
                if (entity is IStructural)
                    referenceEdge = " ReferenceEdge:" + (entity as IStructural).ReferenceEdge;

                sw.WriteLine(entity.EntityName + " " + entity.EntityTypeName + " Length:" + piece.Length + referenceEdge);
                if (entity is IStructural)
                    sw.WriteLine(" planPolygon:" + (entity as IStructural).PlanPolygon);
                sw.WriteLine(" Polygon: " + (piece.Polygon == null ? "null" : piece.Polygon.ToString()));
                sw.WriteLine(" LocalPlanPolygon: " + (piece.LocalPlanPolygon == null ? "null" : piece.LocalPlanPolygon.ToString()));

                string bevelsString = "";
                // "null" means no bevel list, "none" means an empty one; otherwise each bevel is
                // written as {(x0, y0)-(x1, y1);off=offset;ang=angle}, separated by commas.
                if (piece.Bevels == null)
                    bevelsString = "null";
                else if (!piece.Bevels.Any())
                    bevelsString = "none";
                else
                {
                    bool first = true;
                    foreach (var bevel in piece.Bevels)
                    {
                        bevelsString += first ? "" : ", ";
                        // Points and offset are rounded to one decimal place and the angle to
                        // four. For example, an X of 10.04 is written as 10.
                        string leftPoint = "(" + Math.Round(bevel.BevelLineSeg[0].X, 1) + ", " + Math.Round(bevel.BevelLineSeg[0].Y, 1) + ")";
                        string rightPoint = "(" + Math.Round(bevel.BevelLineSeg[1].X, 1) + ", " + Math.Round(bevel.BevelLineSeg[1].Y, 1) + ")";
                        string offset = "" + Math.Round(bevel.EndOffset1, 1);
                        string angle = "" + Math.Round(bevel.EndAngle1, 4);
                        bevelsString += "{" + leftPoint + "-" + rightPoint + ";off=" + offset + ";ang=" + angle + "}";
                        first = false;
                    }
                }
                sw.WriteLine(" Bevels: " + bevelsString);
                // A blank line separates one traced entity from the next.
                sw.WriteLine("");
            }
        }

        /// <summary>
        /// Builds a transformer whose origin is the segment's start and whose rotation is the
        /// segment's unit direction. For example, (0,0)-(3,4) has length 5, so cos is 0.6 and sin
        /// is 0.8. A zero-length segment makes both divisions non-finite.
        /// </summary>
        private static PlanViewTransformer GetPlanViewTransformer(LineSeg refSegment)
        {
            float refSegLength = refSegment.Length();
            float cosRotation = (refSegment[1].X - refSegment[0].X) / refSegLength;
            float sinRotation = (refSegment[1].Y - refSegment[0].Y) / refSegLength;
            FPoint org = refSegment[0];
            return new PlanViewTransformer(org.X, org.Y, cosRotation, sinRotation);
        }

        /// <summary>
        /// Maps a plan polygon into the reference segment's frame with Reverse, then shifts it so
        /// its smallest X and Y become 0. The beam, floor joist and accessory branches use this
        /// before converting to suite coordinates.
        /// </summary>
        private Daldaren.Geometry.PolygonN GetLocalPlanPolygon(Daldaren.Geometry.LineSeg refSegment, Daldaren.Geometry.PolygonN planPolygon)
        {
            PolygonN localPlanPolygon = GetPlanViewTransformer(refSegment).Reverse(planPolygon);
            NormalisePoints(localPlanPolygon);
            return localPlanPolygon;
        }

        /// <summary>
        /// Translates the polygon in place, with no copy, so that its minimum X and minimum Y are
        /// both 0. The two minima may come from different points. For example, (2,5), (7,3), (4,9)
        /// have minimum X 2 and minimum Y 3, so they become (0,2), (5,0), (2,6).
        /// </summary>
        private void NormalisePoints(PolygonN polygon)
        {
            float minX = polygon.Points.OrderBy(p => p.X).FirstOrDefault().X;
            float minY = polygon.Points.OrderBy(p => p.Y).FirstOrDefault().Y;
            FPoint translator = new FPoint(-minX, -minY);
            for (int i = 0; i < polygon.NumPoints; i++)
            {
                polygon[i] += translator;
            }
        }
    }
}
