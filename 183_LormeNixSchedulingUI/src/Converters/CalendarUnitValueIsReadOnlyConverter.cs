/*
 * Multi-value converter deciding whether a calendar unit attribute is read-only. Its inputs are
 * the calendar's scheduling level, the attribute, the unit-size calculation type and a forcing
 * flag. A true flag makes the value read-only outright. Otherwise only the unit-size property is
 * judged: it is editable when the size is Overridden and the attribute's owner type fits the
 * scheduling level under IsCalendarUnitLevelOKForEditing. Other properties and malformed input
 * return DependencyProperty.UnsetValue.
 */
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using static LormeNix.Common.BusinessEntities.Metadata;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;

namespace LormeNix.Scheduling.UI.Converters
{
    public class CalendarUnitValueIsReadOnlyConverter : OneWayToTargetMultiValueConverter
    {
        #region Public Methods

        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // UnsetValue stays the result for wrong input shapes and for properties other than
            // unit size, so the binding falls back to its FallbackValue or default instead of
            // getting true or false.
            object returnValue = DependencyProperty.UnsetValue;

            if (values.Length == 4 && values[0] is BusinessObjectType && values[1] is SchedulingAttributesInfo && 
                values[2] is SchedulingUnitSizeCalculationType && values[3] is bool)
            {
                if (((bool)values[3]) == true)
                {
                    returnValue = true;
                }
                else
                {
                    var calendarSchedulingLevel = (BusinessObjectType)values[0];
                    var attributesInfo = (SchedulingAttributesInfo)values[1];
                    var unitSizeCalculationType = (SchedulingUnitSizeCalculationType)values[2];

                    // The property is resolved through MetadataParser from the attribute's object
                    // and property IDs, and the resolved Id is what gets compared with the
                    // unit-size constant.
                    var propertyID = MetadataParser.GetProperty(attributesInfo.MetaDataObjectID, attributesInfo.MetaDataPropertyID).Id;
                    if (propertyID == CalendarUnitBusinessPropertyUnitSize)
                    {
                        // Example: owner type Line, scheduling level Line and calculation
                        // Overridden give false (editable). The same attribute under level
                        // Facility, or with any calculation type other than Overridden, gives
                        // true.
                        if (unitSizeCalculationType == SchedulingUnitSizeCalculationType.Overridden &&
                            IsCalendarUnitLevelOKForEditing(attributesInfo.OwnerType, calendarSchedulingLevel))
                        {
                            returnValue = false;
                        }
                        else
                        {
                            returnValue = true;
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Maps an owner type to the scheduling levels at which it may be edited. Facility, Line,
        /// Job and ReservationGroup need an exact match. WorkStation and WorkStationType accept
        /// either member of that pair, and so do CalendarUnit and CalendarUnitType. Any other owner
        /// type is never editable.
        /// </summary>
        private bool IsCalendarUnitLevelOKForEditing(BusinessObjectType calendarUnitOwnerType, BusinessObjectType calendarSchedulingLevel)
        {
            bool isOKForEditing = false;

            switch (calendarUnitOwnerType)
            {
                case BusinessObjectType.Facility:
                    isOKForEditing = calendarSchedulingLevel == BusinessObjectType.Facility;
                    break;
                case BusinessObjectType.Line:
                    isOKForEditing = calendarSchedulingLevel == BusinessObjectType.Line;
                    break;
                case BusinessObjectType.WorkStationType:
                case BusinessObjectType.WorkStation:
                    isOKForEditing = calendarSchedulingLevel == BusinessObjectType.WorkStation || calendarSchedulingLevel == BusinessObjectType.WorkStationType;
                    break;
                case BusinessObjectType.CalendarUnit:
                case BusinessObjectType.CalendarUnitType:
                    isOKForEditing = calendarSchedulingLevel == BusinessObjectType.CalendarUnitType ||
                        calendarSchedulingLevel == BusinessObjectType.CalendarUnit;
                    break;
                case BusinessObjectType.Job:
                    isOKForEditing = calendarSchedulingLevel == BusinessObjectType.Job;
                    break;
                case BusinessObjectType.ReservationGroup:
                    isOKForEditing = calendarSchedulingLevel == BusinessObjectType.ReservationGroup;
                    break;
                default:
                    isOKForEditing = false;
                    break;
            }

            return isOKForEditing;
        }

        #endregion
    }
}
