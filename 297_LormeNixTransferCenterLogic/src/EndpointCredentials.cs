namespace LormeNix.TransferCenter.Logic;



/// <summary>
/// The sign-in stored for one link endpoint: a user name and its password.
/// </summary>
internal sealed class EndpointCredentials
{
	public EndpointCredentials()
	{
	}


	/// <summary>
	/// Copies another sign-in, so the copy can change without changing the original.
	/// </summary>
	public EndpointCredentials(EndpointCredentials other)
	{
		UserName = other.UserName;
		Password = other.Password;
	}


	public string UserName { get; set; }


	public string Password { get; set; }
}
