/*
 * Converts a grading method between the integer value of StructuralGroupValues and its localized
 * display text from the Resources class, for use in a property grid. ConvertFrom maps a string to
 * the boxed int of the matching enum member, and ConvertTo maps an int back to the matching
 * resource string, so the seven named methods round-trip: the MSR text becomes (int)MSR, and
 * (int)MSR becomes the MSR text again.
 */
using LormeNix.EngineeringProperties.NorthAmerica.Properties;
using System;
using System.ComponentModel;
using System.Globalization;

namespace LormeNix.EngineeringProperties.NorthAmerica.TypeConverters
{
    /// <summary> Converts Grading Method into strings in the property grid
    /// </summary>
    public class GradingMethodTypeConverter : TypeConverter
    {
        #region TypeConverter Overrides
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Strings are compared for exact equality with each resource text in turn; any other
        /// string, including the Undefined text, falls through to UNDEF. The result is a boxed int,
        /// not the enum, and the culture argument is not used.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                string sReadValue = (string)value;
                if (sReadValue == Resources.GradingMethod_VisuallyGraded)
                {
                    return (int)StructuralGroupValues.VISUALLYGRADED;
                }
                if (sReadValue == Resources.GradingMethod_MSR)
                {
                    return (int)StructuralGroupValues.MSR;
                }
                if (sReadValue == Resources.GradingMethod_MEL)
                {
                    return (int)StructuralGroupValues.MEL;
                }
                if (sReadValue == Resources.GradingMethod_LVL)
                {
                    return (int)StructuralGroupValues.LVL;
                }
                if (sReadValue == Resources.GradingMethod_LSL)
                {
                    return (int)StructuralGroupValues.LSL;
                }
                if (sReadValue == Resources.GradingMethod_PSL)
                {
                    return (int)StructuralGroupValues.PSL;
                }
                if (sReadValue == Resources.GradingMethod_Glulam)
                {
                    return (int)StructuralGroupValues.GLULAM;
                }
                return (int)StructuralGroupValues.UNDEF;
            }
            // Non-string values go to the base TypeConverter, which does not handle them and
            // raises NotSupportedException.
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only a boxed int is handled here; a boxed StructuralGroupValues fails the int test
            // and goes to the base converter. Any int without its own case, such as UNDEF or an
            // out-of-range number, yields the Undefined text.
            if (destinationType == typeof(string) && value is int)
            {
                StructuralGroupValues grading = (StructuralGroupValues)value;
                switch (grading)
                {
                    case StructuralGroupValues.VISUALLYGRADED:
                        return Resources.GradingMethod_VisuallyGraded;

                    case StructuralGroupValues.MSR:
                        return Resources.GradingMethod_MSR;

                    case StructuralGroupValues.MEL:
                        return Resources.GradingMethod_MEL;

                    case StructuralGroupValues.LVL:
                        return Resources.GradingMethod_LVL;

                    case StructuralGroupValues.LSL:
                        return Resources.GradingMethod_LSL;

                    case StructuralGroupValues.PSL:
                        return Resources.GradingMethod_PSL;

                    case StructuralGroupValues.GLULAM:
                        return Resources.GradingMethod_Glulam;

                    default:
                        return Resources.GradingMethod_Undefined;
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
        #endregion
    }
}
