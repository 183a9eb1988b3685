using System;
using System.Linq;
using LormeNix.Common.BusinessEntities.ConditionalFormatting;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    /// <summary>
    /// The conditional formatting tab's commands: packets added, copied and removed in the set the
    /// calendar saves as its formatting XML; and whether other calendars use this one's attributes.
    /// </summary>
    public partial class ConfigureCalendarViewModel
    {
        /// <summary>
        /// The colour a new or re-typed colour packet starts with (opaque white, as the view and the
        /// packet's whole-control switch use).
        /// </summary>
        private const string DefaultFormattingColor = "#FFFFFFFF";

        /// <summary>
        /// Appends a packet over the assigned properties (a set is made where the calendar has
        /// none) and selects it.
        /// </summary>
        private void AddConditionalFormatting()
        {
            if (_conditionalFormattingSet == null)
            {
                ConditionalFormattingSet = new ConditionalFormattingSet(GetAvailableConditionalFormattingProperties());
            }

            var packet = new ConditionalFormattingPacket(_conditionalFormattingSet.AvailableBusinessProperties.ToList())
            {
                FormattingType = ConditionalFormattingType.TextColor,
                FormattingValue = DefaultFormattingColor
            };
            ConditionalFormattingPackets.Add(packet);
            SelectedFormattingPacket = packet;
            HasChanges = true;
        }

        /// <summary>
        /// Puts a copy of the packet (its filters copied) right after it and selects the copy.
        /// </summary>
        private void CopyConditionalFormatting(ConditionalFormattingPacket packet)
        {
            if (packet == null || ConditionalFormattingPackets == null)
            {
                return;
            }

            var copy = packet.GetCopy();
            ConditionalFormattingPackets.Insert(ConditionalFormattingPackets.IndexOf(packet) + 1, copy);
            SelectedFormattingPacket = copy;
            HasChanges = true;
        }

        private void RemoveConditionalFormatting(ConditionalFormattingPacket packet)
        {
            if (packet != null && ConditionalFormattingPackets != null && ConditionalFormattingPackets.Remove(packet))
            {
                HasChanges = true;
            }
        }

        /// <summary>
        /// A packet switched to a colour type starts with the default colour where it holds no colour.
        /// </summary>
        private void SetDefaultFormattingColor(ConditionalFormattingPacket packet)
        {
            if (packet != null
                && (packet.FormattingType == ConditionalFormattingType.TextColor || packet.FormattingType == ConditionalFormattingType.BackgroundColor)
                && (string.IsNullOrEmpty(packet.FormattingValue) || !packet.FormattingValue.StartsWith("#")))
            {
                packet.FormattingValue = DefaultFormattingColor;
            }
        }

        /// <summary>
        /// Whether another stored calendar's work order template or formatting names an attribute of
        /// the selected calendar (its attributes are named by the calendar's id).
        /// </summary>
        private bool IsOriginalAttributeUsedInOtherCalendar()
        {
            if (_selectedCloneCalendar == null)
            {
                return false;
            }

            string calendarId = _selectedCloneCalendar.Id.ToString();
            return _cachedCalendars.Where(calendar => calendar.Id != _selectedCloneCalendar.Id)
                                   .Any(calendar => (calendar.WorkOrderTemplate ?? string.Empty).IndexOf(calendarId, StringComparison.OrdinalIgnoreCase) >= 0
                                                    || (calendar.ConditionalFormatting ?? string.Empty).IndexOf(calendarId, StringComparison.OrdinalIgnoreCase) >= 0);
        }
    }
}
