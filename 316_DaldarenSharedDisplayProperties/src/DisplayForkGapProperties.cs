using System;
using System.ComponentModel;

using LormeNix.DisplayProperties;

using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// What fills a fork gap.
    /// </summary>
    public enum ForkGapSupport
    {
        Panels
    }

    /// <summary>
    /// The display wrapper of a fork gap's settings; ForkGapProperties hands out one that shares
    /// its instance.
    /// </summary>
    [Serializable]
    public class DisplayForkGapProperties : DisplayPropertiesBase
    {
        private ForkGapProperties containedProperties;

        [Browsable(false)]
        public ForkGapProperties ContainedProperties
        {
            get { return containedProperties; }
            set { containedProperties = value; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.FORK_GAP_PROPERTIES_NAME); }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Strings.Text(Strings.ID.FORK_GAP_PROPERTIES_NAME); }
        }

        [Browsable(false)]
        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }
    }
}
