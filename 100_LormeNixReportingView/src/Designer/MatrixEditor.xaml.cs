/*
 * Matrix editor code-behind that reports its drag size from two laid-out XAML elements and shifts
 * itself up and left by resource-defined sizes when constructed.
 */
using System.Windows.Controls;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.Resources.IncludeCatalog;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for MatrixEditor.xaml
    /// </summary>
    public partial class MatrixEditor
    {
        #region Internal Properties
        /// <summary>
        /// Comes from ActualWidth, so it reads zero until layout has measured the editor column.
        /// </summary>
        internal override double RequiredDragWidth
        {
            get { return _editorColumn.ActualWidth; }
        }

        /// <summary>
        /// Also a layout result, zero before the editor row is arranged.
        /// </summary>
        internal override double RequiredDragHeight
        {
            get { return _editorRow.ActualHeight; }
        }
        #endregion

        public MatrixEditor()
        {
            InitializeComponent();
            
            // Negated resource sizes move the editor left and up, e.g. a width of 20 gives -20.
            OffsetLeft = -ResourceKeys.MatrixEditorWidth;
            OffsetTop = -ResourceKeys.MatrixEditorHeight;
        }
    }
}
