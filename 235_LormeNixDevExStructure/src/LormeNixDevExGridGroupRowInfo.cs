/*
 * Wraps a DevExpress GridGroupRowInfo so callers can read and change a grid group row's layout,
 * drawing and selector state through LormeNix types. The constructor keeps the instance it is
 * given, and every property and method forwards to it. Changes made here therefore land on the
 * same object the group row painter later receives through the internal WrappedGridGroupRowInfo.
 * Row state is translated both ways by GridRowCellStateEnumConverter. Editor info, the selector
 * and the group button appearance are exposed as DevExpress types unchanged.
 */
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using LormeNix.DevEx.Structure.Enums;
using System.Drawing;
using System.Xml.Serialization;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExGridGroupRowInfo
    {
        /// <summary>
        /// Never reassigned after construction, and every member reads or writes this one instance.
        /// It is not checked for null, so a null constructor argument fails on the first member
        /// access.
        /// </summary>
        private GridGroupRowInfo _wrappedGridGroupRowInfo;

        /// <summary>
        /// Internal, so only code in this assembly can reach the raw DevExpress object, as the
        /// group row painter's DrawObject does.
        /// </summary>
        internal GridGroupRowInfo WrappedGridGroupRowInfo
        {
            get { return _wrappedGridGroupRowInfo; }
        }

        public LormeNixDevExGridGroupRowInfo(GridGroupRowInfo gridGroupRowInfo)
        {
            _wrappedGridGroupRowInfo = gridGroupRowInfo;
        }

        public int Indent
        {
            get { return _wrappedGridGroupRowInfo.Indent; }
            set { _wrappedGridGroupRowInfo.Indent = value; }
        }

        public bool DrawMoreIcons
        {
            get { return _wrappedGridGroupRowInfo.DrawMoreIcons; }
            set { _wrappedGridGroupRowInfo.DrawMoreIcons = value; }
        }

        /// <summary>
        /// The getter converts the DevExpress row state into the LormeNix enum and the setter
        /// converts it back. A round trip therefore relies on the converter mapping the same value
        /// in both directions.
        /// </summary>
        public LormeNixDevExGridRowCellState RowState
        {
            get { return GridRowCellStateEnumConverter.ConvertFromDevExpress(_wrappedGridGroupRowInfo.RowState); }
            set { _wrappedGridGroupRowInfo.RowState = GridRowCellStateEnumConverter.ConvertFromLormeNix(value); }
        }

        /// <summary>
        /// Each read builds a new wrapper around the current Paint object, so two reads never
        /// return the same wrapper instance. Compare the wrapped values, not the wrappers.
        /// </summary>
        public LormeNixDevExXPaint Paint
        {
            get { return new LormeNixDevExXPaint(_wrappedGridGroupRowInfo.Paint); }
        }

        /// <summary>
        /// The setter unwraps through WrappedGraphicsCache, so assigning null throws
        /// NullReferenceException. The getter builds a new wrapper on every read.
        /// </summary>
        public LormeNixDevExGraphicsCache Cache
        {
            get { return new LormeNixDevExGraphicsCache(_wrappedGridGroupRowInfo.Cache); }
            set { _wrappedGridGroupRowInfo.Cache = value.WrappedGraphicsCache; }
        }

        public Rectangle Bounds
        {
            get { return _wrappedGridGroupRowInfo.Bounds; }
            set { _wrappedGridGroupRowInfo.Bounds = value; }
        }

        public Rectangle DataBounds
        {
            get { return _wrappedGridGroupRowInfo.DataBounds; }
            set { _wrappedGridGroupRowInfo.DataBounds = value; }
        }

        public Graphics Graphics
        {
            get { return _wrappedGridGroupRowInfo.Graphics; }
            set { _wrappedGridGroupRowInfo.Graphics = value; }
        }

        public LormeNixDevExAppearanceObject Appearance
        {
            get { return new LormeNixDevExAppearanceObject(_wrappedGridGroupRowInfo.Appearance); }
        }

        public int RowHandle
        {
            get { return _wrappedGridGroupRowInfo.RowHandle; }
            set { _wrappedGridGroupRowInfo.RowHandle = value; }
        }

        public Rectangle ButtonBounds
        {
            get
            {
                return _wrappedGridGroupRowInfo.ButtonBounds;
            }
        }

        public bool GroupExpanded
        {
            get
            {
                return _wrappedGridGroupRowInfo.GroupExpanded;
            }
        }

        /// <summary>
        /// Unlike Appearance, this returns the DevExpress AppearanceObject itself, with no wrapper
        /// in between.
        /// </summary>
        public DevExpress.Utils.AppearanceObject AppearanceGroupButton
        {
            get
            {
                return _wrappedGridGroupRowInfo.AppearanceGroupButton;
            }
        }

        /// <summary>
        /// Converted through the ToLormeNix extension on each read.
        /// </summary>
        public LormeNixDevExGridColumn Column
        {
            get
            {
                return _wrappedGridGroupRowInfo.Column.ToLormeNix();
            }
        }

        public EditorGroupRowArgs EditorInfo
        {
            get
            {
                return _wrappedGridGroupRowInfo.EditorInfo;
            }
        }

        public object EditValue
        {
            get
            {
                return _wrappedGridGroupRowInfo.EditValue;
            }
            set
            {
                _wrappedGridGroupRowInfo.EditValue = value;
            }
        }

        public string GroupText
        {
            get
            {
                return _wrappedGridGroupRowInfo.GroupText;
            }
            set
            {
                _wrappedGridGroupRowInfo.GroupText = value;
            }
        }

        public string GroupValueText
        {
            get
            {
                return _wrappedGridGroupRowInfo.GroupValueText;
            }
            set
            {
                _wrappedGridGroupRowInfo.GroupValueText = value;
            }
        }

        public bool IsGroupRow
        {
            get
            {
                return _wrappedGridGroupRowInfo.IsGroupRow;
            }
        }

        /// <summary>
        /// Reads IsGroupRowExpanded, not the GroupExpanded member used by the property above,
        /// despite the similar name.
        /// </summary>
        public bool GroupRowExpanded
        {
            get
            {
                return _wrappedGridGroupRowInfo.IsGroupRowExpanded;
            }
        }

        public GroupRowCheckboxSelectorInfoArgs SelectorInfo
        {
            get
            {
                return _wrappedGridGroupRowInfo.SelectorInfo;
            }
            set
            {
                _wrappedGridGroupRowInfo.SelectorInfo = value;
            }
        }

        public ObjectPainter SelectorPainter
        {
            get
            {
                return _wrappedGridGroupRowInfo.SelectorPainter;
            }
        }

        /// <summary>
        /// Bounds and foreColor are passed to the wrapped row info without any conversion.
        /// </summary>
        public void CreateEditorInfo(Rectangle bounds, Color foreColor)
        {
            _wrappedGridGroupRowInfo.CreateEditorInfo(bounds, foreColor);
        }

        public ObjectPainter CreatePainter()
        {
            return _wrappedGridGroupRowInfo.CreatePainter();
        }

        public void OffsetContent(int x, int y)
        {
            _wrappedGridGroupRowInfo.OffsetContent(x, y);
        }

        public void SetSelectorStateDirty()
        {
            _wrappedGridGroupRowInfo.SetSelectorStateDirty();
        }

        public void UpdateSelectorState()
        {
            _wrappedGridGroupRowInfo.UpdateSelectorState();
        }
    }
}
