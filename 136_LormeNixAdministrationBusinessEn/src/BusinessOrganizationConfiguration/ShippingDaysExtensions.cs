namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
    using System;

    /// <summary>
    /// Provides a set of methods which will return value related to the 
    /// ShippingDays class.
    /// </summary>
    public static class ShippingDaysExtensions
    {
        /// <summary>
        /// Converts the day of the week into a <see cref="ShippingDays"/> value.
        /// </summary>
        /// <param name="dayOfWeek">
        /// The DayOfWeek present.
        /// </param>
        /// <returns>The <see cref="ShippingDays"/> value.</returns>
        public static ShippingDays ConvertToShippingDays(this DayOfWeek dayOfWeek)
        {
            // Each DayOfWeek maps to one bit: Sunday (0) gives 1, Wednesday (3) gives 1 << 3 = 8,
            // Saturday (6) gives 64. This matches the values declared in ShippingDays.
            return (ShippingDays)((int)1 << (int)dayOfWeek);
        }

        /// <summary>
        /// Determines is the <see cref="ShippingDays"/> contains the given <see cref="DayOfWeek"/>.
        /// </summary>
        /// <param name="shippingDays">The shipping day to check against.</param>
        /// <param name="dayOfWeek">The day of the week.</param>
        /// <returns>True if the ShippingDay contains the day of week.</returns>
        public static bool Contains(this ShippingDays shippingDays, DayOfWeek dayOfWeek)
        {
            // dayOfWeek is converted to a single-bit flag so that it can be masked against a
            // combined value such as Weekdays.
            var shippingDay = dayOfWeek.ConvertToShippingDays();
            // The test is true only when that one bit is set. NoDays contains no day, and EveryDay
            // (127) contains every day.
            return (shippingDays & shippingDay) == shippingDay;
        }
    }
}
