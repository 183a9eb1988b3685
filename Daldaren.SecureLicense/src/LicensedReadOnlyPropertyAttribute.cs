// Part of Daldaren.SecureLicense, which no part of the suite holds; written from its callers with
// only the members they use.
using System;
using System.Linq;
using Daldaren.Security;
using LormeNix.DisplayProperties;

namespace Daldaren.SecureLicense
{
    /// <summary>
    /// Makes settings read-only unless the licence holds one of the options: they stay shown, and
    /// are edited only with the licence.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class LicensedReadOnlyPropertyAttribute : ActivationAttribute
    {
        private readonly LicenseCategory[] _categories;

        public LicensedReadOnlyPropertyAttribute(LicenseCategory category) : this(new[] { category })
        {
        }

        public LicensedReadOnlyPropertyAttribute(LicenseCategory[] categories)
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
            get { return true; }
        }

        public override bool IsPropertyClassLicensedReadonly
        {
            get { return !IsLicensed; }
        }
    }
}
