using LormeNix.EntityTypes;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.Units;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Integration.FramingModel;
using LormeNix.Integration.FramingModel.MarkupInterfaces;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.ProductionShared.DataTransferObjects;
using LormeNix.ProductionShared.DataTransferObjects.WorkUnits;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace LormeNix.ProductionIntegration.JobConversionAPI
{
    /// <summary>
    /// Static conversion helpers. Member aliases are held in shared static state, so they apply to
    /// every caller in the process.
    /// </summary>
    public static class Helper
    {
        private static IDictionary<EntityTypeMember, string> _memberTypeAlias;

        /// <summary>
        /// Initializes the member type alias cache.
        /// </summary>
        public static void InitializeMemberTypeAlias(IDictionary<EntityTypeMember, string> memberTypeAlias)
        {
            // The dictionary is stored as given and not copied, so later changes by the caller are
            // seen by GetAlias.
            _memberTypeAlias = memberTypeAlias;
        }

        /// <summary>
        /// Retrieves the alias for a given EntityTypeMember
        /// </summary>
        /// <returns>{string} alias</returns>
        public static string GetAlias(EntityTypeMember entityTypeMember)
        {
            // Before initialisation, or for an unknown member type, null is returned rather than
            // an exception being thrown.
            if (_memberTypeAlias != null && _memberTypeAlias.TryGetValue(entityTypeMember, out string alias))
            {
                return alias;
            }

            return null;
        }

        public static CutDTO CreateCutDTO(FaceType cutEnd, float miterOffset, float bevelOffset, float miter, float bevel, float memberSideLength)
        {
            var cut = new CutDTO
            {
                CutEnd = cutEnd,
                Miter = miter,
                Bevel = bevel,
                MiterOffset = miterOffset,
                BevelOffset = bevelOffset,
                OffsetLocation = miterOffset + bevelOffset,
            };

            // With both angles near zero, the larger offset wins. For example, offsets of 2 and 3
            // give 3.
            if (Tolerance.IsNearEqual(miter, 0) && Tolerance.IsNearEqual(bevel, 0))
            {
                cut.OffsetLocation = Math.Max(bevelOffset, miterOffset);
            }
            else if (Tolerance.IsNearEqual(miter, 0))
            {
                cut.OffsetLocation = bevelOffset;
            }
            else if (Tolerance.IsNearEqual(bevel, 0))
            {
                cut.OffsetLocation = miterOffset;
            }
            else if (cutEnd == FaceType.Bottom || cutEnd == FaceType.Top)
            {
                // When both angles are set, the sum is made relative to the far face for Top and
                // Right cuts by subtracting the side length.
                cut.OffsetLocation -= cutEnd == FaceType.Top ? memberSideLength : 0;
            }
            else if (cutEnd == FaceType.Left || cutEnd == FaceType.Right)
            {
                cut.OffsetLocation -= cutEnd == FaceType.Right ? memberSideLength : 0;
            }

            // Only the offsets are rounded. The miter and bevel angles are stored as given.
            cut.OffsetLocation = FormatNumber(cut.OffsetLocation);
            cut.MiterOffset = FormatNumber(miterOffset);
            cut.BevelOffset = FormatNumber(bevelOffset);

            return cut;
        }

        public static BundleRowDTO ConvertBundleRowDTO(IFramingBundleRow bundleRow)
        {
            return new BundleRowDTO
            {
                RowNumber = bundleRow.RowNumber,
                IsEmpty = bundleRow.IsEmpty,
                BundleRowMembers = bundleRow.RowMembers.Select(ConvertBundleRowMemberDTO).ToList()
            };
        }

        private static BundleRowMemberDTO ConvertBundleRowMemberDTO(IFramingBundleRowMember member)
        {
            return new BundleRowMemberDTO
            {
                Name = member.Name,
                ModelItemId = member.ModelItemId,
                RowMemberType = ConvertRowMemberTypeDTO(member.RowMemberType),
                IsOnFrontLine = member.IsOnFrontLine,
                IsOnBackLine = member.IsOnBackLine,
                PositionInRow = member.PositionInRow,
                RotationAngle = member.RotationAngle,
                PlanPolygon = PopulatePoints(member.PlanPolygon),
                ElevationPolygon = PopulatePoints(member.ElevationPolygon)
            };
        }

        private static RowMemberType ConvertRowMemberTypeDTO(BundleRowMemberType memberType)
        {
            // Member types not listed in the switch fall back to Regular.
            RowMemberType productionRowMemberType = RowMemberType.Regular;

            switch (memberType)
            {
                case BundleRowMemberType.Regular:
                    productionRowMemberType = RowMemberType.Regular;
                    break;

                case BundleRowMemberType.Clj:
                    productionRowMemberType = RowMemberType.Clj;
                    break;

                case BundleRowMemberType.Plj:
                    productionRowMemberType = RowMemberType.Plj;
                    break;
            }

            return productionRowMemberType;
        }

        /// <summary>
        /// Populates a set of points by converting them to production space
        /// </summary>
        /// <param name="points2DList">List of points in view space</param>
        public static List<PointF> PopulatePoints(List<Point2D> points2DList)
        {
            return points2DList.ConvertAll(Point2DToPointF);
        }

        /// <summary>
        /// Converts a {Point2D} type to {PointF} in production space
        /// </summary>
        /// <param name="p2D">View based point2D</param>
        public static PointF Point2DToPointF(Point2D p2D)
        {
            // The point is snapped in model units first and then converted. Reversing the order
            // would snap values that are already in production units.
            return new PointF(ConvertLength(FormatNumber(p2D.X)), ConvertLength(FormatNumber(p2D.Y)));
        }

        /// <summary>
        /// Converts a {Point2D} type to {PointF} in view space
        /// </summary>
        /// <param name="p2D">Production based point2D</param>
        private static PointF Point2DToPointFNoConvert(Point2D p2D)
        {
            return new PointF(FormatNumber(p2D.X), FormatNumber(p2D.Y));
        }

        /// <summary>
        /// Converts a list of points to production space
        /// </summary>
        /// <param name="points2DList">List of points in view space to be converted to production space</param>
        public static List<Point2D> ConvertPoints(List<Point2D> points2DList)
        {
            return points2DList.ConvertAll(ConvertPoint2DToPoint2D);
        }

        /// <summary>
        /// Converts a {Point2D} from view to production space
        /// </summary>
        /// <param name="p2D">Point2D in view space to be converted to production space</param>
        private static Point2D ConvertPoint2DToPoint2D(Point2D p2D)
        {
            return new Point2D(ConvertLength(p2D.X), ConvertLength(p2D.Y));
        }

        /// <summary>
        /// Convert the Polygon2D to a list of PointF
        /// This function converts to a float to be used with the native Polygon2D class
        /// without scaling to an internal value.
        /// </summary>
        public static List<PointF> PolygonToPoints(List<Point2D> points2DList)
        {
            return points2DList.ConvertAll(Point2DToPointFNoConvert);
        }

        /// <summary>
        /// Conversion for cubic units per given internal
        /// </summary>
        /// <param name="number">Float value to be converted</param>
        public static float ConvertVolume(float number)
        {
            // The value is only converted when internal units are inches. In that case the input
            // is treated as cubic feet. In any other unit system it passes through unchanged.
            return UnitsAPI.Instance.InternalUnits == InternalUnits.Imperial
                ? UnitsAPI.Convert(number, VolumeMeasurementUnit.CubicFeet, VolumeMeasurementUnit.CubicInches)
                : number;
        }

        /// <summary>
        /// Conversion for linear units per given internal
        /// </summary>
        /// <param name="number">Float value to be converted</param>
        /// <returns>If inches: {float} of inches</returns>
        public static float ConvertLength(float number)
        {
            // In inch mode the input is read as metres and returned in inches, so 1 becomes about
            // 39.37. In any other unit system it passes through unchanged.
            return UnitsAPI.Instance.InternalUnits == InternalUnits.Imperial
                ? UnitsAPI.Convert(number, LengthMeasurementUnit.Meter, LengthMeasurementUnit.Inch)
                : number;
        }

        public static float ConvertLength(double number)
        {
            return ConvertLength((float)number);
        }

        /// <summary>
        /// Weight conversion from Kilogram to Pound
        /// </summary>
        /// <returns>{float} of pounds</returns>
        public static float ConvertWeight(float number)
        {
            return UnitsAPI.ConvertToExternal(number, MassMeasurementUnit.Pound);
        }

        /// <summary>
        /// Round number to the given count of decimal places
        /// </summary>
        /// <param name="number">Float value to be rounded</param>
        /// <param name="places">Number of decimal places</param>
        public static float FormatNumber(float number, int places)
        {
            return (float)Math.Round(number, places);
        }

        /// <summary>
        /// Logic to return readable float values for UI purposes
        /// </summary>
        /// <param name="number">Float value to be formatted</param>
        public static float FormatNumber(float number)
        {
            // Snapping only happens in metric mode. In other modes the value is returned as is.
            if (UnitsAPI.Instance.InternalUnits == InternalUnits.Metric)
            {
                ExternalUnit<LengthMeasurementUnit> externalUnit = new ExternalUnit<LengthMeasurementUnit>("FIS", LengthMeasurementUnit.Millimeter, UnitsAPI.Instance.GetUnitFormat("DashedFIS"));
                
                // This call will check whether the external number would be a valid internal number for lengths,
                // or in this case whether it's a valid entry in FIS format
                if (UnitsAPI.ConvertToInternal(UnitsAPI.ConvertToExternal(number, externalUnit), externalUnit, out float value2))
                {
                    // If the two internal values are within Tolerance.Distance then we were just off by a small
                    // rounding amount so use the "valid" value so that we don't keep rounding
                    if (Math.Abs(number - value2) <= Tolerance.Distance)
                    {
                        number = value2;
                    }
                }
            }

            return number;
        }

        public static bool TryGetPropValue(object obj, string name, out object propertyValue)
        {
            propertyValue = null;

            // The name is a dotted path, walked one property at a time. Each segment reads a
            // property of the previous result.
            foreach (string part in name.Split('.'))
            {
                // A null value partway along the path fails the lookup. An empty name still splits
                // into one empty part and fails on the missing property.
                if (obj == null) { return false; }

                Type type = obj.GetType();
                // COM objects are skipped without being read. The result then keeps the previous
                // value, and the call still returns true.
                if (type.Name != "__ComObject")
                {
                    PropertyInfo info = type.GetProperty(part);
                    if (info == null) { return false; }
                    propertyValue = info.GetValue(obj, null);
                    obj = propertyValue;
                }
            }

            return true;
        }

        /// <summary>
        /// Convert INotch type to Reduction DTO
        /// </summary>
        /// <param name="notch">Notch to create a reduction DTO from</param>
        /// <param name="memberDTO"> Wood member to create a reduction DTO from</param>
        /// <returns>{ReductionDTO}</returns>
        public static ReductionDTO ConvertNotch(INotch notch, WoodMemberDTO memberDTO)
        {
            // These defaults stand for a polygon with fewer than two points. In that case Length
            // and Depth stay 0 and Width stays the member width.
            ReductionDTO reductionDTO = new ReductionDTO
                                        {
                                            Length = 0,
                                            Width = memberDTO.Width,
                                            Depth = 0,
                                            YLocation = 0,
                                            ZLocation = 0,
                                            XRotation = 0,
                                            YRotation = 0,
                                            ZRotation = 0,
                                            Points = PopulatePoints(notch.Polygon),
                                        };

            // The measurements use converted points, while Points holds points that were also
            // snapped, so the two can differ slightly.
            List<Point2D> convertedNotchPoints = ConvertPoints(notch.Polygon);
            if (reductionDTO.Points != null && reductionDTO.Points.Count() > 1)
            {
                // Length is the distance from the first polygon point to the last, and Depth from
                // the first point to the second. This assumes the polygon starts at a corner with
                // that ordering.
                reductionDTO.Length = Point2DUtils.DistanceTo(convertedNotchPoints[0], convertedNotchPoints[reductionDTO.Points.Count - 1]);
                reductionDTO.Depth = Point2DUtils.DistanceTo(convertedNotchPoints[0], convertedNotchPoints[1]);
                Polygon2D container = new Polygon2D(convertedNotchPoints);
                // The polygon is rotated back by the member angle, so Width is measured across the
                // member rather than along the drawing axes.
                Polygon2DUtils.RotatePolygon(container, -memberDTO.Angle);
                float maxYPoint = container.Max(p => p.Y);
                float minYPoint = container.Min(p => p.Y);
                reductionDTO.Width = maxYPoint - minYPoint;
            }

            reductionDTO.NotchFace = FaceType.Center;
            reductionDTO.ReductionType = ConvertNotchType(notch.Type);

            IRegularNotch regularNotch = notch as IRegularNotch;
            // For regular notches the notch's own dimensions override everything measured from the
            // polygon. XLocation is only set on this path.
            if (regularNotch != null)
            {
                reductionDTO.ZRotation = regularNotch.Angle;
                reductionDTO.Width = ConvertLength(regularNotch.Width);
                reductionDTO.Depth = ConvertLength(regularNotch.Depth);
                reductionDTO.XLocation = ConvertLength(regularNotch.StartLocation);
            }

            return reductionDTO;
        }

        public static void DebugLog(string message)
        {
        }

        private static ReductionType ConvertNotchType(NotchType type)
        {
            switch (type)
            {
                case NotchType.Notch:
                    return ReductionType.Notch;
                case NotchType.Kerf:
                    return ReductionType.Kerf;
                case NotchType.Scarf:
                    return ReductionType.Scarf;
                case NotchType.SinglePly:
                    return ReductionType.SinglePly;
                case NotchType.Fabricated:
                    return ReductionType.Fabricated;
                default:
                    return ReductionType.Notch;
            }
        }

        public static List<AnnotationDTO> ConvertAnnotation(IEnumerable<ITextAnnotation> textAnnotations)
        {
            var annotations = new List<AnnotationDTO>();
            foreach (var annotation in textAnnotations)
            {
                annotations.Add(ContentToAnnotation(annotation));
            }
            return annotations;
        }

        private static AnnotationDTO ContentToAnnotation(ITextAnnotation textAnnotation)
        {
            return new AnnotationDTO
            {
                TextPlain = textAnnotation.TextPlain,
                TextAlignment = SwapAlignmentEnum(textAnnotation.TextAlignment),
                TextLocation = textAnnotation.TextLocation,
                TextAngle = textAnnotation.TextAngle
            };
        }

        private static AnnotationAlignment SwapAlignmentEnum(ContentAlignment alignment)
        {
            switch (alignment)
            {
                case ContentAlignment.TopLeft:
                    return AnnotationAlignment.TopLeft;
                case ContentAlignment.TopCenter:
                    return AnnotationAlignment.TopCenter;
                case ContentAlignment.TopRight:
                    return AnnotationAlignment.TopRight;
                case ContentAlignment.MiddleLeft:
                    return AnnotationAlignment.MiddleLeft;
                case ContentAlignment.MiddleCenter:
                    return AnnotationAlignment.MiddleCenter;
                case ContentAlignment.MiddleRight:
                    return AnnotationAlignment.MiddleRight;
                case ContentAlignment.BottomLeft:
                    return AnnotationAlignment.BottomLeft;
                case ContentAlignment.BottomCenter:
                    return AnnotationAlignment.BottomCenter;
                case ContentAlignment.BottomRight:
                    return AnnotationAlignment.BottomRight;
                default:
                    return AnnotationAlignment.MiddleCenter;
            }
        }


        public static List<AnnotationDTO> ReadNotesFromTrussModel(LormeNix.TrussBase.ITruss truss)
        {
            var annotationDTOs = new List<AnnotationDTO>();

            if (TryGetPropValue(truss, "Information", out var informationObj))
            {
                // These properties are read by name through reflection. A renamed property in the
                // model silently drops the note instead of failing at compile time.
                if (TryGetPropValue(informationObj, "Notes", out var notesObj)
                    && TryGetPropValue(notesObj, "ShopNotes", out var shopNotesObject)
                    && shopNotesObject != null)
                {
                    // The "S:" prefix marks shop notes, and "D:" below marks drawing notes. Tabs
                    // and line breaks are stripped so each note stays on one line.
                    var shopNote = new StringBuilder("S:");

                    annotationDTOs.Add(new AnnotationDTO()
                    {
                        TextPlain = shopNote.Append(Regex.Replace(shopNotesObject.ToString(), @"\t|\n|\r", "")).ToString(),
                        TextAlignment = AnnotationAlignment.MiddleCenter,
                        TextLocation = new PointF(),
                        TextAngle = 0
                    });
                }

                if (TryGetPropValue(informationObj, "DrawingNotes", out var drawingNotesObj) && drawingNotesObj != null)
                {
                    // The cast throws if DrawingNotes exists but is not enumerable. A null value
                    // is skipped by the check above.
                    var notes = ((IEnumerable)drawingNotesObj);

                    foreach (var note in notes)
                    {
                        if (TryGetPropValue(note, "TextString", out var textString) && textString != null)
                        {
                            var drawingNote = new StringBuilder("D:");

                            annotationDTOs.Add(new AnnotationDTO()
                            {
                                TextPlain = drawingNote.Append(Regex.Replace(textString.ToString(), @"\t|\n|\r", "")).ToString(),
                                TextAlignment = AnnotationAlignment.MiddleCenter,
                                TextLocation = new PointF(),
                                TextAngle = 0
                            });
                        }
                    }
                }
            }

            return annotationDTOs;
        }

        public static List<AnnotationDTO> ConvertWallNotes(string productionNotes)
        {
            return new List<AnnotationDTO>
            {
                new AnnotationDTO
                {
                    TextPlain = Regex.Replace(productionNotes, @"\t|\n|\r", ""),
                    TextAlignment = AnnotationAlignment.MiddleCenter,
                    TextLocation = new PointF(),
                    TextAngle = 0
                }
            };
        }

        /// <summary>
        /// Creates a DTO object from work units.
        /// If the argument does not have work units, or the argument is null, the DTO object is returned with sum of work units set to 0.
        /// </summary>
        public static ItemWorkUnitsDTO CreateItemWorkUnits(IEnumerable<LaborWorkUnit> laborWorkUnits)
        {
            var emptyWorkUnits = new ItemWorkUnitsDTO()
            {
                Assembly = new WorkUnitDTO
                {
                    Value = 0
                },
                Cutting = new WorkUnitDTO
                {
                    Value = 0
                }
            };

            // Null and empty input both give zero totals, not null objects, so callers can always
            // read Value.
            if (laborWorkUnits == null || !laborWorkUnits.Any())
            {
                return emptyWorkUnits;
            }

            // Work types are matched without regard to case. "Table" adds up into Assembly, "Saw"
            // into Cutting, and all other types are dropped.
            var tableWorkUnits = laborWorkUnits
                .Where(w => String.Equals(w.WorkType, "Table", StringComparison.OrdinalIgnoreCase))
                .Sum(w => w.WorkUnits);
            var sawWorkUnits = laborWorkUnits
                .Where(w => String.Equals(w.WorkType, "Saw", StringComparison.OrdinalIgnoreCase))
                .Sum(w => w.WorkUnits);

            return new ItemWorkUnitsDTO()
            {
                Assembly = new WorkUnitDTO() { Value = (float)tableWorkUnits },
                Cutting = new WorkUnitDTO() { Value = (float)sawWorkUnits }
            };
        }
    }
}
