using System.ComponentModel;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A header's settings form as its holder gives it (part 204's openings, plates, portals,
    /// shear panels and standalone headers): the settings edited, which the holder takes back.
    /// </summary>
    public interface IDisplayHeaderProperties
    {
        HeaderProperties HeaderProperties { get; }
    }

    /// <summary>
    /// The grid's settings of a header: a copy of the holder's header settings, the design results
    /// of the header when it has been designed, whether the holder includes a header, and whether
    /// the header stands alone.
    /// </summary>
    public class DisplayHeaderProperties : DisplayPropertiesBase, IDisplayHeaderProperties
    {
        public DisplayHeaderProperties(HeaderProperties props, Lormenix.Design.IDesignStatusResults designResults, bool includeHeader)
            : this(props, designResults, includeHeader, false)
        {
        }

        public DisplayHeaderProperties(HeaderProperties props, Lormenix.Design.IDesignStatusResults designResults, bool includeHeader, bool standalone)
        {
            ContainedProperties = props;
            DesignResults = designResults;
            IncludeHeader = includeHeader;
            Standalone = standalone;
        }

        /// <summary>The settings the grid edits.</summary>
        [Browsable(false)]
        public HeaderProperties ContainedProperties { get; set; }

        [Browsable(false)]
        public HeaderProperties HeaderProperties => ContainedProperties;

        [Browsable(false)]
        public Lormenix.Design.IDesignStatusResults DesignResults { get; }

        [Browsable(false)]
        public bool IncludeHeader { get; }

        [Browsable(false)]
        public bool Standalone { get; }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => Strings.Text(Strings.ID.MM_Text_Header);

        [Browsable(false)]
        public override string DisplayPropertyTypeName => Strings.Text(Strings.ID.MM_Text_Header);
    }
}
