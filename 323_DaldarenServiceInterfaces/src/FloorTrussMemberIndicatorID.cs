/*
 * Flag indicators for floor truss members, each tagged for elevation views and given a localized
 * display name.
 */
using System;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;

namespace Daldaren.ServiceInterfaces
{
   [Flags]
   public enum FloorTrussMemberIndicatorID
   {
      /// <summary>
      /// The values combine bitwise: 0x2 | 0x1 gives 3, which sets both indicators.
      /// </summary>
      [ValidViewType(ViewType.Elevation)]
      [LocDisplayName(Strings.ID.web_joint_indicator)]
      WebIntersectionIndicator = 0x2,
      [ValidViewType(ViewType.Elevation)]
      [LocDisplayName(Strings.ID.vertical_member_indicator)]
      VerticalMemberIndicator = 0x1
   }
}
