/*
 * Registry key paths; TransferCenterRootKey is the root key plus a TransferCenter subkey.
 */
namespace LormeNix.TransferCenter.SharedTypes
{
	public static class Constants
	{
		#region Public Members

		public const string LormeNixRootKey = @"Software\LormeNix Industries";
		public const string TransferCenterRootKey = LormeNixRootKey + @"\TransferCenter";

		#endregion
	}
}
