/*
 * Wraps a wall payload and answers geometric questions about its top plates and bearings,
 * recomputing from the payload on every read. topPlates builds a fresh list of wrappers on each
 * access. GetHeight and HighestPoint index plate 0, so they need at least one top plate.
 */
using QualaRio;
using LanvaNor.Utils;
using AlveRen;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanvaNor.Models
{
    public class WallExtension
    {
        public WallExtension(WallPayload wp) { wall = wp; }
        /// <summary>
        /// Keeps first-seen order and compares heights exactly.
        /// </summary>
        public List<double> DistinctTopPlateStartHeight
        {
            get
            {
                var distinctTopPlateHeights = new List<double>();
                for (int i = 0; i < topPlates.Count; i++)
                {
                    if (!distinctTopPlateHeights.Contains(topPlates[i].plate.startHeight))
                    {
                        distinctTopPlateHeights.Add(topPlates[i].plate.startHeight);
                    }
                }
                return distinctTopPlateHeights;
            }
        }
        public List<WallPlateExtension> topPlates
        {
            get
            {
                var ret = new List<WallPlateExtension>();
                ret.AddRange(wall.topPlateColl.Select(x => new WallPlateExtension(x)));
                return ret;
            }
        }

        /// <summary>
        /// First throws when no support has the matching configuration.
        /// </summary>
        public Support topBearing { get { return wall.supportColl.Where(x => x.configuration == Support.SupportConfigurationTypeEnum.eAssemblyTop).First(); } }
        public Support bottomBearing { get { return wall.supportColl.Where(x => x.configuration == Support.SupportConfigurationTypeEnum.eAssemblyBottom).First(); } }

        public WallPayload wall { get; set; }
        /// <summary>
        /// Picks the first plate after plate 0 whose span covers x, otherwise plate 0, and
        /// interpolates along it. For example, a plate at distance 2 with length 4, rising from 2.4
        /// to 3.2, gives 2.8 at x = 4. The returned height is the plate line itself, wallTop has
        /// the plate thickness removed, and wallBottom is the bottom plate thickness.
        /// </summary>
        public Double GetHeight(double x, out double wallBottom, out double wallTop)
        {
            wallBottom = BearingUtils.plateThickness(bottomBearing.plateSize, 0);
            var topPlate = topPlates[0];
            for (int i = 1; i < topPlates.Count; i++)
            {
                var distance = topPlates[i].Distance(wall.width);
                var endX = distance + topPlates[i].plate.length;
                if (distance <= x && x <= endX)
                {
                    topPlate = topPlates[i];
                    break;
                }
            }
            var xDist = topPlate.Distance(wall.width);
            var wallTopNoBearing = (x - xDist) / topPlate.plate.length * (topPlate.plate.endHeight - topPlate.plate.startHeight) + topPlate.plate.startHeight;
            wallTop = wallTopNoBearing - BearingUtils.plateThickness(topPlate.plate.plateSize, topPlate.slope);
            return wallTopNoBearing;
        }

        /// <summary>
        /// Returns x as horizontal position and y as height. It checks the first plate's start at x
        /// = 0, then every plate's end height at that plate's right end. Strict comparison keeps
        /// the earliest of equal heights, and start heights of later plates are not checked.
        /// </summary>
        public LanvaNor.Utils.Point HighestPoint()
        {
            double xOne = 0;
            double xTwo = 0;
            double height = 0;
            double newHeight = 0;

            height = wall.topPlateColl[0].startHeight;
            if (xOne < height)
            {
                xOne = height;
                xTwo = 0;
            }

            height = wall.topPlateColl[0].endHeight;
            if (xOne < height)
            {
                xOne = height;
                xTwo = new WallPlateExtension(wall.topPlateColl[0]).Distance(wall.width) + wall.topPlateColl[0].length;
            }

            if (wall.topPlateColl.Count > 1)
            {
                for (int i = 0; i < wall.topPlateColl.Count; i++)
                {
                    newHeight = wall.topPlateColl[i].endHeight;
                    if (xOne < newHeight)
                    {
                        xOne = newHeight;
                        xTwo = new WallPlateExtension(wall.topPlateColl[i]).Distance(wall.width) + wall.topPlateColl[i].length;
                    }
                }
            }

            return new LanvaNor.Utils.Point(xTwo, xOne);
        }
    }
}
