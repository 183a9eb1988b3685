using System.ComponentModel;
using LormeNix.DisplayProperties;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// The link of a truss to the truss it shares its design with (a library truss or another
    /// truss of the job), in the truss's grid: whether that truss is a library truss, and whether
    /// the user unlinks this one (while unlinking, the truss's other groups are locked).
    /// </summary>
    public class DisplayLinkedTrussProperties : DisplayPropertiesBase
    {
        public DisplayLinkedTrussProperties(bool isLibraryTruss)
        {
            IsLibraryTruss = isLibraryTruss;
        }

        [Browsable(false)]
        public bool IsLibraryTruss { get; }

        public bool UnlinkTruss { get; set; }

        [Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
