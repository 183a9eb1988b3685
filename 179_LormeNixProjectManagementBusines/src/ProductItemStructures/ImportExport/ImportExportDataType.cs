/*
 * Value data types of the import and export project format, marked serializable and given an XML
 * namespace. XmlSerializer writes enum members by name, so renaming one breaks files already
 * written, while adding one at the end keeps them readable.
 */
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport
{
    [System.SerializableAttribute()]
    [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
    [PersistentlySerializable]
    public enum ImportExportDataType
    {
        Boolean,
        Currency,
        Date,
        Numeric,
        Length,
        Percentage,
        SelectionList,
        Text,
        Employee,
        Formula,
        Volume,
        Force,
        Angle,
        Area,
        Cost,
        Dropdown,
        EmployeeListOfSkills,
        Float,
        Int,
        Price,
        ProductivityFormula,
        Quantity,
        String,
        Time,
        Weight
    }
}
