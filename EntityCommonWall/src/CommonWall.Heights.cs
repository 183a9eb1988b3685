using System;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    /// <summary>
    /// The common wall's heights and the faces it touches others along (part 204's wood wall adds
    /// its sheathing, headers and beam pockets to these), and how it follows a move or mirror.
    /// </summary>
    public abstract partial class CommonWall
    {
        [NonSerialized]
        private float? knownTopHeight;

        [NonSerialized]
        private float? knownBottomHeight;

        [NonSerialized]
        private ContactSurfaceCollection knownContactSurfaces;

        /// <summary>The height of the wall's level in the building: what lifts the wall's own
        /// heights, taken above its level, into building terms.</summary>
        public float LevelHeight
        {
            get { return EntityBottomElevation; }
        }

        /// <summary>The height of the wall's top at x along it (in its own frame, above its level);
        /// the common wall is flat, its kinds add rakes.</summary>
        public virtual float TopHeightLocal(float x = 0f, bool actualHeight = false)
        {
            return WallProperties.TopHeight;
        }

        /// <summary>The height of the wall's top (bottom) at its start, as the wall kinds' callers read
        /// it without a place (a wall kind's override need not give the place a default).</summary>
        public float TopHeightLocal()
        {
            return TopHeightLocal(0f);
        }

        public float BottomHeightLocal()
        {
            return BottomHeightLocal(0f);
        }

        /// <summary>The height of the wall's bottom at x along it.</summary>
        public virtual float BottomHeightLocal(float x = 0f, bool actualHeight = false)
        {
            return WallProperties.BottomHeight;
        }

        /// <summary>Takes in the top height the settings now give; true when it changed since it was
        /// last taken in. The error tells of a top that is not above the bottom.</summary>
        public virtual bool UpdateTopHeight(out bool error)
        {
            error = WallProperties.TopHeight <= WallProperties.BottomHeight;
            return TakeIn(ref knownTopHeight, WallProperties.TopHeight);
        }

        /// <summary>Takes in the bottom height the settings now give; true when it changed.</summary>
        public virtual bool UpdateBottomHeight(out bool error)
        {
            error = WallProperties.TopHeight <= WallProperties.BottomHeight;
            return TakeIn(ref knownBottomHeight, WallProperties.BottomHeight);
        }

        private static bool TakeIn(ref float? known, float height)
        {
            bool changed = !known.HasValue || Math.Abs(known.Value - height) > Units.ToleranceDistance;
            known = height;
            return changed;
        }

        /// <summary>The wall's top and bottom faces: its plan outline at its top and bottom heights.</summary>
        protected virtual ContactSurfaceCollection CalcContactSurfaces()
        {
            ContactSurfaceCollection surfaces = new ContactSurfaceCollection();
            surfaces.Add(new ContactSurface(PlanPolygon, TopHeightLocal(), ContactFaceType.Top));
            surfaces.Add(new ContactSurface(PlanPolygon, BottomHeightLocal(), ContactFaceType.Bottom));
            return surfaces;
        }

        /// <summary>The faces the wall touches others along, as last worked out.</summary>
        public ContactSurfaceCollection ContactSurfaces
        {
            get { return knownContactSurfaces ?? (knownContactSurfaces = CalcContactSurfaces()); }
        }

        /// <summary>Works the contact surfaces out again; true when they differ from the last ones.
        /// heightChanged tells whether the top or bottom height moved with them.</summary>
        public virtual bool ContactSurfacesChanged(out bool heightChanged)
        {
            bool error;
            bool topChanged = UpdateTopHeight(out error);
            bool bottomChanged = UpdateBottomHeight(out error);
            heightChanged = topChanged || bottomChanged;
            ContactSurfaceCollection surfaces = CalcContactSurfaces();
            bool changed = knownContactSurfaces == null || !SameSurfaces(knownContactSurfaces, surfaces);
            knownContactSurfaces = surfaces;
            return changed;
        }

        private static bool SameSurfaces(List<ContactSurface> a, List<ContactSurface> b)
        {
            if (a.Count != b.Count)
                return false;
            for (int i = 0; i < a.Count; i++)
            {
                if (a[i].Face != b[i].Face || a[i].Length != b[i].Length)
                    return false;
                for (int j = 0; j < a[i].Length; j++)
                    if (!a[i][j].Equals(b[i][j]))
                        return false;
            }
            return true;
        }

        /// <summary>The segments along which the wall's left face touches others: the face itself.</summary>
        public virtual LineSegArray LeftContactSegments
        {
            get
            {
                LineSegArray segments = new LineSegArray();
                segments.Add(new LineSeg(LeftSegment));
                return segments;
            }
        }

        /// <summary>The segments along which the wall's right face touches others.</summary>
        public virtual LineSegArray RightContactSegments
        {
            get
            {
                LineSegArray segments = new LineSegArray();
                segments.Add(new LineSeg(RightSegment));
                return segments;
            }
        }

        /// <summary>Moves, turns or mirrors the wall in plan; its components, held in the wall's own
        /// frame, go with it. A mirror turns the faces over, so they trade places.</summary>
        public virtual bool GeometricTransform(ITransform transform)
        {
            RefSegment = Transformed(transform, RefSegment);
            LeftSegment = Transformed(transform, LeftSegment);
            RightSegment = Transformed(transform, RightSegment);
            if (transform.IsInherentlyMirrored())
                MirrorEdges(transform);
            EntityChanged(this, EntityChangeType.Geometry);
            return true;
        }

        /// <summary>After a mirror the face that was on the left lies on the right looking from the
        /// start to the end: the two faces trade places.</summary>
        protected virtual bool MirrorEdges(ITransform transform)
        {
            LineSeg oldLeft = LeftSegment;
            LeftSegment = RightSegment;
            RightSegment = oldLeft;
            return true;
        }

        private static LineSeg Transformed(ITransform transform, LineSeg segment)
        {
            return new LineSeg(transform.TransformPoint(segment[0]), transform.TransformPoint(segment[1]));
        }
    }
}
