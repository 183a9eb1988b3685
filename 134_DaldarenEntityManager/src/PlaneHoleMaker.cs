using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// What the plane hole maker found (see IPlaneHoleData).
    /// </summary>
    internal class PlaneHoleMakerData : IPlaneHoleData
    {
        public IEnumerable<HashSet<IHoleInPlane>> PlaneSystems { get; } = new List<HashSet<IHoleInPlane>>();

        public Dictionary<IHoleInPlane, HashSet<IHoleInPlane>> ChildSystems { get; } = new Dictionary<IHoleInPlane, HashSet<IHoleInPlane>>();

        public Dictionary<IHoleInPlane, IList<PolygonN>> ChildTessellations { get; } = new Dictionary<IHoleInPlane, IList<PolygonN>>();
    }

    /// <summary>
    /// Cuts the holes that decks make in each other, seen in plan: decks that overlap form a system;
    /// a deck that overlaps a larger one is its child (a tray in a ceiling), and the parent is left as
    /// the pieces its children do not cover.
    /// </summary>
    internal static class PlaneHoleMaker
    {
        internal static PlaneHoleMakerData MakeHolesInPlanes(IEnumerable<IHoleInPlane> decks, IJob job)
        {
            List<IHoleInPlane> holes = decks.Where(deck => deck.HoleCutPolygon != null && deck.HoleCutPolygon.Length >= 3).ToList();
            if (holes.Count == 0)
                return null;

            Dictionary<IHoleInPlane, PolygonN> plan = holes.ToDictionary(deck => deck, deck => new PolygonN(deck.HoleCutPolygon));
            PlaneHoleMakerData data = new PlaneHoleMakerData();
            List<HashSet<IHoleInPlane>> systems = (List<HashSet<IHoleInPlane>>)data.PlaneSystems;
            foreach (IHoleInPlane deck in holes)
            {
                // The deck joins every system it overlaps, which merge into one.
                HashSet<IHoleInPlane> system = new HashSet<IHoleInPlane> { deck };
                foreach (HashSet<IHoleInPlane> other in systems.Where(s => s.Any(d => plan[d].Overlaps(plan[deck]))).ToList())
                {
                    system.UnionWith(other);
                    systems.Remove(other);
                }
                systems.Add(system);
            }

            foreach (IHoleInPlane parent in holes)
            {
                float parentArea = plan[parent].Area();
                List<IHoleInPlane> children = holes.Where(deck => deck != parent && plan[deck].Area() < parentArea && plan[deck].Overlaps(plan[parent])).ToList();
                if (children.Count == 0)
                    continue;
                data.ChildSystems.Add(parent, new HashSet<IHoleInPlane>(children) { parent });

                List<PolygonN> pieces = new List<PolygonN> { plan[parent] };
                foreach (IHoleInPlane child in children)
                {
                    List<PolygonN> cut = new List<PolygonN>();
                    foreach (PolygonN piece in pieces)
                    {
                        ArrayList differences = piece.Overlaps(plan[child]) ? PolygonN.Difference(piece, plan[child]) : new ArrayList { piece };
                        if (differences != null)
                            cut.AddRange(differences.Cast<PolygonN>().Where(p => p != null && p.NumPoints >= 3));
                    }
                    pieces = cut;
                }
                data.ChildTessellations.Add(parent, pieces);
            }
            return data;
        }
    }
}
