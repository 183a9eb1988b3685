using System;

namespace LormeNix.Infrastructure.LogonComponent.Messages
{
   /// <summary>
   /// Query for retrieving users Id
   /// </summary>
   [Serializable]
   internal sealed class UserIdQuery 
   {
      #region Constructor

      public UserIdQuery()
         : base()
      {
      }

      #endregion
   }
}
