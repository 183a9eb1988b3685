// Stand-in for DevExpress.XtraEditors.Controls.LookUpColumnInfoCollection (DevExpress.XtraEditors.v22.1): the columns of a lookup's drop-down.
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
    public class LookUpColumnInfoCollection : List<LookUpColumnInfo>
    {
        public new int Add(LookUpColumnInfo column)
        {
            base.Add(column);
            return Count - 1;
        }
    }
}
