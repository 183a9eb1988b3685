// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit (DevExpress.XtraEditors.v22.1): the settings of a picture editor.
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
    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public event ConvertEditValueEventHandler FormatEditValue;

        public PictureSizeMode SizeMode { get; set; }

        public ContentAlignment PictureAlignment { get; set; } = ContentAlignment.MiddleCenter;

        /// <summary>An edit value as the picture shown: the FormatEditValue handlers may convert it.</summary>
        public ConvertEditValueEventArgs DoFormatEditValue(object value)
        {
            var e = new ConvertEditValueEventArgs(value);
            FormatEditValue?.Invoke(OwnerEdit ?? (object)this, e);
            return e;
        }
    }
}
