/*
 * Builds MXF export arguments for a linear member container and for each member it contains.
 * GetLinearExportArgs sets up the container frame from the container member's top surface lines
 * and the container's heights. GetMemberExportArgs then turns each contained member's faces into
 * local 2D polygons through GetLocalPolygon and fills in offsets, type and optional timber data.
 * For I-shaped materials it also adds flange reductions. GetReductionInfoForFace shrinks a face by
 * the flange depth and pulls the shrunken corners back onto the member's end edges.
 */
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces.MXFExport;
using System.Collections;
using System.Collections.Generic;

namespace Member.MXFExport
{
    public static class LinearExportArgsHelper
    {
        public static LinearFrameExportArgs GetLinearExportArgs(IExportMXFLinearMemberContainer linearMember)
        {
            LinearFrameExportArgs result = new LinearFrameExportArgs()
            {
                Name = linearMember.Name
            };

            Daldaren.Member.IMember member = linearMember.Member;

            // Only the 2D plan positions of the top surface lines are used; all heights come from
            // the container.
            var topLeftSurfaceLine = new LineSeg(member.LeftTopSurfaceLine.StartPoint.Point2D(), member.LeftTopSurfaceLine.EndPoint.Point2D());
            var topRightSurfaceLine = new LineSeg(member.RightTopSurfaceLine.StartPoint.Point2D(), member.RightTopSurfaceLine.EndPoint.Point2D());

            FPoint startPoint = linearMember.CenterStartPoint;
            result.Origin = new Point3D(startPoint, linearMember.LevelHeight);

            // X runs along the left top surface line, Z across from the right line's start to the
            // left line's start, and Y vertically from bottom to top height; each is a unit vector
            // stored as a Point3D.
            result.XAxis = CalcUnitVector(new Point3D(topLeftSurfaceLine.StartPoint, linearMember.JobBottomHeight), new Point3D(topLeftSurfaceLine.EndPoint, linearMember.JobBottomHeight));
            result.ZAxis = CalcUnitVector(new Point3D(topRightSurfaceLine.StartPoint, linearMember.JobBottomHeight),
                                          new Point3D(topLeftSurfaceLine.StartPoint, linearMember.JobBottomHeight));
            result.YAxis = CalcUnitVector(new Point3D(topLeftSurfaceLine.StartPoint, linearMember.JobBottomHeight),
                                          new Point3D(topLeftSurfaceLine.StartPoint, linearMember.JobTopHeight));

            // Members are named by position, starting at "Member 1".
            int count = 1;
            foreach (IExportMXFLinearMember exportMember in linearMember.ContainedMembers)
            {
                var memberExportArgs = GetMemberExportArgs(exportMember, linearMember.ExportType);
                memberExportArgs.Name = "Member " + count;
                result.Members.Add(memberExportArgs);
                count++;
            }

            return result;
        }

