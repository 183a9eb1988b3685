/*
 * Builds one EmbeddedValueList for each EmbeddedValueList child element of the node, keeping them
 * in document order. Each child's own constructor registers it with the owning report. FinalPass
 * then forwards to every child in that same order.
 */
using System;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;

using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
	///<summary>
	/// Defines a group of embedded value lists.
	///</summary>
	[Serializable]
	internal class EmbeddedValueLists : ReportLink
	{
		List<EmbeddedValueList> _items;	// array of embedded Valuelists

		internal EmbeddedValueLists(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node) 
            : base(reportDefinition, reportLink)
		{
			_items = new List<EmbeddedValueList>();

			foreach(XmlNode xNodeLoop in node.ChildNodes)
			{
				// Text, whitespace and comment nodes are skipped, so only elements are checked
				// against known names.
				if (xNodeLoop.NodeType != XmlNodeType.Element)
					continue;

				switch (xNodeLoop.Name)
				{
					case "EmbeddedValueList":
						EmbeddedValueList vList = new EmbeddedValueList(reportDefinition, this, xNodeLoop);
						_items.Add(vList);
						break;
					default:
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_EmbeddedValueLists_UnknownElement"), xNodeLoop.Name));
						break;
				}
			}
			// A group with no lists is logged at level 8; otherwise the list's spare capacity is
			// released.
			if (this._items.Count == 0)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_EmbeddedValueLists_RequiredElement"));
			else
				this._items.TrimExcess();
		}

		internal List<EmbeddedValueList> Items
		{
			get { return  _items; }
		}


		internal override void FinalPass()
		{
			foreach (EmbeddedValueList vList in this._items)
			{
				vList.FinalPass();			
			}
			return;
		}
	}
}
