using System;
using System.IO;
using System.Xml;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The schema of a product category's regional attributes (the RegionalAttributes XML a
    /// component carries), which the Management report data provider (part 044) turns into report
    /// fields.
    /// </summary>
    public partial class ComponentItemManagerBC
    {
        private const string RegionalAttributesSchemaFolder = "RegionalAttributes";

        /// <summary>
        /// A reader over the category's schema, RegionalAttributes\&lt;category&gt;.xsd beside the
        /// program; null where the category has none.
        /// </summary>
        public static XmlReader GetRegionalAttributesSchemaReader(ProductCategoryEnum productCategory)
        {
            var schemaPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RegionalAttributesSchemaFolder, productCategory + ".xsd");
            return File.Exists(schemaPath) ? XmlReader.Create(schemaPath) : null;
        }
    }
}
