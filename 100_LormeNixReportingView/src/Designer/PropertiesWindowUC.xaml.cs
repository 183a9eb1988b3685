/*
 * Loads the control's XAML-defined content through InitializeComponent and adds no code-behind
 * logic of its own, so all of its behaviour comes from the markup and its bindings.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.CustomPropertyEditors;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using LormeNix.Reporting.DesignerModel.Helpers;

namespace LormeNix.Reporting.View.Designer
{
	/// <summary>
	/// Interaction logic for PropertiesWindowUC.xaml
	/// </summary>
	public partial class PropertiesWindowUC : UserControl
    {
        #region Constructors
        public PropertiesWindowUC()
		{
			InitializeComponent();
        }
		#endregion Constructors 
    }
}
