using System;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    /// <summary>
    /// Marks a calendar view model property whose changes the screen watches (the selected work
    /// station, the business object filter and the property lists).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class MonitorAttribute : Attribute
    {
    }
}
