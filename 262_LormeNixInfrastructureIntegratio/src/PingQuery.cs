/*
 * Empty serializable marker that MessageHandler answers with true to show liveness.
 */
using System;

namespace LormeNix.Infrastructure.Integration
{
   [Serializable]
   internal sealed class PingQuery
   {
      #region Construction

      public PingQuery()
      {
      }

      #endregion
   }
}
