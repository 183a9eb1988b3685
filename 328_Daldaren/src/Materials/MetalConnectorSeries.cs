using System;

namespace Daldaren.Materials
{
    /// <summary>
    /// A metal connector series: its id, name and manufacturer.
    /// </summary>
    [Serializable]
    public class MetalConnectorSeries : IMetalConnectorSeries
    {
        public MetalConnectorSeries(Guid id, string name, IMaterialManufacturer manufacturer)
        {
            ID = id;
            Name = name;
            Manufacturer = manufacturer;
        }

        public Guid ID { get; set; }

        public IMaterialManufacturer Manufacturer { get; set; }

        public string Name { get; set; }
    }
}
