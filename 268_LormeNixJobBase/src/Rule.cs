using System;
using System.Xml.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.JobBase
{
    /// <summary>
    /// Defines the boundaries for a value range based on the license the values were associated with.
    /// </summary>
    [Serializable]
    public sealed class Rule<T> : XmlSerializableBase, IRule<T> where T : struct, IComparable<T>, IComparable
    {
        /// <summary>
        /// Special license code for values that are owned by LormeNix.
        /// </summary>
        public const int LormeNixUserCode = 1;
        /// <summary>
        /// Special license code for values that are owned by professional users or niche customers.
        /// </summary>
        public const int ProfessionalUserCode = 2;

        /// <summary>
        /// No check ties these together, so a minimum above the maximum, or a default outside the
        /// range, is kept as given.
        /// </summary>
        private T _minValue;
        private T _maxValue;
        private T _defaultValue;
        /// <summary>
        /// Zero, or any code other than 1 or 2, makes both IsLormeNixSetting and
        /// IsProfessionalSetting false.
        /// </summary>
        private int _licenseCode;

        /// <summary>
        /// The minimim value for this rule.
        /// </summary>
        public T MinimumValue
        {
            get { return _minValue; }
            set { _minValue = value; }
        }

        /// <summary>
        /// The maximum value for this rule.
        /// </summary>
        public T MaximumValue
        {
            get { return _maxValue; }
            set { _maxValue = value; }
        }

        /// <summary>
        /// The default value to use if one is not specified.
        /// </summary>
        public T DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        /// <summary>
        /// A code representing the license that owns the setting.
        /// </summary>
        public int LicenseCode
        {
            get { return _licenseCode; }
            set { _licenseCode = value; }
        }

        /// <summary>
        /// Does this rule belong to LormeNix.
        /// </summary>
        /// <remarks>LormeNix values DO NOT CHANGE! If you change any LormeNix values, you may get unexpected results, test thoroughly! 
        /// If you change a value that is the same for the factory value and the current license value, 
        /// the value will remain the same as the new LormeNix value!</remarks>
        public bool IsLormeNixSetting
        {
            // True only for code 1; the owner test compares the code exactly, with no ranges or
            // flags.
            get { return _licenseCode == LormeNixUserCode; }
        }

        /// <summary>
        /// Does this rule belong to a Professional customer.
        /// </summary>
        /// <remarks>You can edit these values because setting changes are important to them.</remarks>
        public bool IsProfessionalSetting
        {
            // True only for code 2; the two tests never both hold for one rule.
            get { return _licenseCode == ProfessionalUserCode; }
        }
    }
}
