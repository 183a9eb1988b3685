/*
 * User control code-behind that only loads its markup through InitializeComponent. It adds no
 * fields, handlers or logic of its own.
 */
using System.Windows.Controls;
using LormeNix.Reporting.ComposerModel.Panels.Controller;
using LormeNix.Reporting.ComposerModel.Panels;
using LormeNix.Reporting.View.Mdi.Docking.Controller;

namespace LormeNix.Reporting.View.Composer
{
   /// <summary>
   /// Interaction logic for PropertiesUC.xaml
   /// </summary>
   public partial class PropertiesUC : UserControl
   {
      #region Constructor
      public PropertiesUC()
      {
         InitializeComponent();
      }
      #endregion Constructor
   }
}
