/*
 * Connection settings that authenticate with a token instead of email and password.
 */
namespace BelvoDex.Gateways.Designer.Client.CloudConfig
{
  public sealed class BelvoDexTokenConnectionConfig : BelvoDexBaseConnectionConfig
  {
    public string Token { get; }

    public BelvoDexTokenConnectionConfig(string uri, string token)
      : base(uri)
    {
      this.Token = token;
    }
  }
}
