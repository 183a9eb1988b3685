using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Daldaren.ServiceInterfaces;

namespace MacroHelpers.Validation
{
    /// <summary>
    /// Checks the comparison data an entity hands out (each item found by its path: the entity's
    /// name and the names of the groups down to it) against the baseline file's paths and values.
    /// A value recorded with a tolerance ("value╬tolerance") passes within the tolerance.
    /// </summary>
    public class ComparisonDataProviderValidation : BaseValidation
    {
        public enum ComparisonDataItems
        {
            Path,
            Value
        }

        private ComparisonDataProviderValidation()
        {
        }

        public ComparisonDataProviderValidation(string baselineFilePath, string displayName, ComparableType type, string entityName, bool runOnJob)
            : base(displayName)
        {
            BaselineFilePath = baselineFilePath;
            Type = type;
            EntityName = entityName;
            RunOnJob = runOnJob;
        }

        [XmlElement]
        public ComparableType Type { get; set; }

        [XmlElement]
        public string EntityName { get; set; }

        [XmlElement]
        public bool RunOnJob { get; set; }

        public override bool Validate(IJobPortalEx jobPortal, out string error)
        {
            var providers = RunOnJob ? EntitiesToValidate_JobOnly<IComparisonDataProvider>(jobPortal) : EntitiesToValidate_SelectedOnly<IComparisonDataProvider>(jobPortal);
            var current = new Dictionary<string, string>();
            foreach (var provider in providers.Where(a => a.EntityComparableType == Type && a.EntityName == EntityName))
            {
                foreach (var data in provider.GetComparisonData())
                {
                    CollectValues(data, provider.EntityName, current);
                }
            }

            var errors = new StringBuilder();
            if (current.Count == 0)
            {
                errors.AppendLine("Unable to find " + EntityName + " in the " + (RunOnJob ? "job" : "selected items") + ".");
            }
            else
            {
                foreach (var item in ReadFile<ComparisonDataItems>("Data", BaselineFilePath))
                {
                    item.TryGetValue(ComparisonDataItems.Path, out string path);
                    item.TryGetValue(ComparisonDataItems.Value, out string expected);
                    if (path == null)
                    {
                        continue;
                    }
                    if (!current.TryGetValue(path, out string actual))
                    {
                        errors.AppendLine("No value found for " + path + ".");
                    }
                    else if (!SameValue(expected, actual))
                    {
                        errors.AppendLine(string.Format("{0}: expected '{1}', found '{2}'.", path, expected, actual));
                    }
                }
            }
            error = errors.ToString();
            return string.IsNullOrEmpty(error);
        }

        /// <summary>
        /// The values under the data, by path, written as the handler records them.
        /// </summary>
        private static void CollectValues(BaseComparableData data, string path, Dictionary<string, string> values)
        {
            path += "\\" + data.Name;
            if (data is ComparableDataCollection collection)
            {
                foreach (var item in collection.Data)
                {
                    CollectValues(item, path, values);
                }
            }
            else if (data is ComparableData stringData)
            {
                values[path] = stringData.Value;
            }
            else if (data is ComparableDataWithTolerance tolerance)
            {
                values[path] = $"{tolerance.Value}{"╬"}{tolerance.Tolerance}";
            }
        }

        private static bool SameValue(string expected, string actual)
        {
            if (expected == actual)
            {
                return true;
            }
            var expectedParts = expected?.Split('╬');
            var actualParts = actual?.Split('╬');
            if (expectedParts?.Length == 2 && actualParts?.Length == 2 &&
                float.TryParse(expectedParts[0], out float expectedValue) &&
                float.TryParse(expectedParts[1], out float tolerance) &&
                float.TryParse(actualParts[0], out float actualValue))
            {
                return Math.Abs(expectedValue - actualValue) <= tolerance;
            }
            return false;
        }

        protected override bool IsSame(BaseValidation otherValidation)
        {
            return otherValidation is ComparisonDataProviderValidation other && other.Type == Type
                && other.EntityName == EntityName && other.RunOnJob == RunOnJob;
        }
    }
}
