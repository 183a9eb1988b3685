/*
 * Guards the Truss Libraries feature: CheckLicensing returns quietly when IsLicensed confirms the
 * license and otherwise throws a SecurityException naming the feature.
 */
using System;
using System.Security;
using LormeNixLicensing;
using LormeNix.Infrastructure.Helpers;

namespace LormeNix.Libraries.BusinessManagers
{
	/// <summary>
	/// Contains helpers for license checking.
	/// </summary>
	public sealed class LicenseHelper
	{
		static readonly int _trussLibrariesID = 41;
		static readonly string _trussLibrariesAppName = "Truss Libraries";

		/// <summary>
		/// Checks the Truss Libraries license.
		/// </summary>
		/// <exception cref="SecurityException">Thrown when the user is not licensed for TrussLibraries.</exception>
		public static void CheckLicensing()
		{
			bool isLicensed = false;

			if (isLicensed || LicenseHelper.IsLicensed(_trussLibrariesID, _trussLibrariesAppName, true))
				return;

			throw new SecurityException("Not licensed for " + _trussLibrariesAppName);
		}

		private static bool IsLicensed(int featureID, string featureName, bool withWarning)
		{
			int nonce = 0;
			LicenseArgs arglist = SuiteLicenseHelper.CreateLicenseArgs(featureID);
			// withWarning picks which of the two licensing calls runs; each also sets nonce by
			// reference.
			long hardcodeValue = withWarning
				? AlmedexLicensing.CheckLormeNixSecurity(arglist, featureName, ref nonce)
				: AlmedexLicensing.CheckLormeNixSecurityWithoutWarning(arglist, featureName, ref nonce);
			// A nonzero result counts only if it equals the first Next() of a Random seeded with
			// nonce; otherwise it becomes zero and the check fails.
			if (hardcodeValue != 0)
			{
				Random myRand = new Random(nonce);
				long rand = myRand.Next();
				if (rand != hardcodeValue)
					hardcodeValue = 0;
			}
			return hardcodeValue != 0;
		}
	}
}
