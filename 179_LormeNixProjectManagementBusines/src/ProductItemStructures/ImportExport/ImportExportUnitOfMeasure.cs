/*
 * Units of the import and export format: PerOccurrence is fixed at 0 and PerHour at 1, with
 * English 2 and Metric 3 following.
 */
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport
{
    [System.SerializableAttribute()]
    [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
    [PersistentlySerializable]
    public enum ImportExportUnitOfMeasure
    {
        PerOccurrence = 0,
        PerHour = 1,
        English,
        Metric
    }
}
