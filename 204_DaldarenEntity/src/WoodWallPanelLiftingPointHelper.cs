/*
 * Static helpers that return a wall's lifting-point entities and lifting members, giving empty
 * sequences rather than null.
 */
using LormeNix.Member;
using Daldaren.MaterialManagement;
using Daldaren.Member;
using System.Collections.Generic;
using System.Linq;

namespace Daldaren.Entity
{
   public static class WoodWallPanelLiftingPointHelper
   {
      public static IEnumerable<ServiceManager.PanelLifting.ILiftingPoint> GetWallLiftingPoints(IWoodWall wall)
      {
         // A null wall casts to null and falls through to the empty result.
         var w = (WoodWall)wall;
         if (w != null)
         {
            // OfType is lazy, so the sequence reflects the wall's entities when it is enumerated.
            return w.Entities.OfType<ServiceManager.PanelLifting.ILiftingPoint>();
         }

         return Enumerable.Empty<ServiceManager.PanelLifting.ILiftingPoint>();
      }

      public static IEnumerable<IWoodWallMember> GetMembersUsedForLiftingPoints(IWoodWall wall)
      {
         var w = (WoodWall)wall;
         // A wall whose member list is null is treated as having no lifting members.
         if (w != null && w.MembersUsedForLiftingPoints != null)
         {
            return w.MembersUsedForLiftingPoints;
         }

         return Enumerable.Empty<IWoodWallMember>();
      }
   }
}
