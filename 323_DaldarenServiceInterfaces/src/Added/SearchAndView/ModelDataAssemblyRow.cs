using Daldaren.Shared.DisplayProperties;

namespace Daldaren.ServiceInterfaces.SearchAndView
{
    /// <summary>
    /// A connector assembly's row (group CONNECTOR_ASSEMBLY, the Asia-Pacific connector rows; part
    /// 197's holdowns fill it): its kind, maker and product, the state it is shown in, its flange and
    /// attachment, and its cost and price. The members the holdown sets, with the types of the
    /// suite's own row (src/SearchAndView/ModelDataAssembly.cs, left out of the build until the
    /// structural rows it derives from, ModelDataStructural, are written; this class then gives way
    /// to it).
    /// </summary>
    public class ModelDataAssembly : ModelData
    {
        public ConnectorProductType Type { get; set; }

        public string Manufacturer { get; set; }

        public string Product { get; set; }

        public ModelState DisplayModelState { get; set; }

        public FlangeType ProductFlangeType { get; set; }

        public Attachment ProductAttachment { get; set; }

        public float Cost { get; set; }

        public float Price { get; set; }
    }
}
