using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.Extensions;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Tools;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.View.Properties;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// A user control that provides a wizard to build a datasource driven report region.
    /// </summary>
    public partial class DataSetAssistantUC : UserControl
    {
        #region Constructors and Destructors

        /// <summary>
        /// Public contructor.
        /// </summary>
        public DataSetAssistantUC()
        {
            // InitializeComponent creates the field lists, move buttons and label options declared
            // in XAML; this file adds no logic of its own.
            InitializeComponent();
        }

        #endregion
    }
}
