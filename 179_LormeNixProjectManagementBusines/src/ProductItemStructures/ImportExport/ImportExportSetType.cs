/*
 * Set kinds of the import and export format, fixed at 0 to 7, with AdvancedWallPanelSet to
 * ShearWallSet following as 8 to 18. BOM_ShoppingCart and BOMShoppingCart are separate members
 * with different numbers, so the written name decides which one is read.
 */
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport
{
    [System.SerializableAttribute()]
    [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
    [PersistentlySerializable]
    public enum ImportExportSetType
    {
        Level = 0,
        Standard = 1,
        TrussSet = 2,
        Aggregate = 3,
        Accumulated = 4,

        BOM_ShoppingCart = 5,
        BOM_ShoppingCartGroup = 6,
        BOM_MaterialGroup = 7,
        AdvancedWallPanelSet,
        BOMMaterialGroup,
        BOMShoppingCart,
        BOMShoppingCartGroup,
        JoistSet,
        LoadingWallSet,
        RafterSet,
        RegularBeam,
        RegularGirder,
        RegularSet,
        ShearWallSet
    }
}
