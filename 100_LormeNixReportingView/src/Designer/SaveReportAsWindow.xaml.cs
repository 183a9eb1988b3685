/*
 * Gives a dialog window a minimum height that depends on its title: the title for saving as a
 * block gets 184, and any other title gets 236.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Resources;
using LormeNix.Foundation;
using System.Windows.Interop;
using LormeNix.Reporting.DesignerModel.Layout.Data;
using LormeNix.Reporting.Constants.UserControlElements;
namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for SaveReportAsWindow.xaml
    /// </summary>
    public partial class SaveReportAsWindow : BaseWindow
    {
        #region Constructors

        public SaveReportAsWindow()
        {
            this.InitializeComponent();

            Reporting.Helper.WindowHelper.MakeDialogWindow(this);
        }

        #endregion

        #region Protecteded Members

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Only title changes are handled here; every other property change just goes through
            // the base handler above.
            if (e.Property == Window.TitleProperty)
            {
                // The title is compared with the localized resource string, so any other title,
                // including an unset one, keeps the taller 236 minimum.
                bool isBlockWindow = (Title == ReportingResourceHelper.GetResourceString("DesignerSaveAsBlock_Title"));

                // The block window hides some of the elements, so it needs less height.
                MinHeight = (isBlockWindow) ? 184 : 236;
            }

        }

        #endregion
    }
}
