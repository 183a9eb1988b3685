// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemCollection (DevExpress.XtraEditors.v22.1): the repository items a control keeps for its cells.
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
    public class RepositoryItemCollection : List<RepositoryItem>
    {
        public new int Add(RepositoryItem item)
        {
            base.Add(item);
            return Count - 1;
        }
    }
}
