using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BCCExternalControls;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.UI;
using LormeNix.Common.WebAPIAccess;
using LormeNix.ModelApp.Interfaces.TalmeRaInterfaces;
using LormeNix.Settings;
using LormeNix.TalmeRa.WebIntegration;
using Xunit;

namespace Suite.Tests
{
    // Part 033: the TalmeRa save and open dialogs (BCCFileSave, BCCFileOpenV5, Windows Forms) that
    // part 020 opens, on the X display that the run gives, over a made-up integration service, and
    // the job information pane (BCCJobInformationPropertyGrid) over a made-up job.
    public class BCCExternalControlsTests
    {
        private sealed class Named : ISubFolderData, IFileData
        {
            public Named(string name) { Name = name; }
            public string Name { get; }
            public string Id => Name;
        }

        private sealed class MadeUpService : IBCCIntegrationService
        {
            public List<ISubFolderData> ListFolders(int organizationId, int projectId) =>
                new List<ISubFolderData> { new Named("..\\Plans") };

            public List<IFileData> ListFiles(int organizationId, int projectId, BCCAttachmentType attachmentType) =>
                new List<IFileData> { new Named("Plan.RPT"), new Named("Notes.txt"), new Named(null) };

            public void PostToUploader(object job, BCCAttachmentType attachmentType, string localFile, string displayName, bool silent)
            {
            }

            public List<ILocationData> ListLocations() => new List<ILocationData>();
            public string DefaultOrganization => string.Empty;
            public IDesignServiceTicketData NewDefaultDesignServiceTicket(int locationId, int builderId, int projectId) => null;
            public IDesignServiceTicketData PostDesignServiceTicket(IDesignServiceTicketData ticket) => null;
            public IDesignServiceTicketData GetDesignServiceTicket(int locationId, int designServiceTicketId) => null;

            // The job members the file dialogs don't call.
            public string UploadRoot => throw new NotSupportedException();
            public string CreateBRAVERIATempDirectoryPath(int locationId, int projectId) => throw new NotSupportedException();
            public bool GetLocationID(string locationName, int projectId, out int locationId) => throw new NotSupportedException();
            public string FileDownload(int locationId, int projectId, int attachmentId, string attachmentName, string workspaceFolder) => throw new NotSupportedException();
            public void CreateMaterialList(object job) => throw new NotSupportedException();
            public bool AssociateMaterialList(object job) => throw new NotSupportedException();
            public bool HaveAccessTo(int organizationId, int builderId, int projectId) => throw new NotSupportedException();
            public void LocalCopyResult(string dialogName, string result, bool asyncUpload, string jobLocation) => throw new NotSupportedException();
            public IBuilderData NewBuilder() => throw new NotSupportedException();
            public IDealerData NewDealer() => throw new NotSupportedException();
            public IBuilderData PostBuilder(IBuilderData builder) => throw new NotSupportedException();
            public IProjectData PostProject(IProjectData project) => throw new NotSupportedException();
            public IDesignServiceTicketData PostDesignServiceTicketAdditionalPropsUpdate(int locationId, int designServiceTicketId, IDesignServiceTicketData ticket) => throw new NotSupportedException();
            public IEnumerable<string> DesignServiceStatusTypes => throw new NotSupportedException();
            public void StartAsyncUploader() => throw new NotSupportedException();
            public int PendingUploads => throw new NotSupportedException();
            public void CleanTempDirectory() => throw new NotSupportedException();
            public bool GetProjectIdentifiers(string jobFile) => throw new NotSupportedException();
        }

        // The program's integration service with the server calls answered here: two locations,
        // and in the default one two projects, one with a plan in a sub-folder and a job file in the
        // project's own folder, and a download that writes the file where the dialog asks.
        private sealed class MadeUpIntegration : BCCIntegration
        {
            public MadeUpIntegration() : base(new AuthenticationHelper("http://127.0.0.1:1/{0}", "tenant", "client", "resource", new Uri("http://127.0.0.1:1/")), "http://127.0.0.1:1/", null) { }

