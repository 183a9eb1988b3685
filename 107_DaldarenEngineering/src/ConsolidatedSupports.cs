using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using LormeNix.Foundation.Units;

// A member problem's supports as its design report lists them (part 186's member problem query),
// which no part holds: written from that caller and from IMemberConnection's combined supports. The
// class keeps the name 328's type-name substitutions give it (Daldaren.Engineering.ConsolidatedSupport,
// once saved in job files), so it is serializable.
namespace Daldaren.Engineering
{
    /// <summary>
    /// One listed support: its id string, its begin and end points along the member, and its start
    /// and end there, all in feet (the report compares them with the design supports' locations in
    /// feet).
    /// </summary>
    [Serializable]
    public class ConsolidatedSupport : IConsolidatedSupport
    {
        public ConsolidatedSupport(string supportIDString, FPoint begin, FPoint end)
        {
            SupportIDString = supportIDString ?? string.Empty;
            PointF first = new PointF(begin.X.ConvertToExternal(LengthMeasurementUnit.Feet), begin.Y.ConvertToExternal(LengthMeasurementUnit.Feet));
            PointF second = new PointF(end.X.ConvertToExternal(LengthMeasurementUnit.Feet), end.Y.ConvertToExternal(LengthMeasurementUnit.Feet));
            Location = new[] { first, second };
            StartLocation = Math.Min(first.X, second.X);
            EndLocation = Math.Max(first.X, second.X);
        }

        public string SupportIDString { get; }

        public PointF[] Location { get; }

        public float StartLocation { get; }

        public float EndLocation { get; }
    }

    public static class ConsolidatedSupportExtensions
    {
        /// <summary>
        /// The member's supports in order along it. A support whose bearing is shared with other
        /// supports (a long bearing: <see cref="IMemberConnection.CombinedSupports"/>) is listed over
        /// the combined extent, followed by one "==&gt;" entry for each support combined into it,
        /// over the connection's own bearing. With <paramref name="activeOnly"/>, inactive supports
        /// are left out.
        /// </summary>
        public static List<IConsolidatedSupport> GetAllConsolidatedSupports(this IMemberProblem memberProblem, bool activeOnly)
        {
            List<IConsolidatedSupport> result = new List<IConsolidatedSupport>();
            IMemberConnectionBase[] supports = memberProblem == null ? null : memberProblem.GetSupports();
            if (supports == null)
            {
                return result;
            }
            foreach (IMemberConnectionBase support in supports.Where(s => s != null && (!activeOnly || s.Active)).OrderBy(s => Math.Min(s.GetBegPoint().X, s.GetEndPoint().X)))
            {
                IMemberConnection connection = support as IMemberConnection;
                if (connection != null && connection.CombinedSupports != null && connection.CombinedSupports.Count > 0)
                {
                    result.Add(new ConsolidatedSupport(support.ConnectingEntityName, connection.CombinedBegPoint, connection.CombinedEndPoint));
                    foreach (IStructural combined in connection.CombinedSupports)
                    {
                        result.Add(new ConsolidatedSupport("==>" + (combined == null ? string.Empty : combined.EntityName), support.GetBegPoint(), support.GetEndPoint()));
                    }
                }
                else
                {
                    result.Add(new ConsolidatedSupport(support.ConnectingEntityName, support.GetBegPoint(), support.GetEndPoint()));
                }
            }
            return result;
        }
    }
}
