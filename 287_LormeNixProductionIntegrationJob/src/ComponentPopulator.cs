/*
 * Turns framing-model pieces into production DTOs: lateral braces, truss members, truss plates,
 * wall members and wall rough openings each become DTOs appended to a list or DTO the caller
 * supplies. A member is matched to its PieceData by model ID (truss members also by external
 * label). Its material fields come from the material or, failing that, from the piece data, and
 * its polygon is normalized by AdjustAngleBasedOnPolygonOrientation to give the elevation angle
 * and outline. Cut lists are built from that outline through CutPlaneExtractor and, for trusses,
 * merged with bevel cuts into compound cuts. The only shared state is a fixed angle tolerance, so
 * the public methods need no particular call order.
 */
namespace LormeNix.ProductionIntegration.JobConversionAPI
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using EntityTypes;
    using FabricatedItems;
    using Geometry;
    using Geometry.Utilities;
    using Foundation.Core.Logging;
    using Integration.FramingModel;
    using ManagementApp.Interfaces.Production;
    using MaterialManagement.BusinessInterfaces;
    using Materials.Common;
    using Pieces;
    using ProductionShared.DataTransferObjects;
    using Truss;
    using TrussBase;
    using TrussHelper;
    using Foundation.Units;
    using IHasThickness = Materials.ModelAccess.Interface.IHasThickness;

    /// <summary>
    /// Keeps no per-call state; every public Populate method appends to the list or DTO it is given
    /// and never clears it, so calling one twice with the same list adds the same pieces twice.
    /// </summary>
    public class ComponentPopulator : IComponentPopulator
    {
        /// <summary>
        /// Tolerance, in radians, for deciding that two angles are equal, parallel or
        /// perpendicular; it is also passed when comparing the two candidate segment lengths in
        /// AdjustAngleBasedOnPolygonOrientation and when testing bevel end angles for zero.
        /// </summary>
        private readonly double _radianTolerance = 0.001;

        /// <summary>
        /// Gets all truss bracings and adds them to the bracing list.
        /// </summary>
        /// <param name="bracings">The list of bracings.</param>
        /// <param name="trussHelper">The truss helper.</param>
        /// <param name="truss">The truss.</param>
        /// <param name="braceType">Type of the brace.</param>
        public void PopulateLateralBracings(List<LateralBraceDTO> bracings, ITrussHelper trussHelper, ITruss truss, TrussBracedMemberType braceType)
        {
            // One LateralBraceDTO is produced per drawing info the helper returns for this brace
            // type; an empty result leaves the list unchanged.
            foreach (IBraceDrawingInfo braceInfo in trussHelper.GetBraceDrawingInfo(truss, braceType))
            {
                // The brace type is stored as the enum's integer value, and the drawing polygon
                // becomes the DTO's point list.
                LateralBraceDTO bracing = new LateralBraceDTO
                {
                    BraceType = (int)braceType,
                    Points = Helper.PopulatePoints(braceInfo.DrawingPolygon)
                };
                // Braces are appended in the order the helper returns them, after anything already
                // in the list.
                bracings.Add(bracing);
            }
        }

        /// <summary>
        /// Populates the truss pieces for the specified memberDTOs, trussHelper, and truss.
        /// </summary> 
        /// <param name="trussHelper">The truss helper.</param>
        /// <param name="truss">The truss.</param>
        /// <param name="memberDTOs">The member DTOs.</param>
        /// <param name="pieceDataList">The corresponding piece data for these pieces</param>
        public void PopulateTrussMembers(ITrussHelper trussHelper, ITruss truss, List<MemberDTO> memberDTOs, IEnumerable<PieceData> pieceDataList, SenderApplication senderApplication)
        {
            // Members without a material are skipped, as are members with an unattached (infinite)
            // end unless they are posi-struts; see IsValidTrussMember.
            foreach (ITrussMember member in trussHelper.GetActualTrussMembers(truss).Where(m => this.IsValidTrussMember(m, trussHelper)))
            {
                // A blank or whitespace Label falls back to InternalLabel, and that label is used
                // both for logging and for the DTO.
                string label = string.IsNullOrWhiteSpace(member.Label) ? member.InternalLabel : member.Label;
                Helper.DebugLog($"----------------------\n\tMember:\t{label}");

                // StockLength starts at zero so the near-zero test further down can tell whether
                // piece data supplied a stock length.
                WoodMemberDTO memberDTO = new WoodMemberDTO { Label = label, StockLength = 0.0f };
                
                // Matching prefers the model piece ID and falls back to the external label only
                // when no ID matches; pieceData stays null when neither matches, and later steps
                // treat that as having no piece data.
                PieceData pieceData = pieceDataList.FirstOrDefault(p => p.ModelEntityPieceId == member.ID) ??
                                      pieceDataList.FirstOrDefault(p => p.ExternalLabel == member.ExternalLabel);

                // Null unless the sender is ManagementApp and a piece data record matched.
                memberDTO.ManagementPieceId = GetManagementPieceId(pieceData, senderApplication);

                IHasLength length = member.Material as IHasLength;
                // Length comes from the piece data only when the material exposes a length and
                // piece data exists; otherwise the helper's overall member length is formatted and
                // converted. PopulateMaterialProperties on the next line can still overwrite it
                // from the material's own length or, for a material-less member with piece data,
                // from the piece data length.
                memberDTO.Length = length == null || pieceData == null ? Helper.ConvertLength(Helper.FormatNumber(trussHelper.GetMemberOverallLength(member))) : Helper.ConvertLength(pieceData.Length); 

                PopulateMaterialProperties(member.Material, memberDTO, pieceData);
                memberDTO.PliesUsedOn = trussHelper.GetMemberPlies(truss, member);
                memberDTO.ModelEntityPieceId = member.ID;

                Polygon2D polygonToConvert;
                float angleToCalculate;
                // The returned angle is rounded to four decimals for the DTO, while
                // angleToCalculate keeps the unrounded value and polygonToConvert receives the
                // cleaned outline reordered to start at the chosen cull point.
                memberDTO.Angle = this.CalculateElevationBasedOnPolygonOrientation(member, out polygonToConvert, out angleToCalculate);
                
                Polygon2D polygonImperial = default;
                PosiStyle posiStyle = default;
                // Asks the helper for a second outline and the posi-strut style; a style of zero
                // means an ordinary member.
                trussHelper.GetMemberPolygonAndPosiStrutInfo(member, out polygonImperial, out posiStyle);

                var isPosiStrut = posiStyle != 0;
                if (isPosiStrut)
                {
                    memberDTO.PosiStyle = (byte)posiStyle;
                    // For posi-struts the style is stored as a byte and the elevation outline is
                    // replaced by the helper's polygon, converted point by point but not passed
                    // through the orientation adjustment; the angle computed above is kept.
                    polygonToConvert = new Polygon2D(Helper.ConvertPoints((Polygon2D)polygonImperial.Clone()));
                }
                
                // ElevationViewPoints therefore comes from the normalized member outline, or for
                // posi-struts from the helper's outline.
                memberDTO.ElevationViewPoints = Helper.PolygonToPoints(polygonToConvert);

                object memberStockLength;
                // no cuts on posi-struts
                if (!isPosiStrut)
                {
                    // The costing member type becomes EntityMemberType unless the member is a
                    // vertical web. Everything in this block, including cuts and cut count, is
                    // skipped for posi-struts.
                    short memberType = (short)trussHelper.GetCostingMemberType(truss, member);

                    // Special handling to print story poles as Stories
                    if (member.EntityMemberType == EntityTypeMember.Web && Tolerance.IsNearEqual(Math.Abs(angleToCalculate), Math.PI / 2, this._radianTolerance))
                    {
                        // A web whose unrounded angle is within 0.001 rad of ±π/2 is treated as
                        // vertical and reported as Stripping. For example, an angle of -1.5705
                        // differs from π/2 (1.5708) by 0.0003 and qualifies; 1.5690 differs by
                        // 0.0018 and keeps its costing type.
                        memberDTO.EntityMemberType = ((short)WoodMemberType.Stripping).ToString(); // Stories
                    }
                    else
                    {
                        memberDTO.EntityMemberType = memberType.ToString();
                    }

                    // The alias is derived from the member's own entity type, not from the
                    // possibly overridden EntityMemberType string.
                    memberDTO.Alias = Helper.GetAlias(member.EntityMemberType);
                    // Center and long-side lengths are both formatted before conversion;
                    // LongSideLength is later passed to MergeCompoundCuts as the side length of
                    // every compound cut.
                    memberDTO.CenterLength = Helper.ConvertLength(Helper.FormatNumber(trussHelper.GetMemberCenterLength(truss, member)));
                    memberDTO.LongSideLength = Helper.ConvertLength(Helper.FormatNumber(trussHelper.GetMemberOverallLength(member)));
                    // Must run after Thickness, Width, Length and LongSideLength are set, because
                    // the cut plane extractor and the compound-cut merge read them from memberDTO.
                    memberDTO.Cuts = this.GetTrussMemberCuts(memberDTO, member, polygonToConvert, truss, trussHelper);
                    
                    // The count uses the member's raw polygon, not the cleaned one. A triangle
                    // counts two cuts; otherwise it is points minus two, so a four-point outline
                    // gives 2 and a five-point outline gives 3.
                    int numPoints = member.Polygon.Count();
                    if (numPoints == 3)
                    {
                        memberDTO.NumberOfCuts = 2;
                    }
                    else
                    {
                        memberDTO.NumberOfCuts = numPoints - 2;
                    }

                    if (pieceData != null)
                    {
                        // Matched piece data sets the precut flag and the stock length, the latter
                        // converted from the piece data value.
                        memberDTO.IsPrecut = pieceData.IsPrecut;
                        memberDTO.StockLength = Helper.ConvertLength((float)pieceData.StockLength);
                    }
                   
                }

                // If no stock length is known yet, which includes every posi-strut, a property
                // named StockLength on the member object is read by name when present and
                // converted; its value must unbox as a float for the cast to succeed.
                if (Tolerance.IsNearZero(memberDTO.StockLength) && Helper.TryGetPropValue(member, "StockLength", out memberStockLength))
                {
                    memberDTO.StockLength = Helper.ConvertLength((float)memberStockLength);
                }

                if (member.Notches != null)
                {
                    // Notches are converted only after all dimensions are final, since
                    // ConvertNotch receives the finished DTO.
                    memberDTO.Reductions = member.Notches.Select(n => Helper.ConvertNotch(n, memberDTO)).ToList();
                }

                // The DTO is appended only after it is fully built; the two log lines then record
                // its final length and stock length.
                memberDTOs.Add(memberDTO);
                Helper.DebugLog($"\t\tLength:\t{memberDTO.Length}");
                Helper.DebugLog($"\t\tStock:\t{memberDTO.StockLength}");
            }
        }

        /// <summary>
        /// Calculates the elevation angle and modifies the polygon orientation if needed
        /// </summary>
        /// <param name="member"></param>
        /// <param name="elevationPolygonImperial"></param>
        /// <param name="memberElevationAngle"></param>
        /// <returns></returns>
        private float CalculateElevationBasedOnPolygonOrientation(ITrussMember member, out Polygon2D elevationPolygonImperial, out float memberElevationAngle)
        {
            // AdjustAngleBasedOnPolygonOrientation removes duplicate points from the polygon it
            // gets and may reverse it, so it is given a new polygon built from a clone of
            // member.Polygon rather than the member's own.
            Polygon2D memberElevationPolygonImperial = new Polygon2D(Helper.ConvertPoints((Polygon2D)member.Polygon.Clone()));
            memberElevationAngle = 0;
            // Sheet materials find their orientation from the two longest edges; every other
            // material uses the last edge and the first edge parallel to it.
            bool isSheet = member.Material is ISheet;
            elevationPolygonImperial = this.AdjustAngleBasedOnPolygonOrientation(isSheet, memberElevationPolygonImperial, out memberElevationAngle);
            // Only the returned value is rounded to four decimals, e.g. 1.570796 becomes 1.5708;
            // the out angle stays unrounded.
            return (float)Math.Round(memberElevationAngle, 4);
        }

        /// <summary>
        /// determines if a truss member should be included in the population
        /// </summary>
        /// <param name="member"></param>
        /// <param name="trussHelper"></param>
        /// <returns></returns>
        private bool IsValidTrussMember(ITrussMember member, ITrussHelper trussHelper)
        {
            // No material gives false; a material with both ends attached gives true; a material
            // with an infinite end gives true only when the helper reports a non-zero posi-strut
            // style.
            if (member.Material != null)
            {
                // Check for infinite ends; An infinite end occurs when a piece is not attached to a joint
                // if the member is a posistrut, the infinite end should be allowed.
                if (member.HasInfiniteEnd)
                {
                    PosiStyle posiStyle = default;
                    Polygon2D polygonImperial = default;
                    // Posi-strut style is looked up only for members with an infinite end; the
                    // polygon output is not needed here.
                    trussHelper.GetMemberPolygonAndPosiStrutInfo(member, out polygonImperial, out posiStyle);

                    if (posiStyle != 0)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Populates the truss gusset plates for the specified memberDTOs, trussHelper, and truss.
        /// </summary>
        /// <param name="trussHelper">The truss helper.</param>
        /// <param name="truss">The truss.</param>
        /// <param name="memberDTOs">The member DTOs.</param>
        public void PopulateTrussPlates(ITrussHelper trussHelper, ITruss truss, List<MemberDTO> memberDTOs, PieceData[] pieceData, SenderApplication senderApplication)
        {
            // Only populate plated connections which have a material because there is no tolerance for 
            // non-created piece data types
            foreach (IPlatedConnection plate in truss.Pieces.Plates.AllPieces().Where(m => m.Material != null))
            {
                // The plate type string supplies both the DTO Type and, through GetPlateGauge, the
                // gauge and thickness.
                PlateDTO memberDTO = new PlateDTO { Label = plate.Description, Type = plate.Plate.PlateType };
                IMaterial memberMaterial = plate.Material;

                // Plates are matched to piece data by model ID only; with no match
                // ManagementPieceId stays null.
                PieceData matchingPieceData = pieceData.FirstOrDefault(p => p.ModelEntityPieceId == plate.ID);
                
                memberDTO.ManagementPieceId = GetManagementPieceId(matchingPieceData, senderApplication);

                // The plate angle is copied as ActualPlateAngle with no rounding.
                memberDTO.Angle = plate.ActualPlateAngle;
                memberDTO.ElevationViewPoints = Helper.PopulatePoints(plate.Polygon);
                // GetPlateGauge concatenates every digit of the type, e.g. "P20" gives 20; a type
                // with no digits gives 0.
                memberDTO.Gauge = this.GetPlateGauge(plate.Plate.PlateType);

                // A plate is flagged spliced only when it is both spliced and on a flat face.
                memberDTO.IsSpliced = plate.IsSpliced && plate.IsOnFlatFace;
                memberDTO.JointId = plate.AnalogJointID;

                // add length
                var hasLength = memberMaterial as IHasLength;
                if (hasLength != null)
                {
                    // Length is set only when the plate material exposes one; otherwise the DTO
                    // keeps its default.
                    memberDTO.Length = Helper.ConvertLength(hasLength.Length);
                }
                
                // Location is the plate's LocPt with each coordinate formatted and then converted,
                // the same order used for member lengths.
                memberDTO.Location = new PointF(Helper.ConvertLength(Helper.FormatNumber(plate.LocPt.X)),
                    Helper.ConvertLength(Helper.FormatNumber(plate.LocPt.Y)));
                // memberMaterial cannot be null here because the loop visits only plates with a
                // material.
                memberDTO.MaterialId = memberMaterial.Id;
                memberDTO.MaterialName = memberMaterial.Name;
                memberDTO.ModelEntityPieceId = plate.ID;
                // Orientation is stored as its integer enum value.
                memberDTO.PlateOrientation = (int)plate.PlateOrientation;

                memberDTO.PliesUsedOn = trussHelper.GetPlatePlies(truss, plate);
                // Thickness follows from the gauge just set: gauge 20 gives 0.036, and a gauge not
                // in the table gives 0.
                memberDTO.Thickness = this.GetPlateThickness(memberDTO.Gauge);

                // Add Width
                var hasWidth = memberMaterial as IHasWidth;
                if (hasWidth != null)
                {
                    memberDTO.Width = Helper.ConvertLength((hasWidth).Width);
                }

                memberDTOs.Add(memberDTO);
            }
        }

        /// <summary>
        /// Only holes that implement IHoleEx become RoughOpeningHoleDTOs; other holes are skipped,
        /// and the results are appended to the sub-component's existing RoughOpeningHoles list.
        /// </summary>
        public void PopulateRoughOpenings(IWoodWallComponent wallComponent, WallComponentDTO subComponentDTO)
        {
            foreach (IHole hole in wallComponent.Holes)
            {
                IHoleEx dtHoleEx = hole as IHoleEx;
                if (dtHoleEx != null)
                {
                    RoughOpeningHoleDTO roughOpeningHoleDTO = new RoughOpeningHoleDTO
                    {
                        Height = Helper.ConvertLength(dtHoleEx.Height),
                        HolePolygonPoints = ConvertPoints(dtHoleEx.PolygonPoints),
                        RoutOpening = dtHoleEx.RoutOpening,
                        SheetThroughOpening = dtHoleEx.SheetThroughOpening,
                        Width = Helper.ConvertLength(dtHoleEx.Width)
                    };

                    subComponentDTO.RoughOpeningHoles.Add(roughOpeningHoleDTO);
                }
            }
        }

        /// <summary>
        /// Builds a new list in which each point's X and Y go separately through
        /// Helper.ConvertLength, so (12, 24) becomes (ConvertLength(12), ConvertLength(24)).
        /// </summary>
        private static List<PointF> ConvertPoints(List<PointF> pointsFList)
        {
            return pointsFList.ConvertAll(ConvertPointFToPointF);
        }

        private static PointF ConvertPointFToPointF(PointF pF)
        {
            return new PointF(Helper.ConvertLength(pF.X), Helper.ConvertLength(pF.Y));
        }

        /// <summary>
        /// Each piece is classified as an entity, area or metal wall piece, and the first kind
        /// present supplies label, polygon and length, in that order of precedence. Pieces of none
        /// of these kinds, or with a null polygon, are skipped. For the rest, the material is
        /// filled, the elevation outline (and, for wall member pieces, the plan outline) is
        /// normalized, cuts are derived, and sizes are completed from piece data or from the
        /// outline points.
        /// </summary>
        public void PopulateWallMembers(IEnumerable<IPiece> pieces, List<MemberDTO> memberDTOs, IEnumerable<PieceData> pieceDataList, SenderApplication senderApplication)
        {
            foreach (IPiece piece in pieces)
            {
                var entityPiece = piece as IEntityPiece;
                var areaPiece = piece as IWoodWallAreaMemberPiece;
                var metalPiece = piece as IWoodWallMetalMemberPiece;
                if (entityPiece == null && areaPiece == null && metalPiece == null)
                {
                    // A piece of none of the three wall piece kinds produces no DTO and no log
                    // line.
                    continue;
                }

                string label = GetConsolidatedMemberLabel(entityPiece, areaPiece, metalPiece);
                // Every piece that gets this far is cast to IMemberPiece, which throws if the
                // piece does not implement it. Custom members use the piece's own Label instead of
                // the consolidated label.
                if (((IMemberPiece)piece).EntityMemberType == EntityTypeMember.CustomMember)
                {
                    label = piece.Label;
                }

                Helper.DebugLog($"----------------------\nPiece:\t{label}");

                // EntityMemberType holds the enum name as a string; GetWallMemberCuts later
                // compares it with literal names such as "MetalStrapping" and "RippedStud".
                WoodMemberDTO member = new WoodMemberDTO
                {
                    Label = label,
                    EntityMemberType = ((IMemberPiece)piece).EntityMemberType.ToString(),
                    Alias = Helper.GetAlias(((IMemberPiece)piece).EntityMemberType)
                };

                Polygon2D memberPolygonImperial = GetPolygon(entityPiece, areaPiece, metalPiece);
                
                if (memberPolygonImperial == null)
                {
                    // A null outline is logged as a warning and the piece is skipped without
                    // adding a DTO.
                    SuiteLogger.Instance.WriteWarning($"{label} has null polygon");
                    continue;
                }

                // Wall pieces are matched to piece data by model ID only, with no external-label
                // fallback.
                PieceData pdMatch = pieceDataList.FirstOrDefault(p => p.ModelEntityPieceId == piece.ID);

                member.ManagementPieceId = GetManagementPieceId(pdMatch, senderApplication);
                
                PopulateMaterialProperties(piece.Material, member, pdMatch);

                Polygon2D polygonToConvert = new Polygon2D(Helper.ConvertPoints(memberPolygonImperial));
                float memberAngle;
                // Wall outlines always use the two-longest-edges strategy, whatever the material.
                Polygon2D adjustedPolygon = this.AdjustAngleBasedOnPolygonOrientation(true, polygonToConvert, out memberAngle);

                // Length is set here, unconverted, before the cut calculation because
                // GetWallMemberCuts reads memberDTO.Length; for non-area pieces it is replaced
                // below by the formatted and converted value.
                member.Length = this.GetLength(entityPiece, metalPiece);
                member.Angle = memberAngle;
                member.ElevationViewPoints = Helper.PolygonToPoints(adjustedPolygon);

                IWoodWallMemberPiece wallMemberPiece = piece as IWoodWallMemberPiece;
                if (wallMemberPiece != null)
                {
                    // Only IWoodWallMemberPiece pieces get a plan view, cuts and a cut count;
                    // other pieces leave those as they are on a new DTO.
                    polygonToConvert = new Polygon2D(Helper.ConvertPoints(wallMemberPiece.LocalPlanPolygon));
                    float planAngle;                                                                                                                                                  
                    Polygon2D planPolygon = this.AdjustAngleBasedOnPolygonOrientation(true, polygonToConvert, out planAngle);
                    member.PlanViewPoints = Helper.PolygonToPoints(planPolygon);

                    // Cuts use the elevation outline, the plan outline and the DTO's current
                    // Thickness, Width and Length; the cut count is then derived from the ends of
                    // those cuts.
                    member.Cuts = this.GetWallMemberCuts(member, adjustedPolygon, planPolygon);
                    member.NumberOfCuts = this.CalculateMemberNumberOfCuts(member);
                }

                if (areaPiece != null)
                {
                    // Area pieces take their thickness, width and length from the outline extents,
                    // since GetLength has no area branch and would give 0.
                    FillMaterialDimensionsFromPoints(member); //if we have an Area Member, the calculation is to be done after membe height and width calculation
                }
                else
                {
                    member.Length = Helper.ConvertLength(Helper.FormatNumber(this.GetLength(entityPiece, metalPiece)));
                }

                member.ModelEntityPieceId = piece.ID;
                // Matched piece data fills only values still at zero; it never replaces a stock
                // length, length or width that is already set.
                if (pdMatch != null)
                {
                    member.IsPrecut = pdMatch.IsPrecut;

                    if (pdMatch.StockLength > 0 && member.StockLength == 0)
                    {
                        member.StockLength = (float)pdMatch.StockLength;
                    }
                    
                    if (pdMatch.Length > 0 && member.Length == 0)
                    {
                        member.Length = pdMatch.Length;
                    }

                    if (pdMatch.Width > 0 && member.Width == 0)
                    {
                        member.Width = (float)pdMatch.Width;
                    }
                    
                    // Members with matching piece data are always added.
                    memberDTOs.Add(member);
                }
                else
                {
                    // don't add dummy LstrStud members
                    if (entityPiece == null || (entityPiece.EntityMemberType != EntityTypeMember.WallLStripStud && entityPiece.EntityMemberType != EntityTypeMember.WallRStripStud))
                    {
                        // Without piece data, left and right strip stud entity pieces are dropped;
                        // every other unmatched piece, including all area and metal pieces, is
                        // still added.
                        memberDTOs.Add(member);
                    }
                }

                
                // Material-less wall member pieces get their sizes from the outline points, the
                // length rounded to four decimals, and nominal sizes from GetNominalValue, which
                // rounds any fractional size up.
                if (piece.Material == null && piece is IWoodWallMemberPiece)
                {
                    FillMaterialDimensionsFromPoints(member); // a piece material could be unknown. In such cases our supplied material properties are zero. We need to populated them from member points
                    member.Length = (float)Math.Round(member.Length, 4);
                    member.NominalWidth = GetNominalValue(member.Width);
                    member.NominalThickness = GetNominalValue(member.Thickness);

                }

                // When nothing supplied a stock length, the member length is used, so StockLength
                // is non-zero whenever Length is.
                if (member.StockLength == 0)
                {
                    member.StockLength = member.Length;
                }

                // Wall members have no separate center or long-side length; both take the final
                // member length.
                member.CenterLength = member.Length;
                member.LongSideLength = member.Length;

                if (entityPiece?.Notches != null)
                {
                    // Only entity pieces carry notches; they are converted after the sizes above
                    // are final.
                    member.Reductions = entityPiece.Notches.Select(n => Helper.ConvertNotch(n, member)).ToList();
                }
            }
        }

        /// <summary>
        /// Whole numbers within the default tolerance are kept and any fractional value is rounded
        /// up. E.g. 3.0 gives 3; 1.49 rounds to 1, which is not near 1.49, so Ceiling gives 2; 2.5
        /// rounds to 2 and then Ceiling gives 3.
        /// </summary>
        private int GetNominalValue(float value)
        {
            int nominal = (int)Math.Round(value);

            if (!Tolerance.IsNearEqual(value, nominal))
            {
                nominal = (int)Math.Ceiling(value);
            }

            return nominal;
        }

        /// <summary>
        /// Collects candidate sizes: the current thickness if non-zero, the X and Y extents of the
        /// elevation points and the Y extent of the plan points, each skipped when near the
        /// thickness. E.g. thickness 1.5, elevation extents 3.5 and 92.625 and plan extent 1.5
        /// (skipped) give three candidates.
        /// </summary>
        private static void FillMaterialDimensionsFromPoints(WoodMemberDTO memberDTO)
        {
            List<float> dimensions = new List<float>();

            if (!Tolerance.IsNearEqual(memberDTO.Thickness, 0))
            {
                dimensions.Add(memberDTO.Thickness);
            }
            
            if (memberDTO.ElevationViewPoints.Any())
            {
                var minX = memberDTO.ElevationViewPoints.Min(pt => pt.X);
                var maxX = memberDTO.ElevationViewPoints.Max(pt => pt.X);
                var minY = memberDTO.ElevationViewPoints.Min(pt => pt.Y);
                var maxY = memberDTO.ElevationViewPoints.Max(pt => pt.Y);

                if (!Tolerance.IsNearEqual(memberDTO.Thickness, (maxX - minX)))
                {
                    dimensions.Add(maxX - minX);
                }

                if (!Tolerance.IsNearEqual(memberDTO.Thickness, (maxY - minY)))
                {
                    dimensions.Add(maxY - minY);
                }
            }


            if (memberDTO.PlanViewPoints.Any())
            {
                var minY = memberDTO.PlanViewPoints.Min(pt => pt.Y);
                var maxY = memberDTO.PlanViewPoints.Max(pt => pt.Y);

                if (!Tolerance.IsNearEqual(memberDTO.Thickness, (maxY - minY)))
                {
                    dimensions.Add(maxY - minY);
                }
            }

            dimensions = dimensions.OrderBy(f => f).ToList();

            // Sizes are reassigned only with more than two candidates: sorted [1.5, 3.5, 92.625]
            // gives thickness 1.5, width 3.5, length 92.625. With four, the third smallest is
            // dropped: [1.5, 3.5, 5.5, 92.625] gives the same result. Two or fewer leave the DTO
            // unchanged.
            if (dimensions.Count > 2)
            {
                memberDTO.Thickness = Helper.FormatNumber(dimensions.First(), 4);
                memberDTO.Width = Helper.FormatNumber(dimensions.Skip(1).First(), 4);
                memberDTO.Length = Helper.FormatNumber(dimensions.Last(), 4);
            }

            // Runs even when the sizes above were left alone: a positive stock length smaller than
            // the nominal width trades places with it, e.g. stock 3 and nominal width 4 become
            // stock 4 and nominal width 3.
            if (memberDTO.StockLength > 0 && memberDTO.StockLength < memberDTO.NominalWidth)
            {
                float temp = memberDTO.StockLength;
                memberDTO.StockLength = memberDTO.NominalWidth;
                memberDTO.NominalWidth = temp;
            }
        }

        /// <summary>
        /// Entity pieces take precedence over area pieces, and area over metal; an empty string is
        /// returned when none is given.
        /// </summary>
        private string GetConsolidatedMemberLabel(IEntityPiece entityPiece, IWoodWallAreaMemberPiece areaPiece, IWoodWallMetalMemberPiece metalPiece)
        {
            if (entityPiece != null)
            {
                return entityPiece.ConsolidatedMemberLabel;
            }
            if (areaPiece != null)
            {
                return areaPiece.ConsolidatedMemberLabel;
            }
            if (metalPiece != null)
            {
                return metalPiece.ConsolidatedMemberLabel;
            }
            return string.Empty;
        }

        /// <summary>
        /// Same precedence as the label; null is returned when no piece is given, which
        /// PopulateWallMembers treats as a reason to skip.
        /// </summary>
        private Polygon2D GetPolygon(IEntityPiece entityPiece, IWoodWallAreaMemberPiece areaPiece, IWoodWallMetalMemberPiece metalPiece)
        {
            if (entityPiece != null)
            {
                return entityPiece.Polygon;
            }
            if (areaPiece != null)
            {
                return areaPiece.Polygon;
            }
            if (metalPiece != null)
            {
                return metalPiece.Polygon;
            }
            return null;
        }

        /// <summary>
        /// Area pieces have no length source here, so an area-only piece gets 0.
        /// </summary>
        private float GetLength(IEntityPiece entityPiece, IWoodWallMetalMemberPiece metalPiece)
        {
            if (entityPiece != null)
            {
                return entityPiece.Length;
            }
            if (metalPiece != null)
            {
                return metalPiece.Length;
            }
            return 0;
        }

        /// <summary>
        /// Normalizes a member outline and finds its orientation. Duplicate points are removed and
        /// a clockwise outline is reversed. Two candidate edges are picked, the member angle comes
        /// from one of them, and the End point of the chosen edge becomes the cull point. The
        /// returned polygon lists the points starting at the cull point; an outline with no closed
        /// segments yields an empty polygon and angle 0.
        /// </summary>
        private Polygon2D AdjustAngleBasedOnPolygonOrientation(bool isSheathingOrWallMember, Polygon2D polygonImperial, out float memberAngle)
        {
            List<Point2D> boundingPolygon = new List<Point2D>();
            memberAngle = 0;

            // Points within 0.001 of each other are merged in the polygon passed in, before its
            // orientation is tested.
            Polygon2DUtils.DeleteIdenticalPolygonPoints(polygonImperial, 0.001f);
            
            if (Polygon2DUtils.GetPolygonOrientation(polygonImperial) == PolygonOrientation.Clockwise)
            {
                // A clockwise outline is reversed and wrapped in a new Polygon2D, which the rest
                // of the method uses.
                polygonImperial.Reverse();
                polygonImperial = new Polygon2D(polygonImperial);
                Polygon2DUtils.GetPolygonOrientation(polygonImperial);
            }
            
            // Check if the polygon has been created for the member
            if (polygonImperial.ClosedSegments.Any())
            {
                // Primary member polygon segments - attempt to check for perpendicular edges
                // having a culling region threshold 
                List<LineSeg2D> memberPolygonSegments = new List<LineSeg2D>();

                if (isSheathingOrWallMember)
                {
                    // Sorted by length descending, so First() is the longest edge and Last() the
                    // second longest; the sort is stable, so equal lengths keep their polygon
                    // order.
                    memberPolygonSegments = polygonImperial.ClosedSegments
                        .OrderByDescending(seg => seg.Length)
                        .Take(2).ToList();
                }
                else
                {
                    // try the last segment in the polygon
                    LineSeg2D lastSegment = polygonImperial.ClosedSegments.Last();

                    // add it to our polygon segments
                    memberPolygonSegments.Add(lastSegment);

                    // find the first segment parallel to it
                    LineSeg2D secondSeg = polygonImperial.ClosedSegments.First(seg => Tolerance.IsNearEqual(seg.Angle(), lastSegment.Angle(), this._radianTolerance));

                    // First always finds a match because lastSegment is parallel to itself; if no
                    // earlier edge has the same angle within tolerance, both candidates are the
                    // same edge.
                    memberPolygonSegments.Add(secondSeg);
                }

                // Assume a single, rectangular zone, whose primary zone is represented by the 
                // largest two segments, all other segments are culled.
                Point2D membercullPt = polygonImperial.FirstPoint;

                // Identify angles across two candidate edges - to determine orientation of zone, e.g. header 
                memberAngle = memberPolygonSegments.Last().Angle();

                // If we have a triangle (some gables end skew pieces can have this), check for horizontal or vertical.
                if (polygonImperial.ClosedSegments.Count == 3)
                {
                    // See if we have a perpendicular side.
                    bool perpendicularSide = false;
                    // For a triangle, each non-zero side is tested against the first candidate and
                    // then the last; the first side perpendicular to either decides the angle and
                    // the cull point (that candidate's End), and setting i to the count ends the
                    // loop.
                    for (int i = 0; i < polygonImperial.ClosedSegments.Count; i++)
                    {
                        LineSeg2D currSeg = polygonImperial.ClosedSegments[i];

                        if (!currSeg.Length.IsNearZero())
                        {
                            if (this.CheckSegmentsArePerpendicular(currSeg, memberPolygonSegments.First()))
                            {
                                memberAngle = memberPolygonSegments.First().Angle();
                                membercullPt = memberPolygonSegments.First().End;

                                // Break from for loop - perpendicular edge is found
                                i = polygonImperial.ClosedSegments.Count;
                                perpendicularSide = true;
                            }
                            else
                            {
                                if (this.CheckSegmentsArePerpendicular(currSeg, memberPolygonSegments.Last()))
                                {
                                    memberAngle = memberPolygonSegments.Last().Angle();
                                    membercullPt = memberPolygonSegments.Last().End;

                                    // Break from for loop - perpendicular edge is found
                                    i = polygonImperial.ClosedSegments.Count;
                                    perpendicularSide = true;
                                }
                            }
                        }
                    }

                    // If no side is perpendicular, the longer of the two candidates gives the
                    // angle, and its End becomes the cull point.
                    if (!perpendicularSide)
                    {
                        LineSeg2D longestEdge = memberPolygonSegments.OrderByDescending(e => e.Length).First();
                        memberAngle = longestEdge.Angle();
                        membercullPt = longestEdge.End;
                    }
                }
                else
                {
                    // For other shapes whose candidates differ in angle, the first candidate wins
                    // only if it is longer than the last by more than the tolerance and is
                    // perpendicular to some non-zero polygon edge; otherwise the last wins. E.g.
                    // two candidates of length 92.6 fall to the last one.
                    if (!Tolerance.IsNearEqual(memberPolygonSegments.First().Angle(), memberPolygonSegments.Last().Angle(), this._radianTolerance))
                    {
                        if (Tolerance.IsGreaterThan(memberPolygonSegments.First().Length, memberPolygonSegments.Last().Length, this._radianTolerance) && this.CheckSegmentPerpendicularWithAnyPolygonSegments(memberPolygonSegments.First(), polygonImperial))
                        {
                            memberAngle = memberPolygonSegments.First().Angle();
                            membercullPt = memberPolygonSegments.First().End;
                        }
                        else
                        {
                            memberAngle = memberPolygonSegments.Last().Angle();
                            membercullPt = memberPolygonSegments.Last().End;
                        }
                    }
                    else if (Tolerance.IsNearZero(Math.Abs(memberAngle), this._radianTolerance) || Tolerance.IsNearEqual(Math.Abs(memberAngle), Math.PI, this._radianTolerance)) // horizontal case - pick right side segment endpoint as culling point
                    {
                        // Horizontal case (angle near 0 or ±π): the cull point is the End of
                        // whichever candidate starts lower in Y; equal Y starts pick the first
                        // candidate.
                        membercullPt = memberPolygonSegments.First().Start.Y > memberPolygonSegments.Last().Start.Y ? memberPolygonSegments.Last().End : memberPolygonSegments.First().End;
                    }
                    else if (Tolerance.IsNearEqual(Math.Abs(memberAngle), MathConsts.HalfPi, this._radianTolerance) || Tolerance.IsNearEqual(Math.Abs(memberAngle), (3 * MathConsts.HalfPi), this._radianTolerance)) // vertical case - pick top side segment endpoint as culling point
                    {
                        // Vertical case (near ±π/2 or ±3π/2): the cull point is the End of
                        // whichever candidate starts further right in X; equal X starts pick the
                        // last candidate.
                        membercullPt = memberPolygonSegments.First().Start.X > memberPolygonSegments.Last().Start.X ? memberPolygonSegments.First().End : memberPolygonSegments.Last().End;
                    }
                    else // non rectilinear case - find which edge has greater length
                    {
                        // For a sloped pair, the point halfway between the two candidates'
                        // midpoints is projected onto each candidate's infinite line so their X
                        // positions can be compared; ProjectPoint must return a value or .Value
                        // throws.
                        Line measuredLineB = new Line(memberPolygonSegments.First().point1, memberPolygonSegments.First().point2);
                        Line measuredLineA = new Line(memberPolygonSegments.Last().point1, memberPolygonSegments.Last().point2);

                        Point2D midPt = Point2DUtils.CalcMidpoint(Point2DUtils.CalcMidpoint(memberPolygonSegments.First().point1, memberPolygonSegments.First().point2), Point2DUtils.CalcMidpoint(memberPolygonSegments.Last().point1, memberPolygonSegments.Last().point2));
                        Point2D ptB = Point2DUtils.ProjectPoint(measuredLineB, midPt, 0).Value;
                        Point2D ptA = Point2DUtils.ProjectPoint(measuredLineA, midPt, 0).Value;

                        // For angles below zero or at least π/2 the candidate whose projection has
                        // the smaller X is chosen, otherwise the one with the larger X; equal X
                        // picks the last candidate.
                        if (memberAngle < 0 || memberAngle >= MathConsts.HalfPi)
                        {
                            membercullPt = ptB.X < ptA.X ? memberPolygonSegments.First().End : memberPolygonSegments.Last().End;
                        }
                        else
                        {
                            membercullPt = ptB.X > ptA.X ? memberPolygonSegments.First().End : memberPolygonSegments.Last().End;
                        }
                    }
                }

                // Add all the points from the primary edge, e.g. top or sill to have a member with the requisite single-zone
                // beginning and ending with the culling point
                List<Point2D> temp = new List<Point2D>();
                // Rotates the point list to begin at the cull point: points before it collect in
                // temp, the cull point and everything after go into boundingPolygon, then temp is
                // appended. Consecutive repeats are skipped on both sides. E.g. A, B, C, D with
                // cull point C gives C, D, A, B.
                bool foundcullPt = false;

                foreach (Point2D pt in (List<Point2D>)polygonImperial)
                {
                    if (!foundcullPt)
                    {
                        if (!(temp.Any() && Point2DUtils.AreEqual(pt, temp.Last())))
                        {
                            // If no point equals the cull point, boundingPolygon stays empty and
                            // the result is temp alone, i.e. the original order minus consecutive
                            // repeats.
                            foundcullPt = Point2DUtils.AreEqual(pt, membercullPt);
                            if (!foundcullPt)
                            {
                                temp.Add(pt);
                            }
                            else
                            {
                                boundingPolygon.Add(pt);
                            }
                        }
                    }
                    else
                    {
                        if (!(boundingPolygon.Any() && Point2DUtils.AreEqual(pt, boundingPolygon.Last())))
                        {
                            boundingPolygon.Add(pt);
                        }
                    }
                }

                // Add Primary, then Secondary edge points for final polygon representation
                boundingPolygon.AddRange(temp);
            }

            // With no closed segments boundingPolygon is still empty here, so an empty polygon is
            // returned and the angle stays 0.
            return new Polygon2D(boundingPolygon);
        }

        /// <summary>
        /// Each end counts at least one cut even when none is listed, plus every cut that is on
        /// neither end. E.g. no start cuts, 2 end cuts and 1 rip give 1 + 2 + 1 = 4; an empty list
        /// gives 2.
        /// </summary>
        private int CalculateMemberNumberOfCuts(WoodMemberDTO member)
        {
            int startNumberOfCuts = member.Cuts.Count(cut => cut.CutEnd == FaceType.Start); // Get number of start cut
            int endNumberOfCuts = member.Cuts.Count(cut => cut.CutEnd == FaceType.End);     // Get number of end cut 
            // Get number of not given ends cuts (e.g., rip, etc)
            int nonEndCutsCount = member.Cuts.Count(cut => cut.CutEnd != FaceType.Start && cut.CutEnd != FaceType.End);
            return (startNumberOfCuts == 0 ? 1 : startNumberOfCuts) + 
                   (endNumberOfCuts == 0 ? 1 : endNumberOfCuts) + 
                   nonEndCutsCount;
        }

        private bool CheckSegmentsArePerpendicular(LineSeg2D firstSeg, LineSeg2D secondSeg)
        {
            // Compares the absolute angle difference with π/2 within the radian tolerance, e.g.
            // angles 0.2 and 1.7706 differ by 1.5706, within 0.001 of 1.5708, so they count as
            // perpendicular.
            return Tolerance.IsNearEqual(Math.Abs(firstSeg.Angle() - secondSeg.Angle()), MathConsts.HalfPi, this._radianTolerance);
        }
        private bool CheckSegmentPerpendicularWithAnyPolygonSegments(LineSeg2D segment, Polygon2D polygon)
        {
            // Scans the open Segments list, ignoring zero-length ones, and stops at the first edge
            // perpendicular to the given segment.
            foreach (var seg in polygon.Segments.Where(s => !s.Length.IsNearZero ()))
            {
                if (this.CheckSegmentsArePerpendicular(seg, segment))
                {
                    return true;
                }
            }

            return false;
        }

        private List<CutDTO> GetTrussMemberCuts(WoodMemberDTO memberDTO, ITrussMember member, Polygon2D polygonImperial, ITruss truss, ITrussHelper helper)
        {
            IWoodMember connectionMember = member as IWoodMember;

            // Bevel cuts are produced only when the member is an IWoodMember whose MitreLong has a
            // bevel, or when any bevel is neither None nor Miter; && binds tighter than ||, so
            // these are the two alternatives.
            List<CutDTO> bevels = (connectionMember != null && connectionMember.MitreLong != null && connectionMember.MitreLong.HasBevel ||
                member.Bevels.Any() && member.Bevels.Any(bevel => bevel.BevelType != BevelType.None && bevel.BevelType != BevelType.Miter)
                ? this.GetTrussMemberCutsFromBevels(memberDTO, member, truss, helper)
                : new List<CutDTO>());

            // The extractor reads the DTO's current thickness, width and length, so
            // PopulateTrussMembers must set them before calling this.
            CutPlaneExtractor cutplaneExtractor = new CutPlaneExtractor(memberDTO.Thickness, memberDTO.Width, memberDTO.Length, polygonImperial);
            List<CutDTO> cutPlanes = cutplaneExtractor.GetCutPlanes().ToList();
            // Square cuts are computed with the planes already found in view and appended to them.
            cutPlanes.AddRange(cutplaneExtractor.GetMemberSquareCuts(memberDTO.Length, cutPlanes));
            
            // LongSideLength is the side length used for each compound cut.
            return this.MergeCompoundCuts(cutPlanes, bevels, memberDTO.LongSideLength);
        }

        /// <summary>
        /// Gets the gauge for the plate from the plateType, which is expected to be in the format "P12" or "Plate12", etc.
        /// </summary>
        /// <param name="plateType"></param>
        /// <returns></returns>
        private int GetPlateGauge(string plateType)
        {
            // Every digit in the string is concatenated wherever it appears: "P12" and "Plate12"
            // give 12, "A1B8" gives 18. No digits, or a digit string too long for int, gives 0,
            // since TryParse sets gauge to 0 on failure.
            int gauge = 0;
            string gaugeString = string.Empty;

            foreach (var c in plateType)
            {
                if (Char.IsDigit(c))
                {
                    gaugeString += c.ToString();
                }
            }

            if (gaugeString.Length > 0)
            {
                int.TryParse(gaugeString, out gauge);
            }
            return gauge;
        }

        /// <summary>
        /// Gets the plate thicnkess for the given gauge.
        /// </summary>
        /// <param name="gauge"></param>
        /// <returns></returns>
        private float GetPlateThickness(int gauge)
        {
            // Only gauges 8, 16, 18 and 20 have a thickness; any other gauge, including 0 from a
            // type with no digits, yields 0.
            float thickness = 0;
            switch (gauge)
            {
                case 8:
                    thickness = 0.165f;
                    break;
                case 16:
                    thickness = 0.06f;
                    break;
                case 18:
                    thickness = 0.048f;
                    break;
                case 20:
                    thickness = 0.036f;
                    break;
            }
            return thickness;
        }
        
        /// <summary>
        /// Walks the bevels, skipping any whose complement was already converted so a complement
        /// pair yields cuts once. Each converted bevel adds an end cut for a non-zero EndAngle1
        /// and, for Complement bevels, a second for a non-zero EndAngle2, on the Start face when
        /// the bevel is on the left end and the End face otherwise. An IWoodMember also gets a
        /// long-side cut from MitreLong when one is returned.
        /// </summary>
        private List<CutDTO> GetTrussMemberCutsFromBevels(WoodMemberDTO memberDTO, ITrussMember member, ITruss truss, ITrussHelper helper)
        {
            List<CutDTO> cuttingPlanes = new List<CutDTO>();
            List<IBevel> convertedBevels = new List<IBevel>(); // complement bevels share an instance, only convert one of them
            foreach (IBevel bevel in member.Bevels)
            {
                if (!this.ContainsComplement(bevel, convertedBevels))
                {
                    FaceType endFace = BevelConversionUtilities.BevelIsOnLeftEnd(truss, bevel, member, helper) ? FaceType.Start : FaceType.End;

                    // None bevels get a face computed but are neither converted nor remembered, so
                    // they never block a later bevel.
                    if (bevel.BevelType != BevelType.None)
                    {
                        if (!Tolerance.IsNearZero(bevel.EndAngle1, this._radianTolerance))
                        {
                            cuttingPlanes.Add(BevelConversionUtilities.GetEndBevelCut(bevel, memberDTO, endFace, true));
                        }

                        if (bevel.BevelType == BevelType.Complement && !Tolerance.IsNearZero(bevel.EndAngle2, this._radianTolerance))
                        {
                            cuttingPlanes.Add(BevelConversionUtilities.GetEndBevelCut(bevel, memberDTO, endFace, false));
                        }

                        // Only converted bevels are remembered for the complement check.
                        convertedBevels.Add(bevel);
                    }
                }
            }

            IWoodMember connectionMember = member as IWoodMember;
            if (connectionMember != null)
            {
                CutDTO longSideCut = BevelConversionUtilities.GetLongBevelCut(connectionMember.MitreLong, memberDTO);
                if (longSideCut != null)
                { 
                    cuttingPlanes.Add(longSideCut);
                }
            }

            return cuttingPlanes;
        }

        private bool CheckForComplement(IBevel bevel1, IBevel bevel2)
        {
            // Both bevels must be Complement, with angles and offsets mirrored by exact equality:
            // angles (30, 0) with offsets (a, b) match angles (0, 30) with offsets (b, a).
            return bevel1.BevelType == BevelType.Complement && bevel2.BevelType == BevelType.Complement &&
                   bevel1.EndAngle1 == bevel2.EndAngle2 && bevel1.EndAngle2 == bevel2.EndAngle1 &&
                   bevel1.EndOffset1 == bevel2.EndOffset2 && bevel1.EndOffset2 == bevel2.EndOffset1;
        }

        private bool ContainsComplement(IBevel bevel, List<IBevel> convertedBevels)
        {
            // A linear scan over the bevels already converted; an empty list always yields false.
            return convertedBevels.Any(b => this.CheckForComplement(bevel, b));
        }

        private List<CutDTO> GetWallMemberCuts(WoodMemberDTO memberDTO, Polygon2D elevationPolygon, Polygon2D planPolygon)
        {
            // Cut planes come from both the elevation and plan outlines. Metal strapping with zero
            // nominal thickness gets no cut planes, though square cuts are still added against
            // that empty list. Rip cuts are removed and, when any were found or the member is a
            // RippedStud, replaced by adjusted rip cuts.
            CutPlaneExtractor cutplaneExtractor = new CutPlaneExtractor(memberDTO.Thickness, memberDTO.Width, memberDTO.Length, elevationPolygon, planPolygon);
            // no cuts for Metal Strapping
            List<CutDTO> cutplanes = memberDTO.EntityMemberType == "MetalStrapping" && memberDTO.NominalThickness == 0 ? new List<CutDTO>() : cutplaneExtractor.GetCutPlanes().ToList();
            cutplanes.AddRange(cutplaneExtractor.GetMemberSquareCuts(memberDTO.Length, cutplanes));

            var cuts = new List<CutDTO>();
            cuts.AddRange(cutplanes.Where(c => c.CutEnd != FaceType.LeftRip && c.CutEnd != FaceType.RightRip));
            if (cutplanes.Any(c => c.CutEnd == FaceType.LeftRip || c.CutEnd == FaceType.RightRip) || memberDTO.EntityMemberType == "RippedStud")
            {
                cuts.AddRange(cutplaneExtractor.GetAdjustedRipCuts(memberDTO, elevationPolygon, planPolygon));
            }
            

            return cuts;
        }
        
        public void PopulateWoodMemberWithMaterialProperties(IMaterial material, WoodMemberDTO memberDTO, PieceData pieceData)
        {
            // Public entry point to the wood member material fill that truss and wall population
            // also use.
            PopulateMaterialProperties(material, memberDTO, pieceData);
        }

        /// <summary>
        /// Fills what the piece left empty (name, thickness, width) from the material.
        /// </summary>
        public void PopulateMemberWithMaterialProperties(IMaterial material, MemberDTO memberDTO)
        {
            // Does nothing for a null material. Only empty fields are filled: MaterialId when
            // null, MaterialName when blank, Thickness from Depth and Width from Width when zero;
            // values already set are kept.
            if (material == null)
            {
                return;
            }

            memberDTO.MaterialId = memberDTO.MaterialId ?? material.Id;
            if (string.IsNullOrWhiteSpace(memberDTO.MaterialName))
            {
                memberDTO.MaterialName = material.Name;
            }
            if (memberDTO.Thickness == 0 && material is IHasDepth hasDepth)
            {
                memberDTO.Thickness = Helper.ConvertLength(hasDepth.Depth);
            }
            if (memberDTO.Width == 0 && material is IHasWidth hasWidth)
            {
                memberDTO.Width = Helper.ConvertLength(hasWidth.Width);
            }
        }

        /// <summary>
        /// With neither material nor piece data nothing is set. With only piece data, every field
        /// comes from the piece data. With a material, lumber properties or each optional material
        /// interface fill the fields, then actual and nominal pairs are ordered and a volume is
        /// computed.
        /// </summary>
        private static void PopulateMaterialProperties(IMaterial imat, WoodMemberDTO memberDTO, PieceData pieceData)
        {
            if (imat == null && pieceData == null)
            {
                return;
            }
            
            // Falls back to piece data when the material is null or its Id or Name is null; the
            // guard above ensures pieceData exists when the material is null.
            memberDTO.MaterialId = imat?.Id ?? pieceData.MaterialId;
            memberDTO.MaterialName = imat?.Name ?? pieceData.MaterialName;

            // members without materials
            if (imat == null && pieceData != null)
            {
                // Material-less members copy every size from the piece data, with StockLength
                // equal to the converted length; no dimension swap or volume applies in this case.
                memberDTO.Condition = pieceData.Condition;
                memberDTO.Grade = pieceData.Grade;
                memberDTO.IsPrecut = pieceData.IsPrecut;
                memberDTO.Length = Helper.ConvertLength(pieceData.Length);
                memberDTO.NominalThickness = Helper.ConvertLength((float)pieceData.NominalDepth);
                memberDTO.NominalWidth = Helper.ConvertLength((float)pieceData.NominalWidth);
                memberDTO.Species = pieceData.Species;
                memberDTO.StockLength = memberDTO.Length;

                memberDTO.Thickness = Helper.ConvertLength((float)pieceData.Depth);
                memberDTO.Treatment = pieceData.Treatment;
                memberDTO.Width = Helper.ConvertLength((float)pieceData.Width);
            }
            else if (imat != null)
            {
                var imLumber = imat as ILumber;
                if (imLumber != null)
                {
                    // Lumber takes all sizes and grading from the lumber interface; Depth maps to
                    // Thickness.
                    memberDTO.Grade = imLumber.Grade;
                    memberDTO.NominalThickness = Helper.ConvertLength(imLumber.NominalDepth);
                    memberDTO.NominalWidth = Helper.ConvertLength(imLumber.NominalWidth);
                    memberDTO.Species = imLumber.Species;
                    memberDTO.Thickness = Helper.ConvertLength(imLumber.Depth);
                    memberDTO.Treatment = imLumber.Treatment;
                    memberDTO.Width = Helper.ConvertLength(imLumber.Width);
                }
                else
                {
                    if ((imat is IHasThickness) || (imat is IHasDepth))
                    {
                        // When a material has both a thickness and a depth, the depth is assigned
                        // last and wins.
                        var hasThickness = imat as IHasThickness;
                        if (hasThickness != null)
                        {
                            memberDTO.Thickness = Helper.ConvertLength((hasThickness).Thickness);
                        }

                        var hasDepth = imat as IHasDepth;
                        if (hasDepth != null)
                        {
                            memberDTO.Thickness = Helper.ConvertLength((hasDepth).Depth);
                        }
                    }

                    var hasWidth = imat as IHasWidth;
                    if (hasWidth != null)
                    {
                        memberDTO.Width = Helper.ConvertLength(hasWidth.Width);
                    }

                    var hasGrade = imat as IHasGrade;
                    if (hasGrade != null)
                    {
                        memberDTO.Grade = (hasGrade).Grade;
                    }

                    var hasSpecies = imat as IHasSpecies;
                    if (hasSpecies != null)
                    {
                        memberDTO.Species = (hasSpecies).Species;
                    }

                    var hasNominals = imat as IHasNominals;
                    if (hasNominals != null)
                    {
                        memberDTO.NominalThickness = Helper.ConvertLength((hasNominals).NominalDepth);
                        memberDTO.NominalWidth = Helper.ConvertLength((hasNominals).NominalWidth);
                    }
                    else
                    {
                        // Without nominal sizes the actual sizes serve as nominal, so the volume
                        // then uses actual dimensions.
                        memberDTO.NominalThickness = memberDTO.Thickness;
                        memberDTO.NominalWidth = memberDTO.Width;
                    }

                    var hasTreatment = imat as IHasTreatment;
                    if (hasTreatment != null)
                    {
                        memberDTO.Treatment = (hasTreatment).Treatment;
                    }

                    var hasCondition = imat as IHasCondition;
                    if (hasCondition != null)
                    {
                        memberDTO.Condition = (hasCondition).Condition;
                    }

                    // Add Width and Length
                    var hasLength = imat as IHasLength;
                    if (hasLength != null)
                    {
                        // Only length-bearing materials set Length; sheets also overwrite Width
                        // with the sheet width here.
                        memberDTO.Length = Helper.ConvertLength((hasLength).Length);

                        var sheetMat = imat as ISheet;
                        if (sheetMat != null)
                        {
                            memberDTO.Width = Helper.ConvertLength((sheetMat).Width);
                        }
                    }
                }

                // Orders thickness ≤ width and nominal thickness ≤ nominal width before the
                // volume, e.g. nominal 3.5 × 1.5 becomes 1.5 × 3.5. Volume is nominal thickness ×
                // nominal width × length, so a zero length gives zero volume.
                SwapWoodMemberDimensions(memberDTO);
                memberDTO.Volume = memberDTO.NominalThickness * memberDTO.NominalWidth * memberDTO.Length;
            }
        }

        /// <summary>
        /// Joins a list of miter cuts with a list of bevel cuts, creating a merged list of compound cuts including each combination.
        /// </summary>
        /// <param name="miters"></param>
        /// <param name="bevels"></param>
        /// <param name="memberSideLength"></param>
        /// <returns>A list of compound cuts created from each end of the given miters and bevels.</returns>
        private List<CutDTO> MergeCompoundCuts(IEnumerable<CutDTO> miters, IEnumerable<CutDTO> bevels, float memberSideLength)
        {
            // Miters and bevels are grouped by end and the start and end groups are combined
            // separately; bevel cuts on neither end are appended unchanged, while miter cuts on
            // neither end do not reach the result.
            List<CutDTO> mergedList = new List<CutDTO>();

            var startMiters = miters.Where(m => m.CutEnd == FaceType.Start);
            var endMiters = miters.Where(m => m.CutEnd == FaceType.End);

            var startBevels = bevels.Where(m => m.CutEnd == FaceType.Start);
            var endBevels = bevels.Where(m => m.CutEnd == FaceType.End);
            var otherCuts = bevels.Where(m => m.CutEnd != FaceType.Start && m.CutEnd != FaceType.End);

            mergedList.AddRange(this.CreateCompoundCuts(startMiters, startBevels, memberSideLength));
            mergedList.AddRange(this.CreateCompoundCuts(endMiters, endBevels, memberSideLength));

            mergedList.AddRange(otherCuts);
            return mergedList;
        }

        /// <summary>
        /// Create compound cuts from a list of miters and bevels.
        /// </summary>
        /// <param name="miters"></param>
        /// <param name="bevels"></param>
        /// <param name="memberSideLength"></param>
        /// <returns>A list of compound cuts containing the miters and bevels.</returns>
        private List<CutDTO> CreateCompoundCuts(IEnumerable<CutDTO> miters, IEnumerable<CutDTO> bevels, float memberSideLength)
        {
            // With no bevels the miters pass through as they are; otherwise every miter is paired
            // with every bevel, e.g. 2 start miters and 1 start bevel give 2 compound cuts, and
            // bevels with no miters give none.
            List<CutDTO> cutList = new List<CutDTO>();

            if (bevels == null || !bevels.Any())
            {
                cutList.AddRange(miters);
                return cutList;
            }

            foreach (CutDTO miter in miters)
            {
                foreach (CutDTO bevel in bevels)
                {
                    cutList.Add(this.CreateCompoundCut(miter, bevel, memberSideLength));
                }
            }

            return cutList;
        }

        /// <summary>
        /// Creates a compound cut from a miter and bevel.
        /// </summary>
        /// <param name="miter"></param>
        /// <param name="bevel"></param>
        /// <param name="memberSideLength"></param>
        /// <returns>The resulting compound cut.</returns>
        private CutDTO CreateCompoundCut(CutDTO miter, CutDTO bevel, float memberSideLength)
        {
            // Note: Creating a new CutDTO here is required to make the CRC valid for a compound cut.
            // Compound cuts may have their members shuffled by the factory, which will cause an issue with the CRC unless a new CutDTO
            // is created.
            return Helper.CreateCutDTO(miter.CutEnd, miter.MiterOffset, bevel.BevelOffset, miter.Miter, bevel.Bevel, memberSideLength);
        }

        /// <summary>
        /// Exchanges two variables through their references.
        /// </summary>
        private static void Swap<T>(ref T firstValue, ref T secondValue)
        {
            T temp = firstValue;
            firstValue = secondValue;
            secondValue = temp;
        }

        private static void SwapWoodMemberDimensions(WoodMemberDTO member)
        {
            // Actual and nominal pairs are checked independently, so one pair can be swapped while
            // the other is not.
            float thickness = member.Thickness;
            float width = member.Width;
            float nominalThickness = member.NominalThickness;
            float nominalWidth = member.NominalWidth;
            if (thickness > width)
            {
                Swap(ref thickness, ref width);
                member.Thickness = thickness;
                member.Width = width;
            }

            if (nominalThickness > nominalWidth)
            {
                Swap(ref nominalThickness, ref nominalWidth);
                member.NominalThickness = nominalThickness;
                member.NominalWidth = nominalWidth;
            }
        }

        private static long? GetManagementPieceId(PieceData pieceData, SenderApplication senderApplication)
        {
            // Only the ManagementApp sender gets a management piece ID; for any other sender, or
            // when no piece data matched, the result is null.
            if (senderApplication != SenderApplication.ManagementApp)
            {
                return null;
            }
            return pieceData?.Id;
        }
    }
}
