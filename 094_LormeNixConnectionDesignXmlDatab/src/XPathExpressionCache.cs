/*
 * Keeps one process-wide table of compiled XPath expressions, so a repeated query does not have to
 * be compiled again.
 */
using System;
using System.Xml.XPath;
using System.Xml;
using System.Collections;

namespace LormeNix.ConnectionDesign.XmlDatabase
{
	// This class caches the xpath string to very quickly query based on the same data.
	internal class XPathExpressionCache
	{
		static private Hashtable table;

		static XPathExpressionCache()
		{
			table = new Hashtable();
		}

		private XPathExpressionCache()
		{ }

		public static XPathExpression GetXPathExpression (XmlDocument xmlBase, string xpath, string query)
		{
			if (xmlBase == null)
			{
				throw new ArgumentNullException("No Xml");
			}
			if (xpath == null)
			{
				throw new ArgumentNullException("No xpath");
			}
			if (query == null)
			{
				throw new ArgumentNullException("No query string");
			}

			// The table is keyed on query alone, not on xpath, so a later call that reuses a query
			// string gets the expression compiled for the first xpath passed with it.
			object expr = table[query];

			if (expr == null)
			{
				// A malformed xpath throws here, and nothing is cached for it.
				expr = xmlBase.CreateNavigator().Compile(xpath);
				table.Add(query, expr);
			}

			return expr as XPathExpression;
		}
	}
}