            public string AskedType;

            public override bool AcquireAuthentication() => true;

            public override List<ILocationData> ListLocations() =>
                new List<ILocationData> { new LocationData(7, "Yard B", "Builder"), new LocationData(5, "Yard A", "Builder") };

            public override string DefaultOrganization => "Yard B";

            public override IEnumerable<IProjectAttachmentData> ListLocationAttachments(int locationId, string attachmentType)
            {
                AskedType = locationId + ":" + attachmentType;
                return new List<IProjectAttachmentData>
                {
                    new ProjectAttachmentData("House", 11, null, 0, "Smith", 3, new List<IAttachmentData>
                    {
                        new AttachmentData("House.mmdl", 101, "Project Attachments\\Plans", new DateTime(2024, 5, 6)),
                        new AttachmentData("Roof.mmdl", 102, "Project Attachments", new DateTime(2024, 5, 7)),
                        new AttachmentData("Notes.txt", 103, "Project Attachments", new DateTime(2024, 5, 8)),
                    }),
                    new ProjectAttachmentData("Barn", 12, null, 0, "Jones", 4, new List<IAttachmentData>
                    {
                        new AttachmentData("Barn.mmdl", 201, "Project Attachments", new DateTime(2024, 6, 1)),
                    }),
                };
            }

            public override IDesignServiceTicketData GetDesignServiceTicket(int locationId, int designServiceTicketId) =>
                locationId == 7 ? new DesignServiceTicketData { TicketId = designServiceTicketId.ToString(), DisplayId = "DST-" + designServiceTicketId, DesignStatus = "Designed" } : null;

            public override string FileDownload(int locationId, int projectId, int attachmentId, string attachmentName, string workspaceFolder)
            {
                string file = Path.Combine(workspaceFolder, attachmentName);
                File.WriteAllText(file, locationId + "/" + projectId + "/" + attachmentId);
                return file;
            }
        }

        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        [Fact]
        public void SaveDialogOpensAndSavesACopyNameBesideTheProjectsFiles()
        {
            using (var dialog = new BCCFileSave(new MadeUpService(), 1, 2, 3, 4, "Plan.rpt", BCCAttachmentType.Misc, ".rpt", false))
            {
                dialog.Show();
                Assert.Equal(new[] { "Plan.RPT" }, Find<ListBox>(dialog, "listBoxExistingFiles").Items.Cast<string>());
                Assert.Equal(new[] { "..\\Plans" }, Find<ComboBox>(dialog, "listBoxSubFolders").Items.Cast<string>());
                Assert.False(Find<Button>(dialog, "backButton").Visible);
                Assert.Equal("Plan(Copy).rpt", Find<TextBox>(dialog, "textBoxNewFile").Text);

                Find<ComboBox>(dialog, "listBoxSubFolders").SelectedIndex = 0;
                Find<Button>(dialog, "saveButton").PerformClick();

                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.Equal("Plan(Copy).rpt", dialog.NewFileName);
                Assert.Equal("..\\Plans", dialog.NewFileDir);
            }
        }

        [Fact]
        public void BlankPromptLeavesSaveOffUntilANameIsTypedWhichGetsTheExtension()
        {
            using (var dialog = new BCCFileSave(new MadeUpService(), 1, 2, 3, 4, " ", BCCAttachmentType.Misc, ".rpt", true))
            {
                dialog.Show();
                var save = Find<Button>(dialog, "saveButton");
                Assert.False(save.Enabled);

                Find<TextBox>(dialog, "textBoxNewFile").Text = "Truss";
                Assert.True(save.Enabled);
                save.PerformClick();
                Assert.Equal("Truss.rpt", dialog.NewFileName);
                Assert.Equal(string.Empty, dialog.NewFileDir);
            }
        }
    
