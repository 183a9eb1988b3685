using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

// The roof truss's bearings in order, their widths, its profile comparison and its alternative contact
// surfaces, which its files read and no file holds: written from the roof truss's saved state and
// drawing block code (this part), with only the members called.
namespace Daldaren.Entity
{
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here

    /// <summary>
    /// Orders bearings by the distance of their place from a point.
    /// </summary>
    public class BearingLocationSorter : IComparer<IBearing>, IComparer
    {
        private readonly FPoint origin;

        public BearingLocationSorter(FPoint origin)
        {
            this.origin = origin;
        }

        public int Compare(IBearing first, IBearing second)
        {
            return origin.DistanceSq(first.Location).CompareTo(origin.DistanceSq(second.Location));
        }

        int IComparer.Compare(object first, object second)
        {
            return Compare((IBearing)first, (IBearing)second);
        }
    }

    public static class BearingUtilities
    {
        /// <summary>
        /// The bearing's width: the narrower side of its connection's outline in plan.
        /// </summary>
        public static float CalculateBearingWidth(IBearing bearing)
        {
            List<Point3D> outline = bearing.Connection?.PolyThing?.ToList();
            if (outline == null || outline.Count == 0)
            {
                return 0f;
            }
            float width = outline.Max(point => point.X) - outline.Min(point => point.X);
            float depth = outline.Max(point => point.Y) - outline.Min(point => point.Y);
            return Math.Min(width, depth);
        }
    }

    public abstract partial class TrussEntity
    {
        /// <summary>
        /// 1 when the two trusses have the same outline in elevation (their chords' points along their
        /// centre lines, within the distance tolerance), else 0; heights are compared as they stand, or
        /// from each truss's first top chord point when not absolute.
        /// </summary>
        public static int CompareTrussProfiles(TrussEntity first, TrussEntity second, bool absoluteHeights)
        {
            TrussProfile firstProfile = first.TrussProfile;
            TrussProfile secondProfile = second.TrussProfile;
            float firstBase = absoluteHeights || firstProfile.PTC.Count == 0 ? 0f : firstProfile.PTC[0].Y;
            float secondBase = absoluteHeights || secondProfile.PTC.Count == 0 ? 0f : secondProfile.PTC[0].Y;
            bool same = SamePoints(firstProfile.PTC, secondProfile.PTC, firstBase, secondBase)
                && SamePoints(firstProfile.PBC, secondProfile.PBC, firstBase, secondBase);
            return same ? 1 : 0;
        }

        private static bool SamePoints(FPointArray first, FPointArray second, float firstBase, float secondBase)
        {
            if (first.Count != second.Count)
            {
                return false;
            }
            for (int i = 0; i < first.Count; i++)
            {
                if (Math.Abs(first[i].X - second[i].X) > Units.ToleranceDistance
                    || Math.Abs((first[i].Y - firstBase) - (second[i].Y - secondBase)) > Units.ToleranceDistance)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public partial class RoofTrussEntity : IUsesAlternativeContactSurfaceLogic
    {
        /// <summary>
        /// The truss takes alternative contact surfaces when it has been given them.
        /// </summary>
        bool IUsesAlternativeContactSurfaceLogic.IsEligible
        {
            get { return alternativeContactSurfaces != null; }
        }

        ContactSurfaceCollection IUsesAlternativeContactSurfaceLogic.AlternativeContactSurfaces
        {
            get { return alternativeContactSurfaces; }
            set { alternativeContactSurfaces = value; }
        }
    }
}
