// Stand-in for DevExpress.XtraEditors.Filtering.ShowValueEditorEventArgs (DevExpress.XtraEditors.v22.1): the condition whose value editor is about to show, and the editor a handler gives.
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

namespace DevExpress.XtraEditors.Filtering
{
    public class ShowValueEditorEventArgs : EventArgs
    {
        public ShowValueEditorEventArgs(ClauseNode currentNode, RepositoryItem customRepositoryItem)
        {
            CurrentNode = currentNode;
            CustomRepositoryItem = customRepositoryItem;
        }

        public ClauseNode CurrentNode { get; }

        public RepositoryItem CustomRepositoryItem { get; set; }
    }
}
