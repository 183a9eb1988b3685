/*
 * A VisualItemControl whose code-behind adds no members of its own and only loads its
 * XAML-declared layout when constructed.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessManagers.Reporting;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.ComposerModel.Core.ComposerElements;
using LormeNix.Reporting.Resources.IncludeCatalog;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for MatrixColumnGroupEditor.xaml
    /// </summary>
    public partial class MatrixColumnGroupEditor : VisualItemControl
    {
        public MatrixColumnGroupEditor()
        {
            // Creates the XAML-declared elements; named parts are null before this.
            InitializeComponent();
        }
    }
}
