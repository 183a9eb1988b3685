/*
 * Maps a workstation id to a brush built from that workstation's DisplayColor through
 * StringToBrushConverter. It falls back to a new transparent brush when the inputs, the lookup or
 * the conversion don't fit.
 */
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.Utilities.UI.Converters;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace LormeNix.Scheduling.UI.Converters
{
    public class WorkStationtoBrushConverter : OneWayToTargetMultiValueConverter
    {
        #region Methods

        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            //Declaration
            var brush = new SolidColorBrush(Colors.Transparent);

            //Validation Rules
            if (values != null && values.Length == 2 && (values[0] is System.Guid && values[1] is Dictionary<Guid, WorkStation>))
            {
                //Implementation
                var workstationID = new System.Guid(values[0].ToString());
                // The Guid is rebuilt from its string form, which gives the same value. An id
                // absent from the dictionary leaves workStation null and keeps the transparent
                // brush.
                WorkStation workStation;
                (values[1] as Dictionary<Guid, WorkStation>).TryGetValue(workstationID, out workStation);
                if (workStation != null)
                {
                    // DisplayColor goes through a new StringToBrushConverter with an empty
                    // parameter and the current culture.
                    object result =
                        new StringToBrushConverter().Convert(
                                            workStation.DisplayColor,
                                            typeof(object),
                                            string.Empty,
                                            System.Globalization.CultureInfo.CurrentCulture);
                    // Only a SolidColorBrush is accepted; any other result keeps the transparent
                    // fallback.
                    var resultFinal = result as SolidColorBrush;
                    if (resultFinal != null)
                    {
                        brush = resultFinal;
                    }
                }

            }

            return brush;
        }

        #endregion
    }
}
