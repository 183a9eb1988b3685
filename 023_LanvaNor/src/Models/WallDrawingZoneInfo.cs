/*
 * Lays out a wall elevation on a 780 by 600 stage: margins, a fitted drawing box, a scale factor
 * and drawn plate thicknesses, each recomputed from the wrapped WallExtension on every read except
 * the cached load list. The scaling and plate-width getters set drawingToScale to false whenever
 * they must distort the wall, so that flag only means something after those getters have been
 * read.
 */
using LanvaNor.DrawUtils;
using LanvaNor.Utils;
using AlveRen;
using BCUnitsNameSpace;
using System;
using System.Linq;

namespace LanvaNor.Models
{
    public class WallDrawingZoneInfo
    {
        public WallDrawingZoneInfo(WallExtension we, bool bIsUS)
        {
            wallExt = we;
            IsUS = bIsUS;
        }

        public WallExtension wallExt { get; set; }

        public int stageHeight = 600;
        public int stageWidth = 780;
        public int minimumComponentWidth = 2;
        public int rightBuffer = 40;
        public int topBuffer = 220;
        public int loadRowheight = 10;

        /// <summary>
        /// Walls sloped beyond single slope add 22 units per top plate after the first; three
        /// plates give 35 + 44 = 79.
        /// </summary>
        public int bottomBuffer { get { return 35 + (wallExt.wall.slopeType > WallSlopeTypeEnum.SINGLE_SLOPE ? (wallExt.wall.topPlateColl.Count - 1) * 22 : 0); } }
        /// <summary>
        /// Adds 22 units per distinct top-plate start height beyond two; three heights give 87.
        /// </summary>
        public int leftBuffer { get { return 65 + 22 * Math.Max(0, wallExt.DistinctTopPlateStartHeight.Count - 2); } }

        public int availableDrawingWidth { get { return stageWidth - (leftBuffer + rightBuffer); } }
        public int availableDrawingHeight { get { return stageHeight - (topBuffer + bottomBuffer); } }

        public double wallWidth { get { return wallExt.wall.width; } }
        public LanvaNor.Utils.Point wallMaxHeight { get { return wallExt.HighestPoint(); } }
        public double wallRatio { get { return wallMaxHeight.y / wallWidth; } }
        /// <summary>
        /// The width and height getters call each other without looping. With default margins the
        /// threshold is 345/675 ≈ 0.511, so a wall 10 wide and 3 high (ratio 0.3) gets width 675
        /// and height 202.5. A steeper ratio gets height 345 and width 345 divided by the ratio.
        /// </summary>
        public double wallDrawingWidthToUse { get { return wallRatio <= (double)availableDrawingHeight / (double)availableDrawingWidth ? availableDrawingWidth : wallDrawingHeightToUse / wallRatio; } }
        public double wallDrawingHeightToUse { get { return wallRatio <= (double)availableDrawingHeight / (double)availableDrawingWidth ? wallDrawingWidthToUse * wallRatio : availableDrawingHeight; } }

        public bool drawingToScale = true;
        /// <summary>
        /// In that example 202.5 / 3 = 67.5 and 67.5 × 10 = 675 fits, so the scale holds; only a
        /// wider result falls back to fitting the width.
        /// </summary>
        public double scalingFactor
        {
            get
            {
                double tempScalingFactor = wallDrawingHeightToUse / wallMaxHeight.y;
                if (tempScalingFactor * wallWidth > availableDrawingWidth)
                {
                    tempScalingFactor = availableDrawingWidth / wallWidth;
                    drawingToScale = false;
                }
                return tempScalingFactor;
            }
        }

        public bool IsUS { get; set; }

        private DrawingLoadsList _drawingLoads;

        /// <summary>
        /// Built on first read and then reused, so later changes to the wall's loads are not seen.
        /// </summary>
        public DrawingLoadsList drawingLoads
        {
            get
            {
                if (_drawingLoads == null)
                {
                    _drawingLoads = new DrawingLoadsList(LoadUtils.getDrawingLoad(wallExt.wall.loadColl, this.wallWidth, this.IsUS));
                }
                return _drawingLoads;
            }
        }

        public double totalHeight { get { return this.stageHeight; } }

        public double wallDrawingX1 { get { return leftBuffer + (availableDrawingWidth / 2) - wallDrawingWidthToUse / 2; } }
        public double wallDrawingX2 { get { return leftBuffer + (availableDrawingWidth / 2) + wallDrawingWidthToUse / 2; } }
        /// <summary>
        /// y grows downward here: Y1 is the wall's bottom edge and Y2 its top.
        /// </summary>
        public double wallDrawingY1 { get { return totalHeight - bottomBuffer; } }
        public double wallDrawingY2 { get { return totalHeight - bottomBuffer - wallDrawingHeightToUse; } }
        public double wallDrawingHeight { get { return wallDrawingY1 - wallDrawingY2; } }
        public double wallDrawingWidth { get { return wallDrawingX2 - wallDrawingX1; } }

        public bool topPlateIsDouble2x { get { return wallExt.topBearing.plateSize == Support.PlateSizeEnum.DOUBLE2X; } }
        public bool bottomPlateIsDouble2x { get { return wallExt.bottomBearing.plateSize == Support.PlateSizeEnum.DOUBLE2X; } }


        /// <summary>
        /// The scaled thickness is clamped to at least minimumComponentWidth, and clamping also
        /// marks the drawing as not to scale.
        /// </summary>
        public double GetTopPlateDrawingWidth(WallPlateExtension topPlate)
        {
            double dbRet = LanvaNor.Utils.BearingUtils.plateThickness(wallExt.topBearing.plateSize, topPlate.slope) * this.scalingFactor;
            if (dbRet < minimumComponentWidth)
            {
                dbRet = minimumComponentWidth;
                this.drawingToScale = false;
            }
            return dbRet;
        }

        public double bottomPlateDrawingWidth
        {
            get
            {
                double dbRet = LanvaNor.Utils.BearingUtils.plateThickness(wallExt.bottomBearing.plateSize, 0) * this.scalingFactor;
                if (dbRet < minimumComponentWidth)
                {
                    dbRet = minimumComponentWidth;
                    this.drawingToScale = false;
                }
                return dbRet;
            }
        }

        public double wallDrawingHeightWithScaling { get { return wallDrawingHeight - bottomPlateDrawingWidth - wallExt.topPlates.Select(x => GetTopPlateDrawingWidth(x)).Min(); } }
    }
}
