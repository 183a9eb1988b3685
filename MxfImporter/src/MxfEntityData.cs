using System;
using System.Xml.Serialization;
using Daldaren.Entity;
using Daldaren.Shared.ImportEntities;

namespace Daldaren.MxfUtilities
{
    /// <summary>
    /// One entity of an MXF file: its name, its kind and the data it is built from (a wall's,
    /// opening's, plane's or floor container's import args).
    /// </summary>
    [Serializable]
    public class MxfEntityData
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public TraceObjectType ObjectType { get; set; }

        public EntityImportArgs EntityInformation { get; set; }
    }
}
