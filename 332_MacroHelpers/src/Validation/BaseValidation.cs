using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace MacroHelpers.Validation
{
    /// <summary>
    /// A check a macro step runs on the job once the step is done (written from its callers: the
    /// validations, their handlers and TestHandler). It is stored in the macro's XML with the
    /// baseline file it compares with; a failing check writes what it found beside the baseline
    /// (the result file) and what differs (the differences file).
    /// Baseline files of key and value items are lines "Key=Value", a group of items starting at a
    /// line "[Header]".
    /// </summary>
    public abstract class BaseValidation
    {
        private string resultFilePath;
        private string differenceFilePath;

        protected BaseValidation()
        {
        }

        protected BaseValidation(string displayName)
        {
            DisplayName = displayName;
        }

        [XmlElement]
        public string DisplayName { get; set; }

        [XmlElement]
        public string BaselineFilePath { get; set; }

        /// <summary>
        /// Whether the check passed when the macro last ran.
        /// </summary>
        [XmlIgnore]
        public bool Success { get; set; } = true;

        /// <summary>
        /// Why the check failed when the macro last ran.
        /// </summary>
        [XmlIgnore]
        public string Report { get; set; }

        /// <summary>
        /// The view the recorder shows the checked entities in.
        /// </summary>
        [XmlIgnore]
        public virtual Visualization Visualization => Visualization.None;

        /// <summary>
        /// Where the check writes what it found: beside the baseline, "_Result" added to its name.
        /// </summary>
        [XmlIgnore]
        public string ResultFilePath
        {
            get => resultFilePath ?? FileBesideBaseline("_Result");
            set => resultFilePath = value;
        }

        /// <summary>
        /// Where the check writes the differences: beside the baseline, "_Differences" added to its
        /// name.
        /// </summary>
        [XmlIgnore]
        public string DifferenceFilePath
        {
            get => differenceFilePath ?? FileBesideBaseline("_Differences");
            set => differenceFilePath = value;
        }

        public abstract bool Validate(IJobPortalEx jobPortal, out string error);

        /// <summary>
        /// Whether the other check, of this type and baseline, checks the same things.
        /// </summary>
        protected virtual bool IsSame(BaseValidation otherValidation)
        {
            return true;
        }

        public override bool Equals(object obj)
        {
            return obj is BaseValidation other && other.GetType() == GetType()
                && string.Equals(other.BaselineFilePath, BaselineFilePath, StringComparison.OrdinalIgnoreCase)
                && IsSame(other);
        }

        public override int GetHashCode()
        {
            return GetType().GetHashCode();
        }

        /// <summary>
        /// Called once every check of a step has run.
        /// </summary>
        internal virtual void ValidationsFinished()
        {
        }

        /// <summary>
        /// Puts the root in front of the result and differences paths set relative to it.
        /// </summary>
        internal void SetAbsoluteChildPaths(string absolutePathRoot)
        {
            if (absolutePathRoot == null)
            {
                return;
            }
            if (resultFilePath != null && !Path.IsPathRooted(resultFilePath))
            {
                resultFilePath = Path.Combine(absolutePathRoot, resultFilePath);
            }
            if (differenceFilePath != null && !Path.IsPathRooted(differenceFilePath))
            {
                differenceFilePath = Path.Combine(absolutePathRoot, differenceFilePath);
            }
        }

        /// <summary>
        /// Deletes the result and differences files of an earlier run.
        /// </summary>
        protected void CleanUpGeneratedFiles()
        {
            foreach (var path in new[] { ResultFilePath, DifferenceFilePath })
            {
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    File.Delete(path);
                }
            }
        }

        /// <summary>
        /// Names the check after the checked entities ("Validate" and their names); false when none
        /// has a name.
        /// </summary>
        protected bool TrySetDisplayNameFromEntities<T>(IEnumerable<T> entities)
        {
            var names = entities.OfType<IEntity>().Select(a => a.EntityName).Where(a => !string.IsNullOrEmpty(a)).Distinct().ToList();
            if (names.Count == 0)
            {
                return false;
            }
            DisplayName = "Validate " + string.Join(", ", names);
            return true;
        }

        /// <summary>
        /// The job's entities (and those inside them) of the type.
        /// </summary>
        public static IEnumerable<T> EntitiesToValidate_JobOnly<T>(IJobPortalEx jobPortal)
        {
            return jobPortal.Job.Entities.Cast<IEntity>().Filter(true, typeof(T)).OfType<T>();
        }

        /// <summary>
        /// The selected entities of the type.
        /// </summary>
        public static IEnumerable<T> EntitiesToValidate_SelectedOnly<T>(IJobPortalEx jobPortal)
        {
            var selected = new List<T>();
            foreach (HitTestDetail detail in jobPortal.Job.SelectedItems)
            {
                if (detail.Entity is T entity && !selected.Contains(entity))
                {
                    selected.Add(entity);
                }
            }
            return selected;
        }

        /// <summary>
        /// The lines of a baseline file holding the items: one line "Key=Value" each.
        /// </summary>
        public static IEnumerable<string> GenerateBaselineFileData<T>(Dictionary<T, string> items)
        {
            foreach (var item in items)
            {
                yield return item.Key + "=" + item.Value + Environment.NewLine;
            }
        }

        /// <summary>
        /// The lines of a baseline file holding groups of items: each group a line "[header]"
        /// followed by its items.
        /// </summary>
        public static IEnumerable<string> GenerateBaselineFileData<T>(string header, IEnumerable<Dictionary<T, string>> groups)
        {
            foreach (var group in groups)
            {
                yield return "[" + header + "]" + Environment.NewLine;
                foreach (var line in GenerateBaselineFileData(group))
                {
                    yield return line;
                }
            }
        }

        /// <summary>
        /// The items of a baseline file; lines whose key is not a name of T are skipped.
        /// </summary>
        protected static Dictionary<T, string> ReadFile<T>(string path) where T : struct
        {
            var items = new Dictionary<T, string>();
            foreach (var line in File.ReadLines(path))
            {
                if (TryReadItem(line, out T key, out string value))
                {
                    items[key] = value;
                }
            }
            return items;
        }

        /// <summary>
        /// The groups of items under the header in a baseline file.
        /// </summary>
        protected static List<Dictionary<T, string>> ReadFile<T>(string header, string path) where T : struct
        {
            var groups = new List<Dictionary<T, string>>();
            Dictionary<T, string> current = null;
            foreach (var line in File.ReadLines(path))
            {
                var trimmed = line.Trim();
                if (trimmed.StartsWith("[") && trimmed.EndsWith("]"))
                {
                    current = trimmed == "[" + header + "]" ? new Dictionary<T, string>() : null;
                    if (current != null)
                    {
                        groups.Add(current);
                    }
                }
                else if (current != null && TryReadItem(line, out T key, out string value))
                {
                    current[key] = value;
                }
            }
            return groups;
        }

        private static bool TryReadItem<T>(string line, out T key, out string value) where T : struct
        {
            key = default(T);
            value = null;
            int split = line.IndexOf('=');
            if (split <= 0 || !Enum.TryParse(line.Substring(0, split).Trim(), out key))
            {
                return false;
            }
            value = line.Substring(split + 1);
            return true;
        }

        private string FileBesideBaseline(string suffix)
        {
            if (string.IsNullOrEmpty(BaselineFilePath))
            {
                return null;
            }
            return Path.Combine(Path.GetDirectoryName(BaselineFilePath) ?? string.Empty,
                Path.GetFileNameWithoutExtension(BaselineFilePath) + suffix + Path.GetExtension(BaselineFilePath));
        }
    }
}
