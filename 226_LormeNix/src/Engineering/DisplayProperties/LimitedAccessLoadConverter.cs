/*
 * Maps a limited-access load setting between the int stored in the property and the description
 * shown in the grid. The descriptions come from LoadingIniUtilsNA once per converter instance and
 * are kept in _choices. The stored int is the position of a description in that list. The standard
 * values are the indices themselves, so the grid shows each index through ConvertTo as its
 * description.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using LormeNix.Infrastructure.Helpers;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.BuildingCode.NorthAmerica.Loading;

namespace LormeNix.Engineering.DisplayProperties
{
    class LimitedAccessLoadConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(int))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                string temp = ((string)value);
                return ConvertToLimitedAccessInt(context, temp);
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value is int)
            {
                int temp = (int)value;
                return ConvertToLimitedAccessString(context, temp);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
        /// <summary>
        /// Loaded lazily by whichever method runs first, so each method checks and fills it before
        /// use.
        /// </summary>
        string[] _choices;

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (_choices == null)
            {
                _choices = LoadingIniUtilsNA.GetLimitedAccessLoadDescriptions();
            }
            // If there are three descriptions, the offered values are 0, 1 and 2, which ConvertTo
            // turns back into the text.
            int[] choiceIndex = new int[_choices.Length];
            for (int i = 0; i < _choices.Length; i++)
            {
                choiceIndex[i] = i;
            }

            StandardValuesCollection svc = new StandardValuesCollection(choiceIndex);

            return svc;
        }

        private int ConvertToLimitedAccessInt(ITypeDescriptorContext context, string s)
        {
            if (_choices == null)
            {
                _choices = LoadingIniUtilsNA.GetLimitedAccessLoadDescriptions();
            }

            for (int i = 0; i < _choices.Length; i++)
            {
                // String.Compare with no options is case-sensitive and uses the current culture,
                // so the text must match a description exactly.
                if (String.Compare(s, _choices[i]) == 0)
                {
                    return i;
                }
            }
            // Text that matches no description maps to index 0.
            return 0;
        }

        private string ConvertToLimitedAccessString(ITypeDescriptorContext context, int i)
        {
            if (_choices == null)
            {
                _choices = LoadingIniUtilsNA.GetLimitedAccessLoadDescriptions();
            }
            // The stored int is used directly as a list index, so it must lie between 0 and the
            // number of descriptions minus one.
            return _choices[i];
        }

    }
}
