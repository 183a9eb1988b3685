using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager.TrussDesignEngine.Properties;
using LormeNix.DisplayProperties;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Libraries.BusinessLogic;

// The truss library picker of part 020's file commands (open, export and set a job's truss
// library): how it is shown and what the user chose, the choice as the modal grid step carries it,
// its window, and the library utility's members around it. Written from those callers; no part
// declares them.
namespace Daldaren.ServiceManager.TrussLibraries
{
    /// <summary>
    /// How the truss library picker is shown, and what the user chose in it: a library of the
    /// facility by name, or an external library's file.
    /// </summary>
    [Serializable]
    public struct TrussLibraryDialogDisplayArgs
    {
        /// <summary>
        /// No library chosen yet; both the facility's libraries and external files are offered,
        /// with no check box and no new-library option.
        /// </summary>
        public static TrussLibraryDialogDisplayArgs Default
        {
            get
            {
                return new TrussLibraryDialogDisplayArgs
                {
                    SelectedLibraryName = string.Empty,
                    ExternalLibraryPath = string.Empty,
                    FacilityID = Guid.Empty,
                };
            }
        }

        /// <summary>
        /// The picker starting on the job's library: the external file when there is one, else the
        /// library of the name.
        /// </summary>
        public static TrussLibraryDialogDisplayArgs InitializeWithDefaultLibrary(string externalLibraryPath, string libraryName)
        {
            TrussLibraryDialogDisplayArgs args = Default;
            args.ExternalLibraryPath = externalLibraryPath ?? string.Empty;
            args.SelectedLibraryName = libraryName ?? string.Empty;
            return args;
        }

        /// <summary>Whether the panel to save the choice as a scheme and to use it in the job is shown.</summary>
        public bool ShowExtendedCreationPanel { get; set; }

        /// <summary>Whether the choice is to be saved as a scheme (set by the user).</summary>
        public bool SaveAsScheme { get; set; }

        /// <summary>Whether the job is to take its trusses from the chosen library (set by the user).</summary>
        public bool UseLibraries { get; set; }

        /// <summary>Whether a name not yet in the facility's store may be typed (a new library).</summary>
        public bool ShowNewLibraryOption { get; set; }

        public bool ShowSaveSchemeCheckbox { get; set; }

        public bool ShowUtilizeLibraryCheckbox { get; set; }

        /// <summary>Whether external library files are left out of the picker.</summary>
        public bool HideExternalLibraryTab { get; set; }

        /// <summary>The chosen library's name (an external library's name made from its file).</summary>
        public string SelectedLibraryName { get; set; }

        /// <summary>The chosen external library's file; empty for a library of the facility.</summary>
        public string ExternalLibraryPath { get; set; }

        /// <summary>The facility whose library store the chosen library is in.</summary>
        public Guid FacilityID { get; set; }
    }

    /// <summary>
    /// The picker's choice: the selected item (its kind, the library's name, the facility and the
    /// external file, separated by 'α', as the macro steps read it), and the two check boxes.
    /// </summary>
    [Serializable]
    public class TrussLibraryLayoutProperties : PropertiesBase
    {
        public const char ItemSeparator = 'α';

        public const string InternalKind = "Internal";

        public const string ExternalKind = "External";

        public TrussLibraryLayoutProperties()
        {
            InitializeDefaultValues();
        }

        public string SelectedItem { get; set; }

        public bool UseLibraries { get; set; }

        public bool SaveAsScheme { get; set; }

        /// <summary>No library selected, nothing ticked.</summary>
        public override void InitializeDefaultValues()
        {
            SelectedItem = string.Empty;
            UseLibraries = false;
            SaveAsScheme = false;
        }

        /// <summary>
        /// The selected item of a library: External with its file when a file is given, else
        /// Internal with its name, each with the facility.
        /// </summary>
        public static string BuildSelectedItem(string libraryName, Guid facilityID, string externalLibraryPath)
        {
            bool external = !string.IsNullOrEmpty(externalLibraryPath);
            return string.Join(ItemSeparator.ToString(), new[]
            {
                external ? ExternalKind : InternalKind,
                libraryName ?? string.Empty,
                facilityID.ToString(),
                externalLibraryPath ?? string.Empty,
            });
        }

        /// <summary>
        /// The parts of a selected item; false for an item that is not four parts with a facility.
        /// </summary>
        public static bool TryParseSelectedItem(string selectedItem, out string libraryName, out Guid facilityID, out string externalLibraryPath)
        {
            libraryName = string.Empty;
            facilityID = Guid.Empty;
            externalLibraryPath = string.Empty;
            string[] parts = (selectedItem ?? string.Empty).Split(ItemSeparator);
            if (parts.Length != 4 || !Guid.TryParse(parts[2], out facilityID))
            {
                return false;
            }

            libraryName = parts[1];
            externalLibraryPath = parts[0] == ExternalKind ? parts[3] : string.Empty;
            return true;
        }
    }

