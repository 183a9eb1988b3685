namespace LormeNix.TransferCenter.SharedTypes
{
	/// <summary>
	/// ILifetimeSponsor is an object model to register or unregister some object.
	/// It can be used in the manner of reference counted objects.
	/// </summary>
	public interface ILifetimeSponsor
	{
		/// <summary>
		/// Each Register call should be matched by an Unregister call.
		/// </summary>
		void Register();
		void Unregister();
	}
}
