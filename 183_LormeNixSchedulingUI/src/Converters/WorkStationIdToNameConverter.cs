/*
 * Looks up a workstation's name from an id and a dictionary of workstations, returning an empty
 * string when the values don't fit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Scheduling.UI.Converters
{
    public class WorkStationIdToNameConverter : OneWayToTargetMultiValueConverter
    {
        #region Methods

        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string name = string.Empty;

            // Needs exactly two values: a Guid and a concrete Dictionary<Guid, WorkStation>. Any
            // other dictionary type fails the as cast and gives an empty name.
            if (values != null && values.Length == 2)
            {
                if (values[0] is Guid)
                {
                    var id = (Guid)values[0];
                    var dictionary = values[1] as Dictionary<Guid, WorkStation>;
                    if (dictionary != null)
                    {
                        WorkStation workStation;
                        // A missing id leaves workStation null, so the name stays empty.
                        dictionary.TryGetValue(id, out workStation);
                        if (workStation != null)
                        {
                            name = workStation.Name;
                        }
                    }
                }
            }

            return name;
        }

        #endregion
    }
}   
