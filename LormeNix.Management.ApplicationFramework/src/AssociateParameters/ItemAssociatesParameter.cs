using System;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Management.ApplicationFramework.AssociateParameters
{
    /// <summary>
    /// The associates parameter of an item (its pricing tab, part 182, asks for the labour cost
    /// schemes of its facility): its business level, as the DACs of the item's associates read it.
    /// </summary>
    [Serializable]
    public class ItemAssociatesParameter : SupplyAssociatesParameter
    {
    }
}
