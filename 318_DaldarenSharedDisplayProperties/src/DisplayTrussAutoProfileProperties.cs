using System.ComponentModel;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The grid wrapper of a truss's auto profile settings (how the chords follow the roof and
    /// ceiling planes); read-only while the truss's grid is.
    /// </summary>
    public class DisplayTrussAutoProfileProperties : DisplayPropertiesBase
    {
        private TrussAutoProfileProperties properties;

        public DisplayTrussAutoProfileProperties()
            : this(new TrussAutoProfileProperties())
        {
        }

        public DisplayTrussAutoProfileProperties(TrussAutoProfileProperties properties)
        {
            this.properties = new TrussAutoProfileProperties(properties);
        }

        public DisplayTrussAutoProfileProperties(DisplayTrussAutoProfileProperties src)
            : this(src.properties)
        {
            ReadOnlyGrid = src.ReadOnlyGrid;
        }

        [Browsable(false)]
        public TrussAutoProfileProperties Properties => properties;

        /// <summary>Follows the truss grid's read-only state.</summary>
        [Browsable(false)]
        public bool ReadOnlyGrid
        {
            get { return ReadOnly; }
            set { ReadOnly = value; }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
