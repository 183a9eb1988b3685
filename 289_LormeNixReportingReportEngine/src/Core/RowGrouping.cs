/*
 * Builds a row grouping from its XML node: a required Width, an optional DynamicRows and an
 * optional StaticRows, each built from the matching child element with this object as its parent.
 * Unknown elements and a missing width are logged, not thrown. The final-pass methods then pass
 * control on to whichever children exist.
 */
using LormeNix.Reporting.ReportEngine.Resources;
using System;
using System.Globalization;
using System.Xml;

namespace LormeNix.Reporting.ReportEngine.Core
{
	[Serializable]
	internal class RowGrouping : ReportLink
	{
		private RSize _width;

		private DynamicRows _dynamicRows;

		private StaticRows _staticRows;

		internal RSize Width
		{
			get
			{
				return _width;
			}
			set
			{
				_width = value;
			}
		}

		internal DynamicRows DynamicRows
		{
			get
			{
				return _dynamicRows;
			}
			set
			{
				_dynamicRows = value;
			}
		}

		internal StaticRows StaticRows
		{
			get
			{
				return _staticRows;
			}
			set
			{
				_staticRows = value;
			}
		}

		/// <summary>
		/// Comes only from the dynamic rows' grouping, so static rows never affect it. The result
		/// is null when there are no dynamic rows.
		/// </summary>
		internal PageBreakVisibility PageBreakAtEnd
		{
			get
			{
				if (_dynamicRows != null)
				{
					return _dynamicRows.Grouping.PageBreakAtEnd;
				}
				return null;
			}
		}

		internal RowGrouping(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node)
			: base(reportDefinition, reportLink)
		{
			// Child nodes that are not elements, such as comments and whitespace, are skipped. If
			// an element appears twice, the later one replaces the earlier.
			foreach (XmlNode childNode in node.ChildNodes)
			{
				if (childNode.NodeType != XmlNodeType.Element)
				{
					continue;
				}
				switch (childNode.Name)
				{
				case "Width":
					_width = new RSize(reportDefinition, this, childNode, RelativeTo.Width);
					break;
				case "DynamicRows":
					_dynamicRows = new DynamicRows(reportDefinition, this, childNode);
					break;
				case "StaticRows":
					_staticRows = new StaticRows(reportDefinition, this, childNode);
					break;
				default:
					OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_RowGrouping_UnknownElement"), childNode.Name));
					break;
				}
			}
			// Construction still finishes after this error, so Width can stay null.
			if (_width == null)
			{
				OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_RowGrouping_RequiredElement"));
			}
		}

		/// <summary>
		/// Width takes no part here; it is resolved only in LayoutFinalPass.
		/// </summary>
		internal override void FinalPass()
		{
			_dynamicRows?.FinalPass();
			_staticRows?.FinalPass();
		}

		internal override void LayoutFinalPass()
		{
			_width?.LayoutFinalPass();
			_dynamicRows?.LayoutFinalPass();
			_staticRows?.LayoutFinalPass();
		}
	}
}
