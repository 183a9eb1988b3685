/*
 * Contract for a connection between a supporting and a supported construct, each named by Guid,
 * carrying its type, preferred connector Guids, a supported span range and a loading condition
 * Guid.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LormeNix.ConnectionDesign.Objects
{
    public interface IConnection
    {
        string ConnectionName { get; set; }
        List<Guid> PreferredConnectors { get; set; }
        ConnectionType ConnectionType { get; set; }
        float SupportedSpanMin { get; set; }
        float SupportedSpanMax { get; set; }
        Guid SupportingConstructID { get; set; }
        Guid SupportedConstructID { get; set; }
        Guid LoadingConditionID { get; set; }
    }
}
