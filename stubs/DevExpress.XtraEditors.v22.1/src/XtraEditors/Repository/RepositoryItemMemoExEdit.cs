// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit (DevExpress.XtraEditors.v22.1): the settings of a memo editor that opens in a drop-down.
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
    public class RepositoryItemMemoExEdit : RepositoryItemPopupBase
    {
        public bool ShowIcon { get; set; } = true;

        protected override EditorClassInfo EditorClassInfo => new EditorClassInfo(nameof(MemoExEdit), typeof(MemoExEdit), GetType(), null, new ObjectPainter(), true, null, null);
    }
}
