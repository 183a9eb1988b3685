using System;
using System.Linq;
using Daldaren.Security;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Shows a setting only while the licence holds one of the options; shown, it may be edited.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class BrowsableByActivationAttribute : ActivationAttribute
	{
		private readonly LicenseCategory[] _categories;

		public BrowsableByActivationAttribute(params LicenseCategory[] categories)
		{
			_categories = categories ?? new LicenseCategory[0];
		}

		private bool IsLicensed
		{
			get { return _categories.Any(SecurityChecker.IsOptionSelected); }
		}

		public override bool IsPropertyLicensedForEdit
		{
			get { return IsLicensed; }
		}

		public override bool IsPropertyClassLicensedBrowsable
		{
			get { return IsLicensed; }
		}

		public override bool IsPropertyClassLicensedReadonly
		{
			get { return false; }
		}

		public override bool IsPropertyLicensedBrowsable
		{
			get { return IsLicensed; }
		}
	}
}
