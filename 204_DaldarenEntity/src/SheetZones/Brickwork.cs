using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity.SheetZones
{
    /// <summary>
    /// The brickwork veneer a wood wall lays outside itself when its settings ask for it (the
    /// wall's automatic brickwork, made and refabricated by WoodWall.UpdateAutoBrickwork): its zone
    /// in the wall's elevation (held back at the ends and the top as the wall works out, the ends
    /// moved further by the user's start and end offsets), the runs of bricks between the wall's
    /// openings, and the veneer in the wall's plan, beyond the primary face's sheathing and the
    /// cladding gap, as thick as the cladding. Bricks are laid in whole bricks and mortar joints,
    /// with at most one half brick (a brick's width) in a run, as BrickworkHelpers counts them.
    /// Written from its callers (the wall's brickwork zone, brick dimensions, opening placement
    /// and outer line).
    /// </summary>
    [Serializable]
    public class Brickwork : WoodWallComponentEntity, IBrickwork
    {
        private PolygonN brickworkPolygon;

        private float startOffset;

        private float endOffset;

        [NonSerialized]
        private List<PolygonN> brickRegions;

        [NonSerialized]
        private List<KeyValuePair<float, float>> openingOffsets;

        public Brickwork(PolygonN polygon)
        {
            brickworkPolygon = polygon;
        }

        protected Brickwork(Brickwork source)
            : base(source)
        {
            brickworkPolygon = source.brickworkPolygon == null ? null : new PolygonN(source.brickworkPolygon);
            startOffset = source.startOffset;
            endOffset = source.endOffset;
        }

        #region Kind

        /// <summary>After the wall's other components: the veneer is laid outside the framing.</summary>
        public override int SortValue => 2500;

        /// <summary>The veneer is worked out again for each wall, never broken with it.</summary>
        public override bool CanBeBroken => false;

        public override bool CanBeAutoBroken => false;

        public override WoodWallComponent ComponentTypeName => WoodWallComponent.Brickwork;

        public override string EntityName => EntityTypeName;

        public override string EntityTypeName => "Brickwork";

        public override IEntity CreateCopy()
        {
            return new Brickwork(this);
        }

        /// <summary>Bricks are not picked from the wall's materials: nothing to replace.</summary>
        public override void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial)
        {
        }

        #endregion

        #region Settings and zone

        private IWoodWall Wall => ParentWall as IWoodWall;

        /// <summary>The wall's brickwork settings (defaults outside a wall).</summary>
        public AutoBrickworkProperties Properties
        {
            get { return Wall?.Properties.BrickworkProps ?? new AutoBrickworkProperties(); }
        }

        /// <summary>The zone in the wall's elevation; a new zone is laid again by Fabricate.</summary>
        public PolygonN BrickworkPolygon
        {
            get { return brickworkPolygon; }
            set
            {
                brickworkPolygon = value;
                brickRegions = null;
                openingOffsets = null;
            }
        }

        /// <summary>How far the user moved the zone's start in from the wall's holdback.</summary>
        public float StartOffset
        {
            get { return startOffset; }
            set { startOffset = value; }
        }

        /// <summary>How far the user moved the zone's end in from the wall's holdback.</summary>
        public float EndOffset
        {
            get { return endOffset; }
            set { endOffset = value; }
        }

        /// <summary>The brickwork of the walls in line with this one's wall (this one left out).</summary>
        public IEnumerable<IBrickwork> CollinearBrickwork
        {
            get
            {
                IWoodWall wall = Wall;
                if (wall == null)
                {
                    return Enumerable.Empty<IBrickwork>();
                }
                return BrickworkHelpers.GetCollinearBrickwork(wall).Where(b => !ReferenceEquals(b, this)).ToList();
            }
        }

        #endregion

        #region Laying

        /// <summary>Lays the bricks again: the runs between the wall's openings over the zone.</summary>
        public override void Fabricate()
        {
            openingOffsets = FindOpeningOffsets();
            brickRegions = FindBrickRegions(openingOffsets);
        }

        /// <summary>
        /// Where each opening of the wall interrupts the zone along the wall (its start and end),
        /// left to right.
        /// </summary>
        public IEnumerable<KeyValuePair<float, float>> OpeningOffsets
        {
            get { return openingOffsets ?? (openingOffsets = FindOpeningOffsets()); }
        }

        /// <summary>The runs of bricks between the openings, each as high as the zone.</summary>
        public IEnumerable<PolygonN> BrickRegions
        {
            get { return brickRegions ?? (brickRegions = FindBrickRegions(OpeningOffsets.ToList())); }
        }

        private List<KeyValuePair<float, float>> FindOpeningOffsets()
        {
            List<KeyValuePair<float, float>> offsets = new List<KeyValuePair<float, float>>();
            IEntityParent wall = ParentWall as IEntityParent;
            if (wall == null || brickworkPolygon == null)
            {
                return offsets;
            }
            float left = brickworkPolygon.Left();
            float right = brickworkPolygon.Right();
            foreach (IEntity entity in wall.Entities)
            {
                OpeningAssembly opening = entity as OpeningAssembly;
                if (opening == null)
                {
                    continue;
                }
                float start, end;
                opening.Extents(out start, out end);
                if (end > start && end > left && start < right)
                {
                    offsets.Add(new KeyValuePair<float, float>(Math.Max(start, left), Math.Min(end, right)));
                }
            }
            offsets.Sort((a, b) => a.Key.CompareTo(b.Key));
            return offsets;
        }

        private List<PolygonN> FindBrickRegions(List<KeyValuePair<float, float>> openings)
        {
            List<PolygonN> regions = new List<PolygonN>();
            if (brickworkPolygon == null)
            {
                return regions;
            }
            float bottom = brickworkPolygon.Bottom();
            float top = brickworkPolygon.Top();
            float runStart = brickworkPolygon.Left();
            foreach (KeyValuePair<float, float> opening in openings)
            {
                if (opening.Key - runStart > Units.ToleranceDistance)
                {
                    regions.Add(Rectangle(runStart, bottom, opening.Key, top));
                }
                runStart = Math.Max(runStart, opening.Value);
            }
            float runEnd = brickworkPolygon.Right();
            if (runEnd - runStart > Units.ToleranceDistance)
            {
                regions.Add(Rectangle(runStart, bottom, runEnd, top));
            }
            return regions;
        }

        /// <summary>
        /// The first brick of the zone, at the wall's elevation start (its right end when the
        /// elevation starts there), a brick long and as high as the zone.
        /// </summary>
        public PolygonN StartBrickPolygon()
        {
            if (brickworkPolygon == null)
            {
                return Rectangle(0f, 0f, 0f, 0f);
            }
            float brickLength = Properties.BrickSizeProps.BrickLength;
            float bottom = brickworkPolygon.Bottom();
            float top = brickworkPolygon.Top();
            CommonWall wall = ParentWall as CommonWall;
            if (wall != null && wall.StartsAtRightEnd)
            {
                float right = brickworkPolygon.Right();
                return Rectangle(right - brickLength, bottom, right, top);
            }
            float left = brickworkPolygon.Left();
            return Rectangle(left, bottom, left + brickLength, top);
        }

        /// <summary>
        /// The length nearest to the given one that bricks fill without cutting: whole bricks with
        /// a mortar joint between each two (n bricks and n - 1 joints), or those and a half brick
        /// after one more joint.
        /// </summary>
        public float NearestOptimumSectionLength(float length)
        {
            AutoBrickworkProperties.BrickSizeProperties size = Properties.BrickSizeProps;
            float module = size.BrickLength + size.MortarWidth;
            if (module <= Units.ToleranceDistance)
            {
                return length;
            }
            float best = float.NaN;
            int around = (int)Math.Floor((length + size.MortarWidth) / module);
            for (int n = Math.Max(0, around - 1); n <= around + 1; n++)
            {
                float whole = n == 0 ? 0f : n * module - size.MortarWidth;
                float withHalf = n * module + size.BrickWidth;
                foreach (float candidate in new[] { whole, withHalf })
                {
                    if (candidate <= 0f)
                    {
                        continue;
                    }
                    if (float.IsNaN(best) || Math.Abs(candidate - length) < Math.Abs(best - length))
                    {
                        best = candidate;
                    }
                }
            }
            return float.IsNaN(best) ? length : best;
        }

        /// <summary>Whether bricks are laid at the place along the wall.</summary>
        public bool IsLocationWithinBrickRegion(float xLocation)
        {
            float tol = Units.ToleranceDistance;
            return BrickRegions.Any(region => xLocation >= region.Left() - tol && xLocation <= region.Right() + tol);
        }

        #endregion

        #region Plan

        // Across the wall in its own plan (y from the primary face, at 0, into the wall): the
        // veneer's inner face beyond the primary sheathing and the cladding gap, and its outer face.
        private void PlanFaces(out float inner, out float outer)
        {
            CommonWallProperties props = Wall?.WallProperties;
            float sheathing = props == null ? 0f : props.SheathingThickness;
            float gap = props == null ? 0f : props.CladdingGap;
            float cladding = props == null ? 0f : props.CladdingThickness;
            inner = -(sheathing + gap);
            outer = inner - cladding;
        }

        /// <summary>The veneer in the wall's own plan, over the zone's length.</summary>
        public PolygonN LocalBrickPlanPolygon
        {
            get
            {
                float inner, outer;
                PlanFaces(out inner, out outer);
                float left = brickworkPolygon == null ? 0f : brickworkPolygon.Left();
                float right = brickworkPolygon == null ? 0f : brickworkPolygon.Right();
                return Rectangle(left, outer, right, inner);
            }
        }

        /// <summary>
        /// The veneer of this wall and the walls in line with it, in this wall's own plan: from the
        /// first to the last of their veneers along the wall.
        /// </summary>
        public PolygonN AllBrickPlanPolygon
        {
            get
            {
                PolygonN local = LocalBrickPlanPolygon;
                CommonWall wall = ParentWall as CommonWall;
                if (wall == null)
                {
                    return local;
                }
                float left = local.Left();
                float right = local.Right();
                foreach (IBrickwork other in CollinearBrickwork)
                {
                    Brickwork brickwork = other as Brickwork;
                    CommonWall otherWall = brickwork?.ParentWall as CommonWall;
                    if (otherWall == null)
                    {
                        continue;
                    }
                    foreach (FPoint point in brickwork.LocalBrickPlanPolygon.Points)
                    {
                        FPoint here = wall.PlanViewTransformer.Reverse(otherWall.PlanViewTransformer.Move(point));
                        left = Math.Min(left, here.X);
                        right = Math.Max(right, here.X);
                    }
                }
                return Rectangle(left, local.Bottom(), right, local.Top());
            }
        }

        /// <summary>
        /// The veneer's inner face (toward the wall) and outer face, as lines of the plan; false
        /// outside a wall.
        /// </summary>
        public bool GetSideLines(out LineEq side1, out LineEq side2)
        {
            side1 = null;
            side2 = null;
            CommonWall wall = ParentWall as CommonWall;
            if (wall == null || brickworkPolygon == null)
            {
                return false;
            }
            float inner, outer;
            PlanFaces(out inner, out outer);
            float left = brickworkPolygon.Left();
            float right = Math.Max(brickworkPolygon.Right(), left + 1f);
            PlanViewTransformer transformer = wall.PlanViewTransformer;
            side1 = new LineEq(transformer.Move(new FPoint(left, inner)), transformer.Move(new FPoint(right, inner)));
            side2 = new LineEq(transformer.Move(new FPoint(left, outer)), transformer.Move(new FPoint(right, outer)));
            return true;
        }

        #endregion

        private static PolygonN Rectangle(float left, float bottom, float right, float top)
        {
            return new PolygonN(new FPoint(left, bottom), new FPoint(right, bottom), new FPoint(right, top), new FPoint(left, top));
        }
    }
}
