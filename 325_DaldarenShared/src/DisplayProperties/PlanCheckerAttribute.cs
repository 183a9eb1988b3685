using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Marks whether a display property is offered to the plan checker (shown by default).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PlanCheckerAttribute : Attribute
    {
        public bool Show { get; set; } = true;
    }
}
