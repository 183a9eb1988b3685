/*
 * Two configuration scopes: System (0) and User (1).
 */
namespace LormeNix.TransferCenter.SharedTypes
{
	public enum ConfigurationLevel
	{
		System,
		User
	}
}
