using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.DescriptiveTruss;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The base of the display data of a truss being edited (its profile or detail): the helper that
    /// knows the descriptive truss's shapes, and the truss's basic display properties.
    /// </summary>
    public abstract class EditDescriptiveDisplayData
    {
        protected EditDescriptiveDisplayData(IDescriptiveTrussHelper helper, IDisplayProperties basicsDisplayProperties)
        {
            Helper = helper;
            BasicsDisplayProperties = basicsDisplayProperties;
        }

        public IDescriptiveTrussHelper Helper { get; }

        public IDisplayProperties BasicsDisplayProperties { get; }
    }
}