    /// <summary>
    /// The picker's choice as the modal grid step carries it back to the file commands.
    /// </summary>
    [Serializable]
    public class DisplayTrussLibraryLayoutProperties : DisplayPropertiesBase
    {
        public DisplayTrussLibraryLayoutProperties() : this(new TrussLibraryLayoutProperties())
        {
        }

        public DisplayTrussLibraryLayoutProperties(TrussLibraryLayoutProperties properties)
        {
            ContainedProperties = properties ?? new TrussLibraryLayoutProperties();
        }

        [Browsable(false)]
        public TrussLibraryLayoutProperties ContainedProperties { get; }

        /// <summary>How the picker is shown (the args it was made with).</summary>
        [Browsable(false)]
        public TrussLibraryDialogDisplayArgs DisplayArgs { get; set; }

        /// <summary>The facility's libraries the picker lists.</summary>
        [Browsable(false)]
        public List<string> AvailableLibraries { get; } = new List<string>();

        public string SelectedItem
        {
            get { return ContainedProperties.SelectedItem; }
            set { ContainedProperties.SelectedItem = value; }
        }

        public bool UseLibraries
        {
            get { return ContainedProperties.UseLibraries; }
            set { ContainedProperties.UseLibraries = value; }
        }

        public bool SaveAsScheme
        {
            get { return ContainedProperties.SaveAsScheme; }
            set { ContainedProperties.SaveAsScheme = value; }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return GetType().Name; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().Name; }
        }
    }

    /// <summary>
    /// The truss library picker's window: the facility's libraries, an external library's file
    /// (unless the args hide it), the check boxes the args show; OK writes the choice into the
    /// properties it was given.
    /// </summary>
    public class TrussLibrarySelectDialog : Form
    {
        private readonly DisplayTrussLibraryLayoutProperties properties;
        private readonly ListBox libraryList = new ListBox();
        private readonly TextBox libraryNameBox = new TextBox();
        private readonly TextBox externalFileBox = new TextBox();
        private readonly CheckBox useLibrariesBox = new CheckBox();
        private readonly CheckBox saveAsSchemeBox = new CheckBox();

        public TrussLibrarySelectDialog(DisplayTrussLibraryLayoutProperties properties)
        {
            this.properties = properties ?? new DisplayTrussLibraryLayoutProperties();
            TrussLibraryDialogDisplayArgs args = this.properties.DisplayArgs;

            Text = Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.TRUSSLIBRARY_OPEN).Replace("&", string.Empty);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 330);

            libraryList.SetBounds(10, 10, 400, 150);
            libraryList.Items.AddRange(this.properties.AvailableLibraries.Cast<object>().ToArray());
            libraryList.SelectedIndexChanged += (sender, e) =>
            {
                if (libraryList.SelectedItem != null)
                {
                    libraryNameBox.Text = libraryList.SelectedItem.ToString();
                    externalFileBox.Text = string.Empty;
                }
            };
            libraryNameBox.SetBounds(10, 165, 400, 20);
            // A name not in the store is taken only where a new library may be made.
            libraryNameBox.ReadOnly = !args.ShowNewLibraryOption;

            externalFileBox.SetBounds(10, 195, 315, 20);
            Button browse = new Button { Text = "...", Location = new Point(335, 193), Size = new Size(75, 24) };
            browse.Click += (sender, e) =>
            {
                using (OpenFileDialog dialog = new OpenFileDialog { Filter = "*.lsu|*.lsu", Multiselect = false })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        externalFileBox.Text = dialog.FileName;
                        libraryNameBox.Text = TrussLibraryUtility.BuildExternalLibraryName(dialog.FileName);
                        libraryList.ClearSelected();
                    }
                }
            };
            externalFileBox.Visible = browse.Visible = !args.HideExternalLibraryTab;

            useLibrariesBox.Text = "Use the library in the job";
            useLibrariesBox.SetBounds(10, 230, 400, 20);
            useLibrariesBox.Visible = args.ShowUtilizeLibraryCheckbox && args.ShowExtendedCreationPanel;
            saveAsSchemeBox.Text = "Save as scheme";
            saveAsSchemeBox.SetBounds(10, 255, 400, 20);
            saveAsSchemeBox.Visible = args.ShowSaveSchemeCheckbox && args.ShowExtendedCreationPanel;

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(254, 295), Size = new Size(75, 25) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(335, 295), Size = new Size(75, 25) };
            Controls.AddRange(new Control[] { libraryList, libraryNameBox, externalFileBox, browse, useLibrariesBox, saveAsSchemeBox, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;

            // The picker starts on the library it was given.
            string libraryName;
            Guid facilityID;
            string externalPath;
            TrussLibraryLayoutProperties.TryParseSelectedItem(this.properties.SelectedItem, out libraryName, out facilityID, out externalPath);
            libraryNameBox.Text = libraryName;
            externalFileBox.Text = externalPath;
            int index = libraryList.Items.IndexOf(libraryName);
            if (index >= 0 && string.IsNullOrEmpty(externalPath))
            {
                libraryList.SelectedIndex = index;
            }
            useLibrariesBox.Checked = this.properties.UseLibraries;
            saveAsSchemeBox.Checked = this.properties.SaveAsScheme;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                string externalPath = externalFileBox.Visible ? externalFileBox.Text.Trim() : string.Empty;
                string libraryName = string.IsNullOrEmpty(externalPath)
                    ? libraryNameBox.Text.Trim()
                    : TrussLibraryUtility.BuildExternalLibraryName(externalPath);
                properties.SelectedItem = string.IsNullOrEmpty(libraryName)
                    ? string.Empty
                    : TrussLibraryLayoutProperties.BuildSelectedItem(libraryName, properties.DisplayArgs.FacilityID, externalPath);
                properties.UseLibraries = useLibrariesBox.Visible && useLibrariesBox.Checked;
                properties.SaveAsScheme = saveAsSchemeBox.Visible && saveAsSchemeBox.Checked;
            }

            base.OnFormClosing(e);
        }
    }

    public partial class TrussLibraryUtility
    {
        /// <summary>
        /// Holds of the external library files locked for editing (the file kept open, others may
        /// only read it), by full path.
        /// </summary>
        private static readonly Dictionary<string, FileStream> lockedLibraryFiles = new Dictionary<string, FileStream>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The facility whose libraries the utility works on from now on.</summary>
        public void SetFacility(Guid facilityID)
        {
            FacilityId = facilityID;
        }

        /// <summary>
        /// The picker as a modal grid step shows it: the facility's libraries and the args' start
        /// library and choices, in the picker's window.
        /// </summary>
        public Daldaren.Shared.DisplayProperties.PropertyGridDesignedFormStyle GetLibrarySelectDialogForm(TrussLibraryDialogDisplayArgs args)
        {
            if (args.FacilityID == Guid.Empty)
            {
                args.FacilityID = FacilityId;
            }

            TrussLibraryLayoutProperties layout = new TrussLibraryLayoutProperties
            {
                UseLibraries = args.UseLibraries,
                SaveAsScheme = args.SaveAsScheme,
                SelectedItem = string.IsNullOrEmpty(args.SelectedLibraryName) && string.IsNullOrEmpty(args.ExternalLibraryPath)
                    ? string.Empty
                    : TrussLibraryLayoutProperties.BuildSelectedItem(args.SelectedLibraryName, args.FacilityID, args.ExternalLibraryPath),
            };
            DisplayTrussLibraryLayoutProperties properties = new DisplayTrussLibraryLayoutProperties(layout) { DisplayArgs = args };
            properties.AvailableLibraries.AddRange(GetLibraryNames());
            string caption = Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.TRUSSLIBRARY_OPEN).Replace("&", string.Empty);
            return new Daldaren.Shared.DisplayProperties.PropertyGridDesignedFormStyle(caption, properties, typeof(TrussLibrarySelectDialog));
        }

        /// <summary>
        /// Reads the picker's choice into the args: the library's name, its external file and
        /// facility, and the check boxes. False when nothing was chosen (the args keep what they
        /// had).
        /// </summary>
        public bool HandleLibrarySelectDialogReslts(ref TrussLibraryDialogDisplayArgs args, DisplayTrussLibraryLayoutProperties properties, IJobPortalEx jobPortal)
        {
            string libraryName;
            Guid facilityID;
            string externalPath;
            if (properties == null || !TrussLibraryLayoutProperties.TryParseSelectedItem(properties.SelectedItem, out libraryName, out facilityID, out externalPath)
                || string.IsNullOrEmpty(libraryName))
            {
                return false;
            }

            args.SelectedLibraryName = libraryName;
            args.ExternalLibraryPath = externalPath;
            args.FacilityID = facilityID == Guid.Empty ? FacilityId : facilityID;
            args.UseLibraries = properties.UseLibraries;
            args.SaveAsScheme = properties.SaveAsScheme;
            return true;
        }

        /// <summary>
        /// Shows the picker and waits for the user; true with the choice in the args when the user
        /// chose a library, false when the picker was cancelled or nothing was chosen.
        /// </summary>
        public bool ShowUserSelectLibraryDialog(ref TrussLibraryDialogDisplayArgs args)
        {
            Daldaren.Shared.DisplayProperties.PropertyGridDesignedFormStyle style = GetLibrarySelectDialogForm(args);
            DisplayTrussLibraryLayoutProperties properties = (DisplayTrussLibraryLayoutProperties)style.Properties;
            using (TrussLibrarySelectDialog dialog = new TrussLibrarySelectDialog(properties))
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
            }

            return HandleLibrarySelectDialogReslts(ref args, properties, null);
        }

        /// <summary>
        /// Whether the library can be opened for editing: an external library's file is there and
        /// not read-only; a library of the facility is in the facility's store.
        /// </summary>
        public bool IsValidTrussLibraryForEditing(string libraryName, Guid facilityID)
        {
            if (string.IsNullOrEmpty(libraryName))
            {
                return false;
            }

            if (IsExternalTrussLibraryName(libraryName))
            {
                string fileName = libraryName.Substring(ExternalLibraryPrefix.Length);
                return File.Exists(fileName) && (File.GetAttributes(fileName) & FileAttributes.ReadOnly) == 0;
            }

            Guid blockID = facilityID == Guid.Empty ? GetLibraryBlockID() : TrussLibraryManagerBC.GetTrussLibraryBlockID(facilityID);
            return TrussLibraryManagerBC.GetAllTrusses(blockID).Any(truss => truss.TrussLibraryName == libraryName);
        }

        /// <summary>
        /// Writes each truss of the library of the name into the folder, one truss file each.
        /// </summary>
        public void ExportLibraryTrussFiles(string libraryName, string folderPath, ProgressBarIncrementor progress, string progressMessage = null)
        {
            List<TrussMetaData> trusses = TrussLibraryManagerBC.GetAllTrusses(GetLibraryBlockID())
                .Where(truss => truss.TrussLibraryName == libraryName)
                .ToList();
            if (trusses.Count == 0)
            {
                return;
            }

            progress?.Start(progressMessage);
            for (int i = 0; i < trusses.Count; i++)
            {
                TrussObjectUtils.WriteTruss(trusses[i].TrussID, trusses[i].Label, folderPath);
                progress?.Increment((i + 1) * progress.Maximum / trusses.Count, progressMessage);
            }
        }

        /// <summary>
        /// Makes the library the one the job takes its trusses from, and saves that with the job.
        /// </summary>
        public static void SetTrussLibraryAsActive(string libraryName, string externalLibraryPath, IJobPortalEx jobPortal)
        {
            if (jobPortal?.Job == null)
            {
                return;
            }

            DisplayTrussLibrariesJobSettings settings = jobPortal.Job.CreatePropertiesType<DisplayTrussLibrariesJobSettings>() ?? new DisplayTrussLibrariesJobSettings();
            settings.ContainedProperties.UseLibraries = true;
            settings.ContainedProperties.SelectedTrussLibrary = libraryName ?? string.Empty;
            settings.ContainedProperties.ExternalLibraryAbsoluteFileName = externalLibraryPath ?? string.Empty;
            jobPortal.Job.SavePropertiesType(settings);
        }

        /// <summary>
        /// Locks the library the job uses so no other program changes it meanwhile: an external
        /// library's file is kept open, other programs may only read it. A library of the
        /// facility's store is kept by the store itself. True when the file is (already) locked.
        /// </summary>
        public static bool LockTrussLibrary(string libraryName, string externalLibraryPath)
        {
            string fileName = !string.IsNullOrEmpty(externalLibraryPath)
                ? externalLibraryPath
                : IsExternalTrussLibraryName(libraryName) ? libraryName.Substring(ExternalLibraryPrefix.Length) : null;
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                return false;
            }

            string fullPath = Path.GetFullPath(fileName);
            lock (lockedLibraryFiles)
            {
                if (lockedLibraryFiles.ContainsKey(fullPath))
                {
                    return true;
                }

                try
                {
                    lockedLibraryFiles.Add(fullPath, new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.Read));
                    return true;
                }
                catch (IOException)
                {
                    return false;
                }
                catch (UnauthorizedAccessException)
                {
                    return false;
                }
            }
        }

        /// <summary>The names of the facility's libraries, in order.</summary>
        private IEnumerable<string> GetLibraryNames()
        {
            return TrussLibraryManagerBC.GetAllTrusses(GetLibraryBlockID())
                .Select(truss => truss.TrussLibraryName)
                .Where(name => !string.IsNullOrEmpty(name))
                .Distinct()
                .OrderBy(name => name, StringComparer.CurrentCultureIgnoreCase);
        }
    }
}
