/*
 * Wraps an RDL ChartGridLines for the designer, creating a Style child when it is missing and
 * exposing the visibility flag plus shortcuts to the style's border colour, style and width
 * defaults. The ShowGridLines setter writes straight through to the RDL object and notifies only
 * on change. ToXml writes just the inner content, ShowGridLines and then the style, without an
 * enclosing element of its own, and ToString returns a localized visible or hidden text.
 */
using System;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
      /// ChartGridLines element.
      /// </summary>
      [Serializable]
      public class DesignChartGridLines : BaseDesignItem
      {
        private ChartGridLines _rdlChartGridLines;

        private DesignStyle _style;

        #region Construction
        /// <summary>
        /// Constructor for ChartGridLines.
        /// </summary>
        /// <param name="rdlChartGridLines"></param>
        internal DesignChartGridLines(BaseDesignItem parent, ChartGridLines rdlChartGridLines)
          : base(parent, rdlChartGridLines)
        {
          _rdlChartGridLines = rdlChartGridLines;

          //Create Style element, if it does not exist.
          if (_rdlChartGridLines.Style == null)
          {
            // Stored on the RDL object so the facade style and the serialized model share one
            // instance.
            _rdlChartGridLines.Style = CreateRDLStyle();
          }
          _style = new DesignStyle(this, _rdlChartGridLines.Style);
        }
        #endregion

        /// <summary>
        /// ShowGridLines - A boolean indicating whether the gridLines are displayed.
        /// </summary>
        public bool ShowGridLines
        {
          get { return _rdlChartGridLines.ShowGridLines; }
          set
          {
            if (_rdlChartGridLines.ShowGridLines != value)
            {
              _rdlChartGridLines.ShowGridLines = value;
              OnPropertyChanged("ShowGridLines");
            }
          }
        }

        /// <summary>
        /// Style - Style of the DesignGridLines.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public DesignStyle GridLineStyle
        {
          get { return _style; }
        }

        /// <summary>
        /// Grid line colour is the style's border colour default expression; the next two
        /// properties do the same for border style and border width.
        /// </summary>
        public DesignExpression ChartGridLinesColor
        {
          get { return _style.BorderColor.Default; }
        }

        public DesignExpression ChartGridLinesLineStyle
        {
          get { return _style.BorderStyle.Default; }
        }

        public DesignExpression ChartGridLinesWidth
        {
          get { return _style.BorderWidth.Default; }
        }

        /// <summary>
        /// IsPopulated.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
          get
          {
            // Counts as populated when the style has content or the lines are shown; a hidden grid
            // with an empty style is treated as unpopulated.
            return _style.IsPopulated || _rdlChartGridLines.ShowGridLines;
          }
        }

        /// <summary>
        /// ChartGridLines output xml.
        /// </summary>
        /// <param name="writer"></param>
        internal override void ToXml(XmlWriter writer)
        {
          // Writes the flag first and then the style, into whatever element the caller has already
          // opened.
          RdlPersistenceHelper.Serialize(writer, "ShowGridLines", _rdlChartGridLines.ShowGridLines);
          RdlPersistenceHelper.Serialize(writer, _style);
        }

        public override string ToString()
        {
            // Chooses the hidden text when ShowGridLines is false and the visible text otherwise.
            if (!ShowGridLines)
                return ReportingResourceHelper.GetResourceString("DesignerModel_DesignChartGridLines_ShowGridLinesHidden");
            else
                return ReportingResourceHelper.GetResourceString("DesignerModel_DesignChartGridLines_ShowGridLinesVisible");
        }
     }
}
