// Stand-in for DevExpress.XtraGrid.Views.Base.BaseView (DevExpress.XtraGrid.v22.1): a view of a grid control's data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Paint;
using DevExpress.LookAndFeel;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Repository;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseView : Component, ISupportInitialize
    {
        private int _updateCount;

        public string Name { get; set; }

        public GridControl GridControl { get; set; }

        public event KeyEventHandler KeyDown;

        /// <summary>Writes the view's layout (its columns, for a column view) to an XML file.</summary>
        public void SaveLayoutToXml(string xmlFile, OptionsLayoutBase options)
        {
            var layout = new System.Xml.Linq.XElement("Layout");
            SaveLayout(layout);
            layout.Save(xmlFile);
        }

        /// <summary>Reads back a layout that SaveLayoutToXml wrote.</summary>
        public void RestoreLayoutFromXml(string xmlFile, OptionsLayoutBase options)
        {
            RestoreLayout(System.Xml.Linq.XElement.Load(xmlFile));
        }

        internal virtual void SaveLayout(System.Xml.Linq.XElement layout)
        {
        }

        internal virtual void RestoreLayout(System.Xml.Linq.XElement layout)
        {
        }

        internal void RaiseKeyDown(KeyEventArgs e) => KeyDown?.Invoke(this, e);

        public void Focus() => GridControl?.Focus();

        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }

        public string ViewCaption { get; set; } = string.Empty;

        public bool IsLockUpdate => _updateCount > 0;

        public virtual void BeginUpdate()
        {
            _updateCount++;
            GridControl?.BeginUpdate();
        }

        public virtual void EndUpdate()
        {
            if (_updateCount > 0)
                _updateCount--;
            GridControl?.EndUpdate();
        }

        public bool IsDesignMode => GridControl?.IsDesignMode ?? false;
    }
}
