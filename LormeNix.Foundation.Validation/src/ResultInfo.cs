using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Foundation.Validation
{
    /// <summary>
    /// The outcome of a save or delete, which the suite's common service (part 109's
    /// <c>ICommonService</c>) returns: the rules the change broke, none where it succeeded.
    /// </summary>
    public class ResultInfo
    {
        /// <summary>
        /// The outcome of a change that broke no rule.
        /// </summary>
        public static readonly ResultInfo ValidResult = new ResultInfo(Enumerable.Empty<BrokenRule>());

        public ResultInfo(IEnumerable<BrokenRule> errors)
        {
            Errors = (errors ?? Enumerable.Empty<BrokenRule>()).ToList().AsReadOnly();
        }

        public IList<BrokenRule> Errors { get; }

        public bool HasError => Errors.Count > 0;

        /// <summary>
        /// The outcome of a save that also reports whether it changed more than the entity saved
        /// (the projects shell's saves: child supply changed, an upload rebuild triggered).
        /// </summary>
        public ResultInfo(IEnumerable<BrokenRule> errors, bool? processedChanges)
            : this(errors)
        {
            ProcessedChanges = processedChanges;
        }

        /// <summary>Whether the save processed further changes; null where the save does not say.</summary>
        public bool? ProcessedChanges { get; }
    }
}
