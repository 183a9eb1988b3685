/*
 * Small XML helpers that return an empty string instead of null when a node or attribute is
 * missing. A parser turns a comma-separated list of invariant-culture numbers into Point pairs.
 */
using System.Xml;
using System.Collections.Generic;
using static LormeNix.Materials.Model.Shape;
using System.Globalization;

namespace LormeNix.Materials.ModelProvider
{
    internal static class XmlUtil
    {
        public static string GetValue(XmlNode rootNode, string nodeName)
        {
            var result = string.Empty;

            // nodeName is an XPath expression; only the first match's InnerText, which includes
            // the text of all its descendants, is returned.
            var node = rootNode.SelectSingleNode(nodeName);
            if (node != null)
                result = node.InnerText;

            return result;
        }

        public static string GetAttribute(XmlNode node, string attributeName)
        {
            var attribute = node.Attributes[attributeName];
            if (attribute != null)
                return attribute.Value;

            return string.Empty;
        }

        public static Point[] GetPoints(string buf, int count)
        {
            List<Point> pts = new List<Point>();
            if (!string.IsNullOrEmpty(buf))
            {
                // Only the first count*2 values are read; any extra values are ignored.
                var v = buf.Split(new char[] { ',' });
                // The i < v.Length - 1 test ensures each x has a y, so an odd trailing value is
                // dropped. For "1,2,3,4,5" with count 3, the loop reads (1,2) and (3,4).
                for (int i = 0; i < v.Length - 1 && i < count * 2; i += 2)
                {
                    // float.Parse throws on a value that is not a number, such as the empty entry
                    // between two adjacent commas.
                    float x = float.Parse(v[i], CultureInfo.InvariantCulture.NumberFormat);
                    float y = float.Parse(v[i + 1], CultureInfo.InvariantCulture.NumberFormat);
                    pts.Add(new Point(x, y));
                }
            }
            return pts.ToArray();
        }
    }
}
