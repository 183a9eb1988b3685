/*
 * Lets a property grid edit a BearingPlateBeamStressPicker as text. ConvertFrom takes the typed
 * string and uses GetBearingPlateBeamStressPicker to find the picker the edited property holds
 * now. For "Varies" it copies that picker; otherwise it parses the text as a pressure in
 * DisplayStyle units and builds a new picker that keeps the current limits and descriptions. A
 * value outside the limits, or a missing current picker, raises NotSupportedException with a
 * message from CreateConversionMessage.
 */
#region Lormenix Usings
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;

using LormeNix.DisplayProperties;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Resources.Strings;
#endregion

namespace LormeNix.Engineering.BuildingCode.Display
{
   // The display property types of LormeNix.DisplayProperties.dll, not the namespace LormeNix.Engineering.DisplayProperties.
   using DisplayProperties = LormeNix.DisplayProperties;

   /// <summary>
   /// BearingPlateBeamStressPickerConverter
   /// </summary>
   internal class BearingPlateBeamStressPickerConverter : ExpandableObjectConverter
   {
      #region Utility
      [SuppressMessage("Microsoft.Design", "Ca1062", Justification = "Code is reviewed.")]
      private BearingPlateBeamStressPicker GetBearingPlateBeamStressPicker(ITypeDescriptorContext context)
      {
         Type contextType;
         // The owning object is the composite descriptor's Component when there is one; otherwise
         // it is the properties base found from the context.
         CompositePropertyDescriptor compDesc = context.PropertyDescriptor as CompositePropertyDescriptor;
         if (compDesc != null)
         {
            contextType = compDesc.Component.GetType();
         }
         else
         {
            contextType = DisplayTypeConverter.GetPropertiesBaseFromContext(context).GetType();
         }

         string sourcePropertyName = context.PropertyDescriptor.Name;
         // The property is found by reflection under the descriptor's name, so the owner type must
         // declare a public property with exactly that name, or GetValue below is called on null.
         PropertyInfo seamPropertyInfo = contextType.GetProperty(sourcePropertyName);

         object propertyValue;
         if (compDesc != null)
         {
            propertyValue = seamPropertyInfo.GetValue(compDesc.Component, null);
         }
         else
         {
            propertyValue = seamPropertyInfo.GetValue(DisplayTypeConverter.GetPropertiesBaseFromContext(context), null);
         }

         // A value of any other type gives null, which ConvertFrom treats as a failed conversion.
         return propertyValue as BearingPlateBeamStressPicker;
      }
      #endregion Utility

      /// <summary>CanConvertFrom</summary>
      override public bool CanConvertFrom(ITypeDescriptorContext context, Type t)
      {
         if (t == typeof(string))
         {
            return true;
         }
         return base.CanConvertFrom(context, t);
      }

      /// <summary>ConvertFrom</summary>
      override public object ConvertFrom(
         ITypeDescriptorContext context, CultureInfo info, object value)
      {
         if (value is string newValue)
         {
            BearingPlateBeamStressPicker basevalue = null;
            BearingPlateBeamStressPicker baseProps = GetBearingPlateBeamStressPicker(context);
            if (baseProps != null)
            {
               // The comparison ignores case, so "varies" also matches; the copy keeps the
               // picker's existing value.
               if (string.Compare(newValue, "Varies", true) == 0)
               {
                  basevalue = new BearingPlateBeamStressPicker(baseProps);
               }
               else
               {
                  // The text is read as a measurement expression in the current pressure display
                  // unit, so the result is compared with the limits in those terms.
                  float result = DisplayProperties.UnitDisplayTypes.MeasurementExpressionInterpreter<PressureMeasurementUnit>.InterpretStringExpression(newValue, DisplayStyle);

                  // Both bounds are inclusive: with MinValue 0 and MaxValue 100, 100 is accepted
                  // and 100.5 is rejected.
                  if (result >= baseProps.MinValue && result <= baseProps.MaxValue)
                  {
                     // Only the value is new; limits, change callback and the three descriptions
                     // are carried over from the current picker.
                     basevalue = new BearingPlateBeamStressPicker(result,
                        baseProps.MinValue,
                        baseProps.MaxValue,
                        baseProps.BeamStressValueChanged,
                        baseProps.BearingPlateBeamSCLDescription,
                        baseProps.BearingPlateBeamDimensionDescription,
                        baseProps.BearingPlateBeamUDMDescription);
                  }
               }
            }
            if (basevalue == null)
            {
               // Reached for out-of-range input and also when no current picker was found; in the
               // latter case the message is empty.
               throw new NotSupportedException(this.CreateConversionMessage(baseProps, newValue));
            }
            return basevalue;
         }
         return base.ConvertFrom(context, info, value);
      }

      /// <summary>
      /// ExternalUnitType to use when displaying an ExternalUnitOfMeasure.
      /// </summary>
      public static string ExternalUnitType => "PressureExtra001";
      /// <summary>
      /// ExternalUnit to use when displaying required values.
      /// </summary>
      [SuppressMessage("Microsoft.Design", "CA1062: Contains probable non-NULL reference in invocation.", Justification = "Code is reviewed.")]
      public static ExternalUnit<PressureMeasurementUnit> DisplayStyle => LormeNix.Settings.ApplicationDisplaySettings.DisplayUnits.GetExternalUnit<PressureMeasurementUnit>(ExternalUnitType);
      #region Utility
      private string CreateConversionMessage(BearingPlateBeamStressPicker baseProps, string newValue)
      {
         if (baseProps != null)
         {
            // The unit-symbol hint makes the echoed value and both limits show their unit, e.g. a
            // number followed by its pressure symbol.
            ExternalUnit<PressureMeasurementUnit> pressureFormat = (new UnitFormatHint<PressureMeasurementUnit>() { UnitDisplayFormat = DisplayFormat.ValueWithMeasurementUnitSymbol }).ApplyHints(DisplayStyle);
            // The input is read again with the unit symbol hint so the echoed value is formatted the
            // same way as the limits.
            string strValue = UnitsAPI.ConvertToExternal<PressureMeasurementUnit, float>(DisplayProperties.UnitDisplayTypes.MeasurementExpressionInterpreter<PressureMeasurementUnit>.InterpretStringExpression(newValue, pressureFormat), pressureFormat);
            string strMin = UnitsAPI.ConvertToExternal<PressureMeasurementUnit, float>(baseProps.MinValue, pressureFormat);
            string strMax = UnitsAPI.ConvertToExternal<PressureMeasurementUnit, float>(baseProps.MaxValue, pressureFormat);
            // The resource text receives the value, the minimum and the maximum, in that order.
            return string.Format(Strings.Text(PropertyStrings.DisplayProps_OutOfRange), strValue, strMin, strMax);
         }
         // Without a current picker there are no limits to report.
         return string.Empty;
      }
      #endregion Utility
   }
}
