using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>How the sequence token of a member label counts: in numbers or in letters.</summary>
    public enum MemberSequenceByOption
    {
        Number,
        Alphabet
    }

    /// <summary>When a wall's callout label is drawn again for the same material.</summary>
    public enum RepeatingCalloutLabelType
    {
        NoRepeat,
        RepeatingAlways,
        RepeatingEachLocation,
        RepeatingEachComponent,
    }

    /// <summary>
    /// The labels of one member kind in a wall's elevation (part 204's material list labels): the
    /// member and callout label templates, how the sequence token counts (from its start value,
    /// padded with leading zeros up to the count and wrapping at the max count), whether the text
    /// is centred and when a callout repeats.
    /// </summary>
    [Serializable]
    public class MemberTypeLabelProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        public override void InitializeDefaultValues()
        {
        }

        public string MemberLabelTemplate { get; set; }

        public string CalloutLabelTemplate { get; set; }

        public MemberSequenceByOption SequenceOption { get; set; }

        /// <summary>The first number of the sequence (empty for 1).</summary>
        public string LabelingSequenceStartValue { get; set; }

        public bool LabelingUseLeadingZero { get; set; }

        public int LeadingZeroCount { get; set; }

        /// <summary>The value the numbered sequence wraps at.</summary>
        public int LeadingZeroMaxCount { get; set; }

        public bool CenterJustifyText { get; set; }

        public RepeatingCalloutLabelType RepeatingCalloutLabel { get; set; }
    }
}
