// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit (DevExpress.XtraEditors.v22.1): the settings of a number editor with spin buttons.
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

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        public bool IsFloatValue { get; set; } = true;

        public decimal Increment { get; set; } = 1;

        public decimal MinValue { get; set; }

        public decimal MaxValue { get; set; }
    }
}
