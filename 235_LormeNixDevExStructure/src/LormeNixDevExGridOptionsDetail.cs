/*
 * Wraps DevExpress GridOptionsDetail, the master-detail settings of a grid view, around either an
 * existing options object or a newly created one. The detail expand button mode is mapped to a
 * LormeNix enum.
 */
using DevExpress.XtraGrid.Views.Grid;
using LormeNix.DevEx.Structure.Enums;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExGridOptionsDetail
    {
        private GridOptionsDetail _wrappedGridOptioonDetail;

        /// <summary>
        /// Internal, giving code in this assembly the raw DevExpress options object.
        /// </summary>
        internal GridOptionsDetail WrappedGridOptioonDetail
        {
            get { return _wrappedGridOptioonDetail; }
        }

        public LormeNixDevExGridOptionsDetail(GridOptionsDetail detail)
        {
            _wrappedGridOptioonDetail = detail;
        }

        /// <summary>
        /// Creates a standalone GridOptionsDetail that this class does not attach to any view.
        /// </summary>
        public LormeNixDevExGridOptionsDetail()
        {
            _wrappedGridOptioonDetail = new GridOptionsDetail();
        }

        public bool EnableMasterViewMode
        {
            get { return _wrappedGridOptioonDetail.EnableMasterViewMode; }
            set { _wrappedGridOptioonDetail.EnableMasterViewMode = value; }
        }

        public bool ShowDetailTabs
        {
            get { return _wrappedGridOptioonDetail.ShowDetailTabs; }
            set { _wrappedGridOptioonDetail.ShowDetailTabs = value; }
        }

        /// <summary>
        /// Converted in both directions by DetailExpandButtonModeEnumConverter.
        /// </summary>
        public LormeNixDevExDetailExpandButtonMode SmartDetailExpandButtonMode
        {
            get { return DetailExpandButtonModeEnumConverter.ConvertFromDevExpress(_wrappedGridOptioonDetail.SmartDetailExpandButtonMode); }
            set { _wrappedGridOptioonDetail.SmartDetailExpandButtonMode = DetailExpandButtonModeEnumConverter.ConvertFromLormeNix(value); }
        }
    }
}
