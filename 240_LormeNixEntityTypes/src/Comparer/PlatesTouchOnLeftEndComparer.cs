/*
 * Decides EntityTypeProperty.PlatesTouchOnLeftEnd by testing whether a wall's first consolidated
 * top plate and first consolidated bottom plate meet near their left ends. Both plate lists must
 * exist, or the result is Unknown. When the pair has one of the accepted shapes, the two plates
 * are built into Line2D values and intersected. The intersection's X is then compared with the
 * start X of the horizontal plate of the pair, using the editor setting for the maximum end
 * intersection distance.
 */
using LormeNix.EntityTypes.Utility;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using System;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    internal class PlatesTouchOnLeftEndComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        public EntityTypeProperty PropertyType
        {
            get
            {
                return EntityTypeProperty.PlatesTouchOnLeftEnd;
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
                // Index 0 of each consolidated list is taken; the count check above guarantees
                // both entries exist.
                IWallPlateData leftMostTopWallPlateData = consolidatedTopPlateWallData[0];
                IWallPlateData leftMostBottomWallPlateData = consolidatedBottomPlateWallData[0];
                // Two shapes are accepted: a rising top over a horizontal bottom, or a horizontal
                // top over a falling bottom. Any other pairing keeps NotEqual and skips the
                // intersection.
                if(((GeometryHelper.IsUpwardAnglePitch(leftMostTopWallPlateData.Pitch)) && (GeometryHelper.IsHorizontalPitch(leftMostBottomWallPlateData.Pitch))) ||
                    ((GeometryHelper.IsHorizontalPitch(leftMostTopWallPlateData.Pitch)) && (GeometryHelper.IsDownwardAnglePitch(leftMostBottomWallPlateData.Pitch))))
                {
                    // check the intersection of the two plates
                    Point2D intersectionPoint;
                    try
                    {
                        // If IntersectWith returns false, the result stays NotEqual. Any exception
                        // thrown inside this block, including one from the settings read, is
                        // caught below and also gives NotEqual.
                        if(LinearEntity2DUtils.IntersectWith(new Line2D(leftMostTopWallPlateData.StartPoint, leftMostTopWallPlateData.EndPoint), new Line2D(leftMostBottomWallPlateData.StartPoint, leftMostBottomWallPlateData.EndPoint), out intersectionPoint))
                        {
                            // This comparer and its right-end twin are the only ones here that
                            // read editorSettings.
                            float fMaximumIntersectionDistance = editorSettings.WallPlateTouchingMaxEndIntersectionDistance;
                            bool bTouching = false;

                            // Check for the touching end point
                            if(GeometryHelper.IsUpwardAnglePitch(leftMostTopWallPlateData.Pitch))
                            {
                                // based the distance - is the intersection too far away from the bottom plate
                                bTouching = Math.Abs(intersectionPoint.X - leftMostBottomWallPlateData.StartPoint.X) <= fMaximumIntersectionDistance;
                            }
                            else
                            {
                                // based on the distance - is the intersection too far away from the top plate
                                bTouching = Math.Abs(intersectionPoint.X - leftMostTopWallPlateData.StartPoint.X) <= fMaximumIntersectionDistance;
                            }

                            // Example: a horizontal bottom plate starting at X 0, an intersection
                            // at X 8 and a setting of 10 give |8 - 0| = 8 ≤ 10, so Equal. An
                            // intersection at X 15 gives NotEqual. Only X is compared, never Y.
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
