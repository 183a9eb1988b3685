/*
 * Signs a user in or out against the remote API at one fixed base address, turning API errors into
 * results instead of exceptions. Each call opens its own BelvoDexClient in a using block, so the
 * client is disposed as soon as the call ends, and the class keeps nothing between calls but the
 * address. Login by credentials and login by token follow identical steps.
 */
using System.Threading.Tasks;
using BelvoDex.Gateways.Designer.Client.Common;
using BelvoDex.Gateways.Designer.Client.Interfaces.Authorization;

namespace BelvoDex.Gateways.Designer.Client.Authorization
{
  public sealed class BelvoDexAuthorization : IBelvoDexAuthorization
  {
    /// <summary>
    /// Base address handed to every BelvoDexClient this class creates; nothing here checks it.
    /// </summary>
    private readonly string _baseAddress;

    public BelvoDexAuthorization(string baseAddress)
    {
      this._baseAddress = baseAddress;
    }

    /// <summary>
    /// Swallows BelvoDexApiException so a failed logout stays silent; any other exception still
    /// reaches the caller.
    /// </summary>
    internal async Task LogoutAsync()
    {
      try
      {
        using (BelvoDexClient belvoDexClient = new BelvoDexClient(this._baseAddress))
          await belvoDexClient.Logout();
      }
      catch (BelvoDexApiException)
      {
      }
    }

    /// <summary>
    /// Never throws for an API error; both a null result and an BelvoDexApiException become an
    /// UnknownFailure result, the latter carrying the exception message.
    /// </summary>
    public async Task<BelvoDexResult> LoginAsync(string email, string password)
    {
      try
      {
        using (BelvoDexClient belvoDexClient = new BelvoDexClient(this._baseAddress))
        {
          BelvoDexResult belvoDexResult = await belvoDexClient.LoginAsync(email, password);
          return belvoDexResult != null
            ? belvoDexResult
            : new BelvoDexResult(ErrorType.UnknownFailure, string.Empty);
        }
      }
      catch (BelvoDexApiException ex)
      {
        return new BelvoDexResult(ErrorType.UnknownFailure, ex.Message);
      }
    }

    /// <summary>
    /// Same steps as the credential login: a null result becomes UnknownFailure with an empty
    /// message, and an API exception becomes UnknownFailure carrying its message.
    /// </summary>
    public async Task<BelvoDexResult> LoginAsync(string token)
    {
      try
      {
        using (BelvoDexClient belvoDexClient = new BelvoDexClient(this._baseAddress))
        {
          BelvoDexResult belvoDexResult = await belvoDexClient.LoginAsync(token);
          return belvoDexResult != null
            ? belvoDexResult
            : new BelvoDexResult(ErrorType.UnknownFailure, string.Empty);
        }
      }
      catch (BelvoDexApiException ex)
      {
        return new BelvoDexResult(ErrorType.UnknownFailure, ex.Message);
      }
    }
  }
}
