/*
 * Adds a WriteLine extension that appends text plus a line terminator to a StringBuilder.
 */
using System.Text;

namespace LormeNix.ProductionShared.Geometry
{
    static class Extensions
    {
        public static void WriteLine(this StringBuilder sb, string s)
        {
            sb.AppendLine(s);
        }
    }
}
