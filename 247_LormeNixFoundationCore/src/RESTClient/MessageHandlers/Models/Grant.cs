using System;

namespace LormeNix.Foundation.Core.RESTClient.MessageHandlers.Models
{
   /// <summary>
   /// Represents a OAuth2 grant base class.
   /// </summary>
   public abstract class Grant
   {
      private readonly string _grantType;
      private readonly string _application;

      /// <summary>
      /// Initializes a new instance of the Grant class with the specified grant type and application name.
      /// </summary>
      /// <param name="grantType">The type of grant being requested.</param>
      /// <param name="application">The application being requested for access.</param>
      public Grant(string grantType, string application)
      {
          _grantType = grantType ?? throw new ArgumentNullException(nameof(grantType));
          _application = application ?? throw new ArgumentNullException(nameof(application));
      }

      /// <summary>
      /// Gets the type of grant being requested.
      /// </summary>
      public string GrantType => _grantType;

      /// <summary>
      /// Gets the application being requested for access.
      /// </summary>
      public string Application => _application;
   }
}
