/*
 * Turns a password into a hash string. The SecureString overload rejects null, converts the input
 * to plain text and delegates to the string overload. That overload computes SHA-256 over the
 * ASCII bytes and renders the result with ConvertToUppercaseHexadecimal. The output is
 * deterministic, so equal passwords give equal strings.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Security;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Security;

namespace LormeNix.Infrastructure.LogonComponent
{
	public class LogonHelper
	{
		public static string GenerateHashCode(SecureString input)
		{
			if (input == null)
			{
				throw new ArgumentNullException("input", "Input string cannot be null!");
			}
			return GenerateHashCode(SecureStringHelper.ConvertToString(input));
		}

		public static string GenerateHashCode(string password)
		{
			var algorithm = new SHA256Managed();
			var encoding = new ASCIIEncoding();
			var sourcePasswordBytes = encoding.GetBytes(password);
			var passwordHashBytes = algorithm.ComputeHash(sourcePasswordBytes);
			return passwordHashBytes.ConvertToUppercaseHexadecimal();
		}
	}
}
