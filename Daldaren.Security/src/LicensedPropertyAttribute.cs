// Part of Daldaren.Security, which no part of the suite holds; written from its callers with only
// the members they use.
using System;
using System.Linq;
using LormeNix.DisplayProperties;

namespace Daldaren.Security
{
    /// <summary>
    /// A setting that the licence must hold one of the options for: without it the setting is
    /// hidden and not edited.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class LicensedPropertyAttribute : ActivationAttribute
    {
        private readonly LicenseCategory[] _categories;

        public LicensedPropertyAttribute(LicenseCategory[] categories)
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

        public override bool IsPropertyLicensedBrowsable
        {
            get { return IsLicensed; }
        }

        public override bool IsPropertyClassLicensedBrowsable
        {
            get { return IsLicensed; }
        }

        public override bool IsPropertyClassLicensedReadonly
        {
            get { return !IsLicensed; }
        }
    }
}
