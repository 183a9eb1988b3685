/*
 * Abstract root of connection settings; subclasses pass their URI through this constructor.
 */
namespace BelvoDex.Gateways.Designer.Client.CloudConfig
{
  public abstract class BelvoDexBaseConnectionConfig : IBelvoDexConnectionConfig
  {
    public string Uri { get; }

    public BelvoDexBaseConnectionConfig(string uri)
    {
      this.Uri = uri;
    }
  }
}
