/*
 * Defines the speed web zone detail type: its localized label, how its properties come from job
 * settings, their display wrapper, and a check that rejects other property types.
 */
using System;

using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.LocalizedStrings;

using LormeNix.Settings;

namespace Daldaren.Entity
{
  [Serializable()]
  internal sealed class SpeedWebZoneDetailType : DetailTypeBase
  {
    internal override string DetailTypeName
    {
      get { return Strings.Text(Strings.ID.Message_TableLabel_SpeedWebZone); }
    }

    internal override IRoofTrussDetailProperty CreateRoofTrussDetailProperties(IPropertiesContainer<ICommonJobSettings> settingsContainer, Guid entityTypeID)
    {
      // If the created settings object is not IRoofTrussDetailSettings, the as-cast yields null
      // and this line throws.
      return (settingsContainer.CreatePropertiesFromType(typeof(DisplayRoofTrussSpeedWebZoneSettings)) as IRoofTrussDetailSettings).DetailPropertiesType(entityTypeID).Copy();
    }

    internal override IDisplayRoofTrussDetailProperty GetDisplayProperties(IRoofTrussDetailProperty props)
    {
      return new DisplaySpeedWebZoneProperties(props as SpeedWebZoneProperties);
    }

    internal override bool IsInvalidPropertyType(IRoofTrussDetailProperty newProps)
    {
      // Null counts as invalid, since is returns false for null.
      return !(newProps is SpeedWebZoneProperties);
    }

    internal SpeedWebZoneDetailType()
      : base()
    {
    }
  }
}
