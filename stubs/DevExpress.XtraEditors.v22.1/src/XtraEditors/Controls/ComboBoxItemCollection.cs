// Stand-in for DevExpress.XtraEditors.Controls.ComboBoxItemCollection (DevExpress.XtraEditors.v22.1): the items of a combo box editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Registrator;

namespace DevExpress.XtraEditors.Controls
{
    public class ComboBoxItemCollection : List<object>
    {
        public void AddRange(ICollection items)
        {
            foreach (object item in items)
                Add(item);
        }
    }
}
