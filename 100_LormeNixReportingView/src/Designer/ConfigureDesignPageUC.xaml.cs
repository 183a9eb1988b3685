/*
 * Code-behind for a user control whose only logic is the constructor loading its XAML content, so
 * all layout and bindings live in the markup.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.Definition;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Events;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for ConfigureDesignPageUC.xaml
    /// </summary>
    public partial class ConfigureDesignPageUC : UserControl
    {
        #region Construction and Initialization

        public ConfigureDesignPageUC()
        {
            // Loads the markup-defined content; without this call the control would render empty.
            InitializeComponent();
        }
        #endregion Construction and Initialization
    }
}
