using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

// The reactions of a truss at its bearings as the bearing report of part 186 reads them off the
// truss's member problem, which no part declares: written from its caller, out of the design
// reactions the member problem stores (IMemberProblemTrussEx.DesignReactions).
namespace Daldaren.Engineering
{
    /// <summary>
    /// The reaction at one place of a truss, over all its load cases: the largest that bears down on
    /// the support and the largest that lifts off it (uplift), both as sizes (not negative).
    /// </summary>
    public class Reaction
    {
        public Reaction(FPoint location, float maxUpWard, float maxDownWard)
        {
            Location = location;
            MaxUpWard = maxUpWard;
            MaxDownWard = maxDownWard;
        }

        /// <summary>Where the reaction stands in the truss's elevation.</summary>
        public FPoint Location { get; }

        /// <summary>The largest uplift.</summary>
        public float MaxUpWard { get; }

        /// <summary>The largest reaction bearing down.</summary>
        public float MaxDownWard { get; }
    }

    public static class MemberProblemTrussReactions
    {
        extension(IMemberProblemTrussEx problem)
        {
            /// <summary>
            /// The truss's reactions, one per place: its design reactions gathered by place (places
            /// along the truss within the distance tolerance are one), in the order they are first
            /// met. A design reaction of positive size bears down on the support, one of negative
            /// size lifts off it.
            /// </summary>
            public IEnumerable<Reaction> Reactions
            {
                get
                {
                    var places = new List<FPoint>();
                    var up = new List<float>();
                    var down = new List<float>();
                    foreach (IDesignReaction reaction in problem.DesignReactions ?? new IDesignReaction[0])
                    {
                        int i = places.FindIndex(p => Math.Abs(p.X - reaction.Location.X) <= Daldaren.Shared.Units.ToleranceDistance);
                        if (i < 0)
                        {
                            places.Add(reaction.Location);
                            up.Add(0f);
                            down.Add(0f);
                            i = places.Count - 1;
                        }
                        if (reaction.Magnitude >= 0f)
                            down[i] = Math.Max(down[i], reaction.Magnitude);
                        else
                            up[i] = Math.Max(up[i], -reaction.Magnitude);
                    }
                    return places.Select((p, i) => new Reaction(p, up[i], down[i])).ToList();
                }
            }
        }
    }
}
