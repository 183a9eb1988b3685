using System;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Management.ApplicationFramework.AssociateParameters
{
    /// <summary>
    /// The associates parameter of a structure: its customer and contacts and its business level,
    /// as the DACs of the structure's associates read them.
    /// </summary>
    [Serializable]
    public class StructureAssociatesParameter : SupplyAssociatesParameter
    {
    }
}
