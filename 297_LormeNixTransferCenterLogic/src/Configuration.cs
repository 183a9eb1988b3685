/*
 * Loads link-service settings from an IConfigurationService once, on first use of any endpoint or
 * credential member, and caches them in a private ConfigurationData. The current endpoint comes
 * from the stored current id, then from the default id, and otherwise from a built-in endpoint
 * with a fixed URI. Credentials are cached per endpoint id and saved to both the service and the
 * cache. The product list is gathered once into a static field shared by all instances.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Exceptions;
using LormeNix.TransferCenter.SharedTypes;

namespace LormeNix.TransferCenter.Logic
{
  internal sealed class Configuration
  {
    private static readonly string _linkProdUri = "transfercenter.example:443/824/Transfer.svc";

    private readonly IConfigurationService _service;
    /// <summary>
    /// Lazy with its default thread safety runs LoadConfig once, on the first read of Value, and
    /// every later read sees that same object.
    /// </summary>
    private readonly Lazy< ConfigurationData > _configData;
    /// <summary>
    /// Static, so the first GetProducts call on any instance fills it for all of them. ToArray
    /// never yields null, so the load happens only once.
    /// </summary>
    private static Product[] _products;

    public Configuration( IConfigurationService service )
    {
      _service = service ?? throw new ArgumentNullException( nameof( service ) );
      _configData = new Lazy< ConfigurationData >( LoadConfig );
    }

    public static string BuiltInEndpointKey => ".";
    public EndpointCredentials LinkCredentials => new EndpointCredentials( _configData.Value.CurrentCredentials );

    public Endpoint LinkServiceEndpoint => _configData.Value.CurrentEndpoint;

    public IEnumerable< Endpoint > LinkServiceEndpoints => _configData.Value.Endpoints;

    public IEnumerable<Product> GetProducts()
    {
      if ( _products == null )
      {
        ProductManager productManager = new ProductManager();

        foreach( string locations in _service.GetInstalledLormeNixSuiteLocations() )
        {
          productManager.GetProducts( locations );
        }

        // When no location yields products, including when no locations are installed, the
        // "SearchOnly" set is loaded instead.
        if( productManager.Products.Count() == 0 )
          productManager.GetProducts( "SearchOnly" );

        _products = productManager.Products.ToArray();
      }

      return _products;
    }

    public void SaveLinkCredentials( string endpointId, EndpointCredentials credentials )
    {
      if ( string.IsNullOrWhiteSpace( endpointId ) )
      {
        throw new ArgumentNullOrWhiteSpaceException( nameof( endpointId ) );
      }

      if ( credentials == null )
      {
        throw new ArgumentNullException( nameof( credentials ) );
      }

      // A different id is stored as current and then resolved again, so endpointId becomes the id
      // of the endpoint that actually won. For example, with endpoints A and B and default A,
      // saving for "Z" stores the credentials under A.
      if ( endpointId != _configData.Value.CurrentEndpoint.Key.Id )
      {
        _service.SetCurrentEndpointId( endpointId );

        Endpoint currentEndpoint = GetCurrentEndpoint( _configData.Value );

        _configData.Value.CurrentEndpoint = currentEndpoint;
        endpointId = currentEndpoint.Key.Id;
      }

      // A single new instance goes to the service, the map and the current slot, so the caller's
      // own object is never the one cached.
      EndpointCredentials credentialsCopy = new EndpointCredentials( credentials );

      _service.SetEndpointCredentials( endpointId, credentialsCopy );
      _configData.Value.CredentialMap[ endpointId ] = credentialsCopy;
      _configData.Value.CurrentCredentials = credentialsCopy;
    }

    public EndpointCredentials GetEndpointCredentials( Endpoint endpoint )
    {
      if ( endpoint == null )
      {
        throw new ArgumentNullException( nameof( endpoint ) );
      }
      
      // The first request for an id asks the service and caches the answer, with null turned into
      // empty credentials, so the map never holds null.
      return new EndpointCredentials( _configData.Value.CredentialMap.GetOrAdd( endpoint.Key.Id, key => _service.GetEndpointCredentials( key ) ?? new EndpointCredentials() ) );
    }

    private Endpoint GetCurrentEndpoint( ConfigurationData config )
    {
      IEnumerable< Endpoint > endpoints = config.Endpoints;
      Endpoint currentEndpoint = null;

      if ( endpoints.Any() )
      {
        string currentEndpointId = _service.GetCurrentEndpointId();

        currentEndpoint = endpoints.FirstOrDefault( ep => ep.Key.Id == currentEndpointId );

        // if the stored endpoint is gone, fall back to the default one and carry the old credentials over
        if ( currentEndpoint == null)
        {
          currentEndpoint = endpoints.FirstOrDefault( ep => ep.Key.Id == config.DefaultEndpointId );
          if( currentEndpoint != null )
          {
            // Credentials move to the default endpoint only if the old id was non-empty and had
            // credentials. Otherwise the stored current id stays unchanged.
            EndpointCredentials oldCredentials = string.IsNullOrEmpty( currentEndpointId ) ? null : _service.GetEndpointCredentials( currentEndpointId );
            if( oldCredentials != null )
            {
              currentEndpointId = currentEndpoint.Key.Id;
              _service.SetCurrentEndpointId( currentEndpointId );
              _service.SetEndpointCredentials( currentEndpointId, oldCredentials );
            }
          }
        }
      }

      if ( currentEndpoint == null )
      {
        currentEndpoint = new Endpoint();
        currentEndpoint.Key.Id = BuiltInEndpointKey;
        currentEndpoint.Key.Value = string.Empty;
        currentEndpoint.Uri = _linkProdUri;
      }

      return currentEndpoint;
    }

    private ConfigurationData LoadConfig()
    {
      ConfigurationData config = new ConfigurationData();

      // fill in the endpoints
      config.Endpoints = _service.GetEndpoints();
      config.DefaultEndpointId = _service.GetDefaultEndpointId();

      Endpoint currentEndpoint = GetCurrentEndpoint( config );
      // GetCurrentEndpoint may already have written to the service at this point. A null answer is
      // replaced, so CurrentCredentials and the map entry are never null.
      EndpointCredentials credentials = _service.GetEndpointCredentials( currentEndpoint.Key.Id );

      if ( credentials == null )
      {
        credentials = new EndpointCredentials();
      }

      config.CredentialMap[ currentEndpoint.Key.Id ] = credentials;
      config.CurrentEndpoint = currentEndpoint;
      config.CurrentCredentials = credentials;

      return config;
    }

    private class ConfigurationData
    {
      public IEnumerable< Endpoint > Endpoints { get; set; }

      public string DefaultEndpointId { get; set; }

      public Endpoint CurrentEndpoint { get; set; }

      public EndpointCredentials CurrentCredentials { get; set; }
      public ConcurrentDictionary< string, EndpointCredentials > CredentialMap { get; } = new ConcurrentDictionary< string, EndpointCredentials >();
    }
  }
}
