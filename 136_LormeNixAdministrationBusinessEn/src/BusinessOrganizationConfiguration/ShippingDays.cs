namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
    using System;

    /// <summary>
    /// Represents an bitwise enum with the shipping days.
    /// </summary>
    [Flags]
    public enum ShippingDays
    {
        /// <summary>
        /// Represents no days allowed.
        /// </summary>
        NoDays = 0,

        /// <summary>
        /// Represents Sunday/DayOfWeek.Sunday.
        /// </summary>
        Sunday = 1,

        /// <summary>
        /// Represents Monday/DayOfWeek.Monday.
        /// </summary>
        Monday = 2,

        /// <summary>
        /// Represents Tuesday/DayOfWeek.Tuesday.
        /// </summary>
        Tuesday = 4,

        /// <summary>
        /// Represents Wednesday/DayOfWeek.Wednesday.
        /// </summary>
        Wednesday = 8,

        /// <summary>
        /// Represents Thursday/DayOfWeek.Thursday.
        /// </summary>
        Thursday = 16,

        /// <summary>
        /// Represents Friday/DayOfWeek.Friday.
        /// </summary>
        Friday = 32,

        /// <summary>
        /// Represents Saturday/DayOfWeek.Saturday.
        /// </summary>
        Saturday = 64,

        /// <summary>
        /// Represents Weekdays - Monday thru Friday.
        /// </summary>
        Weekdays = Monday | Tuesday | Wednesday | Thursday | Friday,

        /// <summary>
        /// Represents Weekend - Saturday and Sunday
        /// </summary>
        Weekend = Sunday | Saturday,

        /// <summary>
        /// Represents and every day.
        /// </summary>
        EveryDay = Sunday | Monday | Tuesday | Wednesday | Thursday | Friday | Saturday
    }
}
