/*
 * Turns each row of a wall bracing spreadsheet into an engineering properties record for the
 * WallBracingAssembly material class. CreateItem parses the row's values with the invariant
 * culture, packs the three load values into a WallBracingAssemblyMaxLoad, serializes it to XML and
 * pairs it with the row's design code and material id.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Data;

using LormeNix.OfficeHelpers.ExcelHelper;
using LormeNix.Infrastructure.UI.Excel;

using LormeNix.Infrastructure.ProductInfo;

using LormeNix.EngineeringInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
    /// <summary>
    /// Created by the user-interface to load North American material from Excel
    /// </summary>
    [SupportsMaterialClassTypes(MaterialClassType.WallBracingAssembly)]
    public sealed class WallBracingAssemblyMaxLoadBuilder : SimpleEngineeringPropertiesBuilderFromSpreadsheet
    {
        #region Public Properties

        public override MaterialClassType? PropertyType => MaterialClassType.WallBracingAssembly;

        public override string SourceString => "WallBracingNA.xlsx";

        public override string Description => "North America Wall Bracing Assembly properties";

        #endregion

        #region Overrides

        protected override IEngineeringPropertiesData CreateItem(DataSet dataset, DataRow dr)
        {
            // A DBNull cell makes Convert.ToSingle throw InvalidCastException, so every numeric
            // column must be filled.
            float thisWallHeight = Convert.ToSingle(dr["WallHeight"], CultureInfo.InvariantCulture);
            float thisMaxLoad = Convert.ToSingle(dr["MaxLoad"], CultureInfo.InvariantCulture);
            float thisMaxAngle = Convert.ToSingle(dr["InstallAngle"], CultureInfo.InvariantCulture);

            var maxLoad = new WallBracingAssemblyMaxLoad { WallHeight = thisWallHeight, MaximumLoad = thisMaxLoad, InstallationAngle = thisMaxAngle };

            int designCode = Convert.ToInt32(dr["DesignCode"], CultureInfo.InvariantCulture);
            // A MaterialsId that is not a GUID string makes new Guid throw FormatException.
            string materialId = Convert.ToString(dr["MaterialsId"], CultureInfo.InvariantCulture);

            string xml;
            // Initializers run in order, so ToXml fills xml before DesignValuesTypeName reads it;
            // the returned value goes to DesignValuesXml.
            return new EngineeringPropertiesData
            {
                DesignCode = (DesignStandard)designCode,
                MaterialId = new Guid(materialId),
                DesignValuesXml = maxLoad.ToXml(out xml),
                DesignValuesTypeName = xml,
                DesignableTypes = maxLoad.DesignableTypes,
            };

        }

        #endregion
    }
}
