/*
 * Lets a host application pick a report or scheme in a modal dialog, show a selection's runtime
 * data, and run or preview a selection by id. Process and Preview look the id up as
 * SelectionRuntimeData, turn it into a command-line option plus the selection name, and hand that
 * to the shared CommandLineManager. The manager then either processes it with a hidden viewer
 * window or shows the viewer modally. The overloads that take context call
 * ReportingController.SetDataContext first, so that context is in place before the command runs.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.Ribbon;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Viewer;
#endregion

namespace LormeNix.Reporting.UI.SelectionAPI
{
    public class ReportingSelectionApi : IReportingSelectionApi
    {
        #region Private Fields

        /// <summary>
        /// Backs Instance; the public constructor still lets callers create separate instances.
        /// </summary>
        private static ReportingSelectionApi _instance;

        #endregion

        #region Constructor

        public ReportingSelectionApi()
        {
        }

        #endregion

        #region Public Properties

        public static ReportingSelectionApi Instance
        {
            get
            {
                // Created on the first read; later reads return the same object.
                if (_instance == null)
                {
                    _instance = new ReportingSelectionApi();
                }
                return _instance;
            }
        }

        #endregion

        #region Public Methods

        public bool SelectReport(out Guid selectedReportId, out string name)
        {
            // All three selection methods differ only in the SelectionType they pass; on cancel
            // each yields Guid.Empty, an empty name and false.
            return DoSelection(SelectReportOrSchemeViewModel.SelectionType.Reports, out selectedReportId, out name);
        }

        public bool SelectScheme(out Guid selectedSchemeId, out string name)
        {
            return DoSelection(SelectReportOrSchemeViewModel.SelectionType.Schemes, out selectedSchemeId, out name);
        }

        public bool SelectReportOrScheme(out Guid selectedId, out string name)
        {
            return DoSelection(SelectReportOrSchemeViewModel.SelectionType.Both, out selectedId, out name);
        }

        public void DisplaySelection(SelectionRuntimeData selectionData)
        {
            // Setting DataContext here does the same as setting the window's ViewModel property;
            // ShowDialog blocks until the window closes.
            var selectionWindow = new DisplaySelectionDataWindow { DataContext = new DisplaySelectionDataViewModel(selectionData)};
            selectionWindow.ShowDialog();
        }

        public bool Process(Window window, Guid selectionId, out string message)
        {
            // A null window means the currently active host window is used; otherwise a new host
            // is created around the given window.
            return Process(GetHostWindow(window), selectionId, out message);
        }

        public bool Process(Window window, Guid selectionId, DataContextPart primaryContext, IEnumerable<DataContextPart> secondaryContext, out string message)
        {
            // The context is stored before the selection is looked up, so it is set even when the
            // lookup fails and false is returned.
            ReportingController.SetDataContext(primaryContext, secondaryContext);
            return Process(GetHostWindow(window), selectionId, out message);
        }

        public bool Process(IHostWindow hostWindow, Guid selectionId, out string message)
        {
            // Use selection details to get an appropriate command line parameter.
            SelectionRuntimeData selectionData;
            // On failure, message keeps the error text from TryGetSelectionRuntimeData and nothing
            // is run.
            if (SelectionRuntimeData.TryGetSelectionRuntimeData(selectionId, out selectionData, out message))
            {
                // Process (it alias in this case)
                if (selectionData.IsScheme)
                {
                    // Schemes use "-ss" and reports "-sr", each followed by the name, e.g. a
                    // scheme named Weekly gives the arguments "-ss", "Weekly".
                    DoProcessSelection(hostWindow, "-ss", selectionData.Name);
                }
                else
                {
                    DoProcessSelection(hostWindow, "-sr", selectionData.Name);
                }

                // Success!
                message = string.Empty;
                // True only means the selection was found and handed on; it does not report
                // whether parsing or processing succeeded.
                return true;
            }
            
            // Something went wrong
            return false;
        }

        public bool Preview(Window window, Guid selectionId, out string message)
        {
            return Preview(GetHostWindow(window), selectionId, out message);
        }

        public bool Preview(Window window, Guid selectionId, DataContextPart primaryContext, IEnumerable<DataContextPart> secondaryContext, out string message)
        {
            ReportingController.SetDataContext(primaryContext, secondaryContext);
            return Preview(GetHostWindow(window), selectionId, out message);
        }

        public bool Preview(IHostWindow hostWindow, Guid selectionId, out string message)
        {
            // Use selection details to get an appropriate command line parameter.
            SelectionRuntimeData selectionData;
            if (SelectionRuntimeData.TryGetSelectionRuntimeData(selectionId, out selectionData, out message))
            {
                // Processed as preview
                if (selectionData.IsScheme)
                {
                    // Preview uses "-vs" for schemes and "-vr" for reports instead of the
                    // processing flags.
                    DoProcessSelection(hostWindow, "-vs", selectionData.Name);
                }
                else
                {
                    DoProcessSelection(hostWindow, "-vr", selectionData.Name);
                }

                // Success!
                message = string.Empty;
                return true;
            }

            // Something went wrong
            return false;
        }

        //---- PRIVATE ---------------------------

        /// <summary>
        /// Do the given selection
        /// </summary>
        private static bool DoSelection(SelectReportOrSchemeViewModel.SelectionType selectionType, out Guid selectedId, out string name)
        {
            // Show as wait whilst selecting
            Cursor originalCursor = null;
            // The active window shows a wait cursor while the dialog is open and gets its earlier
            // cursor back afterwards.
            var activeWindow = WindowHelper.GetActiveWindow();
            if (activeWindow != null)
            {
                originalCursor = activeWindow.Cursor;
                activeWindow.Cursor = Cursors.Wait;
            }

            // Display the selection window (it just selects the folder/name, we want to do the others.
            var selectionWindow = new SelectReportOrSchemeWindow();
            selectionWindow.ViewModel = new SelectReportOrSchemeViewModel(selectionType);
            // A null dialog result counts as a cancel.
            if (selectionWindow.ShowDialog().GetValueOrDefault())
            {
                // Set return name
                name = selectionWindow.ViewModel.SelectedItemName;
                selectedId = selectionWindow.ViewModel.SelectedItemId;
            }
            else
            {
                // Return empty name
                name = string.Empty;
                selectedId = Guid.Empty;
            }

            // The return value depends only on the id, so an accepted dialog that yields
            // Guid.Empty still returns false.
            if (activeWindow != null)
            {
                activeWindow.Cursor = originalCursor;
            }

            // Return true if we got a valid selection
            return selectedId != Guid.Empty;
        }

        /// <summary>
        /// Get the host window for the given window
        /// </summary>
        private static IHostWindow GetHostWindow(Window window)
        {
            // Use the active host window if null, otherwise create a host for the given window
            return window == null ? WindowHelper.GetActiveHostWindow() : WindowHelper.CreateHost(window);
        }

        /// <summary>
        /// Process the given selection using the command line
        /// </summary>
        private static void DoProcessSelection(IHostWindow hostWindow, params string[] commandLineArgs)
        {
            // The host is kept on WindowHelper after this method returns, while the one on
            // CommandLineManager is cleared on every path below.
            WindowHelper.HostWindow = hostWindow;

            var commandLineManager = CommandLineManager.Instance;
            commandLineManager.HostWindow = hostWindow;

            // If parsing fails or preprocessing declines, no viewer is created; the host is
            // cleared and activated again.
            if (commandLineManager.ParseCommandLineArguments(commandLineArgs))
            {
                if (commandLineManager.PreprocessCommandLineOption())
                {
                    // The viewer is created with empty strings and made a hosted top-level window
                    // before its view model is built.
                    ViewerMainWindow window = new ViewerMainWindow(String.Empty, String.Empty);
                    WindowHelper.MakeHostedTopLevelWindow(window);

                    try
                    {
                        var viewModel = new ViewerMainViewModel(window.Dispatcher, window.Ribbon, true);

                        // With no window to show, or with an exit option, the command runs
                        // straight away and the hidden window's handlers are disconnected before
                        // it closes; otherwise command handlers and the Loaded handler are wired
                        // and the viewer is shown modally.
                        if (!commandLineManager.ShowWindow || commandLineManager.HasExitOption)
                        {
                            commandLineManager.ProcessCommandLineOption(viewModel);
                            viewModel.DisconnectHandlers();
                            window.Close();
                        }
                        else
                        {
                            viewModel.AttachRoutedCommandHandlers(window);
                            window.DataContext = viewModel;
                            window.Loaded += viewModel.ViewerMainWindowLoaded;

                            // Show the window
                            window.ShowDialog();
                        }
                    }
                    finally
                    {
                        // Clearing the host in finally means a throwing view model or command
                        // still leaves the shared CommandLineManager without a stale host.
                        commandLineManager.HostWindow = null;
                    }
                }
                else
                {
                    commandLineManager.HostWindow = null;
                    hostWindow.Activate();
                }
            }
            else
            {
                commandLineManager.HostWindow = null;
                hostWindow.Activate();
            }
        }

        #endregion
    }
}
