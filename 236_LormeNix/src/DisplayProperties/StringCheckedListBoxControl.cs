using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// A settings grid value that is a set of checked strings out of a fixed list, e.g. the seismic
    /// irregularities of a building. Values not in the list are dropped; the text is the checked
    /// values joined by commas.
    /// </summary>
    [Serializable]
    public class StringCheckedListBoxControl
    {
        public StringCheckedListBoxControl(IEnumerable<string> selectedValues, IEnumerable<string> allowedValues)
        {
            AllowedValues = new List<string>(allowedValues ?? Enumerable.Empty<string>());
            SelectedValues = (selectedValues ?? Enumerable.Empty<string>()).Where(AllowedValues.Contains).ToList();
        }

        public List<string> AllowedValues { get; }

        public List<string> SelectedValues { get; }

        public override string ToString()
        {
            return string.Join(", ", SelectedValues);
        }
    }
}
