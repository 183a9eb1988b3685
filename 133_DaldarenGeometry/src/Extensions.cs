using System.Text;

namespace Daldaren.Geometry
{
    /// <summary>
    /// Lets StringBuilder be used where code writes text line by line, as with a text writer.
    /// </summary>
    internal static class Extensions
    {
        public static void WriteLine(this StringBuilder sb, string s)
        {
            sb.AppendLine(s);
        }
    }
}
