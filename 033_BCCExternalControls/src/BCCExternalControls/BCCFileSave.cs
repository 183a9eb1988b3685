/*
 * Shows a save dialog for choosing a file name and sub-folder within a project from the
 * integration service. The constructor loads the project's folders and the existing files whose
 * extension matches the requested one, then pre-fills a suggested name. Save checks the typed name
 * for invalid file-name characters and for clashes with the listed files before storing it.
 * Callers read NewFileName and NewFileDir after the dialog closes with OK, while Cancel and Back
 * close with Cancel and Retry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LormeNix.TalmeRa.WebIntegration;
using Daldaren;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using LormeNix.ModelApp.Interfaces.TalmeRaInterfaces;

namespace BCCExternalControls
{
    public partial class BCCFileSave : Form
    {
        /// <summary>
        /// Stays null unless Save passes every check, because only saveButton_Click assigns
        /// _newFileName.
        /// </summary>
        public string NewFileName { get { return _newFileName; } }
        public string NewFileDir { get { return _newFileSubDir; } }

        #region private members

        private string _newFileName;
        private string _newFileSubDir = string.Empty;
        /// <summary>
        /// Built from Path.GetInvalidFileNameChars and later placed inside a regex character class.
        /// </summary>
        private string _illegalChars;
        /// <summary>
        /// Compared with Path.GetExtension output, which includes the leading dot, so it only
        /// matches when given in that form, e.g. ".pdf".
        /// </summary>
        private string _promptExtn = string.Empty;
        private IBCCIntegrationService _bccService;
        private int _orgID;
        private int _prjID;
        private BCCAttachmentType _attachmentType;
        #endregion

        #region constructors

        /// <summary>
        /// dlrID and bldID are only shown in the trace labels and are not stored.
        /// </summary>
        public BCCFileSave(IBCCIntegrationService bccService, int orgID, int dlrID, int bldID, int prjID, string promptFileName, 
                BCCAttachmentType attachmentType, string fileExtension, bool displayBackButton)
        {
            InitializeComponent();
            backButton.Visible = displayBackButton;
            _illegalChars = new string(Path.GetInvalidFileNameChars());
            _promptExtn = fileExtension;

            _orgID = orgID;
            _prjID = prjID;

            _attachmentType = attachmentType;
            _bccService = bccService;
            if (SecurityChecker.IsSystemTrace)
            {
                labelOrg.Text = "orgID:" + orgID;
                labelDlr.Text = "dlrID:" + dlrID;
                labelBld.Text = "bldID:" + bldID;
                labelPrj.Text = "prjID:" + prjID;
            }

            // The existing-files list must be filled before the prompt handling below, because
            // CheckForNameCollision reads listBoxExistingFiles.Items.
            PopulateSubFolders();
            PopulateExistingFilesList();

            // Set prompted file name
            if (String.IsNullOrWhiteSpace(promptFileName))
            {
                // Disabled explicitly because the text box is already empty, so assigning empty
                // text raises no TextChanged to do it.
                saveButton.Enabled = false;
                textBoxNewFile.Text = string.Empty;
                return;
            }
            // With ".pdf", "Report.pdf" becomes "Report", and on a clash becomes
            // "Report(Copy).pdf"; the extension test is case-sensitive.
            if (Path.GetExtension(promptFileName) == _promptExtn)
            {
                promptFileName = Path.GetFileNameWithoutExtension(promptFileName);
            }

            if (CheckForNameCollision(promptFileName))
            {
                promptFileName += "(Copy)" + _promptExtn;
            }
            else
            {
                promptFileName += _promptExtn;
            }
            // Assigning the text raises TextChanged, which enables Save for this non-blank name.
            textBoxNewFile.Text = promptFileName;
        }

        #endregion
        #region private methods

        private void PopulateSubFolders()
        {
            var folders = _bccService.ListFolders(_orgID, _prjID);
            foreach (ISubFolderData folder in folders)
            {
                listBoxSubFolders.Items.Add(folder.Name);
            }
        }

        //function:  PopulateExistingFilesList
        // only show files that match this filters extension
        //
        private void PopulateExistingFilesList()  
        {
            // get the existing files to populate the list
            var files = _bccService.ListFiles(_orgID, _prjID, _attachmentType);
            foreach (IFileData file in files)
            {
                // Extensions match case-insensitively, and entries with a null name are skipped.
                if (file.Name != null && string.Equals(_promptExtn, Path.GetExtension(file.Name), StringComparison.InvariantCultureIgnoreCase))
                {
                    listBoxExistingFiles.Items.Add(file.Name);
                }
            }
        }

        /// <summary>
        /// Only null, empty or whitespace-only names are rejected here; character checks happen on
        /// Save.
        /// </summary>
        private bool ValidateNewFileName(string newFileName)
        {
            return !string.IsNullOrWhiteSpace(newFileName);
        }

        private bool CheckForBadFileNameCharacters(string newFileName, out List<string> badChars)
        {
            badChars = new List<string>();
            bool hasMatch = false;
            // Each distinct illegal character is collected once, so "a<b<c" yields the single
            // entry "<".
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("[" + Regex.Escape(_illegalChars) + "]");
            if (re.IsMatch(newFileName))
            {
                foreach (Match match in re.Matches(newFileName))
                {
                    if (!badChars.Contains(match.Value))
                        badChars.Add(match.Value);
                }
                hasMatch = true;
            }
            return hasMatch;
        }
        //function CheckForNameCollision 
        bool CheckForNameCollision(string newFileName)
        {
            bool nameCollision = false;

            // for checking the new file we ignore extension
            if (Path.GetExtension(newFileName) == _promptExtn)
            {
                newFileName = Path.GetFileNameWithoutExtension(newFileName);
            }

            foreach (string name in listBoxExistingFiles.Items)
            {
                if (string.Equals(Path.GetFileNameWithoutExtension(name), newFileName, StringComparison.OrdinalIgnoreCase))
                {
                    nameCollision = true;
                    break;
                }
            }
            return nameCollision;
        }

        #endregion
        
        #region event handlers

        /// <summary>
        /// The character check runs first, and the collision check only runs if it passes. Picking
        /// an entry from the existing-files list copies its name into the text box, so that name
        /// always collides and is refused.
        /// </summary>
        private void saveButton_Click(object sender, EventArgs e)
        {
            bool everythingElseChecksOut = true;

            // Local copy of name as it can change, we need the pure name when running the following logic
            string newFileName = textBoxNewFile.Text;

            List<string> badchars;
            if( CheckForBadFileNameCharacters( newFileName, out badchars) )
            {
                // The joined bad characters fill the format placeholder of the localized prompt
                // text.
                MessageBox.Show(string.Format(Strings.Text(Strings.ID.PromptReportNameWithIllegalChar) + Environment.NewLine + Strings.Text(Strings.ID.PromptCorrectFileName), (string.Join(" ", badchars))),
                    Strings.Text(Strings.ID.WarningMessageBoxTitle), MessageBoxButtons.OK);
                everythingElseChecksOut = false;
            }
            else if (CheckForNameCollision(newFileName))
            {
                MessageBox.Show("Name collision with existing file. Please use a different file name.","Warning",MessageBoxButtons.OK);
                everythingElseChecksOut = false;
            }
            // now that everything checks out save the new file name member var for use outside of this class
            if (everythingElseChecksOut)
            {
                _newFileName = textBoxNewFile.Text;

                // Check the new file needs the extension appended too.
                if (Path.GetExtension(_newFileName) != _promptExtn)
                {
                    _newFileName = _newFileName + _promptExtn;
                }

                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void listBoxSubFolders_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A cleared selection maps to an empty string, so NewFileDir is never null.
            _newFileSubDir = ((ComboBox)sender).SelectedItem == null ? string.Empty : ((ComboBox)sender).SelectedItem.ToString();
        }

        /// <summary>
        /// Widens the drop-down list to fit the longest folder name. It never narrows it below the
        /// current DropDownWidth.
        /// </summary>
        private void listBoxSubFolders_DropDown(object sender, EventArgs e)
        {
            ComboBox senderComboBox = (ComboBox)sender;
            var width = senderComboBox.DropDownWidth;
            Graphics g = senderComboBox.CreateGraphics();
            Font font = senderComboBox.Font;
            // The scrollbar width is added only when the item count exceeds MaxDropDownItems,
            // since only then does the list scroll.
            int vertScrollBarWidth =
                (senderComboBox.Items.Count > senderComboBox.MaxDropDownItems)
                ? SystemInformation.VerticalScrollBarWidth : 0;

            int newWidth;
            foreach (string s in ((ComboBox)sender).Items)
            {
                newWidth = (int)g.MeasureString(s, font).Width + vertScrollBarWidth;
                if (width < newWidth)
                {
                    width = newWidth;
                }
            }
            // Frees the Graphics object obtained from CreateGraphics once the measuring is done.
            g.Dispose();
            senderComboBox.DropDownWidth = width;

        }
        //event:  listBoxExistingFiles_SelectedIndexChanged
        // selection within the list populates the text box with the selected name.
        //
        private void listBoxExistingFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A non-string or null selection yields null text, and TextChanged then disables Save.
            textBoxNewFile.Text = (sender as ListBox).SelectedItem as string;
        }

        private void textBoxNewFile_TextChanged(object sender, EventArgs e)
        {
            // Runs on every edit, so Save is enabled only while the name is non-blank.
            saveButton.Enabled = ValidateNewFileName((sender as TextBox).Text);
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            // Retry is returned to the caller as the signal that Back was chosen.
            DialogResult = DialogResult.Retry;
            Close();
        }
        #endregion


    }
}