        private static LinearMemberExportArgs GetMemberExportArgs(IExportMXFLinearMember exportMember, ExportObjectType type)
        {
            LinearMemberExportArgs result = new LinearMemberExportArgs();
            float levelHeight = exportMember.HeightAdjustment;

            Daldaren.Member.IMember innerMember = exportMember.Member;

            //check for reductions
            PolygonN frontFaceArgs = GetLocalPolygon(Daldaren.Member.FaceType.Front, innerMember, levelHeight, out var frontFacePoint3ds);
            // Front and back keep their rotated 3D points because the face offsets below need
            // their Y; the end faces only supply polygon points for corner matching.
            PolygonN backFaceArgs = GetLocalPolygon(Daldaren.Member.FaceType.Back, innerMember, levelHeight, out var backFacePoint3ds);
            PolygonN startEndArgs = GetLocalPolygon(Daldaren.Member.FaceType.EndStart, innerMember, levelHeight);
            PolygonN endEndArgs = GetLocalPolygon(Daldaren.Member.FaceType.EndEnd, innerMember, levelHeight);

            // Reductions is lazy and runs here. AddRange receives nothing for materials that are
            // not IShapeMaterial, and receives a null entry for any face that cannot be shrunk.
            result.Reductions.AddRange(Reductions(exportMember.MaterialInfo.Material, frontFaceArgs, backFaceArgs, startEndArgs, endEndArgs));

            // The local Y of the first face point is the face's depth position, because
            // GetLocalPolygon drops Y from the outline.
            result.FrontFaceOffset = (frontFacePoint3ds[0] as Point3D).Y + exportMember.FaceOffset;
            result.BackFaceOffset = (backFacePoint3ds[0] as Point3D).Y + exportMember.FaceOffset;

            result.FrontFace = frontFaceArgs;
            result.BackFace = backFaceArgs;
            result.Ply = innerMember.GetPly();
            result.Structural = false;
            result.Thickness = innerMember.GetWidth();
            result.OverallLength = exportMember.Length;

            switch (type)
            {
                case ExportObjectType.WALL:
                    result.Type = Strings.Text(Strings.ID._2_Stud_17_22);
                    break;

                case ExportObjectType.FILLER_WALL:
                    result.Type = Strings.Text(Strings.ID._2_Non_Standard_Stud);
                    break;

                default:
                    result.Type = Strings.Text(Strings.ID.Column__SBeam);
                    break;
            }

            // Timber details are copied only when requested; otherwise Timber keeps the args
            // object's default.
            if (exportMember.CreateTimber)
            {
                TimberExportArgs timberExportArgs = new TimberExportArgs
                {
                    Name = exportMember.MaterialInfo.Name,
                    Height = exportMember.MaterialInfo.Height,
                    Thickness = exportMember.MaterialInfo.Thickness,
                    Grade = exportMember.MaterialInfo.Grade,
                    Species = exportMember.MaterialInfo.Species
                };
                result.Timber = timberExportArgs;
            }

            return result;
        }

        private static PolygonN GetLocalPolygon(Daldaren.Member.FaceType face, Daldaren.Member.IMember member, float heightAdjustment)
        {
            return GetLocalPolygon(face, member, heightAdjustment, out var localPoints);
        }

        /// <summary>
        /// Moves the face points into member-local coordinates and keeps X and Z, shifted by
        /// heightAdjustment, as the 2D outline. The winding is set through
        /// MakeClockwiseOrAntiClockwise(false), and the rotated 3D points are returned in
        /// localPoints.
        /// </summary>
        private static PolygonN GetLocalPolygon(Daldaren.Member.FaceType face, Daldaren.Member.IMember member, float heightAdjustment, out ArrayList localPoints)
        {
            //get front/back face points
            Point3DArray point3DArray = new Point3DArray();
            foreach (object facePoint in member.ExtractFacePoints(face))
            {
                point3DArray.Add(facePoint as Point3D);
            }

            localPoints = member.RotateTranslate(new ArrayList(point3DArray), false);
            //turn face points into polygonN

            PolygonN polyFace = new PolygonN();
            foreach (Point3D point in localPoints)
            {
                polyFace.AddPoint(new FPoint(point.X, point.Z + heightAdjustment));
            }
            polyFace.MakeClockwiseOrAntiClockwise(false);

            return polyFace;
        }

        /// <summary>
        /// Yields a front and a back entry only for I-shaped materials. reductionDepth is the
        /// flange overhang on each side of the web, e.g. width 90 and web 10 give 40; the front
        /// layer runs from 0 up to 40 and the back layer from ActualWidth down by 40.
        /// </summary>
        private static IEnumerable<MXFReductionInfo> Reductions(MaterialSelectionBase material, PolygonN frontPolygon, PolygonN backPolygon, PolygonN startPoly, PolygonN endPoly)
        {
            if (material != null && material.SelectedInstanceMaterial is IShapeMaterial iShape)
            {
                float reductionDepth = (iShape.ActualWidth - iShape.WebThickness) / 2;
                yield return GetReductionInfoForFace(frontPolygon, iShape, startPoly, endPoly, 0, reductionDepth);
                yield return GetReductionInfoForFace(backPolygon, iShape, startPoly, endPoly, iShape.ActualWidth, -reductionDepth);
            }
        }

