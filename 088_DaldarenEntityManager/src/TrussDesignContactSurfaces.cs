using System;
using System.Collections.Generic;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Materials;
using Daldaren.Shared.DisplayProperties;
using LormeNix.EntityTypes;

// The bodies of a truss's members of given kinds, which no part holds: written from the valley
// blocking command, which tests a block's body against the bottom chord of each truss it may run
// into (EntityTypeMember.BottomChord and BCTop, the bottom chord and the bottom chord stacked on it).
namespace Daldaren.EntityManager
{
    internal static class TrussDesignContactSurfaces
    {
        // The bottom chords in the order they stand on each other from the truss's bottom.
        private static readonly EntityTypeMember[] BottomChordStack = { EntityTypeMember.BottomChord, EntityTypeMember.AdditionalBottomChord };

        /// <summary>
        /// The bodies (each as its bounding faces) of the truss's bottom chords of the kinds asked
        /// for: each chord is the truss's plan outline from where the chords below it end (the truss's
        /// bottom for the first) up by its material's depth. A truss that is no placed truss, or kinds
        /// the truss has no material for, give none; kinds other than bottom chords are not placed by
        /// this and give none either.
        /// </summary>
        public static IEnumerable<ContactSurfaceCollection> DesignEntityContactSurfaces(this IExposesMemberProblemTruss truss, List<EntityTypeMember> memberTypes)
        {
            var bodies = new List<ContactSurfaceCollection>();
            ITruss placedTruss = truss as ITruss;
            if (placedTruss == null || memberTypes == null || placedTruss.PlanPolygon == null || placedTruss.Properties == null)
                return bodies;

            float height = placedTruss.BottomHeight;
            foreach (EntityTypeMember memberType in BottomChordStack)
            {
                float depth = MaterialDepth(placedTruss, memberType);
                if (depth <= 0f)
                    continue;
                if (memberTypes.Contains(memberType))
                    bodies.Add(Prism(placedTruss.PlanPolygon, height, height + depth));
                height += depth;
            }
            return bodies;
        }

        /// <summary>
        /// The depth of the truss's material for the member kind; 0 when it has none for it.
        /// </summary>
        private static float MaterialDepth(ITruss truss, EntityTypeMember memberType)
        {
            TrussTypeMaterialProperties materials = truss.Properties.TrussMemberMaterialProperties;
            MaterialSelectionBase material;
            MaterialAnalysisInfo analysis;
            if (materials == null || !materials.GetSelectedMaterialForMemberType(memberType, out material, out analysis)
                || material == null || material.SelectedInstanceMaterial == null)
                return 0f;
            return material.SelectedInstanceMaterial.ActualDepth;
        }

        /// <summary>
        /// The faces of the upright prism on the plan outline between the two heights.
        /// </summary>
        private static ContactSurfaceCollection Prism(PolygonN outline, float bottom, float top)
        {
            var faces = new ContactSurfaceCollection();
            faces.Add(new ContactSurface(outline, bottom, ContactFaceType.Bottom));
            faces.Add(new ContactSurface(outline, top, ContactFaceType.Top));
            FPoint[] corners = outline.Points;
            for (int i = 0; i < corners.Length; i++)
            {
                FPoint start = corners[i];
                FPoint end = corners[(i + 1) % corners.Length];
                faces.Add(new ContactSurface(ContactFaceType.Side,
                    new Point3D(start, bottom), new Point3D(end, bottom), new Point3D(end, top), new Point3D(start, top)));
            }
            return faces;
        }
    }
}
