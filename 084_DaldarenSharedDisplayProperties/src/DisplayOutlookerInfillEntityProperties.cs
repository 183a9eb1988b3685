using System;
using System.ComponentModel;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;

// The grid of one outlooker or infill member, which no part declares: written from part 088's
// outlooker framing manager, which shows it for a member and hands what was edited back to it.
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The grid of an outlooker or infill member's settings (a copy of them, as the manager shows
    /// them).
    /// </summary>
    [Serializable]
    public class DisplayOutlookerInfillEntityProperties : DisplayPropertiesBase
    {
        public DisplayOutlookerInfillEntityProperties(OutlookerInfillEntityProperties properties)
        {
            ContainedProperties = new OutlookerInfillEntityProperties(properties);
        }

        [Browsable(false)]
        public OutlookerInfillEntityProperties ContainedProperties { get; private set; }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.Outlooker_OutlookerInfill); }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().ToString(); }
        }
    }
}