        /// <summary>
        /// Returns null when the face cannot be inflated by -FlangeDepth. Otherwise each kept point
        /// becomes a pair, one at baseLocationForFace in startCoords and one at baseLocationForFace
        /// + reductionAmount in endCoords.
        /// </summary>
        private static MXFReductionInfo GetReductionInfoForFace(PolygonN face, IShapeMaterial iShape, PolygonN startPoly, PolygonN endPoly, float baseLocationForFace, float reductionAmount)
        {
            // The face indices nearest to each end-face point mark the corners that lie on the
            // member ends.
            List<int> goodStartPoints = new List<int>();
            foreach (FPoint containedStartPoint in startPoly.Points)
            {
                goodStartPoints.Add(face.IndexOfClosestPoint(containedStartPoint));
            }

            List<int> goodEndPoints = new List<int>();
            foreach (FPoint containedEndPoint in endPoly.Points)
            {
                goodEndPoints.Add(face.IndexOfClosestPoint(containedEndPoint));
            }

            if (face.Inflate(-iShape.FlangeDepth, out PolygonN result))
            {
                Point3DArray startCoords = new Point3DArray();
                Point3DArray endCoords = new Point3DArray();

                FPoint intersectionPoint = new FPoint();
                // The loop indexes face.Points with result's indices, so it relies on the two
                // polygons matching point for point.
                for (var i = 0; i < result.Points.Length; i++)
                {
                    //don't care - add untouched
                    if (!goodStartPoints.Contains(i) && !goodEndPoints.Contains(i))
                    {
                        startCoords.Add(new Point3D(result.Points[i], baseLocationForFace));
                        endCoords.Add(new Point3D(result.Points[i], baseLocationForFace + reductionAmount));
                        continue;
                    }

                    // An index found in both lists is treated as a start point.
                    var goodIndexes = goodStartPoints.Contains(i) ? goodStartPoints : goodEndPoints;
                    // Inner end points keep their unshrunk face position; only the first and last
                    // of each end list are moved.
                    if (goodIndexes.IndexOf(i) != 0 && goodIndexes.IndexOf(i) != goodIndexes.Count - 1)
                    {
                        startCoords.Add(new Point3D(face.Points[i], baseLocationForFace));
                        endCoords.Add(new Point3D(face.Points[i], baseLocationForFace + reductionAmount));
                        continue;
                    }

                    //get the adjacent lines to the point in question
                    int forwardIndex = result.Points.Length == i + 1 ? 0 : i + 1;
                    int behindIndex = i == 0 ? result.Points.Length - 1 : i - 1;
                    LineSeg lineForward = new LineSeg(result.Points[i], result.Points[forwardIndex]);
                    LineSeg lineBack = new LineSeg(result.Points[i], result.Points[behindIndex]);

                    //get the corresponding too-long line
                    int tooLongIndex = goodIndexes.Contains(forwardIndex) ? forwardIndex : behindIndex;
                    LineSeg lineAdjusted = new LineSeg(face.Points[i], face.Points[tooLongIndex]);

                    //get the line that is NOT parallel to the correct distance line
                    LineEq lineForCalc = new LineEq(lineForward.IsParallel(lineAdjusted) ? lineBack : lineForward);

                    if (lineForCalc.Intersect(lineAdjusted, ref intersectionPoint))
                    {
                        startCoords.Add(new Point3D(intersectionPoint, baseLocationForFace));
                        endCoords.Add(new Point3D(intersectionPoint, baseLocationForFace + reductionAmount));
                    }
                }

                return new MXFReductionInfo(startCoords, endCoords);
            }

            return null;
        }


        /// <summary>
        /// Direction from point0 to point1, scaled to unit length.
        /// </summary>
        private static Point3D CalcUnitVector(Point3D point0, Point3D point1)
        {
            Daldaren.Geometry.Vector3D v = new Daldaren.Geometry.Vector3D(point0, point1);
            v.Normalise();
            return new Point3D(v);
        }
    }
}
