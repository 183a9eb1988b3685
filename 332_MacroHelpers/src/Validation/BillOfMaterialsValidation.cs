using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Daldaren.ServiceInterfaces;

namespace MacroHelpers.Validation
{
    /// <summary>
    /// Checks the job's bill of materials (the material list the job's material collector gathers:
    /// each line's entity count and cut length) against the baseline file, line by line.
    /// </summary>
    public class BillOfMaterialsValidation : BaseValidation
    {
        private BillOfMaterialsValidation()
        {
        }

        public BillOfMaterialsValidation(string baselineFilePath, string displayName)
            : base(displayName)
        {
            BaselineFilePath = baselineFilePath;
        }

        public static string CreateBaseline(IJobPortalEx portal)
        {
            return string.Join(System.Environment.NewLine, GetLines(portal));
        }

        public override bool Validate(IJobPortalEx jobPortal, out string error)
        {
            return ValidationHelpers.RunFileCheckpoint(BaselineFilePath, GetLines(jobPortal).ToList(), out error, DifferenceFilePath, ResultFilePath);
        }

        /// <summary>
        /// One line per material line: its entity count and length; none without a collector.
        /// </summary>
        private static IEnumerable<string> GetLines(IJobPortalEx portal)
        {
            var collector = portal.Managers?.ManagerMaterialCollector;
            if (collector == null)
            {
                yield break;
            }
            collector.GetMaterialData(portal.Job.Entities, out IMaterialData[] materialData, out _, out _, out _, out _);
            foreach (var line in materialData ?? new IMaterialData[0])
            {
                yield return string.Format(CultureInfo.InvariantCulture, "{0} x {1}", line.Entities?.Length ?? 0, line.Length);
            }
        }
    }

    /// <summary>
    /// A check of interferences between the job's entities; a macro's XML may hold one, but no
    /// handler records one and no part holds such a check, so it has no kind of its own.
    /// </summary>
    public abstract class InterferenceValidation : BaseValidation
    {
    }
}
