using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Threading;
using Lormenix.Design;
using System.Threading;
using Lormenix.Design.Manufacturing;
using Lormenix.Boise.Report;
using Lormenix.Boise.Report.Report_Designer;
using Lormenix.Boise.Report.Report_Designer.DataClasses;
using Lormenix.Boise.Report.Report_Designer.ReportElements;
using Lormenix.Boise.Report.Report_Designer.XMLConverter;
using LormeNix.Calc.Woodruntime;
using System.Linq;
using Lormenix.Boise.Report.Report_Designer.Common;
using LormeNix.Foundation.Units;
using ProtoBuf;
using Lormenix.Design.Manufacturing.Results;
using FrameworkReports = Lormenix.Boise.Report.Report_Designer.Report_Configurations;
using BCReportEngine.Framework;

namespace RallaVia.ReportEngine
{
    /// <summary>
    /// Shows the print selection dialog owned by the host process's main window. WPF windows need
    /// an STA thread, so the dialog always runs on one.
    /// </summary>
    public class DesignPrintSelectionLauncher
    {
        //variable for hosting window
        private DesignSelectionModelView _selectionView;
        /// <summary>
        /// Main window handle of the current process, captured in Execute and used as the dialog's
        /// Win32 owner.
        /// </summary>
        private IntPtr _handle;
        public bool m_bShowOnlyParent = false;

        //Constructor
        internal DesignPrintSelectionLauncher(DesignSelectionModelView selectionView)
        {
            _selectionView = selectionView;
        }

        //This func show generate and display dialog box
        internal void Execute()
        {

            //get current calling process handle
            _handle = Process.GetCurrentProcess().MainWindowHandle;
            //This code octed from Google result, this is for
            //only main thread /UI thread can perform dialog box operation,
            //in Notch we face issue, if switching tabs repeatedly, crashes occurs
            //so we have written code to avoid crashes.
            if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
                DisplayForm();
            else
            {
                // A caller that is not STA gets a new STA background thread for the dialog. Join
                // blocks the caller until the dialog closes, so Execute is modal in both branches.
                Thread t = new Thread(DisplayFormInThread);
                t.SetApartmentState(ApartmentState.STA);
                t.IsBackground = true;
                t.Start();
                t.Join();
            }
        }

        //Display Dialog box
        private void DisplayForm()
        {
            //create DesignPrintSelectio Windows
            DesignPrintSelection window = new DesignPrintSelection()
            {
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                DataContext = _selectionView,
                SizeToContent = SizeToContent.Manual,
                Height = 400,
                Width = 711
            };
            //own by calling process
            WindowInteropHelper helper = new WindowInteropHelper(window);
            // A Win32 owner keeps the dialog above the host window and gives CenterOwner a window
            // to center on.
            helper.Owner = _handle;

            //show dialaog box
            window.ShowDialog();
        }

        //Wrapper function for running dialog box through Thread, on STA
        private void DisplayFormInThread()
        {
            DisplayForm();
            Thread.CurrentThread.Abort();
        }
    }
}
