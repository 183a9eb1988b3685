/*
 * An entity with a settable consolidated part ID that produces its part ID consolidation item.
 */
using System;
using LormeNix.Settings;
using Daldaren.Interfaces;

namespace Daldaren.ServiceInterfaces;

public interface IConsolidatedPart : IEntity, ICloneable, ISupportedModes, IEntityID
{
    PartIDConsolidationItem GetPartIDConsolidationItem();
    string ConsolidatedPartID { get; set; }
}
