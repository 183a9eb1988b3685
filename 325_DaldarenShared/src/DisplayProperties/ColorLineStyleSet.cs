using System;
using System.Collections.Generic;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A named set of colours and line styles that layout sheets print with (a sheet names its set;
    /// the job's sets are looked up by that name before a sheet is drawn). Each entry maps a
    /// drawing colour type's name to the colour and line style data it prints with.
    /// </summary>
    [Serializable]
    public class ColorLineStyleSet
    {
        public ColorLineStyleSet(string name)
        {
            Name = name ?? string.Empty;
        }

        public string Name { get; set; }

        /// <summary>The set's entries by drawing colour type name.</summary>
        public Dictionary<string, object> Entries { get; } = new Dictionary<string, object>();

        public override string ToString()
        {
            return Name;
        }
    }

    public partial class ColorLineStyleSetCollection
    {
        public ColorLineStyleSet this[int index]
        {
            get { return (ColorLineStyleSet)List[index]; }
        }

        public int Add(ColorLineStyleSet set)
        {
            return List.Add(set);
        }

        /// <summary>
        /// The set of the name (compared without regard to case); null when there is none.
        /// </summary>
        public ColorLineStyleSet Find(string name)
        {
            if (name == null)
                return null;
            foreach (ColorLineStyleSet set in List)
            {
                if (set != null && string.Equals(set.Name, name, StringComparison.OrdinalIgnoreCase))
                    return set;
            }
            return null;
        }
    }
}
