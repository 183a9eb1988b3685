using System;
using System.Collections.Generic;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// One stored set of design values: its XML and type name, the design code and the materials
    /// that share it.
    /// </summary>
    public interface IEngineeringPropertiesData
    {
        Guid EngineeringPropertyId { get; }

        Guid MaterialId { get; }

        List<Guid> MaterialIds { get; }

        DesignStandard DesignCode { get; }

        string DesignValuesXml { get; }

        string DesignValuesTypeName { get; }

        DesignableTypes DesignableTypes { get; }
    }
}
