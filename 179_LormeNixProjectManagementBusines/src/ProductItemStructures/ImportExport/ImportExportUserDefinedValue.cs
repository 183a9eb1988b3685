using System.Xml.Serialization;

using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport
{
   /// <summary>
   /// An exported user-defined value: the field's name, data type and value as text, with the
   /// selection list's category and item or the formula, as a variable holds them.
   /// </summary>
   [PersistentlySerializable]
   [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
   public class ImportExportUserDefinedValue : ImportExportVariable
   {
   }
}
