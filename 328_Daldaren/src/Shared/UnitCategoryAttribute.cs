using System;

namespace Daldaren.Shared
{
    /// <summary>
    /// Names the quantity category (length, angle, …) of a member of Units.Type; Units builds its
    /// type-to-category lookup from these.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class UnitCategoryAttribute : Attribute
    {
        public UnitCategoryAttribute(Units.Category categoryName)
        {
            CategoryName = categoryName;
        }

        public Units.Category CategoryName { get; private set; }
    }
}
