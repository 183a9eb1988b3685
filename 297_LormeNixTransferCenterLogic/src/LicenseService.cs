using System;
using System.Diagnostics.CodeAnalysis;

using LormeNixLicensing;


namespace LormeNix.TransferCenter.Logic;



/// <summary>
/// Verifies that a license exists for one or more products
/// used to launch plug-ins for Transfer Center.
/// </summary>
[ExcludeFromCodeCoverage]	// Implementation encapsulates LormeNixLicensing, which fails unit tests.
internal class LicenseService : ILicenseService
{
	/// <summary>
	/// Static, so the application-mode result is shared by all instances and computed once per
	/// process.
	/// </summary>
	private static bool? _isLicensedAsApplication;
	private const int _transferCenterFeatureId = 46;

	/// <summary>
	/// Determines whether the licence exists
	/// </summary>
	/// <param name="asApplication">if set to <c>true</c> [as application], [as widget/plug-in otherwise]</param>
	/// <returns>
	///   <c>true</c> if licensed; otherwise, <c>false</c>.
	/// </returns>
	public bool IsLicensed(bool asApplication)
	{
		// Only application mode is cached; plug-in mode checks again on every call.
		if (asApplication && _isLicensedAsApplication.HasValue)
		{
			return _isLicensedAsApplication.Value;
		}

		LicenseArgs args = new LicenseArgs(_transferCenterFeatureId);
		
		int transferCenterHash = 0;

		// Plug-in mode uses the check variant without a warning; application mode uses the one
		// that may warn.
		long licenseResult = (!asApplication)
			? AlmedexLicensing.CheckLormeNixSecurityWithoutWarning(args, string.Empty, ref transferCenterHash)
			: AlmedexLicensing.CheckLormeNixSecurity(args, string.Empty, ref transferCenterHash);

		// A zero result means not licensed.
		bool isLicensed = (licenseResult != 0);

		if (isLicensed)
		{
			// A non-zero result counts only if it equals the first value of a Random seeded with
			// the returned hash.
			Random rando = new Random(transferCenterHash);
			isLicensed = licenseResult == rando.Next();
		}

		if (asApplication)
		{
			_isLicensedAsApplication = isLicensed;
		}

		return isLicensed;
	}
}
