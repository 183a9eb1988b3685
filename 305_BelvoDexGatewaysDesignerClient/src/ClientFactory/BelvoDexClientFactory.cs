/*
 * Creates a new API client or 3D-share client for the given base URL on each call, with nothing
 * cached.
 */
using BelvoDex.Gateways.Designer.Client.Interfaces.CloudClient;

namespace BelvoDex.Gateways.Designer.Client.ClientFactory
{
  internal sealed class BelvoDexClientFactory : IBelvoDexClientFactory
  {
    public IBelvoDexClient GetClient(string baseUrl)
    {
      return new BelvoDexClient(baseUrl);
    }

    public IModel3dShareClient GetModel3dShareClient(string baseUrl)
    {
      return new Model3dShareClient(baseUrl);
    }
  }
}
