/*
 * Contract for export data that exposes version and unit scheme text, reads and writes itself as
 * XML, and loads into the system.
 */
using System.Xml;

namespace LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport {
        public interface IMaterialCostExportData {
                string Version { get; }
                string UnitScheme { get; }
                void ReadXml(XmlReader reader);
                void WriteXml(XmlWriter writer);
                bool LoadDataIntoSystem();
        }
}
