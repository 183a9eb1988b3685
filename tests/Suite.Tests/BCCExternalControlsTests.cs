using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BCCExternalControls;
using LormeNix.ModelApp.Interfaces.TalmeRaInterfaces;
using LormeNix.TalmeRa.WebIntegration;
using Xunit;

namespace Suite.Tests
{
    // Part 033: the TalmeRa save dialog (BCCFileSave, Windows Forms) that part 020 opens, on the X
    // display that the run gives, over a made-up integration service.
    public class BCCExternalControlsTests
    {
        private sealed class Named : ISubFolderData, IFileData
        {
            public Named(string name) { Name = name; }
            public string Name { get; }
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
    }
}
