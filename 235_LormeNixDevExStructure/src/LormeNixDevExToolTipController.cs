/*
 * Wraps a DevExpress tooltip controller and tooltip control info. The controller is created with
 * the given container. Its GetActiveObjectInfo event is forwarded to CustomGetActiveObjectInfo, if
 * set, with the wrapper as sender and the arguments wrapped, so a handler can supply tooltip info.
 * LormeNixDevExToolTipControlInfo either creates fresh info or wraps info it is given, and maps
 * the tooltip type through its converter.
 */
using System;
using LormeNix.DevEx.Structure.Enums;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Customization;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.XtraBars.Docking2010.Views.Widget;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using LormeNix.DevEx.Structure.EventArgs;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExToolTipController
	{
		private readonly DevExpress.Utils.ToolTipController _wrappedToolTipController;
		internal ToolTipController WrappedToolTipController { get { return _wrappedToolTipController; } }
		
		public LormeNixDevExToolTipController(IContainer container)
		{
			_wrappedToolTipController = new DevExpress.Utils.ToolTipController(container);
			_wrappedToolTipController.GetActiveObjectInfo += InternalCustomGetActiveObjectInfo;
		}

        public LormeNixDevExGetActiveObjectInfoHandler CustomGetActiveObjectInfo { get; set; }
        private void InternalCustomGetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // Without a handler, the event passes on with its arguments unchanged.
            if (CustomGetActiveObjectInfo != null)
            {
                CustomGetActiveObjectInfo(this, new LormeNixDevExToolTipControllerGetActiveObjectInfoEventArgs(e));
            }
        }
    }

    public class LormeNixDevExToolTipControlInfo
    {
        private DevExpress.Utils.ToolTipControlInfo _wrappedToolTipControlInfo;
        internal ToolTipControlInfo WrappedToolTipControlInfo { get { return _wrappedToolTipControlInfo; } }

        /// <summary>
        /// Starts from a new, empty info object, while the other constructor shares the caller's
        /// instance.
        /// </summary>
        public LormeNixDevExToolTipControlInfo()
		{
            _wrappedToolTipControlInfo = new ToolTipControlInfo();
		}

        public LormeNixDevExToolTipControlInfo(ToolTipControlInfo info)
		{
			_wrappedToolTipControlInfo = info;
		}

        public object Object { get { return _wrappedToolTipControlInfo.Object; } set { _wrappedToolTipControlInfo.Object = value; } }
        /// <summary>
        /// Converts between this library's tooltip type enum and the DevExpress one on each get and
        /// set.
        /// </summary>
        public LormeNixDevExToolTipType ToolTipType { get { return ToolTipTypeEnumConverter.ConvertFromDevExpress(_wrappedToolTipControlInfo.ToolTipType); } set { _wrappedToolTipControlInfo.ToolTipType = ToolTipTypeEnumConverter.ConvertFromLormeNix(value); } }
        public string Text { get { return _wrappedToolTipControlInfo.Text; } set { _wrappedToolTipControlInfo.Text = value; } }
    }
}
