using System;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// ChartData element.
    /// </summary>
    [Serializable]
    internal class DesignChartData : ObservableFacadeCollection<DesignChartSeries, ChartSeries>
    {
        /// <summary>
        /// Exposes each ChartSeries in the wrapped ChartData as an editable series wrapper.
        /// </summary>
        private ChartData _rdlChartData;

        private ChartTypeEnum _rdlChartType;

        #region Construction
        /// <summary>
        /// Constructor for ChartData.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="rdlChartData"></param>
        /// <param name="rdlChartType"></param>
        internal DesignChartData(BaseDesignItem parent, ChartData rdlChartData, ChartTypeEnum rdlChartType)
          : base("ChartData", parent, rdlChartData.Items)
        {
          _rdlChartData = rdlChartData;
          // The chart type is only stored here; item creation below does not pass it on to the
          // series.
          _rdlChartType = rdlChartType;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Create a Chart Data Point.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="rdlItem"></param>
        /// <returns></returns>
        protected internal override DesignChartSeries CreateItem(BaseDesignItem parent, ChartSeries rdlItem)
        {
          return new DesignChartSeries(parent, rdlItem);
        }

        #endregion
      }
}
