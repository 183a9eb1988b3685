/*
 * Hosts the controls for recording a macro test. The record button toggles RecorderInstance
 * between recording and stopped, using a save dialog whose FileOk handler prepares the test folder
 * and sets _workingTestName and _workingPath before recording starts. Those two fields must stay
 * set until recording ends, because stopping, whether by the button or by closing the window,
 * writes the macro to _workingPath combined with _workingTestName plus ".mcr". While recording,
 * the validation and licence buttons open selection dialogs filled with tree nodes built from the
 * recorder's data, then record the chosen items back into it. Job open and close notifications
 * from the host are forwarded to the recorder, and HandleButtons decides which buttons are
 * enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Daldaren.Configuration;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using static Daldaren.Shared.CommandStep;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.UI;
using Daldaren.UI;
using static Daldaren.UI.JobComparisonData;
using Daldaren.Shared.UI.PopUps;
using Daldaren.Macros;

namespace MacroRecorder
{
  public partial class MacroRecorderControlWindow : BaseView, IWin32Window
  {
    private bool _tryDiscovery;
    private IMacroRecorder _macroRecorder;
    /// <summary>
    /// Both are set by SelectFileDialog_FileOk. _workingPath is the folder that receives the .mcr
    /// file, and _workingTestName is that file's name without extension.
    /// </summary>
    private string _workingTestName;
    private string _workingPath;
    private MainFrame _parent;
    private static bool _recorderChecked;
    private static bool _recorderPresent;
    private const string _defaultMacroFileName = "Macro Test";
    private const string _defaultMacroFolderName = "Macro Tests";
    /// <summary>
    /// An assembly-qualified name (type MacroRecorder.Recorder in assembly MacroRecorder), resolved
    /// by RecorderPresent.
    /// </summary>
    private const string _recorderTypeName = "MacroRecorder.Recorder, MacroRecorder";
    private const string _macroExtension = ".mcr";
    private const string _validationFolder = "Validation";
    private System.Windows.Forms.TabControl tabControl1;
    private System.Windows.Forms.TabPage RecordTab;
    private System.Windows.Forms.Button ValidateSelectedButton;
    private System.Windows.Forms.Button ValidateJobButton;
    private System.Windows.Forms.Button ValidateProgramButton;
    private System.Windows.Forms.Button EnsureLicenseButton;
    private System.Windows.Forms.Button RecordTestButton;
    private System.Windows.Forms.SaveFileDialog SelectFileDialog;
    private string _defaultOpenMacroLocation = string.Empty;
    private readonly string _saveMacroFilter = "Macro Recorder File (.mcr)|*.mcr";

    /// <summary>
    /// Controls where macro tests are stored by default.
    /// </summary>
    public string DefaultOpenMacroLocation
    {
      get
      {
        // The location is resolved again only when the stored value is blank or the folder no
        // longer exists, so a folder remembered after a recording is kept.
        if (string.IsNullOrWhiteSpace(_defaultOpenMacroLocation)
          || !Directory.Exists(_defaultOpenMacroLocation))
        {
          IConfigurationInfo config = ConfigurationInfoFactory.NewInstance();

          // When no configuration is available, the stored value is returned unchanged, even if it
          // is empty.
          if (config != null)
          {
            _defaultOpenMacroLocation = config.Daldaren.Paths.DefaultOpenJobLocation;

            if (string.IsNullOrWhiteSpace(_defaultOpenMacroLocation)
              || !Directory.Exists(_defaultOpenMacroLocation))
            {
              // Falls back to the user's Documents folder.
              _defaultOpenMacroLocation = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            else
            {
              // The macro folder is a sibling of the job folder. For example, a job location of
              // C:\Work\Jobs gives C:\Work\Macro Tests, which is created if it is missing.
              DirectoryInfo dir = new DirectoryInfo(_defaultOpenMacroLocation);
              dir = dir.Parent;
              string macroFolder = null;
              foreach (DirectoryInfo d in dir.EnumerateDirectories())
              {
                if (d.Name == _defaultMacroFolderName)
                {
                  macroFolder = d.FullName;
                  break;
                }
              }

              if (string.IsNullOrWhiteSpace(macroFolder))
              {
                macroFolder = dir.CreateSubdirectory(_defaultMacroFolderName).FullName;
              }

              _defaultOpenMacroLocation = macroFolder;
            }
          }
        }

        return _defaultOpenMacroLocation;
      }
    }

    public static bool RecorderPresent
    {
      get
      {
        if (!_recorderChecked)
        {
          // Type.GetType with throwOnError false returns null instead of throwing when the type or
          // its assembly cannot be found.
          _recorderPresent = Type.GetType(_recorderTypeName, false) != null;
        }

        return _recorderPresent;
      }
    }

    public MacroRecorderControlWindow(MainFrame parent) : base(parent, ViewType.Macro, -1, true)
    {
      _parent = parent;

      InitializeComponent();

      // These lines run after InitializeComponent, so they also override the designer's Enabled =
      // true for ValidateProgramButton. Buttons are enabled later only by HandleButtons.
      ValidateSelectedButton.Enabled = false;
      ValidateJobButton.Enabled = false;
      EnsureLicenseButton.Enabled = false;
      ValidateProgramButton.Enabled = false;

      // The licence button is shown only on the LormeNix domain. HandleButtons can still enable it
      // when it is hidden.
      EnsureLicenseButton.Visible = DomainChecker.IsOnLormeNixDomain;
    }

    private void RecordTestButton_Click(object sender, EventArgs e)
    {
      // If we're recording then we want to stop recording when clicked.
      if (RecorderInstance.Recording)
      {
        // For example, a test named Login in C:\Work\Macro Tests\Login is written to C:\Work\Macro
        // Tests\Login\Login.mcr.
        string macroPath = Path.Combine(_workingPath, _workingTestName + _macroExtension);
        RecorderInstance.EndRecording(macroPath);

        // Clearing the path ends this recording's use of it. The next recording must go through
        // the dialog again, which sets it afresh.
        _workingPath = null;
        RecordTestButton.Text = Strings.Text(Strings.ID.StartRecordingTest);

        ValidateSelectedButton.Enabled = false;
        ValidateJobButton.Enabled = false;
        EnsureLicenseButton.Enabled = false;
        ValidateProgramButton.Enabled = false;
      }
      else
      {
        // Use a dialog to get the user's desire file and directory name.
        SelectFileDialog.InitialDirectory = DefaultOpenMacroLocation;
        SelectFileDialog.Filter = _saveMacroFilter;
        SelectFileDialog.FileName = _defaultMacroFileName;

        // Start recording now.
        if (SelectFileDialog.ShowDialog() == DialogResult.OK)
        {
          // FileOk has already run before ShowDialog returns OK, so _workingPath is set here. For
          // a new test, its parent is the folder the user browsed to, and the next dialog opens
          // there.
          _defaultOpenMacroLocation = new DirectoryInfo(_workingPath).Parent.FullName;
          RecorderInstance.StartRecording(_workingPath);
          RecordTestButton.Text = Strings.Text(Strings.ID.StopRecordingTest);

          HandleButtons();
        }
      }
    }

    private void ValidateSelectedButton_Click(object sender, EventArgs e)
    {
      // Validation needs either a selection in the active job or an active model view, where the
      // viewed entity itself is validated.
      if (_parent.ActiveViewRouter.JobPortalEx().Job.SelectedItems.Count > 0 || (_parent.ActiveView != null && _parent.ActiveView.ViewType == ViewType.Model))
      {
        // The dialog lists the recorder's validation nodes for the current selection. Only the
        // validations the user ticks are recorded as steps.
        ValidationSelect ui = new ValidationSelect(CreateTreeNodes(RecorderInstance.ValidationNodes_SelectedItems(_parent.ActiveViewRouter).ToList()));

        if (ui.ShowDialog(this) == DialogResult.OK)
        {
          RecorderInstance.RecordValidationSteps(ui.GetSelectedValidations());
          ui.Dispose();
        }
      }
      else
      {
        DisplayPropertiesBaseMessaging.ShowMessage(Daldaren.Shared.DisplayProperties.WarningProperties.PriorityLevel.Medium, "No items selected in the job.", "Unable to validate", MessageSettings.MessageButtons.OK, "Temp");
      }
    }

    private void ValidateProgramButton_Click(object sender, EventArgs e)
    {
      ValidationSelect ui = new ValidationSelect(CreateTreeNodes(RecorderInstance.ValidationNodes_Program().ToList()));

      if (ui.ShowDialog(this) == DialogResult.OK)
      {
        RecorderInstance.RecordValidationSteps(ui.GetSelectedValidations());
        ui.Dispose();
      }
    }

    private void ValidateJobButton_Click(object sender, EventArgs e)
    {
      ValidationSelect ui = new ValidationSelect(CreateTreeNodes(RecorderInstance.ValidationNodes_Job(_parent.ActiveViewRouter).ToList()));

      if (ui.ShowDialog(this) == DialogResult.OK)
      {
        RecorderInstance.RecordValidationSteps(ui.GetSelectedValidations());
        ui.Dispose();
      }
    }

    private void ApplyLicenseButton_Click(object sender, EventArgs e)
    {
      DisplayPropertiesBaseMessaging.ShowMessage(Daldaren.Shared.DisplayProperties.WarningProperties.PriorityLevel.Critical, "You are about to enforce a license set for this test. This should only be done in specific circumstances where the license you're dependent on is not typically set by the automation machines. Use caution doing this.", "Enforce Licensing", MessageSettings.MessageButtons.OK, "Auto Tester License Warning");

      // We're going to do similar operations for license tree nodes and validation tree nodes
      // so we'll just dump both into the validation control as if they were license checkboxes,
      // then use the shared interface functionality to convert the collection into the valid licensing collection.
      IEnumerable<IMacroLicenseInfo> l = RecorderInstance.GetLicenseInfos();
      // Licence nodes are flat: each licence becomes one node with no children.
      List<LormeNixTreeNode> nodes = new List<LormeNixTreeNode>();

      foreach (IMacroLicenseInfo license in l)
      {
        nodes.Add(CreateData(license));
      }

      LicenseSnapshotWindow lsw = new LicenseSnapshotWindow(nodes);

      if (lsw.ShowDialog(this) == DialogResult.OK)
      {
        // The dialog maps the ticked nodes back to licences through each node's Tag, which holds
        // the IMacroLicenseInfo it was built from.
        RecorderInstance.ApplyLicenseTemplate(lsw.GetSelectedLicenses());
        lsw.Dispose();
      }
    }

    protected override void DisplayTitlebar()
    {
      this.Text = Strings.Text(Strings.ID.TestRecorder);
    }

    protected override void OnClosing(CancelEventArgs e)
    {
      // Any recording still running is ended here and written to disk before the window goes away.
      base.OnClosing(e);

      // Force the file to write so that we don't lose any valuable information.
      if (RecorderInstance.Recording)
      {
        string macroPath = Path.Combine(_workingPath, _workingTestName + _macroExtension);
        RecorderInstance.EndRecording(macroPath);
      }

      ValidateSelectedButton.Enabled = false;
      ValidateJobButton.Enabled = false;
      EnsureLicenseButton.Enabled = false;
      ValidateProgramButton.Enabled = false;
    }

    public override void OnJobClosed(JobComparisonData jobClosedData)
    {
      RecorderInstance.RecordJobClosed(jobClosedData.JobName, jobClosedData.JobID);

      ValidateSelectedButton.Enabled = false;
      ValidateJobButton.Enabled = false;
      EnsureLicenseButton.Enabled = false;
      ValidateProgramButton.Enabled = false;
    }

    public override bool SetJob(IViewRouterFactory factory, JobComparisonData newJobData)
    {
      // The opened job is reported to the recorder before any check of its state. The buttons are
      // refreshed only while recording, because HandleButtons does nothing otherwise.
      RecorderInstance.RecordJobOpened(newJobData.JobName, factory.NewViewRouter());

      if (RecorderInstance.Recording)
      {
        HandleButtons();
      }

      return false;
    }

    /// <summary>
    /// This method only enables buttons and never disables them. Stopping, closing and OnJobClosed
    /// switch them off again.
    /// </summary>
    private void HandleButtons()
    {
      if (RecorderInstance.Recording)
      {
        // If our view is not null, allow for selection based validation.
        if (mainFrame.ActiveView != null)
        {
          if (mainFrame.ActiveView.ViewType == ViewType.Model)
          {
            ValidateSelectedButton.Text = "Validate Viewed Entity";
          }
          else
          {
            ValidateSelectedButton.Text = "Validate Selected";
          }

          ValidateSelectedButton.Enabled = true;
          ValidateJobButton.Enabled = true;
        }
        // Controls that should remain on at all times once the view is open.
        EnsureLicenseButton.Enabled = true;
        ValidateProgramButton.Enabled = true;
      }
    }

    private void SelectFileDialog_FileOk(object sender, CancelEventArgs e)
    {
      // If we have an existing file delete it.
      if (File.Exists(SelectFileDialog.FileName))
      {
        // If the chosen .mcr already exists, the test is re-recorded in place. The Validation
        // folder beside it is emptied by deleting and recreating it, and the old file is removed,
        // so the working path is that file's own folder.
        DirectoryInfo oldDir = new DirectoryInfo(Path.GetDirectoryName(SelectFileDialog.FileName));
        DirectoryInfo relateDir = oldDir.EnumerateDirectories(_validationFolder, System.IO.SearchOption.TopDirectoryOnly).FirstOrDefault();
        if (relateDir != null && relateDir.Exists)
        {
          relateDir.Delete(true);
          relateDir.Create();
        }

        File.Delete(SelectFileDialog.FileName);

        _workingTestName = Path.GetFileNameWithoutExtension(SelectFileDialog.FileName);
        _workingPath = Path.GetDirectoryName(SelectFileDialog.FileName);
      }
      else
      {
        _workingTestName = Path.GetFileNameWithoutExtension(SelectFileDialog.FileName);
        // A new test gets its own folder named after the file. For example, Login.mcr chosen in
        // C:\Work\Macro Tests gives C:\Work\Macro Tests\Login, with a Validation subfolder inside
        // it.
        _workingPath = Path.Combine(Path.GetDirectoryName(SelectFileDialog.FileName), _workingTestName);

        if (Directory.Exists(_workingPath))
        {
          if (MessageBox.Show("You already have a test folder named '" + _workingTestName + "' in this directory. Do you want to overwrite it?",
            "Overwrite Test", MessageBoxButtons.YesNo) == DialogResult.No)
          {
            // Setting Cancel keeps the save dialog open, so ShowDialog does not return OK and
            // recording does not start.
            e.Cancel = true;
            return;
          }
          else
          {
            Directory.Delete(_workingPath, true);
          }
        }

        // Directory.CreateDirectory succeeds when the folder already exists.
        Directory.CreateDirectory(_workingPath);
        Directory.CreateDirectory(Path.Combine(_workingPath, _validationFolder));
      }
    }

    /// <summary>
    /// Returns the active view's router, or null when there is no main frame or no active view.
    /// </summary>
    private IViewRouter GetCurrentView()
    {
      if (mainFrame != null && mainFrame.ActiveView != null)
      {
        return mainFrame.ActiveView.ViewRouter;
      }

      return null;
    }

    #region Helper Functions

    /// <summary>
    /// Converts a validation tree into a list of LormeNixTreeNode's.
    /// </summary>
    /// <param name="validationData">An <see cref="IEnumerable{T}" /> of type <see cref="IMacroValidationNode" />.</param>
    /// <returns></returns>
    internal static List<LormeNixTreeNode> CreateTreeNodes(IEnumerable<IMacroValidationNode> validationData)
    {
      // Top-level nodes keep the input order. Only children are sorted, by CreateData.
      List<LormeNixTreeNode> v = new List<LormeNixTreeNode>();

      foreach (IMacroValidationNode da in validationData)
      {
        v.Add(CreateData(da));
      }

      return v;
    }

    /// <summary>
    /// Converts an <seealso cref="IMacroLicenseInfo" /> node into a <seealso cref="LormeNixTreeNode" />.
    /// </summary>
    /// <param name="node">An <see cref="IMacroLicenseInfo" />.</param>
    /// <returns></returns>
    private static LormeNixTreeNode CreateData(IMacroLicenseInfo node)
    {
      // Tag keeps the source object so that selections in the dialog can be mapped back to it.
      return new LormeNixTreeNode(node.Name)
      {
        Tag = node,
        ToolTipText = node.HelpText
      };
    }

    /// <summary>
    /// Converts an <seealso cref="IMacroValidationNode" /> node into a <seealso cref="LormeNixTreeNode" />. Recursively handles the children.
    /// </summary>
    /// <param name="node">An <seealso cref="IMacroValidationNode" />.</param>
    /// <returns>A <seealso cref="LormeNixTreeNode" /> containing all of the inforamtion.</returns>
    private static LormeNixTreeNode CreateData(IMacroValidationNode node)
    {
      // Builds the subtree depth first. Children are sorted by Name at every level, and a null or
      // empty child list gives a leaf node.
      List<LormeNixTreeNode> children = new List<LormeNixTreeNode>();

      if (node.ChildNodes != null && node.ChildNodes.Any())
      {
        foreach (IMacroValidationNode child in node.ChildNodes.OrderBy(a => a.Name))
        {
          children.Add(CreateData(child));
        }
      }

      return new LormeNixTreeNode(node.Name, children.ToArray())
      {
        Tag = node,
        ToolTipText = node.HelpText
      };
    }

    #endregion Helper Functions

    /// <summary>
    /// Builds the single Record tab and its buttons, all docked to the top. With every button
    /// docked this way, their vertical order comes from the order they are added to RecordTab, not
    /// from their Location values. The FileOk handler is wired here so that it runs before the
    /// dialog closes.
    /// </summary>
    private void InitializeComponent()
    {
      tabControl1 = new System.Windows.Forms.TabControl();
      RecordTab = new System.Windows.Forms.TabPage();
      ValidateSelectedButton = new System.Windows.Forms.Button();
      ValidateJobButton = new System.Windows.Forms.Button();
      ValidateProgramButton = new System.Windows.Forms.Button();
      EnsureLicenseButton = new System.Windows.Forms.Button();
      RecordTestButton = new System.Windows.Forms.Button();
      SelectFileDialog = new System.Windows.Forms.SaveFileDialog();
      tabControl1.SuspendLayout();
      RecordTab.SuspendLayout();
      this.SuspendLayout();
      // 
      // tabControl1
      // 
      tabControl1.Controls.Add(RecordTab);
      tabControl1.Dock = DockStyle.Fill;
      tabControl1.Location = new System.Drawing.Point(0, 0);
      tabControl1.Name = "tabControl1";
      tabControl1.SelectedIndex = 0;
      tabControl1.Size = new System.Drawing.Size(208, 182);
      tabControl1.TabIndex = 0;
      // 
      // RecordTab
      // 
      RecordTab.Controls.Add(EnsureLicenseButton);
      RecordTab.Controls.Add(ValidateSelectedButton);
      RecordTab.Controls.Add(ValidateJobButton);
      RecordTab.Controls.Add(ValidateProgramButton);
      RecordTab.Controls.Add(RecordTestButton);
      RecordTab.Location = new System.Drawing.Point(4, 22);
      RecordTab.Name = "RecordTab";
      RecordTab.Padding = new Padding(3);
      RecordTab.Size = new System.Drawing.Size(200, 156);
      RecordTab.TabIndex = 0;
      RecordTab.Text = Strings.Text(Strings.ID.Record);
      RecordTab.UseVisualStyleBackColor = true;
      // 
      // ValidateButton
      // 
      ValidateSelectedButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      ValidateSelectedButton.Dock = DockStyle.Top;
      ValidateSelectedButton.Location = new System.Drawing.Point(3, 83);
      ValidateSelectedButton.MinimumSize = new System.Drawing.Size(0, 40);
      ValidateSelectedButton.Name = "ValidateButton";
      ValidateSelectedButton.Size = new System.Drawing.Size(194, 40);
      ValidateSelectedButton.TabIndex = 1;
      ValidateSelectedButton.Text = Strings.Text(Strings.ID.Validations);
      ValidateSelectedButton.UseVisualStyleBackColor = true;
      ValidateSelectedButton.Click += ValidateSelectedButton_Click;
      ValidateSelectedButton.Enabled = false;
      // 
      // ValidateJobButton
      // 
      ValidateJobButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      ValidateJobButton.Dock = DockStyle.Top;
      ValidateJobButton.Location = new System.Drawing.Point(3, 123);
      ValidateJobButton.MinimumSize = new System.Drawing.Size(0, 40);
      ValidateJobButton.Name = "ValidateButton";
      ValidateJobButton.Size = new System.Drawing.Size(194, 40);
      ValidateJobButton.TabIndex = 1;
      ValidateJobButton.Text = "Validate Job";
      ValidateJobButton.UseVisualStyleBackColor = true;
      ValidateJobButton.Click += ValidateJobButton_Click;
      ValidateJobButton.Enabled = false;
      // 
      // ValidateProgramButton
      // 
      ValidateProgramButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      ValidateProgramButton.Dock = DockStyle.Top;
      ValidateProgramButton.Location = new System.Drawing.Point(3, 123);
      ValidateProgramButton.MinimumSize = new System.Drawing.Size(0, 40);
      ValidateProgramButton.Name = "ValidateButton";
      ValidateProgramButton.Size = new System.Drawing.Size(194, 40);
      ValidateProgramButton.TabIndex = 1;
      ValidateProgramButton.Text = "Validate Program";
      ValidateProgramButton.UseVisualStyleBackColor = true;
      ValidateProgramButton.Click += ValidateProgramButton_Click;
      ValidateProgramButton.Enabled = true;
      // 
      // EnsureLicenseButton
      // 
      EnsureLicenseButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      EnsureLicenseButton.Dock = DockStyle.Top;
      EnsureLicenseButton.Location = new System.Drawing.Point(3, 83);
      EnsureLicenseButton.MinimumSize = new System.Drawing.Size(0, 40);
      EnsureLicenseButton.Name = "SnapshotLicenseButton";
      EnsureLicenseButton.Size = new System.Drawing.Size(194, 40);
      EnsureLicenseButton.TabIndex = 1;
      EnsureLicenseButton.Text = "Ensure Licensing";
      EnsureLicenseButton.UseVisualStyleBackColor = true;
      EnsureLicenseButton.Click += ApplyLicenseButton_Click;
      EnsureLicenseButton.Enabled = false;
      // 
      // RecordTestButton
      // 
      RecordTestButton.AutoSize = true;
      RecordTestButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      RecordTestButton.Dock = DockStyle.Top;
      RecordTestButton.Location = new System.Drawing.Point(3, 43);
      RecordTestButton.MinimumSize = new System.Drawing.Size(0, 40);
      RecordTestButton.Name = "RecordTestButton";
      RecordTestButton.Size = new System.Drawing.Size(194, 40);
      RecordTestButton.TabIndex = 2;
      RecordTestButton.Text = Strings.Text(Strings.ID.StartRecordingTest);
      RecordTestButton.UseVisualStyleBackColor = true;
      RecordTestButton.Click += RecordTestButton_Click;
      // 
      // SelectFileDialog
      // 
      SelectFileDialog.CheckFileExists = false;
      SelectFileDialog.FileOk += SelectFileDialog_FileOk;
      // 
      // MacroRecorderControlWindow
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(208, 182);
      this.Controls.Add(tabControl1);
      this.MinimumSize = new System.Drawing.Size(222, 150);
      this.Name = "MacroRecorderControlWindow";
      this.Text = Strings.Text(Strings.ID.TestRecorder);
      tabControl1.ResumeLayout(false);
      RecordTab.ResumeLayout(false);
      RecordTab.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
