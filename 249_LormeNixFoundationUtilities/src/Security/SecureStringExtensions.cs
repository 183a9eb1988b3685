using System.Security;
using LormeNix.Foundation.Utilities.Security;

namespace LormeNix.Foundation.Utilities
{
	/// <summary>
	/// Extension form of <see cref="SecureStringHelper"/>.
	/// </summary>
	public static class SecureStringExtensions
	{
		/// <summary>
		/// A read-only secure string holding the text; null is refused with ArgumentException.
		/// </summary>
		public static SecureString MakeSecureString(this string input)
		{
			return SecureStringHelper.MakeSecureString(input);
		}
	}
}
