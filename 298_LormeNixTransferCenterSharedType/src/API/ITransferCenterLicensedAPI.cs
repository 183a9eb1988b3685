namespace LormeNix.TransferCenter.SharedTypes.API
{
	/// <summary>
	/// The operations of a licensed Transfer Center. The API hands it out only when its licence
	/// check passes (ITransferCenterAPI.LicensedAPI is null otherwise).
	/// </summary>
	public interface ITransferCenterLicensedAPI
	{
	}
}
