using Daldaren.SuiteHelpers;
using LormeNix.DisplayProperties;
using LormeNix.EntityTypes;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Picks a truss materials scheme by name among the facility's schemes; the scheme picked is
    /// the given one switched to the chosen name's materials.
    /// </summary>
    public class TrussMaterialsSchemePicker : StringPicker
    {
        private readonly TrussMaterialsScheme scheme;

        public TrussMaterialsSchemePicker()
        {
        }

        public TrussMaterialsSchemePicker(TrussMaterialsScheme scheme, EntityTypeUsageCategory usageCategory)
            : base(scheme.GetAllSchemeNames(scheme.FacilityAccessor), scheme.SchemeName)
        {
            this.scheme = scheme;
            UsageCategory = usageCategory;
        }

        /// <summary>The kind of entity whose materials the scheme holds.</summary>
        public EntityTypeUsageCategory UsageCategory { get; }

        public TrussMaterialsScheme MatScheme
        {
            get
            {
                string name = CurrentData as string;
                if (scheme == null || name == null || name == scheme.SchemeName)
                    return scheme;

                var picked = new TrussMaterialsScheme(scheme);
                picked.SetSchemeByName(name);
                return picked;
            }
        }
    }
}
