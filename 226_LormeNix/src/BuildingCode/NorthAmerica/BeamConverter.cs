/*
 * Formats a collection of Stress values as one display string for a property grid. When every
 * entry has the same Value, the first entry is formatted through StressConverter, and when any
 * entry differs the text "Varies" is returned. Values that are not a Stress collection are looked
 * up through the context's selected instances instead, and anything else falls back to
 * ExpandableObjectConverter.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.NorthAmerica;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.BuildingCode.NorthAmerica;
using LormeNix.DisplayProperties.Defaults;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.BuildingCode;

namespace LormeNix.BuildingCode.NorthAmerica
{
    public class BeamConverter : ExpandableObjectConverter
    {
        #region public properties

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destType)
        {
            // When the value is not a Stress sequence, the sequence is fetched from the selected
            // objects in context.Instance. Only the first instance that yields a DisplayArray of
            // Stress decides the result, because both branches below return.
            if (!(value is IEnumerable < Stress >))
            {
                if (context.Instance is System.Array)
                {
                    foreach (System.Object instance in (System.Array)context.Instance)
                    {
                        DisplayArray<BuildingCodePropertiesNA, Stress> displayArrayFromContext = DisplayTypeConverter.GetValueFromContext((DisplayPropertiesBase)instance, context) as DisplayArray<BuildingCodePropertiesNA, Stress>;
                        if (displayArrayFromContext != null)
                        {
                            IEnumerable<Stress> displayArray = displayArrayFromContext as IEnumerable<Stress>;

                            Stress assignment = null;
                            if (displayArray != null)
                            {
                                foreach (Stress stress in displayArray)
                                {
                                    if (assignment == null)
                                        assignment = stress;
                                    else
                                    {
                                        // Any mismatch with the first entry ends the scan: for
                                        // example, Values 5, 5, 7 return "Varies" at the third
                                        // item.
                                        if (assignment.Value != stress.Value)
                                            return "Varies";
                                    }
                                }
                                return (new StressConverter()).ConvertTo(assignment, destType);
                            }
                            else
                            {
                                // Here the display array is not a Stress sequence, so assignment
                                // is still null and a zero Stress is formatted.
                                if (assignment == null)
                                    assignment = new Stress(0, 0, 0);

                                return (new StressConverter()).ConvertTo(assignment, destType);
                            }
                        }
                    }
                }
                return base.ConvertTo(context, culture, value, destType);
            }


            IEnumerable<Stress> listStress = value as IEnumerable<Stress>;
            Stress length = null;

            // The first entry becomes the reference and is also compared with itself, so a
            // one-entry list formats that entry.
            foreach (Stress stress in listStress)
            {
                if (length == null)
                    length = stress;
                if (length.Value != stress.Value)
                    return "Varies";
            }

            // An empty list is formatted as a zero Stress instead of being handed on as null.
            if (length == null)
                length = new Stress(0, 0, 0);
            
            return (new StressConverter()).ConvertTo(length, destType);
        }
        #endregion
    }
}
