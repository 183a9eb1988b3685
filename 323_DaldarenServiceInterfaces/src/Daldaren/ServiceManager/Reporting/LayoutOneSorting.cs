using System;
using System.Collections.Generic;
using LormeNix.Foundation.Utilities.Comparers;
using Daldaren.ServiceInterfaces;

// The truss order of the layout quote, which no part declares: written from its callers (part 088's
// report tables and part 207's quote file), in the order of part 186's LayoutOneQuote truss report sort.
namespace Daldaren.ServiceManager.Reporting
{
    /// <summary>
    /// Ranks the labels of a job's trusses in the layout quote's order: by the label's leading
    /// letters in the order below (unlisted leading letters after all listed ones), then naturally
    /// ("T2" before "T10"), ignoring case.
    /// </summary>
    public static class LayoutOneSorting
    {
        private static readonly string[] LabelSortTokens = { "F", "FG", "L", "T", "GA", "G", "GJ", "J", "M", "V" };

        /// <summary>
        /// Each distinct label of the labelled entities, with its 0-based rank in the layout quote's
        /// order; no entities give an empty dictionary.
        /// </summary>
        public static Dictionary<string, int> GetSortingDictionary(EntityCollection entities)
        {
            var labels = new List<string>();
            if (entities != null)
            {
                foreach (IEntity entity in entities)
                {
                    string label = (entity as IEntityLabel)?.Label?.Text;
                    if (label != null && !labels.Contains(label))
                        labels.Add(label);
                }
            }

            labels.Sort(CompareLabels);
            var sortOrder = new Dictionary<string, int>();
            for (int i = 0; i < labels.Count; i++)
                sortOrder[labels[i]] = i;
            return sortOrder;
        }

        private static int CompareLabels(string x, string y)
        {
            int compare = GetLabelTokenOrder(x).CompareTo(GetLabelTokenOrder(y));
            return compare != 0 ? compare : IntelligentStringComparer.Compare(x, y, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// The index of the label's leading letters ("gj04A" gives "GJ") in the token list, or the
        /// list's length when they are not listed.
        /// </summary>
        private static int GetLabelTokenOrder(string label)
        {
            int i = 0;
            while (i < label.Length && char.IsLetter(label, i))
                i++;
            int order = Array.IndexOf(LabelSortTokens, label.Substring(0, i).ToUpper());
            return order < 0 ? LabelSortTokens.Length : order;
        }
    }
}
