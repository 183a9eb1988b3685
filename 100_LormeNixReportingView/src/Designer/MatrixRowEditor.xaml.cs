/*
 * A VisualItemControl whose code-behind adds no members of its own; it only loads its
 * XAML-declared layout in the constructor.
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
    /// Interaction logic for MatrixRowEditor.xaml
    /// </summary>
    public partial class MatrixRowEditor : VisualItemControl
    {
        public MatrixRowEditor()
        {
            // Builds the XAML content, after which named elements exist.
            InitializeComponent();
        }
    }
}
