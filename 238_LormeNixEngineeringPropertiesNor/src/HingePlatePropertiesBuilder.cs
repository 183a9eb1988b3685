/*
 * Turns the North America hinge plate workbook into engineering property records, each of which
 * stores its design values as XML. GetDataSet reads the workbook into a DataSet holding a
 * materials table and a properties table, both looked up by their tab names.
 * FillEngineeringProperties collects the distinct non-blank EngPropKey values from the materials
 * table and builds one record for each matching properties row. Each record is linked to the ids
 * of every material that shares its key.
 */
using LormeNix.EngineeringInterfaces;
using LormeNix.EngineeringProperties.Builder.Interfaces;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.OfficeHelpers.ExcelHelper;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
    /// <summary>
    /// Class to turn data from the Excel spreadsheet into XML that is serialisable.
    /// </summary>
    [SupportsMaterialClassTypes(MaterialClassType.HingePlate)]
    public sealed class HingePlatePropertiesBuilder : SimpleEngineeringPropertiesBuilderFromSpreadsheet
    {
        #region Properties and Indexers

        /// <inheritdoc />
        public override MaterialClassType? PropertyType => MaterialClassType.HingePlate;

        /// <inheritdoc />
        public override string SourceString => "PlatePropertiesNA.xlsm";

        /// <inheritdoc />
        public override string Description => "North America Hinge Plate properties";

        /// <inheritdoc />
        public override string MaterialsTabName => ExcelReaderHingePlates.HingePlatesTabName;
        #endregion

        #region Protected/Internal Methods
        /// <inheritdoc />
        public override DataSet GetDataSet(ExcelWorkbookImporter importer)
        {
            // The reader below cannot run without an importer, so a null importer fails here
            // before any workbook access.
            if (importer == null)
                throw new ArgumentNullException(nameof(importer));
            DataSet ds;
            // FillEngineeringProperties indexes this DataSet by both hinge plate tab names, so the
            // reader must produce both tables.
            ds = new ExcelReaderHingePlates(importer).ReadExcel();
            return ds;
        }
        #endregion

        #region Private Methods
        /// <inheritdoc />
        protected override void FillEngineeringProperties(DataSet dataset, List<IEngineeringPropertiesData> engProps)
        {
            // Select with no filter returns every materials row as an array, which is then scanned
            // again for each properties row when collecting material ids.
            var hingePlateMatRows = dataset.Tables[ExcelReaderHingePlates.HingePlatesTabName].Select();
            var hingePlatePropsTab = dataset.Tables[ExcelReaderHingePlates.IHingePlatePropertiesTabName];
            // The set removes duplicate keys, so a key shared by several materials is processed
            // once and its properties rows are not added twice.
            var hingePlateEngPropKeys = new HashSet<string>();

            foreach (DataRow dr in hingePlateMatRows)
            {
                var key = Convert.ToString(dr["EngPropKey"], CultureInfo.InvariantCulture);
                // Materials with a blank or missing key are skipped and get no engineering
                // properties.
                if (!string.IsNullOrWhiteSpace(key))
                {
                    _ = hingePlateEngPropKeys.Add(key);
                }
            }

            foreach (var key in hingePlateEngPropKeys)
            {
                // Single quotes are doubled to escape them in the DataTable filter, so a key A'B
                // becomes 'A''B'. Each matching properties row yields one record, and a key with
                // no properties rows yields none.
                var rows = hingePlatePropsTab.Select($"[EngPropKey] = '{key.Replace("'", "''")}'");
                foreach (var row in rows)
                {
                    engProps.Add(CreateHingePlate(row, key, hingePlateMatRows));
                }
            }
        }

        /// <summary>
        /// Creates a IEngineeringPropertiesData object for a hinge plate
        /// </summary>
        /// <param name="dr">The data row containing property information</param>
        /// <param name="propKey">The property key used to identify related material data</param>
        /// <param name="hingePlateRows">The collection of all hinge plate material rows</param>
        /// <returns>A hinge plate properties</returns>
        private IEngineeringPropertiesData CreateHingePlate(DataRow dr, string propKey, IEnumerable<DataRow> hingePlateRows)
        {
            // The integer is cast to DesignStandard below, so the spreadsheet must hold that
            // enum's numeric value.
            var designCode = Convert.ToInt32(dr["DesignCode"], CultureInfo.InvariantCulture);
            // The Guid constructor throws if the cell does not hold a valid GUID.
            var id = new Guid(Convert.ToString(dr["EngineeringPropertyId"], CultureInfo.InvariantCulture));
            var props = new HingePlateProperties 
            {
                Shear = Convert.ToSingle(dr["Shear"], CultureInfo.InvariantCulture),
                Tension = Convert.ToSingle(dr["Tension"], CultureInfo.InvariantCulture),
                Compression = Convert.ToSingle(dr["Compression"], CultureInfo.InvariantCulture),
                SheathedCompression = Convert.ToSingle(dr["SheathedCompression"], CultureInfo.InvariantCulture),
            };
            var matIds = GetAssociatedMaterialIds(hingePlateRows, propKey);
            // The XML and its type name are stored together on the record.
            var xml = props.ToXml(out var typeName);

            var engProp = new EngineeringPropertiesData
            {
                EngineeringPropertyId = id,
                DesignCode = (DesignStandard)designCode,
                DesignValuesXml = xml,
                DesignValuesTypeName = typeName,
                DesignableTypes = props.DesignableTypes,
            };
            engProp.MaterialIds.AddRange(matIds);

            return engProp;
        }

        /// <summary>
        /// Obtains the uniqueids of the associated materials.
        /// </summary>
        /// <param name="matRows">All the material rows.</param>
        /// <param name="propKey">EngPropKey of the hinge plate</param>
        /// <returns>HingePlates that share the same EngPropKey</returns>
        private IEnumerable<Guid> GetAssociatedMaterialIds(IEnumerable<DataRow> matRows, string propKey)
        {
            // The set ensures each material id appears at most once.
            var matIds = new HashSet<Guid>();
            foreach (var dr in matRows)
            {
                // This is an exact, case-sensitive string match against the raw cell text.
                if (propKey == dr["EngPropKey"].ToString())
                {
                    matIds.Add(new Guid(dr["MaterialsId"].ToString()));
                }
            }

            return matIds;
        }
        #endregion
    }
}
