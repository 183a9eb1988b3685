using System;
using System.Drawing;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The design summary of solid members (the explorer's design summary list): each design check
    /// of a member (moments, shear, deflections, reactions, hole checks) as a DesignSummaryItem.
    /// </summary>
    public static class DesignSummaryProperties
    {
        /// <summary>
        /// One design check's result as the summary shows it: the text (e.g. the ratio of the
        /// demand to the capacity) and the colour it is shown in, red for a check that fails.
        /// </summary>
        [Serializable]
        public class DesignSummaryItem
        {
            public DesignSummaryItem(string result, bool passed)
            {
                Result = result ?? string.Empty;
                Passed = passed;
            }

            /// <summary>
            /// A check given as its ratio of demand to capacity: passed up to 1, shown in percent.
            /// </summary>
            public DesignSummaryItem(double ratio)
                : this(string.Format("{0:0}%", ratio * 100.0), ratio <= 1.0)
            {
            }

            public string Result { get; }

            public bool Passed { get; }

            public Color ResultColor
            {
                get { return Passed ? SystemColors.WindowText : Color.Red; }
            }

            public override string ToString()
            {
                return Result;
            }
        }
    }
}
