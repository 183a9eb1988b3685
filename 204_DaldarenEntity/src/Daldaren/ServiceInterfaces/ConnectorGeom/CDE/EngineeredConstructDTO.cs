using System;
using System.Collections.Generic;
using Daldaren.ServiceInterfaces.ConnectorGeom.CDE.Enums;

namespace Daldaren.ServiceInterfaces.ConnectorGeom.CDE
{
    /// <summary>
    /// An engineered construct as the connector geometry exchange takes it (the wood wall hands one
    /// out for its connectors): what the construct is, its label and plies, and its elements.
    /// </summary>
    public class EngineeredConstructDTO
    {
        public Guid EntityId { get; set; }

        public DataMaterialType MaterialType { get; set; }

        public Enums.ApplicationType ApplicationType { get; set; }

        public ConstructType ConstructType { get; set; }

        /// <summary>Whether the construct carries others (is looked up as a girder).</summary>
        public bool Girder { get; set; }

        public string Label { get; set; }

        public int PlyQuantity { get; set; }

        public LormeNix.Geometry.Profile ObjectProfile { get; set; }

        public ConnectionFace ConnectionFace { get; set; }

        public List<ConstructElementDTO> ElementCollection { get; set; }
    }
}
