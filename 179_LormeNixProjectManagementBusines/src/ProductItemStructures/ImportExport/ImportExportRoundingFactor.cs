/*
 * Rounding steps of the import and export format, written by name in XML: None at 0, then three
 * hour steps and three tick counts.
 */
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport
{
    [System.SerializableAttribute()]
    [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
    [PersistentlySerializable]
    public enum ImportExportRoundingFactor
    {
        None,
        QuarterHour,
        HalfHour,
        OneHour,
        EightTicks,
        FourTicks,
        SixteenTicks
    }
}
