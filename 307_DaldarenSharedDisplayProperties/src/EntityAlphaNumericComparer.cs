using System;
using System.Collections;
using System.Text.RegularExpressions;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Orders picker rows by their entity's text, the runs of digits in it by their number
    /// ("C2" before "C10").
    /// </summary>
    public class EntityAlphaNumericComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            string[] left = Regex.Split(Text(x), "([0-9]+)");
            string[] right = Regex.Split(Text(y), "([0-9]+)");
            for (int i = 0; i < Math.Min(left.Length, right.Length); i++)
            {
                int result = i % 2 == 1 && left[i].Length < 10 && right[i].Length < 10
                    ? long.Parse(left[i]).CompareTo(long.Parse(right[i]))
                    : string.Compare(left[i], right[i], StringComparison.CurrentCultureIgnoreCase);
                if (result != 0)
                    return result;
            }
            return left.Length.CompareTo(right.Length);
        }

        private static string Text(object node)
        {
            return (node as StringPickerNode)?.str ?? node?.ToString() ?? string.Empty;
        }
    }
}
