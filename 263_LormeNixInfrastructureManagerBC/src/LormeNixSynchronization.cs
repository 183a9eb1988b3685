/*
 * Exposes two static, reassignable hooks that default to empty lambdas, so invoking either does
 * nothing until other code assigns a real handler.
 */
using System;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.BaseClasses;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.Common.Constants;
using LormeNix.Infrastructure.Common.Resources.Strings;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.ManagerBC
{
   /// <summary>
   /// Delegate method for the Sync method
   /// </summary>
   public delegate void SyncDelegate();

   public static class SyncMethod
   {
      /// <summary>
      /// The non-null default lets callers invoke without a null check.
      /// </summary>
      public static SyncDelegate Sync = () => { };
      public static SyncDelegate RefreshSystemLastUpdated = () => { };
   }
}
