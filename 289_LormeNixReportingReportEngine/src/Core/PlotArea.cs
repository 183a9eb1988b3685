/*
 * Parses a chart's plot area element, keeping an output style and a nested PlotStyle, and passes
 * the report's final and layout passes on to them.
 */
using System;
using System.Xml;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
	/// <summary>
	/// Summary description for PlotArea.
	/// </summary>
	[Serializable]
	internal class PlotArea : ReportLink
	{
		Style _style;			// Styles
		PlotStyle _plotStyle;		// PlotStyle
		internal PlotArea(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node) :
			base(reportDefinition, reportLink)
		{
			foreach (XmlNode xNode in node.ChildNodes)
			{
				if (xNode.NodeType != XmlNodeType.Element)
					continue;
				switch (xNode.Name)
				{
					case "Style":
						_style = Style.GetOutputStyle(reportDefinition, this, xNode);
						break;
					case "PlotStyle":
						_plotStyle = new PlotStyle(reportDefinition, this, xNode);
						break;
					// Unrecognized children are logged with their name and otherwise ignored; a
					// repeated Style or PlotStyle element replaces the earlier one.
					default:
						OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, Resources.EngineResourceHelper.GetResourceString("RDLEngine_PlotArea_UnknownElement") ,xNode.Name));
						break;
				}
			}
		}

		internal Style Style
		{
			get { return  _style; }
			set {  _style = value; }
		}

		internal PlotStyle PlotStyle
		{
			get { return  _plotStyle; }
			set {  _plotStyle = value; }
		}

		internal override void FinalPass()
		{
			if (_style != null)
				_style.FinalPass();
			if (_plotStyle != null)
				_plotStyle.FinalPass();

			return;
		}

		/// <summary>
		/// Only the plot style is visited in the layout pass; the style is handled in FinalPass
		/// alone.
		/// </summary>
		internal override void LayoutFinalPass()
		{
			if (_plotStyle != null)
				_plotStyle.LayoutFinalPass();

			return;
		}

	}
}
