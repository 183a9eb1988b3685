/*
 * Decides EntityTypeProperty.PlatesTouchOnRightEnd as the mirror of the left-end check. The last
 * consolidated top plate and the last consolidated bottom plate are paired, and the accepted slope
 * directions are reversed. The intersection X of the two plate lines is measured against the end X
 * of the horizontal plate, using the editor's maximum end intersection distance. Missing plate
 * lists give Unknown, while empty lists, other pairings or a failed intersection give NotEqual.
 */
using LormeNix.EntityTypes.Utility;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using System;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    internal class PlatesTouchOnRightEndComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        public EntityTypeProperty PropertyType
        {
            get
            {
                return EntityTypeProperty.PlatesTouchOnRightEnd;
            }
        }

        public ComparePrecedenceHint ComparePrecedence
        {
            get
            {
                return ComparePrecedenceHint.Middle;
            }
        }

        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if(data == null || !(data is IWallTypeData))
            {
                return ComparerResult.Unknown;
            }
            IWallTypeData wallData = data as IWallTypeData;

            if(wallData.TopPlateData == null || wallData.BottomPlateData == null)
            {
                return ComparerResult.Unknown;
            }
            List<IWallPlateData> consolidatedTopPlateWallData = ComparerHelper.ConsolidateWallPlateData(wallData.TopPlateData, true);
            List<IWallPlateData> consolidatedBottomPlateWallData = ComparerHelper.ConsolidateWallPlateData(wallData.BottomPlateData, false);
            ComparerResult result = ComparerResult.NotEqual;
            if(consolidatedTopPlateWallData.Count >= 1 && consolidatedBottomPlateWallData.Count >= 1)
            {
                // The last entry of each list is paired here; the count check above keeps Count -
                // 1 from going negative.
                IWallPlateData leftMostTopWallPlateData = consolidatedTopPlateWallData[consolidatedTopPlateWallData.Count - 1];
                IWallPlateData leftMostBottomWallPlateData = consolidatedBottomPlateWallData[consolidatedBottomPlateWallData.Count - 1];
                // Two shapes are accepted: a falling top over a horizontal bottom, or a horizontal
                // top over a rising bottom. Any other pairing keeps NotEqual and skips the
                // intersection.
                if(((GeometryHelper.IsDownwardAnglePitch(leftMostTopWallPlateData.Pitch)) && (GeometryHelper.IsHorizontalPitch(leftMostBottomWallPlateData.Pitch))) ||
                    ((GeometryHelper.IsHorizontalPitch(leftMostTopWallPlateData.Pitch)) && (GeometryHelper.IsUpwardAnglePitch(leftMostBottomWallPlateData.Pitch))))
                {
                    // check the intersection of the two plates
                    Point2D intersectionPoint;
                    try
                    {
                        // If IntersectWith returns false, the result stays NotEqual. Any exception
                        // inside this block, including one from reading editorSettings, is caught
                        // below and gives NotEqual.
                        if(LinearEntity2DUtils.IntersectWith(new Line2D(leftMostTopWallPlateData.StartPoint, leftMostTopWallPlateData.EndPoint), new Line2D(leftMostBottomWallPlateData.StartPoint, leftMostBottomWallPlateData.EndPoint), out intersectionPoint))
                        {
                            // The tolerance comes from the caller's editor settings; only the
                            // left-end and right-end comparers use editorSettings.
                            float fMaximumIntersectionDistance = editorSettings.WallPlateTouchingMaxEndIntersectionDistance;
                            bool bTouching = false;

                            // Check for the touching end point
                            if(GeometryHelper.IsDownwardAnglePitch(leftMostTopWallPlateData.Pitch))
                            {
                                // based the distance - is the intersection too far away from the bottom plate
                                bTouching = Math.Abs(intersectionPoint.X - leftMostBottomWallPlateData.EndPoint.X) <= fMaximumIntersectionDistance;
                            }
                            else
                            {
                                // based on the distance - is the intersection too far away from the top plate
                                bTouching = Math.Abs(intersectionPoint.X - leftMostTopWallPlateData.EndPoint.X) <= fMaximumIntersectionDistance;
                            }

                            // Example: a horizontal bottom plate ending at X 4000, an intersection
                            // at X 3995 and a setting of 10 give |3995 - 4000| = 5 ≤ 10, so Equal.
                            // EndPoint is used here where the left-end comparer uses StartPoint.
                            result = (bTouching ? ComparerResult.Equal : ComparerResult.NotEqual);
                        }
                    }
                    catch(Exception)
                    {
                        // most likely cause: these lines are parallel and cannot be intersected
                        result = ComparerResult.NotEqual;
                    }
                }
            }

            return result;
        }

        #endregion

    }
}
