/*
 * Converts a DOL value to and from a one-line summary for the property grid, in the form "Dry
 * Lumber: a Plate Grip: b", with " Plate Metal: c" added for expert users. Text typed into the
 * grid is split on the same labels, so the string both methods use must keep the exact label text.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Linq;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.BuildingCode.NorthAmerica.Loading;
using LormeNix.Infrastructure.Helpers;

namespace LormeNix.Engineering.DisplayProperties
{
    class DOLConverter : TypeConverter
    {
        /// <summary>
        /// These labels are both written by ConvertToString and used as split keys by
        /// CreateDOLFromString, so a change here changes both directions.
        /// </summary>
        private const string _dryLumber = "Dry Lumber:";
        private const string _plateGrip = "Plate Grip:";
        private const string _plateMetal = "Plate Metal:";

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
            if (destinationType == typeof(DOL))
            {
                return true;
            }
            else if (destinationType == typeof(String))       
            {
                return true;
		    }
			return base.CanConvertTo (context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
            // When value is a DOL, a DOL destination gets the value itself and every other destination type gets the summary string.
            if (value is DOL)
            {
                if (destinationType == typeof(DOL))
                {
                    return value;
                }
                DOL dol = (DOL)value;
                return ConvertToString(dol);
            }
			return base.ConvertTo (context, culture, value, destinationType);
		}

        /// <summary>
        /// Convert some text to an object
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(String))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is String)
            {
                return CreateDOLFromString((string)value);
            }
            return base.ConvertFrom(context, culture, value);
        }


        /// <summary>
        /// Convert from Design Specified Values to a friendly readable string for display
        /// </summary>
        private string ConvertToString(DOL input)
        {
            // Numbers are rounded to two places for display, so 1.156 is shown as 1.16.
            StringBuilder desc = new StringBuilder("");
            if (input != null)
            {
                desc.Append(string.Format("{0} {1} {2} {3}", _dryLumber, Math.Round(input.WoodDry, 2), _plateGrip, Math.Round(input.Nail, 2)));
            }
            bool enableExpertMode = ProfessionalLicense.IsExpertEngineeringUser;
            // Plate metal is shown only when the current user has the expert flag, matching the
            // control, which hides the plate-metal box for other users.
            if (enableExpertMode == true)
            {
                desc.Append(string.Format(" {0} {1}", _plateMetal, Math.Round(input.Plate, 2)));
            }
            string ret = desc.ToString();
            // The text is empty only when input is null and nothing was appended; in that case
            // "None" is shown.
            if (string.IsNullOrEmpty(ret))
            {
                ret = "None";
            }
            return ret;
        }

        /// <summary>
        /// Convert from a friendly text readable string to DOL
        /// </summary>
        private DOL CreateDOLFromString(string input)
        {
            // Fields that are missing or do not parse keep the values that the DOL constructor
            // gives them.
            DOL dol = new DOL();
            // Plate metal is split off first so the rest can be parsed as a pair. Example: "Dry
            // Lumber: 1.15 Plate Grip: 1.10 Plate Metal: 1.25" sets Plate to 1.25 and leaves "Dry
            // Lumber: 1.15 Plate Grip: 1.10 " for the next step.
            if (input.Contains(_plateMetal))
            {
                string[] parts = input.Split(new string[] { _plateMetal }, StringSplitOptions.None);
                if (parts.Length == 2)
                {
                    input = parts[0];
                    float f;
                    if (Single.TryParse(parts[1].Trim(), out f))
                    {
                        dol.Plate = f;
                    }
                }
            }
            if (input.Contains(_dryLumber))
            {
               // RemoveEmptyEntries drops the empty piece before the leading label, so "Dry
               // Lumber: 1.15 Plate Grip: 1.10" yields exactly two parts, " 1.15 " and " 1.10 ".
               // Any other count leaves both values unchanged. Parsing uses the current culture.
               string[] parts = input.Split(new string[] { _dryLumber, _plateGrip }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2)
                {
                    float drylum;
                    if (Single.TryParse(parts[0].Trim(), out drylum))
                    {
                        dol.WoodDry = drylum;
                    }
                    float plategrip;
                    if (Single.TryParse(parts[1].Trim(), out plategrip))
                    {
                        dol.Nail = plategrip;
                    }
                }
            }
            return dol;

        }


    }
}
