/*
 * Opens a modeless reporting viewer for the current job and supplies it with a data context built
 * from the job or from its selected entities. DoMirror registers an output service and switches
 * the working directory to the program path. It then creates the reporting root once and reuses
 * it, sets the data context, and either runs a test flow or starts the viewer with optional
 * parameters. The working directory and the captured string alias are restored in its finally
 * block. Report and scheme lookups read category descriptors from the WinForms UI and flatten them
 * into ReportItem records that carry category and item ordering.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.UI;
using LormeNix.Reporting.UI.SelectionAPI;
using LormeNix.Reporting.UI.WinFormsUI;
using LormeNix.Structure.Reporting.ContextHandler;
using LormeNix.Structure.Reporting.OfsDataProvider;
using Daldaren.Configuration;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using static Daldaren.Shared.CommandStep.MessageSettings;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Logging;
using Daldaren.Shared.Reports;
using Daldaren.Utilities;

namespace Lormenix.TrussFramer.PlugIn.PanelReportsLauncher
{
    #region Manager Interfaces
    [OCMAccessComponentID("2196901e-4ace-4e84-b43a-24e199f451ac")]
    public class PanelReportsExporter: IRenreRioEx, IRenreRio, IReportingRenreRio
    {
        /// <summary>
        /// Stays null until the first DoMirror call creates it, and is reused by every later call,
        /// so ReportDialogOpen reports false before any launch.
        /// </summary>
        private IReportingRoot _reporting;

        /// <summary>
        /// Runs once before any instance member is used, so the host never shows its splash for
        /// reports started here.
        /// </summary>
        static PanelReportsExporter()
        {
            WinFormsHost.SuppressSplash = true;
        }

        public bool ReportDialogOpen => _reporting != null && _reporting.IsViewerOpen;

        public string GetDisplayName => Strings.Text(Strings.ID.OCE_MSG_REPORT_DISPLAY_NAME);
        public Icon GetIcon => null;
        public RenreRioPlacement GetLocation => RenreRioPlacement.IPLM_TOOLBAR;

        /// <summary>
        /// The portal is cast to IJobPortalEx. A failed cast throws InvalidCastException, which the
        /// catch below shows in a message box.
        /// </summary>
        public void DoMirror(IJobPortal jobPortal)
        {
            // Stays null if anything fails before the directory is saved, and the finally block
            // then leaves the working directory untouched.
            string currentDirectory = null;
            LormeNix.Infrastructure.Resources.Strings.AliasType prevCurrentAlias = LormeNix.Infrastructure.Resources.Strings.Strings.CurrentAlias;
            try
            {
                JobPortalWrapper jobPortalWrapper = new JobPortalWrapper
                {
                    JobPortal = (IJobPortalEx)jobPortal
                };
                OutputServiceBroker.RegisterService(new OfsModelService(jobPortalWrapper));
                currentDirectory = Environment.CurrentDirectory;
                // For the rest of this call the process working directory is the program path, and
                // the finally block switches it back.
                Environment.CurrentDirectory = ConfigPathInfo.ProgramPath;
                ReportDisplayConfiguration configuration = ((IJobPortalEx)jobPortal).ReportDisplayConfig;

                // After the first call this is skipped even if the viewer has since closed,
                // because the same root is reused to start it again.
                if (null == _reporting)
                {
                    // The host's main window handle is passed as the first argument when the
                    // modeless root is created.
                    IntPtr currentProcessHandle = Process.GetCurrentProcess().MainWindowHandle;
                    _reporting = WinFormsHost.CreateModelessReportingRoot(currentProcessHandle, null, true);
                }

                var job = jobPortalWrapper.JobPortal.Job;
                // The whole job is the default context, and it is used when nothing supported is
                // selected.
                DataContextPart rootContext = OfsDataProviderHelper.CreateContextPart(DataContextType.Job, job, job.FullPath, null, null);
                List<DataContextPart> selectedContext = new List<DataContextPart>();

                if (job.SelectedItems.Count > 0)
                {
                    List<DataContextPart> parts = new List<DataContextPart>();
                    // Each selected hit maps to at most one part, from the first handler whose
                    // TypeSupported accepts the entity. Hits that are not an IEntity, or that no
                    // handler supports, are skipped.
                    foreach (HitTestDetail testDetail in job.SelectedItems)
                    {
                        foreach (BaseContextHandler handler in OfsDataProviderHelper.ContextHandlers)
                        {
                            IEntity entity = testDetail.Entity as IEntity;
                            if (null != entity && handler.TypeSupported.IsInstanceOfType(entity))
                            {
                                parts.Add(OfsDataProviderHelper.CreateContextPart(handler.HandledType, entity, entity.ID, null, null));
                                break;
                            }
                        }
                    }

                    // With one supported entity, that entity replaces the job as root and the
                    // selected list stays empty. With two or more, each becomes a child of the job
                    // root and is added to the selected list. With none, the job root stays and
                    // the list is empty.
                    if (1 == parts.Count)
                    {
                        rootContext = parts[0];
                    }
                    else if (1 < parts.Count)
                    {
                        foreach (var item in parts)
                        {
                            item.Parent = rootContext;
                            selectedContext.Add(item);
                        }
                    }
                }

                ReportingController.SetDataContext(rootContext, selectedContext);

                // Test flow: wait up to 120 × 500 ms, about 60 seconds, for an open viewer to
                // close, pumping messages with DoEvents between sleeps so the UI keeps working.
                if (configuration.TestReport)
                {
                    for (int i = 0; _reporting.IsViewerOpen && (i < 120); i++)
                    {
                        Thread.Sleep(500);
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (!_reporting.IsViewerOpen)
                    {
                        // Schemes are checked first, so a name that exists as both a scheme and a
                        // report definition is tested as a scheme.
                        bool isScheme = IsValidScheme(configuration.ResourceName);
                        if (isScheme || IsValidReport(configuration.ResourceName))
                        {
                            ReportingController.SetTestConfiguration(CreateTestConfiguration(configuration.ResourceName, isScheme));
                            _reporting.StartViewer(null, new string[] { "-Test" });
                        }
                        else
                        {
                            AppMessageService.Publish_ErrorMessage(ErrorLevel.Fatal, $"The report '{configuration.ResourceName}' does not exist in reporting.", "MAT");
                        }
                    }
                    else
                    {
                        // Reached only when the viewer is still open after the full wait.
                        DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.Error, "Viewer has not been closed and we cannot validate the test.", "Error Closing Viewer", MessageButtons.OK, "ErrorClosingViewer");
                    }
                }
                else
                {
                    // Custom parameters are used once: the flag is cleared before they are read,
                    // so the next call starts the default viewer unless it is set again.
                    if (configuration.UseCustomConfiguration && configuration.LormenixReportViewerParams != null)
                    {
                        configuration.UseCustomConfiguration = false;
                        // Only the first parameter selects the action. The match is a substring
                        // test, so any first argument containing -cs opens scheme management and
                        // one containing -po opens process output. Any other first argument passes
                        // the whole array to the viewer.
                        if ((0 < configuration.LormenixReportViewerParams.Length) && !string.IsNullOrEmpty(configuration.LormenixReportViewerParams[0]))
                        {
                            if (configuration.LormenixReportViewerParams[0].Contains("-cs"))
                            {
                                WinFormsHost.Instance.ManageSchemes();
                            }
                            else if (configuration.LormenixReportViewerParams[0].Contains("-po"))
                            {
                                WinFormsHost.Instance.OpenProcessOutput(_reporting);
                            }
                            else
                            {
                                _reporting.StartViewer(null, configuration.LormenixReportViewerParams);
                            }
                        }
                        else
                        {
                            // An empty parameter array, or an empty first element, falls back to a
                            // plain viewer start.
                            _reporting.StartViewer(null, null);
                        }
                    }
                    else
                    {
                        _reporting.StartViewer(null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception from the launch ends here as its full text in a message box and
                // is not rethrown.
                MessageBox.Show(ex.ToString(), "Reporting failure");
            }
            finally
            {
                if (null != currentDirectory)
                {
                    Environment.CurrentDirectory = currentDirectory;
                }

                // The alias captured at the start is restored whether the launch succeeded or
                // failed.
                Strings.SetAliasType(prevCurrentAlias);
            }
        }

        private bool IsValidScheme(string schemeName)
        {
            return IsValidReportItemName(schemeName, true);
        }

        private bool IsValidReport(string reportName)
        {
            return IsValidReportItemName(reportName, false);
        }

        /// <summary>
        /// Output scheme categories are searched when isScheme is true, report definition
        /// categories otherwise. Matching is exact and case sensitive, and the first hit wins.
        /// </summary>
        private bool IsValidReportItemName(string name, bool isScheme)
        {
            // For example, a name that matches an item in the third scheme category returns true
            // as soon as that item is reached, and the remaining categories are not enumerated.
            foreach (var item in PullInformationFromCategories(isScheme ? WinFormsUI.GetOutputSchemeCategories(false) : WinFormsUI.GetReportDefinitionCategories(false), isScheme))
            {
                if (item.Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        private TestConfigurationDescriptor CreateTestConfiguration(string scheme, bool isScheme)
        {
            TestConfigurationDescriptor descriptor = new TestConfigurationDescriptor();
            // Builds a descriptor holding exactly one command for the named scheme or report, with
            // an empty string and true as its remaining arguments.
            descriptor.AddCommand(scheme, isScheme, string.Empty, true);
            return descriptor;
        }

        // Interface IRenreRioEx
        public RenreRioType SupportedTriggerTypes => RenreRioType.IPLM;
        public string Description => "LormeNix Panel Reports Launcher";
        public string Name => "LormeNix Panel Reports";

        /// <summary>
        /// Yields all schemes first and then all report definitions. The categories are fetched
        /// again on each enumeration, and category ordering restarts at zero for the definitions.
        /// </summary>
        public IEnumerable<ReportItem> ReportItems
        {
            get
            {
                foreach (var item in PullInformationFromCategories(WinFormsUI.GetOutputSchemeCategories(false), true)) yield return item;
                foreach (var item in PullInformationFromCategories(WinFormsUI.GetReportDefinitionCategories(false), false)) yield return item;
            }
        }

        public string GetReportName(Guid reportID)
        {
            WinFormsHost host = WinFormsHost.Instance;
            SelectionRuntimeData data;
            string outError;
            // On success the runtime data's Name is returned. Otherwise the lookup's error text is
            // shown in a dialog and an empty string is returned, so callers must treat an empty
            // string as not found.
            if (SelectionRuntimeData.TryGetSelectionRuntimeData(reportID, out data, out outError))
            {
                return data.Name;
            }

            DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.Error, outError, Strings.Text(Strings.ID.IDS_REPORT_DROP_TARGET), MessageButtons.Close, Strings.ID.IDS_REPORT_DROP_TARGET.ToString());
            return string.Empty;
        }

        /// <summary>
        /// A null category list yields nothing. The order counter rises once per category, even an
        /// empty one, so items of the third category get CategoryOrder 2.
        /// </summary>
        private IEnumerable<ReportItem> PullInformationFromCategories(IList<CategoryUIDescriptor> categories, bool isScheme)
        {
            if (null != categories)
            {
                int order = 0;
                foreach (CategoryUIDescriptor category in categories)
                {
                    foreach (ReportItem item in CreateReportItems(category, order, isScheme))
                    {
                        yield return item;
                    }

                    order++;
                }
            }
        }

        /// <summary>
        /// Items are yielded lazily in descriptor order, and the post-increment numbers them from
        /// 0, so the second item gets ItemOrder 1.
        /// </summary>
        private IEnumerable<ReportItem> CreateReportItems(CategoryUIDescriptor descriptor, int categoryOrder, bool isScheme)
        {
            int itemOrder = 0;
            foreach (ItemUIDescriptor itemDescriptor in descriptor.Items)
            {
                ReportItem item = new ReportItem
                {
                    Category = descriptor.Name,
                    ID = itemDescriptor.Id,
                    Name = itemDescriptor.Name,
                    Type = isScheme ? ReportResourceType.SCHEME : ReportResourceType.REPORTDEFINITION,
                    Image = itemDescriptor.Image,
                    PrimaryDataProivder = itemDescriptor.PrimaryDataProviderKey,
                    CategoryID = descriptor.Id,
                    CategoryOrder = categoryOrder,
                    ItemOrder = itemOrder++,
                    CategoryImage = descriptor.Image
                };

                // When a descriptor has no other provider keys, SecondaryDataProviders is left at
                // its default. When it has some, ToList fills the property with a new list.
                if (null != itemDescriptor.OtherDataProviderKeys)
                {
                    item.SecondaryDataProviders = itemDescriptor.OtherDataProviderKeys.ToList();
                }

                yield return item;
            }
        }
    }
    #endregion Manager Interfaces
}
