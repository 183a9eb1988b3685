/*
 * A Windows Forms dialog that keeps named export schemes in an XML file beside the executable,
 * lets the user edit one with check boxes, and then either writes the job as an .EHX XML file or
 * loads it into a SQL Server database. On load it reads the scheme file, or builds a one-scheme
 * default in memory, fills the scheme list and copies the selected scheme into currentScheme and
 * the check boxes. Each control handler copies its value into currentScheme and sets ValueChanged,
 * unless _LoadingScheme is set, and recomputes which action buttons are enabled. Go and GoDb pass
 * currentScheme, _dataSource and DialogJob to ShopNetExport.CreateJobObj. Progress comes back
 * through the generator's Changed event into the progress bar. DialogJob must be assigned before
 * the form is shown, because Shown, Go and GoDb all read it.
 */
namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Data;
  using System.Data.SqlClient;
  using System.Drawing;
  using System.IO;
  using System.Security;
  using System.Windows.Forms;
  using System.Xml;
  using System.Xml.Linq;
  using LormeNix.Configuration;
  using LormeNix.PlugIn.PanelExportShared.Forms;
  using LormeNix.Production.Output.ProductionItemObjects;

  public class StatusForm : Form
  {
    /// <summary>
    /// A .NET standard numeric format string for three decimal places. Go passes it to ToXml
    /// together with TRUNCATE.
    /// </summary>
    private const string PRECISION = "N3";
    private const int TRUNCATE = 2;
    /// <summary>
    /// Assigned before the load attempt, so it is set even when the file is missing or unreadable.
    /// SaveScheme and btnDel_Click write to this path, which creates the file the first time.
    /// </summary>
    private string _frmFileLocation;
    /// <summary>
    /// The in-memory scheme file: a root element whose children are Scheme elements. Edits are made
    /// here and reach disk only through SaveScheme and btnDel_Click.
    /// </summary>
    private readonly XmlDocument dom = new XmlDocument();
    /// <summary>
    /// Supplies the job data. It raises Changed for progress, and its HasBundles and HasBeams
    /// values decide whether Create File can be enabled.
    /// </summary>
    private ShopNetGenerator _dataSource;
    /// <summary>
    /// The working copy of the selected scheme. Controls write into it, CreateJobObj reads it, and
    /// ValueChanged marks edits that are not yet saved.
    /// </summary>
    private LormeNix.PlugIn.Settings.SchemeDef currentScheme = new LormeNix.PlugIn.Settings.SchemeDef();
    /// <summary>
    /// Replaced with a new dataset at the start of every export, so one run never sees rows from an
    /// earlier run.
    /// </summary>
    private DataSet _dataset;
    /// <summary>
    /// Enable states computed from the options alone. SetOkEnableButton ANDs them with a non-blank
    /// job name, so changes to the job name alone do not need to recompute them.
    /// </summary>
    private bool _OkEnabled;
    private bool _OkDBEnabled;
    /// <summary>
    /// True while loadScheme sets check boxes. Their CheckedChanged handlers then leave
    /// currentScheme and ValueChanged untouched.
    /// </summary>
    private bool _LoadingScheme;

    private IContainer components;
    private ProgressBar progressBar;
    private Label statusLabel;
    private Button okButton;
    private TextBox txtJobID;
    private Label lblJobId;
    private Button btnCancel;
    private Button btnSaveToDatbase;
    private Label label1;
    private Button btnDel;
    private Button btnNew;
    private ComboBox cmbSchemeList;
    private TabControl tbcScheme;
    private TabPage tbpPartDef;
    private CheckBox chkIncludeTrussIntersections;
    private CheckBox cbxIncludeNonBundledWalls;
    private TabPage tbpFile;
    private CheckBox checkCompactXML;
    private Button btnBrowse;
    private CheckBox chkJobFolder;
    private TextBox txtFileDest;
    private Label label3;
    private TabPage tabPage1;
    private Label label4;
    private CheckBox chckActivateDirectLoad;
    private CheckBox chkIncludeBeams;
    private CheckBox chkIncludeSillPlates;
    private CheckBox cbxIncludeBundledWalls;
    private CheckBox chkIncludeTreatmentInGrade;

    public StatusForm(ShopNetGenerator dataSource)
    {
      this.InitializeComponent();
      this._dataSource = dataSource;
      // The subscription is made here, before the form is shown, so every progress report from the
      // generator reaches IncrementProgressBar.
      this._dataSource.Changed += this.ObjChanged;
    }

    private void StatusForm_Load(object sender, EventArgs e)
    {
      try
      {
        // A missing or malformed file throws, and the catch below falls back to the built-in
        // default document.
        this._frmFileLocation = Application.StartupPath + @"\ShopNetPrefScheme.xml";
        this.dom.Load(this._frmFileLocation);
      }
      catch
      {
        // The default document exists only in memory until a scheme is saved or deleted.
        this.dom.LoadXml(this.CreateDefaultScheme());
      }

      this.loadSchemeList();

      if (this.cmbSchemeList.Items.Count > 0)
      {
        // IndexOf returns -1 when no scheme is named Default, and the next check then falls back
        // to the first entry. Setting SelectedIndex also raises SelectedIndexChanged, which runs
        // that handler's load and button updates.
        this.cmbSchemeList.SelectedIndex = this.cmbSchemeList.Items.IndexOf("Default");
        if (this.cmbSchemeList.SelectedIndex == -1)
        {
          this.cmbSchemeList.SelectedIndex = 0;
        }
      }

      // loadSelectedScheme looks the scheme up by the combo box text. With an empty list nothing
      // is found, and loadScheme leaves currentScheme and the controls as they were.
      this.loadSelectedScheme(this.cmbSchemeList.SelectedText);
      // The create-file state is computed first, because SetSaveToDatabaseButton reads
      // okButton.Enabled.
      this.SetCreateFileButton();
      this.SetSaveToDatabaseButton();
    }

    /// <summary>
    /// Check for any exceptions that occured during processing
    /// </summary>
    /// <param name="exceptions"></param>
    /// <param name="title"></param>
    /// <returns></returns>
    public bool CheckOutputErrors(List<Exception> exceptions, string title)
    {
      // Returns true only when the error dialog closes with OK. Go and GoDb treat that as
      // permission to continue despite the listed exceptions. The status label reports exceptions
      // whatever the answer.
      bool result = false;
      ErrorForm errorForm = new ErrorForm(exceptions, title, this.Text);
      errorForm.btnIgnore.Visible = true;
      DialogResult status = errorForm.ShowDialog(this);
      result = status == DialogResult.OK;
      errorForm.Dispose();
      this.statusLabel.Text = "Exceptions found";
      return result;
    }

    /// <summary>
    /// Create a ShopNet file only
    /// </summary>
    public  void Go()
    {
      // The job name is trimmed before use. For example, destination C:\Out and job name " A12 "
      // give C:\Out\A12.EHX.
      string file = Path.Combine(this.currentScheme.FileDestination, this.txtJobID.Text.Trim() + ".EHX");

      if (this.currentScheme.UseJobFolder)
      {
        // With the job-folder option on, the scheme's destination is replaced by the job's own
        // folder.
        file = this.DialogJob.Folder;
        file = Path.Combine(file, this.txtJobID.Text.Trim() + ".EHX");
      }

      try
      {
        // Creates the missing parent folder. Any exception from resolving or creating it shows the
        // path and stops before any export work is done.
        if (!Directory.Exists(Directory.GetParent(file).FullName))
        {
          Directory.CreateDirectory(Directory.GetParent(file).FullName);
        }
      }
      catch
      {
        MessageBox.Show(file, "Invalid Folder Operation");
        return;
      }

      ShopNetExport export = new ShopNetExport();

      this._dataset = ItemObjectDatabaseHelper.CreateItemObjectDataSet();
      // The trimmed job name is passed as the job identifier. A false result means exceptions were
      // collected, and the user can still choose to continue.
      var status = export.CreateJobObj(this.DialogJob, file, this._dataSource, this._dataset, this.currentScheme, this.txtJobID.Text.Trim());

      if (!status)
      {
        status = this.CheckOutputErrors(export.Exceptions, "ShopNet - Create File - Errors");
      }

      if (status)
      {
        // Wraps the job XML in a single root element. ToXml gets the generator's default units,
        // the compact flag and the two formatting constants.
        XDocument xdoc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));
        XElement emlRootNode = new XElement("LORMENIX_SHOPNET_MARKUP_LANGUAGE_FILE");
        emlRootNode.Add(export.JobObj.ToXml(this._dataSource.DefaultUnits, this.currentScheme.CompactXml, PRECISION, TRUNCATE));
        xdoc.Add(emlRootNode);

        XmlWriterSettings writerSettings = new XmlWriterSettings();
        // With the declaration omitted, the file starts directly at the root element, even though
        // the XDocument carries one.
        writerSettings.OmitXmlDeclaration = true;
        writerSettings.Indent = true;

        try
        {
          // Disposing the writer flushes and closes the file. Any failure while creating or
          // writing it only changes the status text.
          using (XmlWriter xw = XmlWriter.Create(file, writerSettings))
          {
            xdoc.WriteTo(xw);
          }

          this.statusLabel.Text = "Finished";
        }
        catch
        {
          this.statusLabel.Text = "Failed to save file";
        }
      }
    }

    /// <summary>
    /// Create and direct load
    /// </summary>
    public void GoDb()
    {
      ShopNetExport export = new ShopNetExport();

      this._dataset = ItemObjectDatabaseHelper.CreateItemObjectDataSet();
      // Builds the job object the same way Go does, but writes no file. The result goes to the
      // database instead.
      var status = export.CreateJobObj(this.DialogJob, this.txtJobID.Text, this._dataSource, this._dataset, this.currentScheme, this.txtJobID.Text.Trim());

      if (!status)
      {
        status = this.CheckOutputErrors(export.Exceptions, "ShopNet - Direct Load - Errors");
      }

      if(status)
      {
        try
        {
          // If no connection string is configured, the string is empty and Open throws. The catch
          // shows that message and skips the Finished status.
          using (SqlConnection conn = new SqlConnection(ShopNetConnectionString))
          {
            conn.Open();
            if (conn.State == System.Data.ConnectionState.Open)
            {
              // Deleting the job before saving means a reload replaces the job's earlier rows
              // instead of adding to them. The lambda forwards the helper's progress reports to
              // _dataSource.Fire.
              ShopNetDatabaseHelpers.DeleteJobFromDatabase(this.txtJobID.Text.Trim(), conn);
              ShopNetDatabaseHelpers.SaveJobToDatabase(export.JobObj, conn, (int x, int y, string z) => { return _dataSource.Fire(x, y, z); }, this._dataSource.DefaultUnits);
            }
          }
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message, "ShopNet Direct Load");
          return;
        }

        this.statusLabel.Text = "Finished";
        // Reports a completed run with count equal to total.
        this._dataSource.Fire(100, 100, "Finished");
      }
    }

    private void ObjChanged(object sender, StatusEventArgs e)
    {
      this.IncrementProgressBar(e.Count, e.TotalCount, e.Status);
    }

    /// <summary>
    /// Maximum is set before Value, so the new value is checked against the new range. A count
    /// within one of the total snaps to full: total 50 and count 49 give 50, while count 10 gives
    /// 10. A count above the total also gives the total. A count below the bar's minimum of 0 is
    /// not clamped.
    /// </summary>
    public void IncrementProgressBar(int count, int totalCount, string status)
    {
      this.progressBar.Maximum = totalCount;
      if (count < totalCount - 1)
      {
        this.progressBar.Value = count;
      }
      else
      {
        this.progressBar.Value = totalCount;
      }

      this.statusLabel.Text = status;
      // The export runs on the UI thread, so pending messages are pumped here to repaint the bar
      // and label. Other queued input is also processed at this point.
      Application.DoEvents();
    }

    /// <summary>
    /// The folder browser opens here when the scheme has no existing destination folder.
    /// </summary>
    public string DataPath { get; set; }

    public string NetworkPath { get; set; }

    /// <summary>
    /// Supplies the job's Name for the default job name and its Folder for job-folder output. It is
    /// also passed to CreateJobObj.
    /// </summary>
    public Daldaren.ServiceInterfaces.IJob DialogJob { get; set; }

    private string ShopNetConnectionString
    {
      get
      {
        // The configuration holds the name of a connection, not the string itself. Its value is
        // matched with Equals against the keys of the configured SQL connection strings. A blank
        // name, no match, or an exception while reading returns an empty string.
        string strShoptNetScource = ConfigLibrary.GetCurrentConfigurationData("ShopNetServerSource");
        if (strShoptNetScource.Trim().Length > 0)
        {
          try
          {
            var shoptNetDataSource = ConfigLibrary.GetSQLConnectionStrings();

            foreach (var shoptNetSource in shoptNetDataSource)
            {
              if (shoptNetSource.Key.Equals(strShoptNetScource))
              {
                return shoptNetSource.Value;
              }
            }
          }
          catch
          {
            // Open Failed
          }
        }

        return string.Empty;
      }
    }

    private void StatusForm_Shown(object sender, EventArgs e)
    {
      // Drops folder and extension from the job name: C:\Jobs\A12.job becomes A12. Setting the
      // text raises TextChanged, which re-applies the job-name rule to both buttons.
      this.txtJobID.Text = Path.GetFileNameWithoutExtension(this.DialogJob.Name);
      this.statusLabel.Text = "Select What to Include in Output";
      // okButton is enabled only when the chosen options give something to export. The prompt
      // therefore depends on whether the user still has to pick options.
      if (this.okButton.Enabled)
      {
        this.txtJobID.Text = Path.GetFileNameWithoutExtension(this.DialogJob.Name);
        this.statusLabel.Text = "Select Operation";
      }
    }

    /// <summary>
    /// Lists only direct children of the root that have a SchemeName child. Other nodes are
    /// skipped, and duplicate names appear twice.
    /// </summary>
    private void loadSchemeList()
    {
      XmlNode root = this.dom.DocumentElement;
      this.cmbSchemeList.Items.Clear();
      foreach (XmlNode sc in root.ChildNodes)
      {
        XmlNode schemeName = sc.SelectSingleNode("SchemeName");
        if (schemeName != null)
        {
          this.cmbSchemeList.Items.Add(schemeName.InnerText);
        }
      }
    }

    /// <summary>
    /// Searches Scheme elements at any depth and returns the first whose SchemeName text matches
    /// exactly and case-sensitively. Returns null when none matches.
    /// </summary>
    private XmlNode FindScheme(XmlNode root, string schemeName)
    {
      foreach (XmlNode candidate in root.SelectNodes("descendant::Scheme"))
      {
        foreach (XmlNode name in candidate.SelectNodes("SchemeName"))
        {
          if (name.InnerText == schemeName)
          {
            return candidate;
          }
        }
      }

      return null;
    }

    private void okButton_Click(object sender, EventArgs e)
    {
      this.Go();
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      // Offers to save unsaved edits before the form closes, since nothing else writes them.
      if (this.currentScheme.ValueChanged == true)
      {
        this.CheckToSave();
      }

      this.Close();
    }

    /// <summary>
    /// The job status from the database decides the path. Above zero, the job is protected and
    /// nothing is done. Zero means it exists: after confirmation it is deleted and the status
    /// becomes -1. Any negative value goes on to GoDb, which opens its own connection. An empty
    /// connection string does nothing.
    /// </summary>
    private void btnSaveToDatbase_Click(object sender, EventArgs e)
    {
      try
      {
        string shoptNetConnection = this.ShopNetConnectionString;
        if (shoptNetConnection.Trim().Length > 0)
        {
          try
          {
            using (SqlConnection conn = new SqlConnection(shoptNetConnection))
            {
              conn.Open();
              if (conn.State == System.Data.ConnectionState.Open)
              {
                var upstat = ShopNetDatabaseHelpers.CheckJobDatabaseStatus(this.txtJobID.Text.Trim(), conn);
                if (upstat > 0)
                {
                  var stat = MessageBox.Show("Job " + this.txtJobID.Text + " Exist\nJob Is Production Protected, Check With The ShopFloor", "ShopNet Direct Load", MessageBoxButtons.OK);
                  return;
                }
                else if (upstat == 0)
                {
                  var stat = MessageBox.Show("Job " + this.txtJobID.Text + " exists in ShopNet\nReloading job will cause all previous Job data in ShopNet to be deleted.\n  Continue re-loading job?", "ShopNet Direct Load", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                  if (stat == DialogResult.Yes)
                  {
                    ShopNetDatabaseHelpers.DeleteJobFromDatabase(this.txtJobID.Text.Trim(), conn);
                    upstat = -1;
                  }
                  else
                  {
                    return;
                  }
                }

                if (upstat < 0)
                {
                  this.GoDb();
                }
              }
              else
              {
                return;
              }
            }
          }
          catch (Exception ex)
          {
            MessageBox.Show(ex.Message, "ShopNet Direct Load");
            return;
          }
        }
      }
      catch (Exception ex1)
      {
        MessageBox.Show(ex1.Message, "ShopNet Direct Load");
      }
    }

    private void CheckToSave()
    {
      DialogResult res = MessageBox.Show("Save current scheme?", "Save Scheme", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
      // loadSchemeList clears and refills the items, which can lose the displayed text. So the
      // text is captured first and put back afterwards.
      string currentSelected = this.cmbSchemeList.Text;
      if (res == DialogResult.Yes)
      {
        this.SaveScheme();
        this.loadSchemeList();
        // On No, the edits remain only in currentScheme, with ValueChanged still set, until the
        // next loadScheme overwrites them.
        this.currentScheme.ValueChanged = false;
        this.cmbSchemeList.Text = currentSelected;
      }
    }

    private void SaveScheme()
    {
      XmlNode root = this.dom.DocumentElement;
      // An existing scheme with the same name is emptied and rewritten in place. Otherwise a new
      // Scheme element is appended to the root.
      XmlNode scheme = this.FindScheme(root, this.currentScheme.SchemeName);

      if (scheme != null)
      {
        scheme.RemoveAll();
      }
      else
      {
        scheme = root.AppendChild(this.dom.CreateElement("Scheme"));
      }

      XmlNode node;
      // Writes these eleven elements only, so other elements from the template, such as
      // PartTypeList, are not written back. Flags are written as True or False, and loadScheme
      // reads them without regard to case.
      node = scheme.AppendChild(this.dom.CreateElement("SchemeName"));
      node.InnerText = this.currentScheme.SchemeName;

      node = scheme.AppendChild(this.dom.CreateElement("FileDestination"));
      node.InnerText = this.currentScheme.FileDestination;

      node = scheme.AppendChild(this.dom.CreateElement("CompactXML"));
      node.InnerText = this.currentScheme.CompactXml ? "True" : "False";

      node = scheme.AppendChild(this.dom.CreateElement("UseJobFolder"));
      node.InnerText = this.currentScheme.UseJobFolder ? "True" : "False";

      node = scheme.AppendChild(this.dom.CreateElement("ActivateDirectLoad"));
      node.InnerText = this.currentScheme.ActivateDirectLoad ? "True" : "False";

      node = scheme.AppendChild(this.dom.CreateElement("IncludeIBeam"));
      node.InnerText = this.currentScheme.IncludeIBeam ? "True" : "False";

      node = scheme.AppendChild(this.dom.CreateElement("IncludeNonBundledWalls"));
      node.InnerText = this.currentScheme.IncludeNonBundledWalls ? "True" : "False";

      node = scheme.AppendChild(this.dom.CreateElement("IncludeSillPlate"));
      node.InnerText = this.currentScheme.IncludeSillPlate ? "True" : "False";

      node = scheme.AppendChild(this.dom.CreateElement("IncludeSupportedMemberDetails"));
      node.InnerText = this.currentScheme.IncludeSupportedMemberDetails ? "True" : "False";

      node = scheme.AppendChild(this.dom.CreateElement("IncludeBundledWalls"));
      node.InnerText = this.currentScheme.IncludeBundledWalls ? "True" : "False";

      node = scheme.AppendChild(this.dom.CreateElement("IncludeTreatmentInGrade"));
      node.InnerText = this.currentScheme.IncludeTreatmentInGrade ? "True" : "False";

      // Writes the whole document, so every scheme in dom is saved, not only this one.
      this.dom.Save(this._frmFileLocation);
    }

    private void cmbSchemeList_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (this.currentScheme.ValueChanged == true)
      {
        // The prompt must come before the load, because loadScheme overwrites currentScheme and
        // clears ValueChanged.
        this.CheckToSave();
      }

      this.loadSelectedScheme(this.cmbSchemeList.Text);
      this.SetCreateFileButton();
      this.SetSaveToDatabaseButton();
    }

    private void loadSelectedScheme(string SelectedScheme)
    {
      XmlNode root = this.dom.DocumentElement;

      // The scheme is found by the current combo box text.
      XmlNode scheme = this.FindScheme(root, this.cmbSchemeList.Text);
      this.loadScheme(scheme);
    }

    private void loadScheme(XmlNode scheme)
    {
      // A null scheme leaves currentScheme and every control unchanged.
      if (scheme != null)
      {
        this._LoadingScheme = true;

        this.currentScheme.TypeDict.Clear();
        this.currentScheme.PartTypes.Clear();
        this.currentScheme.ValueChanged = false;
        this.currentScheme.SelectedMaterial = new List<string>();

        this.currentScheme.MmdlTypes = new List<string>();
        this.currentScheme.MmdlTypes.Add("IBeam");

        this.currentScheme.CompactXml = true;
        this.currentScheme.ValueChanged = false;

        this.currentScheme.SchemeName = "No Name Found";
        // descendant:: finds the element at any depth below the scheme. A missing SchemeName
        // leaves the name No Name Found.
        XmlNode item = scheme.SelectSingleNode("descendant::SchemeName");
        if (item != null)
        {
          this.currentScheme.SchemeName = item.InnerText;
        }

        this.currentScheme.FileDestination = string.Empty;
        item = scheme.SelectSingleNode("descendant::FileDestination");
        if (item != null)
        {
          this.currentScheme.FileDestination = item.InnerText;
          this.txtFileDest.Text = this.currentScheme.FileDestination;
        }

        this.txtFileDest.Text = this.currentScheme.FileDestination;

        // Each flag starts false and becomes true only when its text upper-cases to TRUE, so True,
        // true and TRUE all count. A missing element or any other text gives false.
        this.currentScheme.CompactXml = false;
        item = scheme.SelectSingleNode("descendant::CompactXML");
        if (item != null && item.InnerText.ToUpper() == "TRUE")
        {
          this.currentScheme.CompactXml = true;
        }

        this.checkCompactXML.Checked = this.currentScheme.CompactXml;

        this.currentScheme.UseJobFolder = false;
        item = scheme.SelectSingleNode("descendant::UseJobFolder");
        if (item != null && item.InnerText.ToUpper() == "TRUE")
        {
          this.currentScheme.UseJobFolder = true;
        }

        this.chkJobFolder.Checked = this.currentScheme.UseJobFolder;

        this.currentScheme.ActivateDirectLoad = false;
        item = scheme.SelectSingleNode("descendant::ActivateDirectLoad");
        if (item != null && item.InnerText.ToUpper() == "TRUE")
        {
          this.currentScheme.ActivateDirectLoad = true;
        }

        this.chckActivateDirectLoad.Checked = this.currentScheme.ActivateDirectLoad;

        this.currentScheme.IncludeIBeam = false;
        item = scheme.SelectSingleNode("descendant::IncludeIBeam");
        if (item != null && item.InnerText.ToUpper() == "TRUE")
        {
          this.currentScheme.IncludeIBeam = true;
        }

        this.currentScheme.IncludeNonBundledWalls = false;
        item = scheme.SelectSingleNode("descendant::IncludeNonBundledWalls");
        if (item != null && item.InnerText.ToUpper() == "TRUE")
        {
          this.currentScheme.IncludeNonBundledWalls = true;
        }

        this.currentScheme.IncludeSillPlate = false;
        item = scheme.SelectSingleNode("descendant::IncludeSillPlate");
        if (item != null && item.InnerText.ToUpper() == "TRUE")
        {
          this.currentScheme.IncludeSillPlate = true;
        }

        this.currentScheme.IncludeSupportedMemberDetails = false;
        item = scheme.SelectSingleNode("descendant::IncludeSupportedMemberDetails");
        if (item != null && item.InnerText.ToUpper() == "TRUE")
        {
          this.currentScheme.IncludeSupportedMemberDetails = true;
        }

        // Unlike the other flags, this one defaults to true and is turned off only by text reading
        // FALSE. A scheme without the element therefore includes bundled walls.
        this.currentScheme.IncludeBundledWalls = true;
        item = scheme.SelectSingleNode("descendant::IncludeBundledWalls");
        if (item != null && item.InnerText.ToUpper() == "FALSE")
        {
          this.currentScheme.IncludeBundledWalls = false;
        }

        this.currentScheme.IncludeTreatmentInGrade = false;
        item = scheme.SelectSingleNode("descendant::IncludeTreatmentInGrade");
        if (item != null && item.InnerText.ToUpper() == "TRUE")
        {
          this.currentScheme.IncludeTreatmentInGrade = true;
        }

        // The check boxes are set only after every field is read. Each CheckedChanged that fires
        // here still recomputes the buttons, while _LoadingScheme keeps the scheme from being
        // marked dirty.
        this.chkIncludeBeams.Checked = this.currentScheme.IncludeIBeam;
        this.cbxIncludeNonBundledWalls.Checked = this.currentScheme.IncludeNonBundledWalls;
        this.chkIncludeSillPlates.Checked = this.currentScheme.IncludeSillPlate;
        this.chkIncludeTrussIntersections.Checked = this.currentScheme.IncludeSupportedMemberDetails;
        this.cbxIncludeBundledWalls.Checked = this.currentScheme.IncludeBundledWalls;
        this.chkIncludeTreatmentInGrade.Checked = this.currentScheme.IncludeTreatmentInGrade;

        // Cleared here, so edits made by the user from this point on are tracked.
        this._LoadingScheme = false;
      }
    }

    #region<<Functions to create a default scheme>>
    private string CreateDefaultScheme()
    {
      // The literal begins with the XML declaration, with no whitespace before it, as LoadXml
      // requires of a declaration.
      string content = @"<?xml version=""1.0""?>
                <EHXSchemes>
                  " + this.createScheme("Default") + @"
                </EHXSchemes>";
      return content;
    }

    /// <summary>
    /// Builds one Scheme element from a template. The scheme name is XML-escaped before it is
    /// inserted. Only some of these elements are read by loadScheme.
    /// </summary>
    private string createScheme(string schemeName)
    {
      // A scheme built from this template loads with IncludeBundledWalls true, because the element
      // is absent. Every other loaded flag, including CompactXml, is false.
      string scheme = @"<Scheme>
            <SchemeName>" + SecurityElement.Escape(schemeName) + @"</SchemeName>
            <FileDestination></FileDestination>
            <FilePostfix></FilePostfix>
            <GroupByBundle>False</GroupByBundle>
            <UseJobFolder>False</UseJobFolder>
            <UseSheathingSizes>0</UseSheathingSizes>
            <SizeFilter>False</SizeFilter>
            <PanelHeightList>95.625,107.625,119.625,115.0625,127.0625</PanelHeightList>
            <MinThickness>1.5</MinThickness>
            <MaxThickness>1.5</MaxThickness>
            <MinWidth>1.5</MinWidth>
            <MaxWidth>12</MaxWidth>
            <MaxLength>16</MaxLength>
            <IncludeTreatmentInGrade>false</IncludeTreatmentInGrade>
            <PartTypeList>
                <PartType>
                    <Type>Header</Type>
                    <Name>Header</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>CriticalStud</Type>
                    <Name>CriticalStud</Name>
                    <Cut>True</Cut>
                    <Marking>S</Marking>
                </PartType>
                <PartType>
                    <Type>VeryTopPlate</Type>
                    <Name>VeryTopPlate</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>TopPlate</Type>
                    <Name>TopPlate</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>BottomPlate</Type>
                    <Name>BottomPlate</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>VeryBottomPlate</Type>
                    <Name>VeryBottomPlate</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>Stud</Type>
                    <Name>Stud</Name>
                    <Cut>True</Cut>
                    <Marking>S</Marking>
                </PartType>
                <PartType>
                    <Type>FlatStud</Type>
                    <Name>FlatStud</Name>
                    <Cut>True</Cut>
                    <Marking>S</Marking>
                </PartType>
                <PartType>
                    <Type>Block</Type>
                    <Name>Block</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>FlatBlock</Type>
                    <Name>FlatBlock</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>KingStud</Type>
                    <Name>KingStud</Name>
                    <Cut>True</Cut>
                    <Marking>K</Marking>
                </PartType>
                <PartType>
                    <Type>TopJack</Type>
                    <Name>TopJack</Name>
                    <Cut>True</Cut>
                    <Marking>J</Marking>
                </PartType>
                <PartType>
                    <Type>BottomJack</Type>
                    <Name>BottomJack</Name>
                    <Cut>True</Cut>
                    <Marking>J</Marking>
                </PartType>
                <PartType>
                    <Type>WindowSill</Type>
                    <Name>WindowSill</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>Fireblock</Type>
                    <Name>Fireblock</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>Pad</Type>
                    <Name>Pad</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>Trimmer</Type>
                    <Name>Trimmer</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>Packer</Type>
                    <Name>Packer</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>PackingStud</Type>
                    <Name>PackingStud</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>Sheathing</Type>
                    <Name>Sheathing</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>Bracing</Type>
                    <Name>Bracing</Name>
                    <Cut>False</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>Rung</Type>
                    <Name>Rung</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>_45DegreeStud</Type>
                    <Name>45DegreeStud</Name>
                    <Cut>False</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>ShearPanel</Type>
                    <Name>SheerPanel</Name>
                    <Cut>False</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>Blocking</Type>
                    <Name>Blocking</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>FillerBlock</Type>
                    <Name>FillerBlock</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>BackerBlocks</Type>
                    <Name>BackerBlocks</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>HeaderSill</Type>
                    <Name>HeaderSill</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>HeaderCap</Type>
                    <Name>HeaderCap</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>HeaderCripple</Type>
                    <Name>HeaderCripple</Name>
                    <Cut>True</Cut>
                    <Marking>C</Marking>
                </PartType>
                <PartType>
                    <Type>FillerCripple</Type>
                    <Name>FillerCripple</Name>
                    <Cut>True</Cut>
                    <Marking>C</Marking>
                </PartType>
                <PartType>
                    <Type>SillCripple</Type>
                    <Name>SillCripple</Name>
                    <Cut>True</Cut>
                    <Marking>C</Marking>
                </PartType>
                <PartType>
                    <Type>HeaderTopNailer</Type>
                    <Name>HeaderTopNailer</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>HeaderBtmNailer</Type>
                    <Name>HeaderBtmNailer</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>FillerTopNailer</Type>
                    <Name>FillerTopNailer</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>FillerBtmNailer</Type>
                    <Name>FillerBtmNailer</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>SillNailer</Type>
                    <Name>SillNailer</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>JackNailer</Type>
                    <Name>JackNailer</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>CrippleNailer</Type>
                    <Name>CrippleNailer</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>Cap</Type>
                    <Name>Cap</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>AngledStud</Type>
                    <Name>AngledStud</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>RippedStud</Type>
                    <Name>RippedStud</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>Backer</Type>
                    <Name>Backer</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
            </PartTypeList>
          </Scheme>";

      return scheme;
    }
    #endregion<<Functions to create a default scheme>>

    private void btnNew_Click(object sender, EventArgs e)
    {
      if (this.currentScheme.ValueChanged == true)
      {
        this.CheckToSave();
      }

      // The new scheme is loaded from its own document and is not added to dom. SaveScheme appends
      // it later, or overwrites a saved scheme that has the same name.
      InputForm addName = new InputForm();
      if (addName.ShowDialog(this) == DialogResult.OK)
      {
        this.currentScheme.SchemeName = addName.Value;
        this.currentScheme.PartTypes.Clear();
        var content = this.createScheme(addName.Value);

        XmlDocument workDoc = new XmlDocument();
        workDoc.LoadXml(content);

        this.loadScheme(workDoc.DocumentElement);
        // The name becomes the combo box text without being added to the items. ValueChanged is
        // then set so that switching or closing offers to save it.
        this.cmbSchemeList.Text = addName.Value;
        this.currentScheme.ValueChanged = true;
      }
      addName.Dispose();
    }

    private void btnDel_Click(object sender, EventArgs e)
    {
      DialogResult res = MessageBox.Show("Are you sure you want to delete this scheme?", "Delete Scheme", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
      // The answer is checked together with SelectedItem, so Yes with nothing selected deletes
      // nothing.
      if ((res == DialogResult.Yes) && (this.cmbSchemeList.SelectedItem != null))
      {
        var root = this.dom.DocumentElement;
        // FindScheme searches by the displayed text. The element is removed from the root, and the
        // file is saved at once, unlike other edits.
        root.RemoveChild(this.FindScheme(root, this.cmbSchemeList.Text));

        this.dom.Save(this._frmFileLocation);

        this.cmbSchemeList.Items.Remove(this.cmbSchemeList.SelectedItem);
        this.loadSchemeList();

        // After a deletion, selection falls back to Default or to the first remaining scheme. With
        // none left, nothing is selected.
        if (this.cmbSchemeList.Items.Count > 0)
        {
          this.cmbSchemeList.SelectedIndex = this.cmbSchemeList.Items.IndexOf("Default");
          if (this.cmbSchemeList.SelectedIndex == -1)
          {
            this.cmbSchemeList.SelectedIndex = 0;
          }
        }

        this.loadSelectedScheme(this.cmbSchemeList.SelectedText);
      }
    }

    private void chkJobFolder_Leave(object sender, EventArgs e)
    {
      if (this.currentScheme.UseJobFolder != this.chkJobFolder.Checked)
      {
        this.currentScheme.ValueChanged = true;
        this.currentScheme.UseJobFolder = this.chkJobFolder.Checked;
      }

      // With the job-folder option on, the destination box is disabled and cleared, because Go
      // then writes into the job's folder instead.
      this.txtFileDest.Enabled = !this.currentScheme.UseJobFolder;

      if (this.currentScheme.UseJobFolder)
      {
        this.txtFileDest.Text = string.Empty;
        this.currentScheme.FileDestination = string.Empty;
      }
    }

    private void btnBrowse_Click(object sender, EventArgs e)
    {
      using (FolderBrowserDialog fbd = new FolderBrowserDialog())
      {
        fbd.SelectedPath = this.DataPath;
        // Appending a space before trimming makes a null destination count as empty: null + " " is
        // " ", which trims to length 0.
        if ((this.currentScheme.FileDestination + " ").Trim().Length > 0 && Directory.Exists(this.currentScheme.FileDestination))
        {
          fbd.SelectedPath = this.currentScheme.FileDestination;
        }

        if (fbd.ShowDialog() == DialogResult.OK)
        {
          this.txtFileDest.Text = fbd.SelectedPath;
          // A chosen folder is stored immediately and marks the scheme dirty.
          this.currentScheme.FileDestination = fbd.SelectedPath;
          this.currentScheme.ValueChanged = true;
        }
      }
    }

    private void txtFileDest_Leave(object sender, EventArgs e)
    {
      // A typed path is committed only when focus leaves the box.
      if (this.currentScheme.FileDestination != this.txtFileDest.Text && !this._LoadingScheme)
      {
        this.currentScheme.ValueChanged = true;
        this.currentScheme.FileDestination = this.txtFileDest.Text;
      }
    }

    private void chckActivateDirectLoad_Leave(object sender, EventArgs e)
    {
      // This box has only a Leave handler, so the Direct Load button appears or hides when focus
      // leaves it, not when it is clicked.
      if (this.currentScheme.ActivateDirectLoad != this.chckActivateDirectLoad.Checked && !this._LoadingScheme)
      {
        this.currentScheme.ValueChanged = true;
        this.currentScheme.ActivateDirectLoad = this.chckActivateDirectLoad.Checked;
      }

      this.SetSaveToDatabaseButton();
    }

    private void SetCreateFileButton()
    {
      // Bundled walls count only when the generator has bundles, and beams only when it has beams.
      // Unbundled walls and sill plates always count. For example, with HasBundles false and only
      // bundled walls checked, Create File is disabled. Truss and treatment options never enable
      // it.
      this.okButton.Enabled = ((this._dataSource.HasBundles && this.cbxIncludeBundledWalls.Checked)
                                || this.cbxIncludeNonBundledWalls.Checked
                                || (this._dataSource.HasBeams && this.chkIncludeBeams.Checked)
                                || this.chkIncludeSillPlates.Checked);
      this._OkEnabled = this.okButton.Enabled;
    }

    private void SetSaveToDatabaseButton()
    {
      bool hasConnection = false;

      // The Direct Load button is shown only when the scheme enables direct load. Only then is a
      // test connection opened.
      this.btnSaveToDatbase.Visible = this.currentScheme.ActivateDirectLoad;

      if (this.btnSaveToDatbase.Visible && !hasConnection)
      {
        string shoptNetConnection = this.ShopNetConnectionString;
        if (shoptNetConnection.Length > 0)
        {
          try
          {
            // A test connection is opened each time this runs, which includes every relevant check
            // box change. Any exception shows the message and returns before Enabled and
            // _OkDBEnabled are updated.
            using (SqlConnection conn = new SqlConnection(shoptNetConnection))
            {
              conn.Open();
              hasConnection = conn.State == System.Data.ConnectionState.Open;
            }
          }
          catch
          {
            MessageBox.Show("Error Establishing Connection", "ShopNet Database Connection");
            return;
          }
        }
      }

      // Direct load needs both a working connection and something to export, which is why okButton
      // must be set first.
      this.btnSaveToDatbase.Enabled = (hasConnection && this.okButton.Enabled);
      this._OkDBEnabled = this.btnSaveToDatbase.Enabled;
    }

    private void chkIncludeBeams_CheckedChanged(object sender, EventArgs e)
    {
      // The scheme is updated and marked dirty only on a real change made outside loadScheme. The
      // buttons are recomputed either way.
      if (this.currentScheme.IncludeIBeam != this.chkIncludeBeams.Checked && !this._LoadingScheme)
      {
        this.currentScheme.ValueChanged = true;
        this.currentScheme.IncludeIBeam = this.chkIncludeBeams.Checked;
      }

      this.SetCreateFileButton();
      this.SetSaveToDatabaseButton();
    }

    private void chkIncludeTrussIntersections_CheckedChanged(object sender, EventArgs e)
    {
      // This option does not affect Create File, but the buttons are still recomputed, in the same
      // way as the other part options.
      if (this.currentScheme.IncludeSupportedMemberDetails != this.chkIncludeTrussIntersections.Checked && !this._LoadingScheme)
      {
        this.currentScheme.ValueChanged = true;
        this.currentScheme.IncludeSupportedMemberDetails = this.chkIncludeTrussIntersections.Checked;
      }

      this.SetCreateFileButton();
      this.SetSaveToDatabaseButton();
    }

    private void cbxIncludeNonBundledWalls_CheckedChanged(object sender, EventArgs e)
    {
      if (this.currentScheme.IncludeNonBundledWalls != this.cbxIncludeNonBundledWalls.Checked && !this._LoadingScheme)
      {
        this.currentScheme.ValueChanged = true;
        this.currentScheme.IncludeNonBundledWalls = this.cbxIncludeNonBundledWalls.Checked;
      }

      this.SetCreateFileButton();
      this.SetSaveToDatabaseButton();
    }

    private void chkIncludeSillPlates_CheckedChanged(object sender, EventArgs e)
    {
      if (this.currentScheme.IncludeSillPlate != this.chkIncludeSillPlates.Checked && !this._LoadingScheme)
      {
        this.currentScheme.ValueChanged = true;
        this.currentScheme.IncludeSillPlate = this.chkIncludeSillPlates.Checked;
      }

      this.SetCreateFileButton();
      this.SetSaveToDatabaseButton();
    }

    private void txtJobID_TextChanged(object sender, EventArgs e)
    {
      // Both buttons need a job name that is not blank after trimming. For example, "  " disables
      // them even when the options allow export.
      this.SetOkEnableButton(this.txtJobID.Text.Trim().Length > 0);
    }

    private void SetOkEnableButton(bool validJobLength)
    {
      // The cached option states are combined with the job-name rule, so this runs without
      // reopening a database connection.
      this.btnSaveToDatbase.Enabled = this._OkDBEnabled && validJobLength;
      this.okButton.Enabled = this._OkEnabled && validJobLength;
    }

    private void txtJobID_Leave(object sender, EventArgs e)
    {
      this.SetOkEnableButton(this.txtJobID.Text.Trim().Length > 0);
    }

    private void checkCompactXML_CheckedChanged(object sender, EventArgs e)
    {
      // Affects only the compact flag that Go passes to ToXml, so no button state changes.
      if (this.currentScheme.CompactXml != this.checkCompactXML.Checked && !this._LoadingScheme)
      {
        this.currentScheme.ValueChanged = true;
        this.currentScheme.CompactXml = this.checkCompactXML.Checked;
      }
    }

    private void chkJobFolder_CheckedChanged(object sender, EventArgs e)
    {
      // This also runs while a scheme is loading. When the loaded scheme uses the job folder, its
      // destination is cleared in currentScheme and in the text box.
      if (this.currentScheme.UseJobFolder != this.chkJobFolder.Checked && !this._LoadingScheme)
      {
        this.currentScheme.ValueChanged = true;
        this.currentScheme.UseJobFolder = this.chkJobFolder.Checked;
      }

      this.txtFileDest.Enabled = !this.currentScheme.UseJobFolder;

      if (this.currentScheme.UseJobFolder)
      {
        this.txtFileDest.Text = string.Empty;
        this.currentScheme.FileDestination = string.Empty;
      }
    }

    private void cbxIncludeBundledWalls_CheckedChanged(object sender, EventArgs e)
    {
      // Whether this option enables Create File also depends on the generator's HasBundles.
      if (this.currentScheme.IncludeBundledWalls != this.cbxIncludeBundledWalls.Checked && !this._LoadingScheme)
      {
        this.currentScheme.ValueChanged = true;
        this.currentScheme.IncludeBundledWalls = this.cbxIncludeBundledWalls.Checked;
      }

      this.SetCreateFileButton();
      this.SetSaveToDatabaseButton();
    }

    private void chkIncludeTreatmentInGrade_CheckedChanged(object sender, EventArgs e)
    {
      // Treatment in grade does not affect either button, so no button state is recomputed.
      if (this.currentScheme.IncludeTreatmentInGrade != this.chkIncludeTreatmentInGrade.Checked && !this._LoadingScheme)
      {
        this.currentScheme.ValueChanged = true;
        this.currentScheme.IncludeTreatmentInGrade = this.chkIncludeTreatmentInGrade.Checked;
      }
    }

    protected override void Dispose(bool disposing)
    {
      // The base Form.Dispose also disposes the form's child controls.
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates every control, lays them out, and wires all event handlers, including the form's
    /// Load and Shown. The Direct Load tab's description text comes from the form's resources.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(StatusForm));
      this.progressBar = new ProgressBar();
      this.statusLabel = new Label();
      this.okButton = new Button();
      this.txtJobID = new TextBox();
      this.lblJobId = new Label();
      this.btnCancel = new Button();
      this.btnSaveToDatbase = new Button();
      this.label1 = new Label();
      this.btnDel = new Button();
      this.btnNew = new Button();
      this.cmbSchemeList = new ComboBox();
      this.tbcScheme = new TabControl();
      this.tbpPartDef = new TabPage();
      this.chkIncludeTreatmentInGrade = new CheckBox();
      this.cbxIncludeBundledWalls = new CheckBox();
      this.chkIncludeSillPlates = new CheckBox();
      this.chkIncludeBeams = new CheckBox();
      this.chkIncludeTrussIntersections = new CheckBox();
      this.cbxIncludeNonBundledWalls = new CheckBox();
      this.tbpFile = new TabPage();
      this.checkCompactXML = new CheckBox();
      this.btnBrowse = new Button();
      this.chkJobFolder = new CheckBox();
      this.txtFileDest = new TextBox();
      this.label3 = new Label();
      this.tabPage1 = new TabPage();
      this.label4 = new Label();
      this.chckActivateDirectLoad = new CheckBox();
      this.tbcScheme.SuspendLayout();
      this.tbpPartDef.SuspendLayout();
      this.tbpFile.SuspendLayout();
      this.tabPage1.SuspendLayout();
      this.SuspendLayout();

      // progressBar
      this.progressBar.Location = new Point(12, 348);
      this.progressBar.Name = "progressBar";
      this.progressBar.Size = new Size(607, 25);
      this.progressBar.TabIndex = 0;

      // statusLabel
      this.statusLabel.AutoSize = true;
      this.statusLabel.Location = new Point(9, 326);
      this.statusLabel.Name = "statusLabel";
      this.statusLabel.Size = new Size(40, 13);
      this.statusLabel.TabIndex = 2;
      this.statusLabel.Text = "Status:";

      // okButton
      this.okButton.Location = new Point(394, 381);
      this.okButton.Name = "okButton";
      this.okButton.Size = new Size(107, 24);
      this.okButton.TabIndex = 3;
      this.okButton.Text = "Create File";
      this.okButton.UseVisualStyleBackColor = true;
      this.okButton.Click += this.okButton_Click;

      // txtJobID
      this.txtJobID.Location = new Point(70, 381);
      this.txtJobID.Name = "txtJobID";
      this.txtJobID.Size = new Size(203, 20);
      this.txtJobID.TabIndex = 5;
      this.txtJobID.TextChanged += this.txtJobID_TextChanged;
      this.txtJobID.Leave += this.txtJobID_Leave;

      // lblJobId
      this.lblJobId.AutoSize = true;
      this.lblJobId.Location = new Point(9, 387);
      this.lblJobId.Name = "lblJobId";
      this.lblJobId.Size = new Size(55, 13);
      this.lblJobId.TabIndex = 6;
      this.lblJobId.Text = "Job Name";

      // btnCancel
      this.btnCancel.Location = new Point(507, 381);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new Size(112, 24);
      this.btnCancel.TabIndex = 9;
      this.btnCancel.Text = "Close";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += this.btnCancel_Click;

      // btnSaveToDatbase
      this.btnSaveToDatbase.Location = new Point(278, 381);
      this.btnSaveToDatbase.Name = "btnSaveToDatbase";
      this.btnSaveToDatbase.Size = new Size(110, 24);
      this.btnSaveToDatbase.TabIndex = 10;
      this.btnSaveToDatbase.Text = "Direct Load";
      this.btnSaveToDatbase.UseVisualStyleBackColor = true;
      this.btnSaveToDatbase.Click += this.btnSaveToDatbase_Click;

      // label1
      this.label1.AutoSize = true;
      this.label1.Location = new Point(16, 5);
      this.label1.Name = "label1";
      this.label1.Size = new Size(51, 13);
      this.label1.TabIndex = 32;
      this.label1.Text = "Schemes";

      // btnDel
      this.btnDel.Location = new Point(507, 32);
      this.btnDel.Name = "btnDel";
      this.btnDel.Size = new Size(107, 19);
      this.btnDel.TabIndex = 31;
      this.btnDel.Text = "Delete";
      this.btnDel.UseVisualStyleBackColor = true;
      this.btnDel.Click += this.btnDel_Click;

      // btnNew
      this.btnNew.Location = new Point(394, 32);
      this.btnNew.Name = "btnNew";
      this.btnNew.Size = new Size(107, 19);
      this.btnNew.TabIndex = 30;
      this.btnNew.Text = "New";
      this.btnNew.UseVisualStyleBackColor = true;
      this.btnNew.Click += this.btnNew_Click;

      // cmbSchemeList
      this.cmbSchemeList.FormattingEnabled = true;
      this.cmbSchemeList.Location = new Point(19, 30);
      this.cmbSchemeList.Name = "cmbSchemeList";
      this.cmbSchemeList.Size = new Size(369, 21);
      this.cmbSchemeList.TabIndex = 29;
      this.cmbSchemeList.SelectedIndexChanged += this.cmbSchemeList_SelectedIndexChanged;

      // tbcScheme
      this.tbcScheme.Controls.Add(this.tbpPartDef);
      this.tbcScheme.Controls.Add(this.tbpFile);
      this.tbcScheme.Controls.Add(this.tabPage1);
      this.tbcScheme.Location = new Point(17, 57);
      this.tbcScheme.Name = "tbcScheme";
      this.tbcScheme.SelectedIndex = 0;
      this.tbcScheme.Size = new Size(602, 263);
      this.tbcScheme.TabIndex = 33;

      // tbpPartDef
      this.tbpPartDef.Controls.Add(this.chkIncludeTreatmentInGrade);
      this.tbpPartDef.Controls.Add(this.cbxIncludeBundledWalls);
      this.tbpPartDef.Controls.Add(this.chkIncludeSillPlates);
      this.tbpPartDef.Controls.Add(this.chkIncludeBeams);
      this.tbpPartDef.Controls.Add(this.chkIncludeTrussIntersections);
      this.tbpPartDef.Controls.Add(this.cbxIncludeNonBundledWalls);
      this.tbpPartDef.Location = new Point(4, 22);
      this.tbpPartDef.Name = "tbpPartDef";
      this.tbpPartDef.Padding = new Padding(3);
      this.tbpPartDef.Size = new Size(594, 237);
      this.tbpPartDef.TabIndex = 0;
      this.tbpPartDef.Text = "Options";
      this.tbpPartDef.UseVisualStyleBackColor = true;

      // chkIncludeTreatmentInGrade
      this.chkIncludeTreatmentInGrade.AutoSize = true;
      this.chkIncludeTreatmentInGrade.Location = new Point(29, 141);
      this.chkIncludeTreatmentInGrade.Name = "chkIncludeTreatmentInGrade";
      this.chkIncludeTreatmentInGrade.Size = new Size(159, 17);
      this.chkIncludeTreatmentInGrade.TabIndex = 6;
      this.chkIncludeTreatmentInGrade.Text = " Include Treatment In Grade";
      this.chkIncludeTreatmentInGrade.UseVisualStyleBackColor = true;
      this.chkIncludeTreatmentInGrade.CheckedChanged += this.chkIncludeTreatmentInGrade_CheckedChanged;

      // cbxIncludeBundledWalls
      this.cbxIncludeBundledWalls.AutoSize = true;
      this.cbxIncludeBundledWalls.Location = new Point(29, 29);
      this.cbxIncludeBundledWalls.Name = "cbxIncludeBundledWalls";
      this.cbxIncludeBundledWalls.Size = new Size(132, 17);
      this.cbxIncludeBundledWalls.TabIndex = 5;
      this.cbxIncludeBundledWalls.Text = "Include Bundled Walls";
      this.cbxIncludeBundledWalls.UseVisualStyleBackColor = true;
      this.cbxIncludeBundledWalls.CheckedChanged += this.cbxIncludeBundledWalls_CheckedChanged;

      // chkIncludeSillPlates
      this.chkIncludeSillPlates.AutoSize = true;
      this.chkIncludeSillPlates.Location = new Point(29, 95);
      this.chkIncludeSillPlates.Name = "chkIncludeSillPlates";
      this.chkIncludeSillPlates.Size = new Size(109, 17);
      this.chkIncludeSillPlates.TabIndex = 4;
      this.chkIncludeSillPlates.Text = "Include Sill Plates";
      this.chkIncludeSillPlates.UseVisualStyleBackColor = true;
      this.chkIncludeSillPlates.CheckedChanged += this.chkIncludeSillPlates_CheckedChanged;

      // chkIncludeBeams
      this.chkIncludeBeams.AutoSize = true;
      this.chkIncludeBeams.Location = new Point(29, 73);
      this.chkIncludeBeams.Name = "chkIncludeBeams";
      this.chkIncludeBeams.Size = new Size(96, 17);
      this.chkIncludeBeams.TabIndex = 3;
      this.chkIncludeBeams.Text = "Include Beams";
      this.chkIncludeBeams.UseVisualStyleBackColor = true;
      this.chkIncludeBeams.CheckedChanged += this.chkIncludeBeams_CheckedChanged;

      // chkIncludeTrussIntersections
      this.chkIncludeTrussIntersections.AutoSize = true;
      this.chkIncludeTrussIntersections.Location = new Point(29, 118);
      this.chkIncludeTrussIntersections.Name = "chkIncludeTrussIntersections";
      this.chkIncludeTrussIntersections.Size = new Size(153, 17);
      this.chkIncludeTrussIntersections.TabIndex = 2;
      this.chkIncludeTrussIntersections.Text = "Include Truss Intersections";
      this.chkIncludeTrussIntersections.UseVisualStyleBackColor = true;
      this.chkIncludeTrussIntersections.CheckedChanged += this.chkIncludeTrussIntersections_CheckedChanged;

      // cbxIncludeNonBundledWalls
      this.cbxIncludeNonBundledWalls.AutoSize = true;
      this.cbxIncludeNonBundledWalls.Location = new Point(29, 51);
      this.cbxIncludeNonBundledWalls.Name = "cbxIncludeNonBundledWalls";
      this.cbxIncludeNonBundledWalls.Size = new Size(146, 17);
      this.cbxIncludeNonBundledWalls.TabIndex = 0;
      this.cbxIncludeNonBundledWalls.Text = "Include UnBundled Walls";
      this.cbxIncludeNonBundledWalls.UseVisualStyleBackColor = true;
      this.cbxIncludeNonBundledWalls.CheckedChanged += this.cbxIncludeNonBundledWalls_CheckedChanged;

      // tbpFile
      this.tbpFile.Controls.Add(this.checkCompactXML);
      this.tbpFile.Controls.Add(this.btnBrowse);
      this.tbpFile.Controls.Add(this.chkJobFolder);
      this.tbpFile.Controls.Add(this.txtFileDest);
      this.tbpFile.Controls.Add(this.label3);
      this.tbpFile.Location = new Point(4, 22);
      this.tbpFile.Name = "tbpFile";
      this.tbpFile.Padding = new Padding(3);
      this.tbpFile.Size = new Size(594, 237);
      this.tbpFile.TabIndex = 1;
      this.tbpFile.Text = "File Handling";
      this.tbpFile.UseVisualStyleBackColor = true;

      // checkCompactXML
      this.checkCompactXML.AutoSize = true;
      this.checkCompactXML.Location = new Point(16, 26);
      this.checkCompactXML.Name = "checkCompactXML";
      this.checkCompactXML.Size = new Size(144, 17);
      this.checkCompactXML.TabIndex = 34;
      this.checkCompactXML.Text = "Use Compact File Format";
      this.checkCompactXML.UseVisualStyleBackColor = true;
      this.checkCompactXML.CheckedChanged += this.checkCompactXML_CheckedChanged;

      // btnBrowse
      this.btnBrowse.Location = new Point(487, 105);
      this.btnBrowse.Name = "btnBrowse";
      this.btnBrowse.Size = new Size(93, 19);
      this.btnBrowse.TabIndex = 32;
      this.btnBrowse.Text = "Browse";
      this.btnBrowse.UseVisualStyleBackColor = true;
      this.btnBrowse.Click += this.btnBrowse_Click;

      // chkJobFolder
      this.chkJobFolder.AutoSize = true;
      this.chkJobFolder.Location = new Point(16, 63);
      this.chkJobFolder.Name = "chkJobFolder";
      this.chkJobFolder.Size = new Size(132, 17);
      this.chkJobFolder.TabIndex = 33;
      this.chkJobFolder.Text = "Place file in Job Folder";
      this.chkJobFolder.UseVisualStyleBackColor = true;
      this.chkJobFolder.CheckedChanged += this.chkJobFolder_CheckedChanged;
      this.chkJobFolder.Leave += this.chkJobFolder_Leave;

      // txtFileDest
      this.txtFileDest.Location = new Point(113, 102);
      this.txtFileDest.Name = "txtFileDest";
      this.txtFileDest.Size = new Size(368, 20);
      this.txtFileDest.TabIndex = 30;
      this.txtFileDest.Leave += this.txtFileDest_Leave;

      // label3
      this.label3.AutoSize = true;
      this.label3.Location = new Point(17, 105);
      this.label3.Name = "label3";
      this.label3.Size = new Size(79, 13);
      this.label3.TabIndex = 31;
      this.label3.Text = "File Destination";

      // tabPage1
      this.tabPage1.Controls.Add(this.label4);
      this.tabPage1.Controls.Add(this.chckActivateDirectLoad);
      this.tabPage1.Location = new Point(4, 22);
      this.tabPage1.Name = "tabPage1";
      this.tabPage1.Padding = new Padding(3);
      this.tabPage1.Size = new Size(594, 237);
      this.tabPage1.TabIndex = 2;
      this.tabPage1.Text = "Direct Load";
      this.tabPage1.UseVisualStyleBackColor = true;

      // label4
      this.label4.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.label4.Location = new Point(12, 47);
      this.label4.Margin = new Padding(3, 5, 3, 3);
      this.label4.Name = "label4";
      this.label4.Size = new Size(576, 69);
      this.label4.TabIndex = 1;
      this.label4.Text = resources.GetString("label4.Text");
      this.label4.TextAlign = ContentAlignment.MiddleLeft;

      // chckActivateDirectLoad
      this.chckActivateDirectLoad.AutoSize = true;
      this.chckActivateDirectLoad.Location = new Point(15, 16);
      this.chckActivateDirectLoad.Name = "chckActivateDirectLoad";
      this.chckActivateDirectLoad.Size = new Size(123, 17);
      this.chckActivateDirectLoad.TabIndex = 0;
      this.chckActivateDirectLoad.Text = "Activate Direct Load";
      this.chckActivateDirectLoad.UseVisualStyleBackColor = true;
      this.chckActivateDirectLoad.Leave += this.chckActivateDirectLoad_Leave;

      // StatusForm
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.AutoSize = true;
      this.ClientSize = new Size(626, 417);
      this.Controls.Add(this.tbcScheme);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.btnDel);
      this.Controls.Add(this.btnNew);
      this.Controls.Add(this.cmbSchemeList);
      this.Controls.Add(this.btnSaveToDatbase);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.lblJobId);
      this.Controls.Add(this.txtJobID);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.statusLabel);
      this.Controls.Add(this.progressBar);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "StatusForm";
      this.ShowIcon = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "ShopNet Output";
      this.Load += this.StatusForm_Load;
      this.Shown += this.StatusForm_Shown;
      this.tbcScheme.ResumeLayout(false);
      this.tbpPartDef.ResumeLayout(false);
      this.tbpPartDef.PerformLayout();
      this.tbpFile.ResumeLayout(false);
      this.tbpFile.PerformLayout();
      this.tabPage1.ResumeLayout(false);
      this.tabPage1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
