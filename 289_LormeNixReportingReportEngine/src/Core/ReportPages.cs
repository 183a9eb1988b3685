/*
 * Parses the ReportPages element into a list of ReportPage definitions, skipping non-element nodes
 * and logging unknown children, then forwards FinalPass to each page in order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
	public class ReportPages : ReportLink
	{
		List<ReportPage> _items;		// required
		
		internal ReportPages(ReportDefn reportDefinition, ReportLink reportLink, System.Xml.XmlNode node) : base(reportDefinition, reportLink)
		{
			_items = new List<ReportPage>();

			// Loop thru all the child nodes
			if (node != null)
			{
				foreach (XmlNode xNode in node.ChildNodes)
				{
					if (xNode.NodeType != XmlNodeType.Element)
						continue;

					ReportPage rp;
					switch (xNode.Name)
					{
						case "ReportPage":
							rp = new ReportPage(reportDefinition, this, xNode);
							break;
						default:
							rp = null;		// don't know this element
							OwnerReport.Log.LogError(LogLevel.Error, String.Format(System.Globalization.CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ReportPage_UnknownElement"), xNode.Name));
							break;
					}
					if (rp != null)
						_items.Add(rp);
				}

				// Zero pages is logged as an invalid definition; Items then stays empty, though
				// the page getters read Items[0] for subreports. A null node leaves the list empty
				// with no error logged.
				if (_items.Count == 0)
				{
					if (OwnerReport != null)
					{
						OwnerReport.Log.LogError(ErrorCode.rsInvalidReportDefinition, EngineResourceHelper.GetResourceString("RDLEngine_ReportPage_RequiredElement"));
					}
					return;
				}

				_items.TrimExcess();
			}
		}
		
		internal List<ReportPage> Items
		{
			get { return _items; }
		}

		internal override void FinalPass()
		{			
			foreach (ReportPage rp in _items)
			{
				rp.FinalPass();
			}
		}
	}
}
