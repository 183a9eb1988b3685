using System.Globalization;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A cost in the property grid, shown in the current culture's currency.
    /// </summary>
    public class DisplayCost
    {
        public DisplayCost(float value)
        {
            Value = value;
        }

        public float Value { get; }

        public override string ToString()
        {
            return Value.ToString("C", CultureInfo.CurrentCulture);
        }
    }

    /// <summary>
    /// A post's end cut in the property grid: Selected holds the PostEndCondition's value, and
    /// the grid shows that value's name.
    /// </summary>
    public class PostEndConditionDisplay
    {
        public int Selected { get; set; }

        public override string ToString()
        {
            return new EnumPicker((PostEndCondition)Selected).ToString();
        }
    }
}
