using System.ComponentModel;
using LormeNix.DisplayProperties;
using Daldaren.Shared.DisplayProperties.ObjectJustification;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A critical stud's settings as the grid shows them: its settings, and where it sits across
    /// the place it was put (left, right or centred) for a stud put in by hand; an automatic stud
    /// keeps the justification it was made with (centred). Written from its caller (part 204's
    /// critical studs, which take the settings and a hand-placed stud's justification back).
    /// </summary>
    public class DisplayCriticalStudProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        public DisplayCriticalStudProperties(CriticalStudProperties properties)
            : this(properties, LateralPosition.Center)
        {
        }

        public DisplayCriticalStudProperties(CriticalStudProperties properties, LateralPosition justification)
        {
            Properties = properties ?? CriticalStudProperties.New();
            Justification = justification;
        }

        [Browsable(false)]
        public CriticalStudProperties Properties { get; set; }

        [Browsable(false)]
        public LateralPosition Justification { get; set; }

        /// <summary>True when the grid shows none of the settings (the wall conceals its settings).</summary>
        [Browsable(false)]
        public bool ConcealProperties { get; set; }

        protected override bool IsDisplayPropertyFiltered(PropertyDescriptor descriptor)
        {
            return ConcealProperties || base.IsDisplayPropertyFiltered(descriptor);
        }

        [Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
