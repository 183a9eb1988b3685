/*
 * Marks a property with an include or exclude filter; EnumToDisplayTypeConverter reads it to
 * narrow the enum values it offers.
 */
using System;
using System.Collections;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class EnumToDisplayFilterAttribute : Attribute
    {
        /// <summary>
        /// Values are stored unchanged; the converter rejects any value not defined in the enum.
        /// </summary>
        public EnumToDisplayFilterAttribute(EnumToDisplayFilterType filterType, IEnumerable filterValues)
        {
            _filterType = filterType;
            _filterValues = filterValues;
        }

        public EnumToDisplayFilterType FilterType => _filterType;

        public IEnumerable FilterValues => _filterValues;

        private readonly EnumToDisplayFilterType _filterType;
        private readonly IEnumerable _filterValues;
    }
}
