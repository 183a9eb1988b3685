/*
 * Looks up the metadata translator for a material class type. The static constructor builds one
 * shared instance of each of ten translators once per AppDomain. GetTranslator returns the first
 * one whose MatClassType matches, or null if none does, so callers must handle null.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    static class MaterialMetadataFactory
    {
        private static List<IMaterialMetadataTranslator> _translators;

        static MaterialMetadataFactory()
        {
            _translators = new List<IMaterialMetadataTranslator>();
            _translators.Add(new OddSizeLumberMetadataTranslator());
            _translators.Add(new AlternateLumberMetadataTranslator());
            _translators.Add(new UserDefinedRectangularMetadataTranslator());
            _translators.Add(new UserDefinedFastenerMetadataTranslator());
            _translators.Add(new UserDefinedInsulationMetadataTranslator());
            _translators.Add(new UserDefinedSheetMetadataTranslator());
            _translators.Add(new UserDefinedStripMetadataTranslator());
            _translators.Add(new UserDefinedIShapeMetadataTranslator());
            _translators.Add(new UserDefinedCShapeMetadataTranslator());
            _translators.Add(new UserDefinedTShapeMetadataTranslator());
        }

        public static IMaterialMetadataTranslator GetTranslator(MaterialClassType matClassType)
        {
            // If two translators reported the same class type, list order would decide: the one
            // added earlier wins.
            return _translators.FirstOrDefault(item => item.MatClassType == matClassType);
        }
    }
}
