/*
 * Implements ILinkService by forwarding each request-based call to the remote link service over
 * WCF, while the older suiteId-based overloads throw NotSupportedException. Every forwarded call
 * goes through InvokeService, which creates a new client for the call, runs the delegate on its
 * channel and then closes or aborts that client. GetServiceClient builds the HTTP binding once and
 * reuses it. It reads the endpoint URI and credentials from Configuration on every call, so a
 * change saved there reaches the next request.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;

using LormeNix.Foundation.Validation;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.Search;

namespace LormeNix.TransferCenter.Logic
{
  [ExcludeFromCodeCoverage]
  internal sealed class LinkService : ILinkService
  {
    /// <summary>
    /// Built on the first GetServiceClient call and then shared by every client this instance
    /// creates.
    /// </summary>
    private Binding _wsBinding;
    private readonly Configuration _configuration;

    public LinkService( Configuration configuration )
    {
      _configuration = configuration ?? throw new ArgumentNullException( nameof( configuration ) );
    }

    #region ILinkService Legacy members

    /// <summary>
    /// Each member in this region only throws NotSupportedException, so callers have to use the
    /// request/response overloads below.
    /// </summary>
    [Obsolete( "Use the overload instead. This will be removed in the future." )]
    public SchemeFactors GetSchemeFactors( string suiteId )
    {
      throw new NotSupportedException();
    }

    [Obsolete( "Use the overload instead. This will be removed in the future." )]
    public Scheme GetDefaultScheme( string suiteId )
    {
      throw new NotSupportedException();
    }

    [Obsolete( "Use the overload instead. This will be removed in the future." )]
    public IEnumerable<Scheme> GetSchemes( string suiteId )
    {
      throw new NotSupportedException();
    }

    [Obsolete( "Use the overload instead. This will be removed in the future." )]
    public Scheme CreateNewScheme( string suiteId )
    {
      throw new NotSupportedException();
    }

    [Obsolete( "Use the overload instead. This will be removed in the future." )]
    public void SaveScheme( string suiteId, Scheme scheme )
    {
      throw new NotSupportedException();
    }

    [Obsolete( "Use the overload instead. This will be removed in the future." )]
    public void DeleteScheme( string suiteId, Scheme scheme )
    {
      throw new NotSupportedException();
    }

    [Obsolete( "Use the overload instead. This will be removed in the future." )]
    public string AddDeliveryAddress( string suiteId, DeliveryAddress address )
    {
      throw new NotSupportedException();
    }

    [Obsolete( "Use the overload instead. This will be removed in the future." )]
    public void UpdateDeliveryAddress( string suiteId, DeliveryAddress address )
    {
      throw new NotSupportedException();
    }

    [Obsolete( "Use the overload instead. This will be removed in the future." )]
    public void DeleteDeliveryAddress( string suiteId, DeliveryAddress address )
    {
      throw new NotSupportedException();
    }

    [Obsolete( "Use the overload instead. This will be removed in the future." )]
    public UserOptions GetUserOptions( string suiteId )
    {
      throw new NotSupportedException();
    }

    [Obsolete( "Use the overload instead. This will be removed in the future." )]
    public IEnumerable<UserInfo> GetUserInfo( JobSearchQuery query )
    {
      throw new NotSupportedException();
    }

    [Obsolete( "Use the overload instead. This will be removed in the future." )]
    public void SaveUserOptions( string suiteId, UserOptions options )
    {
      throw new NotSupportedException();
    }

    [Obsolete( "Use the overload instead. This will be removed in the future." )]
    public void RestorePassword()
    {
      throw new NotSupportedException();
    }

    [Obsolete( "Use the overload instead. This will be removed in the future." )]
    public void ChangePassword( string newPassword )
    {
      throw new NotSupportedException();
    }

    [Obsolete( "Use the overload instead. This will be removed in the future." )]
    public IEnumerable<JobSearchResults> SearchForJobs( JobSearchQuery query )
    {
      throw new NotSupportedException();
    }

    [Obsolete( "Use the overload instead. This will be removed in the future." )]
    public TransferCenterCompatibilityResponse IsTransferCenterSchemaCompatible( uint schemaVersion )
    {
      throw new NotSupportedException();
    }

    #endregion

    #region ILinkService Members

    /// <summary>
    /// Each member in this region wraps one channel call in InvokeService, so each request gets its
    /// own client that is closed afterwards. An exception from the remote call reaches the caller
    /// after the client is aborted.
    /// </summary>
    public SendSealsJobResponse SendPackageToSeals( SendSealsJobRequest request )
    {
      return InvokeService( svc => svc.SendPackageToSeals( request ) );
    }

    public SchemeFactorsResponse GetSchemeFactors( SchemeFactorsRequest request )
    {
      return InvokeService( svc => svc.GetSchemeFactors( request ) );
    }

    public DefaultSchemeResponse GetDefaultScheme( DefaultSchemeRequest request )
    {
      return InvokeService( svc => svc.GetDefaultScheme( request ) );
    }

    public SchemesResponse GetSchemes( SchemesRequest request )
    {
      return InvokeService( svc => svc.GetSchemes( request ) );
    }

    public CreateNewSchemeResponse CreateNewScheme( CreateNewSchemeRequest request )
    {
      return InvokeService( svc => svc.CreateNewScheme( request ) );
    }

    public SaveSchemeResponse SaveScheme( SaveSchemeRequest request )
    {
      return InvokeService( svc => svc.SaveScheme( request ) );
    }

    public DeleteSchemeResponse DeleteScheme( DeleteSchemeRequest request )
    {
      return InvokeService( svc => svc.DeleteScheme( request ) );
    }

    public AddDeliveryAddressResponse AddDeliveryAddress( AddDeliveryAddressRequest request )
    {
      return InvokeService( svc => svc.AddDeliveryAddress( request ) );
    }

    public UpdateDeliveryAddressResponse UpdateDeliveryAddress( UpdateDeliveryAddressRequest request )
    {
      return InvokeService( svc =>svc.UpdateDeliveryAddress( request ) );
    }

    public DeleteDeliveryAddressResponse DeleteDeliveryAddress( DeleteDeliveryAddressRequest request )
    {
      return InvokeService( svc => svc.DeleteDeliveryAddress( request ) );
    }

    public UserOptionsResponse GetUserOptions( UserOptionsRequest request )
    {
      return InvokeService( svc => svc.GetUserOptions( request ) );
    }

    public UserOptionCollectionResponse GetUserOptionCollection( UserOptionCollectionRequest request )
    {
      return InvokeService( svc => svc.GetUserOptionCollection( request ) );
    }

    public DeleteUserOptionsResponse DeleteUserOptions( DeleteUserOptionsRequest request )
    {
      return InvokeService( svc => svc.DeleteUserOptions( request ) );
    }

    public AddUserOptionsResponse AddUserOptions( AddUserOptionsRequest request )
    {
      return InvokeService( svc => svc.AddUserOptions( request ) );
    }

    public UserInfoResponse GetUserInfo( UserInfoRequest request )
    {
      return InvokeService( svc => svc.GetUserInfo( request ) );
    }

    public SaveUserOptionsResponse SaveUserOptions( SaveUserOptionsRequest request )
    {
      return InvokeService( svc => svc.SaveUserOptions( request ) );
    }

    public RestorePasswordResponse RestorePassword( RestorePasswordRequest request )
    {
      return InvokeService( svc => svc.RestorePassword( request ) );
    }

    public ChangePasswordResponse ChangePassword( ChangePasswordRequest request )
    {
      return InvokeService( svc => svc.ChangePassword( request ) );
    }

    public SearchForJobsResponse SearchForJobs( SearchForJobsRequest request )
    {
      return InvokeService( svc => svc.SearchForJobs( request ) );
    }

    public ArtifactsResponse GetArtifacts( ArtifactsRequest request )
    {
      return InvokeService( svc => svc.GetArtifacts( request ) );
    }

    public GetSealInfoResponse GetSealInfo( GetSealInfoRequest request )
    {
      return InvokeService( svc => svc.GetSealInfo( request ) );
    }

    public GetSealInfoResponse RemoveJob( GetSealInfoRequest request )
    {
      return InvokeService( svc => svc.RemoveJob( request ) );
    }

    public SendAutoSealResponse SendAutoSeal( SendAutoSealRequest request )
    {
      return InvokeService( svc => svc.SendAutoSeal( request ) );
    }

    public TransferCenterCompatibilityResponse IsTransferCenterSchemaCompatible(TransferCenterCompatibilityRequest request )
    {
      return InvokeService( svc => svc.IsTransferCenterSchemaCompatible( request ) );
    }

    public GetAutoReSealJobResponse GetAutoReSealJobCandidate( GetAutoReSealJobRequest request )
    {
      return InvokeService( svc => svc.GetAutoReSealJobCandidate( request ) );
    }

    public GetCompaniesResponse GetUserAssignedCompanies( GetCompaniesRequest request )
    {
          return InvokeService( svc => svc.GetUserAssignedCompanies( request ) );

    }

    public SaveCompaniesResponse SaveUserAssignedCompanies( SaveCompaniesRequest request )
    {
          return InvokeService( svc => svc.SaveUserAssignedCompanies( request ) );

    }

    #endregion

    /// <summary>
    /// Close sits inside the try, so if the call succeeds but Close throws, the catch aborts the
    /// client and rethrows that error, and the result is dropped. Any other failure also ends in
    /// Abort, which tears the channel down without the closing handshake, and "throw;" keeps the
    /// original stack trace.
    /// </summary>
    private T InvokeService<T>(Func<ILinkService, T> func )
    {
      WCFClient client = GetServiceClient();

      try
      {
        // The channel is typed as ILinkService, so each forwarding method calls the operation of
        // the same name on the remote contract.
        T retVal = func( client.Channel );

        client.Close();
        return retVal;
      }
      catch
      {
        client.Abort();
        throw;
      }
    }

    /// <summary>
    /// ClientBase exposes Channel only as protected; this subclass makes it public so InvokeService
    /// can pass it to the delegate.
    /// </summary>
    private class WCFClient : ClientBase<ILinkService>
    {
      public WCFClient( Binding binding, EndpointAddress address )
        : base( binding, address )
      {
      }

      public ILinkService Channel
      {
        get
        {
          return base.Channel;
        }
      }
    }

    private WCFClient GetServiceClient()
    {
      if ( _wsBinding == null )
      {
        // A BasicHttpBinding with streamed transfers, a receive limit of long.MaxValue bytes and a
        // ten-minute send timeout. TransportWithMessageCredential means HTTPS carries the message
        // while the user name and password travel in the SOAP security header. Wrapping it in a
        // CustomBinding exposes its binding elements for the changes below.
        CustomBinding custBinding = new CustomBinding(
          new BasicHttpBinding
          {
            TransferMode = TransferMode.Streamed,
            MaxReceivedMessageSize = long.MaxValue,
            SendTimeout = TimeSpan.FromMinutes( 10 ),
            Security =
                {
                    Mode = BasicHttpSecurityMode.TransportWithMessageCredential,
                    Message =
                    {
                        ClientCredentialType = BasicHttpMessageCredentialType.UserName
                    },
                    Transport =
                    {
                        ClientCredentialType = HttpClientCredentialType.Basic
                    }
                }
          } );

        // Find returns the security element created for the message-credential mode. After these
        // two lines, no timestamp is added to outgoing security headers, and the allowed clock
        // difference between client and server is set to its largest value.
        SecurityBindingElement secBinding = custBinding.Elements.Find<SecurityBindingElement>();
        secBinding.IncludeTimestamp = false;
        secBinding.LocalClientSettings.MaxClockSkew = TimeSpan.MaxValue;
        // Stored only after both changes, so later calls reuse the finished binding.
        _wsBinding = custBinding;
      }

      EndpointAddress endpointAddress = new EndpointAddress( "https://" + _configuration.LinkServiceEndpoint.Uri );
      // A new client is made for every call; it opens on its first channel call.
      WCFClient client = new WCFClient( _wsBinding, endpointAddress );
      UserNamePasswordClientCredential wsCredentials = client.ClientCredentials.UserName;
      // LinkCredentials returns a new EndpointCredentials built from the cached current
      // credentials on each read, so a SaveLinkCredentials call takes effect on the next client.
      EndpointCredentials credentials = _configuration.LinkCredentials;

      // When a user name is present, both the name and the password are sent. When the name is
      // null or empty, the fixed literal below is set as the user name and no password is
      // assigned.
      if ( !string.IsNullOrEmpty( credentials.UserName ) )
      {
        wsCredentials.UserName = credentials.UserName;
        wsCredentials.Password = credentials.Password;
      }
      else
      {
        wsCredentials.UserName = "\t~";
      }

      return client;
    }


        /// <summary>
        /// These two forward through InvokeService in the same way as the ILinkService members
        /// above.
        /// </summary>
        public GetCommentsResponse GetSubmittedComments(GetCommentsRequest request)
        {
            return InvokeService(svc => svc.GetSubmittedComments(request));

        }

        public GetTrussListResponse GetTrussList(GetTrussListRequest request)
        {
            return InvokeService(svc => svc.GetTrussList(request));
        }
    }
}
