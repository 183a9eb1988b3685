// Stand-in for DevExpress.XtraEditors.Registrator.EditorClassInfo (DevExpress.XtraEditors.v22.1): the editor class a repository item creates, with its view info, painter and image.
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

namespace DevExpress.XtraEditors.Registrator
{
    public class EditorClassInfo
    {
        public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, ObjectPainter painter, bool designTimeVisible, Image image, Type accessibleType)
        {
            Name = name;
            EditorType = editorType;
            PropertiesType = propertiesType;
            ViewInfoType = viewInfoType;
            Painter = painter;
            DesignTimeVisible = designTimeVisible;
            Image = image;
            AccessibleType = accessibleType;
        }

        public string Name { get; }

        public Type EditorType { get; }

        public Type PropertiesType { get; }

        public Type ViewInfoType { get; }

        public ObjectPainter Painter { get; }

        public bool DesignTimeVisible { get; }

        public Image Image { get; }

        public Type AccessibleType { get; }
    }
}
