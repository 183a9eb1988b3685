using Daldaren.SuiteHelpers;
using LormeNix.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    // The truss materials scheme a floor's trusses are framed with, as the job report (part 186)
    // reads it of the lowest level's floor settings.
    public partial class TrussFramingProperties
    {
        private TrussMaterialsSchemeSettings materialsSchemeSettings;

        /// <summary>The settings that hold the floor trusses' materials scheme.</summary>
        public TrussMaterialsSchemeSettings MaterialsSchemeSettings
        {
            get { return materialsSchemeSettings ?? (materialsSchemeSettings = new TrussMaterialsSchemeSettings()); }
            set { materialsSchemeSettings = value; }
        }

        /// <summary>
        /// The floor trusses' materials scheme, kept in step with the facility's materials when one
        /// is given; null when none is set.
        /// </summary>
        public TrussMaterialsScheme GetTrussMaterialScheme(IFacilityAccessor facilityAccessor)
        {
            return MaterialsSchemeSettings.GetTrussMaterialScheme(facilityAccessor);
        }

        private void CopyMaterialsSchemeFrom(TrussFramingProperties source)
        {
            materialsSchemeSettings = source.materialsSchemeSettings;
        }
    }
}
