namespace LormeNix.TrussBase
{
	/// <summary>
	/// How a truss or member connects to another entity of the model.
	/// </summary>
	[System.Serializable]
	public class ConnectionDetails
	{
	}
}
