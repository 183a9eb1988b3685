using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Daldaren.ServiceInterfaces;
using MacroHelpers.Validation.Helpers;

namespace MacroHelpers.Validation
{
    /// <summary>
    /// Checks the plan polygons of the structural entities (those that carry bearings, loads and
    /// connections) of the job or the selection against the baseline file, which holds each
    /// entity's name and polygon, in name order.
    /// </summary>
    public class StructuralPolygonValidation : BaseValidation
    {
        /// <summary>
        /// How far a point may lie from its baseline point.
        /// </summary>
        private const float Tolerance = 0.01f;

        /// <summary>
        /// One structural entity's plan polygon as the baseline file holds it.
        /// </summary>
        public class StructuralPolygon
        {
            [XmlAttribute]
            public string Name { get; set; }

            [XmlElement]
            public XMLPolygonN Polygon { get; set; }
        }

        private StructuralPolygonValidation()
        {
        }

        public StructuralPolygonValidation(string baselineFilePath, string displayName, bool selectedOnly)
            : base(displayName)
        {
            BaselineFilePath = baselineFilePath;
            SelectedOnly = selectedOnly;
        }

        [XmlElement]
        public bool SelectedOnly { get; set; }

        public static string CreateBaseline(IJobPortalEx portal, bool selectedOnly)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(StructuralPolygon[])).Serialize(writer, GetPolygons(portal, selectedOnly));
                return writer.ToString();
            }
        }

        public override bool Validate(IJobPortalEx jobPortal, out string error)
        {
            StructuralPolygon[] baseline;
            using (var reader = new StreamReader(BaselineFilePath))
            {
                baseline = (StructuralPolygon[])new XmlSerializer(typeof(StructuralPolygon[])).Deserialize(reader);
            }
            var current = GetPolygons(jobPortal, SelectedOnly);

            var errors = new StringBuilder();
            if (current.Length != baseline.Length)
            {
                errors.AppendLine(string.Format("Expected {0} structural entities, found {1}.", baseline.Length, current.Length));
            }
            for (int i = 0; i < Math.Min(current.Length, baseline.Length); i++)
            {
                if (current[i].Name != baseline[i].Name)
                {
                    errors.AppendLine(string.Format("Expected {0}, found {1}.", baseline[i].Name, current[i].Name));
                }
                else if (!SamePoints(baseline[i].Polygon.PolygonPoints, current[i].Polygon.PolygonPoints))
                {
                    errors.AppendLine("The plan polygon of " + current[i].Name + " differs.");
                }
            }

            error = errors.ToString();
            if (!string.IsNullOrEmpty(error))
            {
                File.WriteAllText(ResultFilePath, CreateBaseline(jobPortal, SelectedOnly));
                File.WriteAllText(DifferenceFilePath, error);
            }
            return string.IsNullOrEmpty(error);
        }

        private static StructuralPolygon[] GetPolygons(IJobPortalEx portal, bool selectedOnly)
        {
            var structurals = selectedOnly ? EntitiesToValidate_SelectedOnly<IStructural>(portal) : EntitiesToValidate_JobOnly<IStructural>(portal);
            return structurals.Where(a => a.PlanPolygon != null)
                .Select(a => new StructuralPolygon { Name = a.EntityName, Polygon = new XMLPolygonN(a.PlanPolygon) })
                .OrderBy(a => a.Name, StringComparer.Ordinal)
                .ToArray();
        }

        private static bool SamePoints(XMLFPoint[] expected, XMLFPoint[] actual)
        {
            return expected.Length == actual.Length && expected.Zip(actual,
                (a, b) => Math.Abs(a.X - b.X) <= Tolerance && Math.Abs(a.Y - b.Y) <= Tolerance).All(a => a);
        }

        protected override bool IsSame(BaseValidation otherValidation)
        {
            return otherValidation is StructuralPolygonValidation other && other.SelectedOnly == SelectedOnly;
        }
    }
}
