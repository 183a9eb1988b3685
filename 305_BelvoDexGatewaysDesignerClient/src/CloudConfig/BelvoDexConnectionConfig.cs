/*
 * Email-and-password connection settings; its static ConnectionId is shared by all instances, not
 * stored per config.
 */
namespace BelvoDex.Gateways.Designer.Client.CloudConfig
{
  public sealed class BelvoDexConnectionConfig : BelvoDexBaseConnectionConfig
  {
    public static string ConnectionId { get; set; }

    public string Email { get; }

    public string Password { get; }

    public BelvoDexConnectionConfig(string uri, string email, string password)
      : base(uri)
    {
      this.Email = email;
      this.Password = password;
    }
  }
}
