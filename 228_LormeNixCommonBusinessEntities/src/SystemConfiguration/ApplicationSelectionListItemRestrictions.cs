/*
 * Restrictions on a selection-list item, as bit flags: None is 0, and members combine, so Delete |
 * Value is 6.
 */
using LormeNix.Foundation.Utilities.Serialization;
using System;

namespace LormeNix.Common.BusinessEntities.SystemConfiguration
{
   [Flags]
   [PersistentlySerializable]
   public enum ApplicationSelectionListItemRestrictions
   {
      None = 0,
      Full = 1,
      Delete = 2,
      Value = 4,
      IsActive = 8,
      HidePick = 16,
      NoEditing = 32
   }
}