        // Runs the form's messages until the condition holds (the dialog fetches in the background
        // and fills its lists when the fetch is back on the form's thread).
        private static void PumpUntil(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed < TimeSpan.FromSeconds(20))
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done());
        }

        [Fact]
        public void OpenDialogListsTheDefaultLocationsProjectFilesAndAProjectsFoldersAndOpensOne()
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try
            {
                var service = new MadeUpIntegration();
                var filter = new Dictionary<string, List<string>> { ["Jobs"] = new List<string> { ".mmdl" } };
                using (var dialog = new BCCFileOpenV5(service, filter, "Jobs", BCCLocationAttachmentType.MmdlAttachment, "Open", "Open"))
                {
                    var locations = Find<ComboBox>(dialog, "listBoxLocations");
                    Assert.Equal(new[] { "Yard A", "Yard B" }, locations.Items.Cast<object>().Select(o => o.ToString()));
                    Assert.Equal("Yard B", locations.SelectedItem.ToString());

                    dialog.Show();
                    var grid = Find<DataGridView>(dialog, "dataGridViewSelection");
                    PumpUntil(() => grid.Rows.Count > 0 && grid.Enabled);

                    Assert.Equal("7:MmdlAttachment", service.AskedType);
                    Assert.Equal(new[] { "House.mmdl", "Roof.mmdl", "Barn.mmdl" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value.ToString()));
                    Assert.Equal(new[] { "..\\Plans", "..", ".." }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[5].Value.ToString()));
                    var projects = Find<ComboBox>(dialog, "listBoxProjects");
                    Assert.Equal(new[] { "No Filter", "Barn", "House" }, projects.Items.Cast<object>().Select(o => o.ToString()));

                    projects.SelectedIndex = 2;
                    var folders = Find<ComboBox>(dialog, "listBoxSubFolders");
                    Assert.Equal(new[] { "All Available Folders", "..\\Plans", ".." }, folders.Items.Cast<object>().Select(o => o.ToString()));
                    Assert.Equal(new[] { true, true, false }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Visible));

                    folders.SelectedIndex = 1;
                    Assert.Equal(new[] { true, false, false }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Visible));

                    grid.CurrentCell = grid.Rows[0].Cells[0];
                    Find<Button>(dialog, "buttonOpen").PerformClick();
                    Assert.Equal(DialogResult.OK, dialog.DialogResult);
                    Assert.Equal("..\\Plans", dialog.FileToAccessSubDir);
                    Assert.EndsWith(Path.Combine("BRAVERIA", "7", "11", "House.mmdl"), dialog.FileToAccess);
                    Assert.Equal("7/11/101", File.ReadAllText(dialog.FileToAccess));
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        // Over part 029's client the first server call is wininet's availability check, which Mono
        // has not: listing the locations stops there.
        [Fact]
        public void IntegrationOverTheClientStopsAtTheAvailabilityCheck()
        {
            var service = new BCCIntegration(new AuthenticationHelper("http://127.0.0.1:1/{0}", "tenant", "client", "resource", new Uri("http://127.0.0.1:1/")), "http://127.0.0.1:1/", null);
            Assert.Throws<DllNotFoundException>(() => service.ListLocations());
            Assert.Equal(BCCLocationAttachmentType.ProdMmdlAttachment, BCCIntegration.LocationAttachmentType(BCCAttachmentType.MaterialList));
            Assert.Equal(BCCLocationAttachmentType.MiscAttachment, BCCIntegration.LocationAttachmentType(BCCAttachmentType.CreativeData));
        }

        private static IEnumerable<GridItem> Items(GridItem item) =>
            new[] { item }.Concat(item.GridItems.Cast<GridItem>().SelectMany(Items));

        [Fact]
        public void JobInformationPaneShowsTheJobsTalmeRaProperties()
        {
            var info = new BCCJobInformationProperties
            {
                LocationId = 7,
                LocationName = "Yard B",
                ProjectId = 11,
                ProjectName = "House",
                BuilderName = "Smith",
                DesignServiceTicket = new DesignServiceTicketData { TicketId = "40", DisplayId = "DST-40", DesignStatus = "Open" },
            };
            var job = EngineeringProcessTests.Fake<IJob>.Of(new Dictionary<string, object> { ["BCCJobInfoProperties"] = new DisplayBCCJobInformationProperties(info) });
            var portal = EngineeringProcessTests.Fake<IJobPortalEx>.Of(new Dictionary<string, object> { ["Job"] = job });

            var pane = new BCCJobInformationPropertyGrid();
            using (var host = new Form())
            {
                host.Controls.Add(pane.ControlToRegister);
                pane.ControlToRegister.Show();
                host.Show();
                Assert.Null(pane.PropertyGrid.grid.SelectedObject);

                pane.UpdateBCCJobInformationPropertyGrid(portal);
                Application.DoEvents();

                var shown = Assert.IsType<DisplayBCCJobInformationProperties>(pane.PropertyGrid.grid.SelectedObject);
                Assert.Same(info, shown.ContainedProperties);
                Assert.True(shown.InJobInformationPane);
                Assert.Equal("Job Information", pane.PropertyGrid.Text);

                GridItem root = pane.PropertyGrid.grid.SelectedGridItem;
                while (root.Parent != null) root = root.Parent;
                var values = Items(root).Where(i => i.GridItemType == GridItemType.Property).ToDictionary(i => i.Label, i => i.Value?.ToString());
                Assert.Equal("Yard B", values["Location"]);
                Assert.Equal("House", values["Project"]);
                Assert.Equal("Smith", values["Builder"]);
                Assert.Equal("DST-40", values["Design Service Ticket"]);
                Assert.Equal("Open", values["Design Status"]);

                pane.UpdateBCCJobInformationPropertyGrid(null);
                Assert.Null(pane.PropertyGrid.grid.SelectedObject);
            }
        }

        // A job's template: the settings set into it, by their type.
        private sealed class Template : ISettingsContainer<ICommonJobSettings>
        {
            public readonly List<object> Saved = new List<object>();
            public T GetSettings<T>() where T : class, LormeNix.DisplayProperties.IDisplayProperties, ICommonJobSettings => Saved.OfType<T>().LastOrDefault();
            public bool SetSettings<T>(T settings) where T : class, LormeNix.DisplayProperties.IDisplayProperties, ICommonJobSettings { Saved.Add(settings); return true; }
            public Guid Id => Guid.Empty;
            public string Name => "House";
        }

        [Fact]
        public void RefreshingTheJobsPropertiesPullsItsTicketAndKeepsThemInTheTemplate()
        {
            var info = new BCCJobInformationProperties { LocationId = 7, ProjectId = 11, DesignServiceTicket = new DesignServiceTicketData { TicketId = "40", DisplayId = "old" } };
            var template = new Template();

            Assert.True(BCCJobInformationProperties.UpdateJobInfoProperties(info, template, new MadeUpIntegration()));
            Assert.Equal("DST-40", info.DesignServiceTicket.DisplayId);
            Assert.Equal("Designed", info.DesignServiceTicket.DesignStatus);
            Assert.Same(info, template.GetSettings<DisplayBCCJobInformationProperties>().ContainedProperties);

            // No location, or a ticket without a number: nothing is asked or kept.
            Assert.False(BCCJobInformationProperties.UpdateJobInfoProperties(new BCCJobInformationProperties(), template, new MadeUpIntegration()));
            info.DesignServiceTicket = new DesignServiceTicketData { TicketId = "new" };
            Assert.False(BCCJobInformationProperties.UpdateJobInfoProperties(info, template, new MadeUpIntegration()));
            Assert.Single(template.Saved);
        }
    }
}
