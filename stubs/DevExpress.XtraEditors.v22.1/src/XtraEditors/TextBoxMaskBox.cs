// Stand-in for DevExpress.XtraEditors.TextBoxMaskBox (DevExpress.XtraEditors.v22.1): the text box inside a text editor.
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

namespace DevExpress.XtraEditors
{
    public class TextBoxMaskBox : TextBox
    {
    }
}
