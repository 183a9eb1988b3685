/*
 * Turns rows of the posi properties workbook into engineering-properties records. GetDataSet reads
 * the workbook into a DataSet through ExcelReaderPosiStruts. CreateItem takes one
 * engineering-properties row along with that whole DataSet. It finds the material's ID by name in
 * the materials table and collects the matching allowable-force rows. It then stores the result as
 * XML inside an EngineeringPropertiesData. Rows in different tables are tied together only by
 * material name and design code.
 */
using LormeNix.EngineeringInterfaces;
using LormeNix.EngineeringProperties.Builder.Interfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.OfficeHelpers.ExcelHelper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
    /// <summary>
    /// Builds posi properties for a specific design code
    /// </summary>
    [SupportsMaterialClassTypesAttribute(MaterialClassType.Posi)]
    public sealed class PosiPropertiesBuilder : SimpleEngineeringPropertiesBuilderFromSpreadsheet, IBlobBuilderFromMultiReferencePlugin<IEngineeringPropertiesData>
    {
        /// <summary>
        /// Suggests a source name for us to build from
        /// </summary>
        public override string SourceString { get { return @"PosiPropertiesNA.xlsx"; } }

        /// <summary>
        /// Returns posi property type
        /// </summary>
        public override MaterialClassType? PropertyType { get { return MaterialClassType.Posi; } }

        /// <summary> Returns the plugins description </summary>
        public override string Description { get { return "NA Posi properties"; } }

        /// <summary>
        /// This will be the tab from which the material, not engineering, properties are read from.
        /// </summary>
        public override string MaterialsTabName { get { return ExcelReaderPosiStruts.MaterialsTabName; } }

        /// <summary>
        /// This will be the tab from which the engineering properties are read from.
        /// </summary>
        public override string EngPropsTabName { get { return ExcelReaderPosiStruts.IPosiPropertiesTabName; } }

        /// <inheritdoc />
        public override DataSet GetDataSet(ExcelWorkbookImporter importer) => new ExcelReaderPosiStruts(importer ?? throw new ArgumentNullException(nameof(importer))).ReadExcel();

        /// <inheritdoc />
        protected override IEngineeringPropertiesData CreateItem(DataSet ds, DataRow dr)
        {
            // A blank or whitespace material name makes this row return null instead of a record.
            var materialName = Convert.ToString(dr["MaterialName"], CultureInfo.InvariantCulture);
            if (string.IsNullOrWhiteSpace(materialName))
                return null;

            // The integer design code is used twice: it filters the allowable-force rows and is
            // cast to DesignStandard.
            var designCode = Convert.ToInt32(dr["DesignCode"], CultureInfo.InvariantCulture);
            // new Guid throws a FormatException if the cell text is not valid GUID text.
            var engPropId = new Guid(Convert.ToString(dr["EngineeringPropertyId"], CultureInfo.InvariantCulture));
            var engProp = new PosiProperties
            {
                Grip = Convert.ToSingle(dr["Grip"], System.Globalization.CultureInfo.InvariantCulture),
                Flange = Convert.ToSingle(dr["Flange"], System.Globalization.CultureInfo.InvariantCulture)
            };
            // Single quotes are doubled so that a name like O'Brien becomes 'O''Brien' in the
            // filter expression. Indexing with [0] throws if no material row matches, and uses the
            // first row if several match.
            var drMat = ds.Tables[ExcelReaderPosiStruts.MaterialsTabName].Select("[MaterialName] = '" + materialName.Replace("'", "''") + "'")[0];
            var materialId = new Guid(Convert.ToString(drMat["MaterialsID"], CultureInfo.InvariantCulture));

            // This must run before ToXml below, because it fills engProp.AllowableForces in place
            // and those forces have to be in the serialized XML.
            CreateAllowableForces(ds, materialName, designCode, engProp.AllowableForces);

            // ToXml returns the XML and reports the serialized type name through its out
            // parameter, which is stored next to it.
            var engPropsData = new EngineeringPropertiesData
            {
                EngineeringPropertyId = engPropId,
                DesignCode = (DesignStandard)designCode,
                MaterialId = materialId,
                DesignValuesXml = engProp.ToXml(out var type),
                DesignValuesTypeName = type,
                DesignableTypes = engProp.DesignableTypes
            };
            return engPropsData;
        }

        private void CreateAllowableForces(DataSet ds, string materialName, int designCode, Dictionary<int, IPosiAllowableForces> allowableForces)
        {
            // Both the quote-escaped name and the integer design code must match, so a material's
            // forces for other design codes are left out.
            var drfba = ds.Tables[ExcelReaderPosiStruts.AllowableForcesTabName].Select($"[MaterialName] = '{materialName.Replace("'", "''")}' and [DesignCode] = {designCode}");
            foreach (var dr in drfba)
            {
                // Each key is the dictionary's current count, so new entries are numbered in
                // Select order after any existing ones. If it already held 2 entries, three rows
                // get keys 2, 3 and 4.
                var key = allowableForces.Count;
                // Every column is converted with the invariant culture, and an empty (DBNull) cell
                // makes Convert.ToSingle or Convert.ToInt32 throw.
                allowableForces[key] = new PosiAllowableForces
                {
                    DesignDataVersion = Convert.ToInt32(dr["VERSION"], CultureInfo.InvariantCulture),
                    WoodGroup = Convert.ToInt32(dr["WGROUP"], CultureInfo.InvariantCulture),
                    CX = Convert.ToSingle(dr["CX"], CultureInfo.InvariantCulture),
                    CXN = Convert.ToSingle(dr["CXN"], CultureInfo.InvariantCulture),
                    CD = Convert.ToSingle(dr["CD"], CultureInfo.InvariantCulture),
                    CDN = Convert.ToSingle(dr["CDN"], CultureInfo.InvariantCulture),
                    TX = Convert.ToSingle(dr["TX"], CultureInfo.InvariantCulture),
                    TXN = Convert.ToSingle(dr["TXN"], CultureInfo.InvariantCulture),
                    TD = Convert.ToSingle(dr["TD"], CultureInfo.InvariantCulture),
                    TDN = Convert.ToSingle(dr["TDN"], CultureInfo.InvariantCulture)
                };
            }
        }
    }
}
