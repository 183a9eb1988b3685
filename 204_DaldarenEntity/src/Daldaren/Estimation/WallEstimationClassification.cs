using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.Formulas;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Estimation
{
    /// <summary>
    /// The estimate formulas that every kind of wall shares (lengths, areas, openings, corners);
    /// a kind of wall (part 204's wood wall) adds its own and names its walls by its filter.
    /// </summary>
    [Serializable]
    public abstract class WallEstimationClassification : EstimationFormulaClassification
    {
        /// <summary>Picks the walls of this classification's kind.</summary>
        protected abstract WallEntityFilter Filter { get; }

        #region Wall measures

        /// <summary>The area of one face of the wall: between its bottom and top rakes where it has
        /// them, else its length by its height.</summary>
        protected static float SideArea(CommonWall wall)
        {
            if (wall.TopRakeSegments.Count > 0)
            {
                var bottom = wall.BottomRakeSegments.Count > 0
                    ? AreaUnder(wall.BottomRakeSegments)
                    : wall.Length * wall.BottomHeightLocal();
                return AreaUnder(wall.TopRakeSegments) - bottom;
            }
            return wall.Length * Height(wall);
        }

        /// <summary>The area between the straight runs (x along, y the height) and the wall's
        /// level.</summary>
        private static float AreaUnder(ArrayList segments)
        {
            var area = 0f;
            foreach (LineSeg s in segments)
            {
                area += Math.Abs(s.EndPoint.X - s.StartPoint.X) * 0.5f * (s.StartPoint.Y + s.EndPoint.Y);
            }
            return area;
        }

        /// <summary>The wall's height at its start.</summary>
        protected static float Height(CommonWall wall)
        {
            return wall.TopHeightLocal() - wall.BottomHeightLocal();
        }

        /// <summary>The wall's greatest height: its highest top over its lowest bottom.</summary>
        protected static float OverallHeight(CommonWall wall)
        {
            var top = wall.TopRakeSegments.Count > 0
                ? wall.TopRakeSegments.Cast<LineSeg>().Max(s => Math.Max(s.StartPoint.Y, s.EndPoint.Y))
                : wall.TopHeightLocal();
            var bottom = wall.BottomRakeSegments.Count > 0
                ? wall.BottomRakeSegments.Cast<LineSeg>().Min(s => Math.Min(s.StartPoint.Y, s.EndPoint.Y))
                : wall.BottomHeightLocal();
            return top - bottom;
        }

        /// <summary>The wall's rough openings of one type (all of them for None).</summary>
        protected static IEnumerable<RoughOpeningProperties> Openings(CommonWall wall, RoughOpeningProperties.OpeningType type)
        {
            return wall.InternalEntities.Filter(true, typeof(IOpeningAssembly)).OfType<IOpeningAssembly>()
                .Where(o => o.ContainedRoughOpening != null)
                .Select(o => o.ContainedRoughOpening.Properties)
                .Where(p => type == RoughOpeningProperties.OpeningType.None || p.Type == type);
        }

        #endregion

        /// <summary>Picks, from a set of entities, the walls of one kind.</summary>
        [Serializable]
        public abstract class WallEntityFilter
        {
            public abstract bool IsMyWallType(IWall wall);

            public IEnumerable<CommonWall> Walls(IEnumerable<IEntity> entities)
            {
                if (entities == null)
                {
                    throw new ArgumentNullException("entities");
                }
                return entities.OfType<CommonWall>().Where(IsMyWallType);
            }
        }

        /// <summary>A formula over the walls its filter picks.</summary>
        [Serializable]
        public abstract class WallEstimateCalculator : EstimateCalculator
        {
            protected WallEstimateCalculator(WallEntityFilter filter, Guid id)
                : base(id)
            {
                Filter = filter;
            }

            protected WallEntityFilter Filter { get; }
        }

        /// <summary>A formula that adds one measure of each wall the filter picks and the
        /// condition keeps; the names come from the string ids.</summary>
        [Serializable]
        protected class WallSumCalculator : WallEstimateCalculator
        {
            private readonly Func<CommonWall, bool> keep;
            private readonly Func<CommonWall, float> measure;
            private readonly LocalizedStrings.Strings.ID name;
            private readonly LocalizedStrings.Strings.ID help;
            private readonly UnitType unit;

            protected WallSumCalculator(WallEntityFilter filter, Guid id, Func<CommonWall, bool> keep, Func<CommonWall, float> measure,
                LocalizedStrings.Strings.ID name, LocalizedStrings.Strings.ID help, UnitType unit)
                : base(filter, id)
            {
                this.keep = keep;
                this.measure = measure;
                this.name = name;
                this.help = help;
                this.unit = unit;
            }

            public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
            {
                return Filter.Walls(entities).Where(keep).Sum(measure);
            }

            public override string DisplayName => LocalizedStrings.Strings.Text(name);

            public override string HelpText => LocalizedStrings.Strings.Text(help);

            public override UnitType UnitType => unit;
        }

        private static bool All(CommonWall wall) => true;

        private static float DoorWidths(CommonWall w) => Openings(w, RoughOpeningProperties.OpeningType.Door).Sum(p => p.RoughOpeningWidth);

        private static float OpeningArea(CommonWall w) => Openings(w, RoughOpeningProperties.OpeningType.None).Sum(p => p.RoughOpeningWidth * p.RoughOpeningHeight);

        private static float Perimeter(CommonWall w, RoughOpeningProperties.OpeningType type) =>
            Openings(w, type).Sum(p => 2f * (p.RoughOpeningWidth + p.RoughOpeningHeight));

        #region Common wall calculators

        [Serializable]
        protected sealed class ActualLengthCalculator : WallSumCalculator
        {
            public ActualLengthCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, All, w => w.Length, LocalizedStrings.Strings.ID.estimate_calcs_actualLength, LocalizedStrings.Strings.ID.estimate_calcs_actualLengthHelp, DistanceUnitType.Instance) { }
        }

        [Serializable]
        protected sealed class LoadBearingActualLengthCalculator : WallSumCalculator
        {
            public LoadBearingActualLengthCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, w => w.IsLoadBearing, w => w.Length, LocalizedStrings.Strings.ID.estimate_calcs_loadBearingActualLength, LocalizedStrings.Strings.ID.estimate_calcs_loadBearingActualLengthHelp, DistanceUnitType.Instance) { }
        }

        [Serializable]
        protected sealed class NonLoadBearingActualLengthCalculator : WallSumCalculator
        {
            public NonLoadBearingActualLengthCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, w => !w.IsLoadBearing, w => w.Length, LocalizedStrings.Strings.ID.estimate_calcs_nonLoadBearingActualLength, LocalizedStrings.Strings.ID.estimate_calcs_nonLoadBearingActualLengthHelp, DistanceUnitType.Instance) { }
        }

        [Serializable]
        protected sealed class AreaOfOneSideCalculator : WallSumCalculator
        {
            public AreaOfOneSideCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, All, SideArea, LocalizedStrings.Strings.ID.estimate_calcs_areaOfOneSide, LocalizedStrings.Strings.ID.estimate_calcs_areaOfOneSideHelp, AreaUnitType.Instance) { }
        }

        [Serializable]
        protected sealed class AreaOfOneSideMinusOpeningsOfOneSideCalculator : WallSumCalculator
        {
            public AreaOfOneSideMinusOpeningsOfOneSideCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, All, w => SideArea(w) - OpeningArea(w), LocalizedStrings.Strings.ID.estimate_calcs_areaOfOneSideMinusOpenings, LocalizedStrings.Strings.ID.estimate_calcs_areaOfOneSideMinusOpeningsHelp, AreaUnitType.Instance) { }
        }

        [Serializable]
        protected sealed class ExteriorLengthCalculator : WallSumCalculator
        {
            public ExteriorLengthCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, w => w.IsExterior, w => w.Length, LocalizedStrings.Strings.ID.estimate_calcs_exteriorLength, LocalizedStrings.Strings.ID.estimate_calcs_exteriorLengthHelp, DistanceUnitType.Instance) { }
        }

        [Serializable]
        protected sealed class InteriorLengthCalculator : WallSumCalculator
        {
            public InteriorLengthCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, w => !w.IsExterior, w => w.Length, LocalizedStrings.Strings.ID.estimate_calcs_interiorLength, LocalizedStrings.Strings.ID.estimate_calcs_interiorLengthHelp, DistanceUnitType.Instance) { }
        }

        [Serializable]
        protected sealed class ExteriorLengthMinusDoorWidthCalculator : WallSumCalculator
        {
            public ExteriorLengthMinusDoorWidthCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, w => w.IsExterior, w => w.Length - DoorWidths(w), LocalizedStrings.Strings.ID.estimate_calcs_exteriorLengthMinusDoorWidth, LocalizedStrings.Strings.ID.estimate_calcs_exteriorLengthMinusDoorWidthHelp, DistanceUnitType.Instance) { }
        }

        [Serializable]
        protected sealed class InteriorLengthMinusDoorWidthCalculator : WallSumCalculator
        {
            public InteriorLengthMinusDoorWidthCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, w => !w.IsExterior, w => w.Length - DoorWidths(w), LocalizedStrings.Strings.ID.estimate_calcs_interiorLengthMinusDoorWidth, LocalizedStrings.Strings.ID.estimate_calcs_interiorLengthMinusDoorWidthHelp, DistanceUnitType.Instance) { }
        }

        [Serializable]
        protected sealed class DoorHeightCalculator : WallSumCalculator
        {
            public DoorHeightCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, All, w => Openings(w, RoughOpeningProperties.OpeningType.Door).Sum(p => p.RoughOpeningHeight), LocalizedStrings.Strings.ID.estimate_calcs_doorHeight, LocalizedStrings.Strings.ID.estimate_calcs_doorHeightHelp, DistanceUnitType.Instance) { }
        }

        [Serializable]
        protected sealed class DoorWidthCalculator : WallSumCalculator
        {
            public DoorWidthCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, All, DoorWidths, LocalizedStrings.Strings.ID.estimate_calcs_doorWidth, LocalizedStrings.Strings.ID.estimate_calcs_doorWidthHelp, DistanceUnitType.Instance) { }
        }

        [Serializable]
        protected sealed class WindowHeightCalculator : WallSumCalculator
        {
            public WindowHeightCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, All, w => Openings(w, RoughOpeningProperties.OpeningType.Window).Sum(p => p.RoughOpeningHeight), LocalizedStrings.Strings.ID.estimate_calcs_windowHeight, LocalizedStrings.Strings.ID.estimate_calcs_windowHeightHelp, DistanceUnitType.Instance) { }
        }

        [Serializable]
        protected sealed class WindowWidthCalculator : WallSumCalculator
        {
            public WindowWidthCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, All, w => Openings(w, RoughOpeningProperties.OpeningType.Window).Sum(p => p.RoughOpeningWidth), LocalizedStrings.Strings.ID.estimate_calcs_windowWidth, LocalizedStrings.Strings.ID.estimate_calcs_windowWidthHelp, DistanceUnitType.Instance) { }
        }

        /// <summary>The widths (thicknesses) of the exterior walls, added up.</summary>
        [Serializable]
        protected sealed class ExteriorWidthCalculator : WallSumCalculator
        {
            public ExteriorWidthCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, w => w.IsExterior, w => w.Thickness, LocalizedStrings.Strings.ID.estimate_calcs_exteriorWidth, LocalizedStrings.Strings.ID.estimate_calcs_exteriorWidthHelp, DistanceUnitType.Instance) { }
        }

        [Serializable]
        protected sealed class InteriorWidthCalculator : WallSumCalculator
        {
            public InteriorWidthCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, w => !w.IsExterior, w => w.Thickness, LocalizedStrings.Strings.ID.estimate_calcs_interiorWidth, LocalizedStrings.Strings.ID.estimate_calcs_interiorWidthHelp, DistanceUnitType.Instance) { }
        }

        [Serializable]
        protected sealed class ExteriorAreaCalculator : WallSumCalculator
        {
            public ExteriorAreaCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, w => w.IsExterior, SideArea, LocalizedStrings.Strings.ID.estimate_calcs_exteriorArea, LocalizedStrings.Strings.ID.estimate_calcs_exteriorAreaHelp, AreaUnitType.Instance) { }
        }

        [Serializable]
        protected sealed class InteriorAreaCalculator : WallSumCalculator
        {
            public InteriorAreaCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, w => !w.IsExterior, SideArea, LocalizedStrings.Strings.ID.estimate_calcs_interiorArea, LocalizedStrings.Strings.ID.estimate_calcs_interiorAreaHelp, AreaUnitType.Instance) { }
        }

        [Serializable]
        protected sealed class ExteriorAreaMinusOpeningAreaCalculator : WallSumCalculator
        {
            public ExteriorAreaMinusOpeningAreaCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, w => w.IsExterior, w => SideArea(w) - OpeningArea(w), LocalizedStrings.Strings.ID.estimate_calcs_exteriorAreaMinusOpeningArea, LocalizedStrings.Strings.ID.estimate_calcs_exteriorAreaMinusOpeningAreaHelp, AreaUnitType.Instance) { }
        }

        [Serializable]
        protected sealed class InteriorAreaMinusOpeningAreaCalculator : WallSumCalculator
        {
            public InteriorAreaMinusOpeningAreaCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, w => !w.IsExterior, w => SideArea(w) - OpeningArea(w), LocalizedStrings.Strings.ID.estimate_calcs_interiorAreaMinusOpeningArea, LocalizedStrings.Strings.ID.estimate_calcs_interiorAreaMinusOpeningAreaHelp, AreaUnitType.Instance) { }
        }

        [Serializable]
        protected sealed class ExteriorWindowPerimeterCalculator : WallSumCalculator
        {
            public ExteriorWindowPerimeterCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, w => w.IsExterior, w => Perimeter(w, RoughOpeningProperties.OpeningType.Window), LocalizedStrings.Strings.ID.estimate_calcs_exteriorWindowPerimeter, LocalizedStrings.Strings.ID.estimate_calcs_exteriorWindowPerimeterHelp, DistanceUnitType.Instance) { }
        }

        [Serializable]
        protected sealed class InteriorWindowPerimeterCalculator : WallSumCalculator
        {
            public InteriorWindowPerimeterCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, w => !w.IsExterior, w => Perimeter(w, RoughOpeningProperties.OpeningType.Window), LocalizedStrings.Strings.ID.estimate_calcs_interiorWindowPerimeter, LocalizedStrings.Strings.ID.estimate_calcs_interiorWindowPerimeterHelp, DistanceUnitType.Instance) { }
        }

        [Serializable]
        protected sealed class ExteriorDoorPerimeterCalculator : WallSumCalculator
        {
            public ExteriorDoorPerimeterCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, w => w.IsExterior, w => Perimeter(w, RoughOpeningProperties.OpeningType.Door), LocalizedStrings.Strings.ID.estimate_calcs_exteriorDoorPerimeter, LocalizedStrings.Strings.ID.estimate_calcs_exteriorDoorPerimeterHelp, DistanceUnitType.Instance) { }
        }

        [Serializable]
        protected sealed class InteriorDoorPerimeterCalculator : WallSumCalculator
        {
            public InteriorDoorPerimeterCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, w => !w.IsExterior, w => Perimeter(w, RoughOpeningProperties.OpeningType.Door), LocalizedStrings.Strings.ID.estimate_calcs_interiorDoorPerimeter, LocalizedStrings.Strings.ID.estimate_calcs_interiorDoorPerimeterHelp, DistanceUnitType.Instance) { }
        }

        [Serializable]
        protected sealed class ComboWidthCalculator : WallSumCalculator
        {
            public ComboWidthCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, All, w => Openings(w, RoughOpeningProperties.OpeningType.Combination).Sum(p => p.RoughOpeningWidth), LocalizedStrings.Strings.ID.estimate_calcs_comboWidth, LocalizedStrings.Strings.ID.estimate_calcs_comboWidthHelp, DistanceUnitType.Instance) { }
        }

        [Serializable]
        protected sealed class ComboPerimeterCalculator : WallSumCalculator
        {
            public ComboPerimeterCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, All, w => Perimeter(w, RoughOpeningProperties.OpeningType.Combination), LocalizedStrings.Strings.ID.estimate_calcs_comboPerimeter, LocalizedStrings.Strings.ID.estimate_calcs_comboPerimeterHelp, DistanceUnitType.Instance) { }
        }

        /// <summary>The greatest height of the walls.</summary>
        [Serializable]
        protected sealed class OverallHeightCalculator : WallSumCalculator
        {
            public OverallHeightCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id, All, OverallHeight, LocalizedStrings.Strings.ID.estimate_calcs_overallHeight, LocalizedStrings.Strings.ID.estimate_calcs_overallHeightHelp, DistanceUnitType.Instance) { }

            public override float CalculateEstimate(IEnumerable<IEntity> entities, IEnumerable<Result> arguments)
            {
                var walls = Filter.Walls(entities).ToList();
                return walls.Count == 0 ? 0f : walls.Max(OverallHeight);
            }
        }

        #endregion

        #region Corner calculators

        /// <summary>
        /// The length of the corners where the walls meet, as a kind of wall picks its walls: two
        /// walls that meet at their ends (an L) make one inside and one outside corner; a wall
        /// that ends on the face of another (a T) makes two inside corners; two that cross make
        /// four. A corner runs up the lower of the two walls.
        /// </summary>
        [Serializable]
        protected abstract class CornerLengthCalculator : WallEstimateCalculator
        {
            protected CornerLengthCalculator(WallEntityFilter filter, Guid id)
                : base(filter, id)
            {
            }

            public override UnitType UnitType => DistanceUnitType.Instance;

            protected float GetLengthOfInsideCorners<T>(IEnumerable<T> walls) where T : CommonWall
            {
                return GetLengthOfCorners(walls, true);
            }

            protected float GetLengthOfOutsideCorners<T>(IEnumerable<T> walls) where T : CommonWall
            {
                return GetLengthOfCorners(walls, false);
            }

            private static float GetLengthOfCorners<T>(IEnumerable<T> walls, bool inside) where T : CommonWall
            {
                var list = walls.ToList();
                var length = 0f;
                for (var i = 0; i < list.Count; i++)
                {
                    for (var j = i + 1; j < list.Count; j++)
                    {
                        var a = list[i];
                        var b = list[j];
                        if (a.RefLine.IsParallel(b.RefLine))
                        {
                            continue;
                        }
                        var reach = Math.Max(a.Thickness, b.Thickness);
                        if (!a.RefSegment.Intersect(b.RefLine, reach, out var point) || !b.RefSegment.Intersect(a.RefLine, reach, out _))
                        {
                            continue;
                        }
                        var aEnds = EndsAt(a, point, reach);
                        var bEnds = EndsAt(b, point, reach);
                        int corners;
                        if (aEnds && bEnds)
                        {
                            corners = 1;
                        }
                        else if (inside)
                        {
                            corners = aEnds || bEnds ? 2 : 4;
                        }
                        else
                        {
                            corners = 0;
                        }
                        length += corners * Math.Min(Height(a), Height(b));
                    }
                }
                return length;
            }

            private static bool EndsAt(CommonWall wall, FPoint point, float reach)
            {
                return wall.RefSegment.StartPoint.Distance(point) <= reach || wall.RefSegment.EndPoint.Distance(point) <= reach;
            }
        }

        [Serializable]
        protected abstract class InteriorInsideCornerLengthCalculator : CornerLengthCalculator
        {
            protected InteriorInsideCornerLengthCalculator(WallEntityFilter filter, Guid id) : base(filter, id) { }
        }

        [Serializable]
        protected abstract class ExteriorInsideCornerLengthCalculator : CornerLengthCalculator
        {
            protected ExteriorInsideCornerLengthCalculator(WallEntityFilter filter, Guid id) : base(filter, id) { }
        }

        [Serializable]
        protected abstract class InteriorOutsideCornerLengthCalculator : CornerLengthCalculator
        {
            protected InteriorOutsideCornerLengthCalculator(WallEntityFilter filter, Guid id) : base(filter, id) { }
        }

        [Serializable]
        protected abstract class ExteriorOutsideCornerLengthCalculator : CornerLengthCalculator
        {
            protected ExteriorOutsideCornerLengthCalculator(WallEntityFilter filter, Guid id) : base(filter, id) { }
        }

        #endregion
    }
}
