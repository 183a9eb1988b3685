/*
 * Code-behind for a window that loads its markup and then passes itself to
 * WindowHelper.MakeDialogWindow; it holds no other logic.
 */
using System.Windows;
using System.Windows.Controls;

using ActiproSoftware.Windows.Controls.Grids;

using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine;

namespace LormeNix.Reporting.View.Viewer
{
  public partial class ContextSelectionDetailsWindow
  {
    public ContextSelectionDetailsWindow()
    {
      InitializeComponent();
      WindowHelper.MakeDialogWindow( this );
    }
  }
}
