using System;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Settings;

// The base of the roof truss detail kinds, which no part declares: written from the speed web zone
// kind (this part), with only the members it overrides.
namespace Daldaren.Entity
{
    /// <summary>
    /// A kind of roof truss detail: its name, the properties a new detail of the kind takes from the
    /// job's settings, their display, and which properties the kind accepts.
    /// </summary>
    [Serializable]
    internal abstract class DetailTypeBase
    {
        internal abstract string DetailTypeName { get; }

        internal abstract IRoofTrussDetailProperty CreateRoofTrussDetailProperties(IPropertiesContainer<ICommonJobSettings> settingsContainer, Guid entityTypeID);

        internal abstract IDisplayRoofTrussDetailProperty GetDisplayProperties(IRoofTrussDetailProperty props);

        internal abstract bool IsInvalidPropertyType(IRoofTrussDetailProperty newProps);
    }
}
