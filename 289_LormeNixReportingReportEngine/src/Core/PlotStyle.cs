/*
 * Reads a chart's plot style from its XML definition: data label, output style, pie zero position,
 * fixed-size flag and four width-relative spacing sizes. FinalPass finishes the style and then,
 * once per instance, finds the enclosing chart. For pie and doughnut charts it overrides the
 * spacing through CreateOrUpdateSize. LayoutFinalPass resolves whichever spacing sizes exist,
 * including any that FinalPass created.
 */
using System;
using System.Xml;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
	/// <summary>
	/// Summary description for PlotStyle.
	/// </summary>
	[Serializable]
	internal class PlotStyle : ReportLink
	{
		DataLabel _dataLabel;			// DataLabels
		Style _style;			// Styles
		PieChartZeroPositionEnum _pieChartZero;
		bool _pieChartFixedSize;
		RSize _spaceBefore;
		RSize _spaceAfter;
		RSize _interSeriesGap;
		RSize _interCategoryGap;
		bool  _pieChartSpacingFixApplied;	// When true, the spacing of PieChart has been applied

		internal PlotStyle(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node) :
			base(reportDefinition, reportLink)
		{
			foreach (XmlNode xNode in node.ChildNodes)
			{
				if (xNode.NodeType != XmlNodeType.Element)
					continue;
				switch (xNode.Name)
				{
					case "DataLabel":
						_dataLabel = new DataLabel(reportDefinition, this, xNode);
						break;
					case "Style":
						_style = Style.GetOutputStyle(reportDefinition, this, xNode);
						break;
					case "PieChartZero":
						_pieChartZero = PieChartZeroPosition.GetStyle(xNode.InnerText, reportDefinition.Log);
						break;
					case "PieChartFixedSize":
						_pieChartFixedSize = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
						break;
					case "SpaceBefore":
						_spaceBefore = new RSize(reportDefinition, this, xNode, RelativeTo.Width);
						break;
					case "SpaceAfter":
						_spaceAfter = new RSize(reportDefinition, this, xNode, RelativeTo.Width);
						break;
					case "InterSeriesGap":
						_interSeriesGap = new RSize(reportDefinition, this, xNode, RelativeTo.Width);
						break;
					case "InterCategoryGap":
						_interCategoryGap = new RSize(reportDefinition, this, xNode, RelativeTo.Width);
						break;
                    // When this flag is read as true from the definition, FinalPass does not
                    // override the spacing, so a definition that carries it keeps its own spacing
                    // values.
                    case "PieChartSpacingFixApplied":
                        _pieChartSpacingFixApplied = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        break;
					default:
						OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, Resources.EngineResourceHelper.GetResourceString("RDLEngine_PlotStyle_UnknownElement"), xNode.Name));
						break;
				}
			}
		}

		internal DataLabel DataLabel
		{
			get { return _dataLabel; }
			set { _dataLabel = value; }
		}

		internal Style Style
		{
			get { return  _style; }
			set {  _style = value; }
		}

		internal PieChartZeroPositionEnum PieChartZero
		{
			get { return  _pieChartZero; }
			set {  _pieChartZero = value; }
		}

		internal bool PieChartFixedSize
		{
			get { return  _pieChartFixedSize; }
			set {  _pieChartFixedSize = value; }
		}

		internal RSize SpaceBefore
		{
			get { return  _spaceBefore; }
			set {  _spaceBefore = value; }
		}

		internal RSize SpaceAfter
		{
			get { return  _spaceAfter; }
			set {  _spaceAfter = value; }
		}

		internal RSize InterSeriesGap
		{
			get { return  _interSeriesGap; }
			set {  _interSeriesGap = value; }
		}

		internal RSize InterCategoryGap
		{
			get { return  _interCategoryGap; }
			set {  _interCategoryGap = value; }
		}

        internal bool PieChartSpacingFixApplied
        {
            get { return _pieChartSpacingFixApplied; }
            set { _pieChartSpacingFixApplied = value; }
        }

		internal override void FinalPass()
		{
			if (_style != null)
				_style.FinalPass();
			// The flag makes the override run at most once per instance. It is set even when there
			// is no Chart ancestor or the chart is neither pie nor doughnut.
			if (!this._pieChartSpacingFixApplied)
			{
				Chart c;
				if (this.TryGetAncestor<Chart>(out c))
				{
					// Pie and doughnut charts need different spacing settings than other charts.
					switch (c.Type)
					{
						// Example: for a pie chart, an existing SpaceBefore is updated to 5 points
						// and a missing InterCategoryGap is created at 13 points. InterSeriesGap
						// is left as defined.
						case ChartTypeEnum.Pie:
							CreateOrUpdateSize(5, ref this._spaceBefore);
							CreateOrUpdateSize(5, ref this._spaceAfter);
							CreateOrUpdateSize(13, ref this._interCategoryGap);
							break;
						// Doughnut charts get only the 5-point spacing before and after; their
						// category gap is kept.
						case ChartTypeEnum.Doughnut:
							CreateOrUpdateSize(5, ref this._spaceBefore);
							CreateOrUpdateSize(5, ref this._spaceAfter);
							break;
					}
				}
				this._pieChartSpacingFixApplied = true;
			}
			return;
		}

		internal override void LayoutFinalPass()
		{
			if (_spaceBefore != null)
				_spaceBefore.LayoutFinalPass();
			if (_spaceAfter != null)
				_spaceAfter.LayoutFinalPass();
			if (_interSeriesGap != null)
				_interSeriesGap.LayoutFinalPass();
			if (_interCategoryGap != null)
				_interCategoryGap.LayoutFinalPass();

			return;
		}

        /// <summary>
        /// Builds the size text from the point value and tries to update the existing RSize in
        /// place. If there was no RSize, or Update threw, it puts a new width-relative RSize in its
        /// place. The ref parameter lets that replacement reach the field.
        /// </summary>
        private void CreateOrUpdateSize(double sizeInPoints, ref RSize size)
        {
            string rs = RSize.Format(sizeInPoints, RSizeUnit.Points); 
            bool noSize = true;
            if (size != null)
            {
                try
                {
                    size.Update(rs);
                    noSize = false;
                }
                catch (Exception) { }
            }
            if (noSize)
                size = new RSize(this.OwnerReport, this, rs, RelativeTo.Width);
        }
	}
}
