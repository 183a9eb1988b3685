/*
 * Runs a Windows Forms dialog where the user picks a hanger design for one or several engineered
 * connections. Each public constructor checks its inputs and funnels into Initialize, which
 * adjusts the design options, drops the connection tab when no standard connection is set,
 * restores the dialog position and fills the options tab. OnLoad then calls SelectConnection,
 * which designs the current connection into _designRecords, fills the summary, truss tabs and list
 * view, and re-selects the stored result. Applying writes the chosen record into the shared
 * HangerEditorData results. In single mode applying closes the form; in multiple mode it raises
 * Apply and leaves the form open for the arrow, reset and delete buttons.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
// Some of these types exist also in the Geometry  Utilities.
// In case of ambiguity, prefer them from the Geometry Utilities.
using LormeNix.ConnectionDesign.Data; 
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Interfaces.Connectors;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectionDesign.View;
using LormeNix.Foundation.Utilities;
using LormeNix.Geometry; // Do not insert before "using LormeNix.ConnectionDesign.Interfaces;". Geometry Objects include types with name (not fully qualified) similar to code design items.
using LormeNix.Geometry.Utilities;
using LormeNix.ConnectionDesign.Engine.Properties;
using LormeNix.Pieces;
using LormeNix.MaterialManagement.BusinessEntities;
using System.Linq;
using LormeNix.EntityType.BusinessManagers;
using LormeNix.ConnectionDesign.Engine;
using System.Windows.Forms;
using ConnectionType = LormeNix.ConnectionDesign.Objects.ConnectionType;

namespace LormeNix.ConnectionDesign.Engine
{
  /// <summary>
  /// HangerEditor is a form for design selection and modification
  /// </summary>
  public class HangerEditor : System.Windows.Forms.Form
  {
    /// <summary>
    /// Constructor without parameters - used by designer
    /// </summary>
    private HangerEditor()
    {
      // Builds every designer control first, so the public constructors, which chain here through
      // this(), can hide and relabel buttons before checking their arguments.
      InitializeComponent();
      // The centred start position may be replaced by SetDialogPosition with the position saved
      // from an earlier session.
      CenterToScreen();
    }

    /// 
    /// <summary>
    /// Constructor for a single connection.  Button to swap connections are not displayed
    /// </summary>
    /// <param name="connection">Connection being edited</param>
    /// <param name="dataManager">Data Manager for Hardware Database</param>
    /// <param name="inventory">Inventory of available hangers</param>
    /// <param name="designOptions">Design parameters for the hangers</param>
    /// <param name="record">initial record which shows the status of all truss-inhanger connections</param>
    public HangerEditor(EngineeredConnection connection,
                        HangerDataManager dataManager,
                        List<string> inventory,
                        HangerDesignOptions designOptions,
                        HangerDesignRecord record) : this()
    {
      // Single mode has no other connection to step to and nothing to reset in bulk, so the arrow
      // and both reset buttons are hidden.
      buttonLeftConnection.Visible = false;
      buttonRightConnection.Visible = false;
      buttonReset.Visible = false;
      buttonResetAll.Visible = false;

      // designOptions is not checked here; Initialize rejects a null value.
      if (connection == null)
        throw new ArgumentNullException(nameof(connection));

      if (dataManager == null)
        throw new ArgumentNullException(nameof(dataManager));

      if (inventory == null)
        throw new ArgumentNullException(nameof(inventory));

      // Non-null _inventory and _dataManager route DesignConnection and both reset buttons to the
      // inventory-based design path.
      _multipleMode = false;
      _inventory = inventory;
      _dataManager = dataManager;

      // The single connection is wrapped in a one-item list so both modes share Initialize and the
      // index-based code; _connectionIndex therefore stays 0.
      List<EngineeredConnection> connections = new List<EngineeredConnection>();
      connections.Add(connection);

      // This overload clones designOptions into a fresh one-item collection before the shared
      // Initialize runs.
      Initialize(connections, designOptions, new HangerEditorData(record));
    }

    /// <summary>
    /// Constructor for a multiple connections selection / editing.  Buttons to
    /// swap connections are displayed
    /// </summary>
    /// <param name="connections">List of connections being editied</param>
    /// <param name="dataManager">Data Manager for Hardware Database</param>
    /// <param name="inventory">Inventory of available hangers</param>
    /// <param name="designOptions">Design parameters for the hangers</param>
    /// <param name="records">Initial records which show the status of all truss-in-hanger connections</param>
    public HangerEditor(List<EngineeredConnection> connections,
                        HangerDataManager dataManager,
                        List<string> inventory,
                        HangerDesignOptions designOptions,
                        List<HangerDesignRecord> records) : this()
    {
      // In multiple mode the form stays open after a choice is applied, so the OK and Cancel
      // buttons get their apply and close texts from resources.
      okButton.Text = Resources.apply;
      cancelButton.Text = Resources.close;
      if (connections == null)
        throw new ArgumentNullException(nameof(connections));

      if (dataManager == null)
        throw new ArgumentNullException(nameof(dataManager));

      if (inventory == null)
        throw new ArgumentNullException(nameof(inventory));

      // Multiple mode keeps the arrow, reset and delete controls and makes ApplySelected raise
      // Apply instead of closing.
      _multipleMode = true;
      _inventory = inventory;
      _dataManager = dataManager;

      Initialize(connections, designOptions, new HangerEditorData(records));
    }

    /// 
    /// <summary>
    /// Constructor for a single connection.  Button to swap connections are not displayed
    /// </summary>
    /// <param name="connection">Connection being edited</param>
    /// <param name="country">The country where the connection will be designed for.</param>
    /// <param name="designOptionsCollection">Design parameters for the hangers</param>
    /// <param name="hangerEditorData">The connections and design records</param>
    /// <param name="facilityId">The Id of the account facility used to locate right data manager and attributes.</param>
    public HangerEditor(EngineeredConnection connection,
                        MANAGED_CTRY_CODE country,
                        HangerDesignOptionsCollection designOptionsCollection,
                        HangerEditorData hangerEditorData,
                        Guid facilityId) : this()
    {
      buttonLeftConnection.Visible = false;
      buttonRightConnection.Visible = false;
      buttonReset.Visible = false;
      buttonResetAll.Visible = false;

      if (connection == null)
        throw new ArgumentNullException(nameof(connection));
      if (designOptionsCollection == null)
        throw new ArgumentNullException(nameof(designOptionsCollection));

      // Leaving _inventory and _dataManager null selects the country and consider-list path in
      // DesignConnection. It also makes InitialiseOptionsTab and the list view look up a data
      // manager by country or by material.
      _multipleMode = false;
      _inventory = null;
      _dataManager = null;
      _country = country;
      _designOptionsCollection = designOptionsCollection;
      // These connection design options come from HangerDataCache for the given facility and are
      // passed into every DesignHanger call that accepts them.
      _connectionDesignOptions = HangerDataCache.GetConnectionDesignOptions(facilityId);
      // Replaces the engine created by the field initializer.
      _designEngine = new HangerDesignEngine();

      List<EngineeredConnection> connections = new List<EngineeredConnection>();
      connections.Add(connection);
      Initialize(connections, hangerEditorData);
    }

    /// <summary>
    /// Constructor for a multiple connections selection / editing.  Buttons to
    /// swap connections are displayed
    /// </summary>
    /// <param name="connections">List of connections being editied</param>
    /// <param name="country">The country where the connection will be designed for.</param>
    /// <param name="designOptionsCollection">Design parameters for the hangers</param>
    /// <param name="hangerEditorData">The connections and design records</param>
    /// <param name="facilityId">The Id of the account facility used to locate right data manager and attributes.</param>
    public HangerEditor(List<EngineeredConnection> connections,
                        MANAGED_CTRY_CODE country,
                        HangerDesignOptionsCollection designOptionsCollection,
                        HangerEditorData hangerEditorData,
                        Guid facilityId,
                        UserLevel userLevel) : this()
    {
      okButton.Text = Resources.apply;
      cancelButton.Text = Resources.close;
      if (connections == null)
        throw new ArgumentNullException(nameof(connections));
      if (designOptionsCollection == null)
        throw new ArgumentNullException(nameof(designOptionsCollection));

      // Subscribing inside the constructor puts this handler ahead of any handler the caller adds
      // afterwards. The summary and HangerEditorData are therefore updated before external Apply
      // handlers run. Only this constructor subscribes it.
      this.Apply += multiModeEvent_Apply;

      _multipleMode = true;
      _inventory = null;
      _dataManager = null;
      _designOptionsCollection = designOptionsCollection;
      _connectionDesignOptions = HangerDataCache.GetConnectionDesignOptions(facilityId);
      _country = country;
      // Only this constructor sets the user level; the others keep the enum's default value.
      // hangerListView_SelectedIndexChanged compares that value with UserLevel.Advanced when it
      // enables the OK button.
      _userLevel = userLevel;
      _designEngine = new HangerDesignEngine();
      Initialize(connections, hangerEditorData);
    }

    private void Initialize(List<EngineeredConnection> connections,
                            HangerDesignOptions designOptions,
                            HangerEditorData hangerEditorData)
    {
      // A null options object is rejected here for both inventory constructors.
      if (designOptions == null)
        throw new ArgumentNullException(nameof(designOptions));

      _designOptionsCollection = new HangerDesignOptionsCollection();
      // The collection holds what Clone returns, not the caller's instance, so the flags
      // Initialize sets below apply to that returned object.
      _designOptionsCollection.Add((HangerDesignOptions)designOptions.Clone());

      Initialize(connections, hangerEditorData);
    }

    private void Initialize(List<EngineeredConnection> connections,
                            HangerEditorData hangerEditorData)
    {
      // Reset buttons start disabled in both modes. ApplySelected enables them after an apply in
      // multiple mode, and the reset handlers disable them again.
      buttonReset.Enabled = false;
      buttonResetAll.Enabled = false;
      // Results is indexed by connection position throughout the form, so it must exist before
      // anything else is set up.
      if (hangerEditorData == null || hangerEditorData.Results == null)
        throw new ArgumentNullException(nameof(hangerEditorData));

      // The list is stored by reference, so buttonDelete_Click also removes items from the list
      // the caller passed in.
      _connections = connections;
      _hangerEditorData = hangerEditorData;

      // The E-Cad application keeps the hanger bitmap path in the registry. Use it if the files are not in the specified folder.
      if (_hangerEditorOptions != null
        && string.IsNullOrEmpty(_hangerEditorOptions.HangerBitmapFolder))
        _hangerEditorOptions.HangerBitmapFolder = HangerDataCache.GetHangerBmpPath();

      // Set design options to allow options reporting and always recommended hangers are considered.
      if (_designOptionsCollection != null)
      {
        // Every option set is adjusted in place so the designs report failures with all their
        // reasons and non-stocked hangers are considered.
        for (int i = 0; i < _designOptionsCollection.Count; i++)
        {
          HangerDesignOptions designOptions = _designOptionsCollection[i];
          if (designOptions != null)
          {
            designOptions.ReportFailures = true;
            designOptions.LogAllFailureReasons = true;
            // The required quantity is the number of candidate materials: the consider list size
            // when there is one, else the inventory size, else 1. For example, no consider list
            // and an inventory of 12 names gives 12.
            designOptions.DesignQuantityRequired = designOptions.ConsiderList != null
                                                 ? designOptions.ConsiderList.ConsiderMaterials.Count
                                                 : _inventory != null ? _inventory.Count : 1;
            designOptions.ConsiderNonStockedHangers = true;
          }
        }
      }

      // When no standard connection is configured, the connection tab is removed. If that tab is
      // currently selected, the first page is selected before the removal.
      if (!DesignOptionsHandler.IsAnyStandardConnectionSet(HangerDataCache.StandardConnectionOptions)
       && tabControl != null)
      {
        if (tabControl.SelectedTab == tabConnection)
        {
          TabPage tab = tabControl.Controls.Count > 0 ? tabControl.Controls[0] as TabPage : null;
          if (tab != null)
            tabControl.SelectTab(tab);
        }
        if (tabControl.Controls.Contains(tabConnection))
          tabControl.Controls.Remove(tabConnection);
      }

      // Runs after _hangerEditorData is set; the saved position comes from the options loaded when
      // the field was initialised.
      SetDialogPosition();
      // Filling the options tab sets checkbox states and the group combo index, which can raise
      // their change handlers. Those handlers populate the list view before OnLoad has designed
      // any connection, while _designRecords is still empty.
      InitialiseOptionsTab();
    }

    /// <summary>
    /// Raises the <see cref="Form.Load"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected override void OnLoad(EventArgs e)
    {
      // _connectionIndex starts at 0, so the first connection is shown unless SelectConnection was
      // called before the form loaded. An out-of-range index leaves the form unfilled.
      base.OnLoad(e);
      SelectConnection(_connectionIndex);
    }

    /// <summary>
    /// Raises the <see cref="Form.OnClosing"/> event.
    /// </summary>
    /// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
    protected override void OnClosing(CancelEventArgs e)
    {
      base.OnClosing(e);

      // Update the options.
      _hangerEditorOptions.DialogSize = this.Size;
      _hangerEditorOptions.DialogPosition = this.DesktopLocation;
      // Writing the options back to the cache lets the next editor restore this size and position,
      // and the option checkboxes, through the field initializer and SetDialogPosition.
      HangerDataCache.HangerEditorOptions = _hangerEditorOptions;
    }

    /// <summary>
    /// Changes the selected connection. This could occur 
    /// as a result of a new connection being selected using okButton or
    /// swapping in the designer,  or it can be from the editor
    /// itself as the result of clicking a connection in the diagram.
    /// </summary>
    /// <param name="index">Index of the connection</param>
    public void SelectConnection(int index)
    {
      // The index must be valid for both the connection list and the results, which are kept
      // parallel. Any other value, including a negative result from the closest-connection search,
      // is ignored.
      if (index >= 0 && index < _connections.Count && index < _hangerEditorData.Results.Count)
      {
        _connectionIndex = index;
        _currentConnection = _connections[index];

        // ShiftConnection is raised after the new index and connection are stored but before the
        // redesign, so handlers reading ConnectionIndex and Connection see the new connection.
        if (ShiftConnection != null)
          ShiftConnection(this, EventArgs.Empty);

        // DesignConnection refills _designRecords and may replace the stored result, so the hanger
        // name is read only afterwards.
        DesignConnection();
        string hangerName = _hangerEditorData.Results[index].HangerName;

        // Without a stored hanger name, the material name from the connection info is shown, or an
        // empty string when any link in that chain is null.
        if (string.IsNullOrWhiteSpace(hangerName) && _hangerEditorData != null)
          hangerName = _hangerEditorData?.GetConnectionInfo(index)?.Material?.Name ?? string.Empty;

        // Expects at least one supporting construct; its wall flag decides which construct type
        // the summary names.
        PopulateConnectionSummary(hangerName, _currentConnection.SupportingConstructs[0].IsWall);
        AddMemberSummaryTabs();
        // When the stored result cannot be selected in the list, the connection tab shows the
        // summary of the first designed record, if there is one.
        if (!PopulateHangerListView())
        {
          if (_designRecords.Count > 0)
            textBoxConnection.Text = DesignSummaryHelper.GetStandardConnectionSummary(_designRecords[0], _designEngine, _currentConnection);
        }
      }
    }

    /// <summary>
    /// Updates the record collection which contains records other than the catalogs available designs.
    /// </summary>
    /// <param name="externalDesignRecordCollection">The record collection which contains records other than the catalogs available designs.</param>
    public void UpdateConnectionExternalHangerDesignRecords(HangerRecordCollection externalDesignRecordCollection)
    {
      // Once a non-empty collection is set, DesignConnection uses these records instead of running
      // the design engine.
      _externalDesignRecords = externalDesignRecordCollection;
    }

    /// <summary>
    /// Finds the connection closest to a point in modelspace and switches to it
    /// This is called by the designer thru the Toolmanager if the user
    /// clicks in the model while the hanger editor has been opened.
    /// </summary>
    /// <param name="loc">Point in model space</param>
    public void SelectConnection(Point2D loc)
    {
      // An out-of-range index returned here is dropped by the bounds check in SelectConnection.
      int index = _hangerEditorData.GetClosestConnectionIndex(loc);
      SelectConnection(index);
    }

    /// <summary>
    /// Gets the design information for the connection closest to a point
    /// in modelspace.  This is only used by HangerDesigner.OnPaint to get
    /// information for labelled displays in the designer.
    /// </summary>
    /// <param name="loc">Point in modelspace</param>
    /// <returns>Returns designed hanger if there is one</returns>
    public HangerDesignRecord GetDesignInfo(Point2D loc)
    {
      int index = _hangerEditorData.GetClosestConnectionIndex(loc);
      // A negative index means no connection is close to the point; the check also covers an index
      // past the end of the results.
      if (index < 0 || index >= this.Results.Count) // No connection is close to the selected point.
        return null;

      return this.Results[index];
    }

    private void DesignConnection()
    {
      // Cleared first so no records from the previous connection remain when neither design path
      // adds any.
      _designRecords.Clear();

      // Already designed records are the only records shown in the list view.
      if (_externalDesignRecords.Count > 0)
      {
        _designRecords.AddRange(_externalDesignRecords);

        // The chosen fixing title is read before the loop because assigning a record into Results
        // replaces the object it was stored on.
        string selectedFixingTitle = _hangerEditorData.Results[_connectionIndex].SelectedFixingTitle;
        foreach (HangerDesignRecord record in _designRecords)
        {
          // Every match replaces the stored result; when several external records share the
          // HangerId, the last one stays.
          if (record.HangerId == _hangerEditorData.Results[_connectionIndex].HangerId)
          {
            _hangerEditorData.Results[_connectionIndex] = record;
            _hangerEditorData.Results[_connectionIndex].SelectedFixingTitle = selectedFixingTitle;
          }
        }
      }
      else
      {
        if (_inventory == null)
        { 
          // Without an inventory, the option set is picked by the connection's type. The results
          // of all connections are passed as existing connections, and the design runs from the
          // consider list for the country.
          HangerDesignOptions designOptions = _designOptionsCollection[_currentConnection.ConnectionType];
          designOptions.ExistingConnections = _hangerEditorData.Results;
          _designEngine.DesignHanger(designOptions.ConsiderList, _country, _currentConnection, designOptions, _connectionDesignOptions, out _designRecords);
        }
        else
        {
          // With an inventory, only the first option set is used and its required quantity is
          // reset to the inventory size. An empty collection leaves _designRecords empty.
          if (_designOptionsCollection.Count > 0)
          {
            var designOptions = _designOptionsCollection[0];
            designOptions.DesignQuantityRequired = _inventory.Count;
            // DesignHanger hands its records back through the out parameter, which reassigns the
            // _designRecords field.
            _designEngine.DesignHanger(_dataManager, _inventory, _currentConnection, designOptions, _connectionDesignOptions, out _designRecords);
          }
        }
      }
    }

    private bool PopulateHangerListView()
    {
      // When no group is selected yet, all groups are listed.
      string hangerGroup = hangerGroupComboBox.SelectedItem != null ? hangerGroupComboBox.SelectedItem.ToString() : Resources.ALL;
      // The list is rebuilt from _designRecords with the current option flags, so each option
      // handler only needs to call this method.
      hangerListView.PopulateView(_designRecords, _hangerEditorOptions, hangerGroup);
      // Must update selected hanger item. This is eg important when called from HangerDesigner.SelectConnection(uiRulerSegment).
      // _hangerEditorData.Results was already updated by caller.
      HangerDesignRecord selectedRecord = _connectionIndex < this.Results.Count ? this.Results[_connectionIndex] : null;
      bool recordSelected = false;
      // Selection uses the hanger name and the fixing title chosen by the helper. A stored result
      // without fixings is never re-selected.
      if (selectedRecord != null && selectedRecord.FixingList != null && selectedRecord.FixingList.Count > 0)
      {
        FixingDesignRecord selectedFixingDesign = ConnectionDesignHelper.GetSelectedFixingDesignRecord(selectedRecord, true);
        if(selectedFixingDesign != null)
          recordSelected = hangerListView.SelectRecord(selectedRecord.HangerName, selectedFixingDesign.FixingTitle);
      }
      // When nothing matches, the OK button, picture and details are cleared. Returning false
      // tells SelectConnection to fill the connection tab itself.
      if (recordSelected == false)
      {
        UnSelectAll();
        return false;
      }
      return true;
    }

    /// <summary>
    /// Used when nothing in the hanger listView is selected.
    /// </summary>
    private void UnSelectAll()
    {
      // Same clearing as the empty-selection branch of hangerListView_SelectedIndexChanged, so the
      // OK button cannot apply a previous choice.
      okButton.Enabled = false;
      // The error image is the resource assigned to pictureBox in InitializeComponent.
      pictureBox.Image = pictureBox.ErrorImage;
      textBoxDetails.Text = string.Empty;
      if (_hangerBitmap != null)
        _hangerBitmap.Dispose();
    }
    private void AddMemberSummaryTabs()
    {
      // The selected tab is remembered so it can be re-selected after the pages are rebuilt. A
      // truss tab from the previous connection is disposed below and cannot be re-selected.
      TabPage selectedTab = tabControl.SelectedTab;

      // Truss tabs are numbered from 1 in the order of the supported constructs; two constructs
      // give Truss 1 and Truss 2.
      int count = 1;
      List<TabPage> tabPages = new List<TabPage>();
      foreach (EngineeredConstruct eConstruct in _currentConnection.SupportedConstructs)
      {
        TabPage tab = new TabPage();
        tab.Text = "Truss "+count.ToString();
        tabPages.Add(tab);
        // When no tab was selected, the first new truss tab becomes the one selected at the end.
        if (selectedTab == null)
          selectedTab = tab;

        TextBox textBox = new TextBox();
        textBox.Multiline = true;
        textBox.ScrollBars = ScrollBars.Vertical;
        // Anchoring to all four sides lets the read-only text box follow the tab's size after it
        // starts at the tab's current size.
        textBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        textBox.Size = tab.Size;
        textBox.ReadOnly = true;
        textBox.BackColor = Color.White;
        textBox.BorderStyle = BorderStyle.None;
        tab.Controls.Add(textBox);

        textBox.Text = DesignSummaryHelper.GetMemberSummary(eConstruct, _country);
        count++;
      }

      // Whether the connection tab is present is recorded before clearing, so a removal made by
      // Initialize is kept.
      bool connectionTabAdded = tabControl.Controls.Contains(tabConnection);
      List<Control> oldTabPages = new List<Control>();
      // Any page that is not one of the five designer pages is a truss tab from an earlier call,
      // and it is disposed after the control is cleared.
      foreach (Control control in tabControl.Controls)
        if (control != tabDetails && control != tabPicture && control != tabOptions && control != tabConnection && control != tabTruss)
          oldTabPages.Add(control);
      tabControl.Controls.Clear();
      foreach (Control oldTabPage in oldTabPages)
        oldTabPage.Dispose();
      // New truss tabs come first, then the details, picture and options pages. tabTruss is spared
      // from disposal but not added back, so it is not shown after this call.
      foreach (TabPage tabPage in tabPages)
        tabControl.Controls.Add(tabPage);

      tabControl.Controls.Add(tabDetails);
      tabControl.Controls.Add(tabPicture);
      tabControl.Controls.Add(tabOptions);
      if (connectionTabAdded)
        tabControl.Controls.Add(tabConnection);

      // Focus returns to the list view after the selected page is restored.
      if (tabControl.Controls.Contains(selectedTab))
      {
        tabControl.SelectTab(selectedTab);
        tabControl.Refresh();
        hangerListView.Focus();
      }
    }

    private void InitialiseOptionsTab()
    {
      // Checkbox states come from the saved options. Setting Checked to a new value raises the
      // handlers below, which write the same value back and repopulate the list.
      orderByDesignSatusCheckBox.Checked = _hangerEditorOptions.OrderByDesignStatus;
      showFailedCheckBox.Checked = _hangerEditorOptions.ShowFailedHangers;
      showMultipleFixingsCheckBox.Checked = _hangerEditorOptions.ShowMultipleFixings;
      showUnstockedCheckBox.Checked = _hangerEditorOptions.ShowUnstockedHangers;
      showStockStatusCheckBox.Checked = _hangerEditorOptions.ShowStockStatus;
      hangerListView.ShowStockStatus = _hangerEditorOptions.ShowStockStatus;

      // Without an inventory data manager, the group list comes from the data manager for the
      // country.
      HangerDataManager hangerDataManager = _dataManager == null ? ConnectionDesignHelper.GetHangerDataManager(_country) : _dataManager;
      List<HangerGroup> recordList = hangerDataManager.GetAllRecords<HangerGroup>();
      // The ALL entry is added first, matching the default PopulateHangerListView uses. Setting
      // index 0 then raises hangerGroupComboBox_SelectedIndexChanged.
      hangerGroupComboBox.Items.Add(Resources.ALL);
      foreach (HangerGroup group in recordList)
      {
        hangerGroupComboBox.Items.Add(group.Description);
      }
      hangerGroupComboBox.SelectedIndex = 0;
    }

    private void SetDialogPosition()
    {
      // Keep the dialog on the same screen we used last time.
      if (this._hangerEditorOptions != null)
      {
        // The saved position is used only if it lies in a screen working area, and the saved size
        // only when both sides are positive, so an unset 0 by 0 size is skipped. Otherwise the
        // current centred location is stored as the new saved position.
        if (ViewUtilities.IsPointInScreenWorkingArea(this._hangerEditorOptions.DialogPosition))
        {
          this.DesktopLocation = this._hangerEditorOptions.DialogPosition;

          if (_hangerEditorOptions.DialogSize.Width > 0 && _hangerEditorOptions.DialogSize.Height > 0)
            this.Size = _hangerEditorOptions.DialogSize;
        }
        else
          _hangerEditorOptions.DialogPosition = this.DesktopLocation;
      }
    }

    private void PopulateConnectionSummary(string hangerName,
                                           bool wall)
    {
      string locationString = string.Empty;
      // The position text is the connection centre's X value, formatted by GetDistanceString.
      locationString = string.Format("{0}", GetDistanceString(_currentConnection.Centre.X));
      ConstructType connectionType = _currentConnection.SupportingConstructs[0].ConstructType;
      // For a wall support, the type comes from the first supported construct instead of the
      // supporting one.
      if (wall)
        connectionType = _currentConnection.SupportedConstructs[0].ConstructType;

      string connectionTypeString = string.Empty;
      // Types other than the three listed ones leave the type text empty.
      switch (connectionType)
      {
        case ConstructType.TrussTopChord:
          connectionTypeString = Resources.TC;
          break;
        case ConstructType.TrussBottomChord:
          connectionTypeString = Resources.BC;
          break;
        case ConstructType.Common:
          connectionTypeString = Resources.CC;
          break;
      }

      string connectionFace = string.Empty;
      // Back is shown with the front text and Front with the back text; other faces show nothing.
      switch (_currentConnection.SupportingConstructs[0].ConnectionFace)
      {
        case ConnectionFace.Back:
          connectionFace = Resources.front;
          break;
        case ConnectionFace.Front:
          connectionFace = Resources.back;
          break;
        case ConnectionFace.Bottom:
          connectionFace = Resources.bottom;
          break;
        case ConnectionFace.Top:
          connectionFace = Resources.top;
          break;
      }

      hangerNameTextBox.Text = hangerName;
      // Trim removes the spaces left by empty parts; when both face and type are empty, only the
      // location remains.
      hangerPosTextBox.Text = string.Format("{0} {1} {2}", locationString, connectionFace, connectionTypeString).Trim();

    }

    /// <summary>
    /// Formats a length as dash-separated groups counted from the right. Zero becomes 000000 and
    /// then 00-00-00. The second Insert uses the original length, so 123456 becomes 1234-56 and
    /// then 12-34-56.
    /// </summary>
    private string GetDistanceString(float value)
    {
      string result;
      if (value == 0f)
        result = "000000";
      else
        result = UnitsUtilities.ConvertToString(value, UnitsUtilities.LengthOutputUnit, UnitsUtilities.LengthOutputUnit.GetHint(false));

      if (result.Length >= 2)
      {
        // Four characters get a leading dash, so 1234 gives -12-34. Two or three characters get
        // one dash, so 123 gives 1-23, and a single character is prefixed, so 5 gives 00-00-5.
        if (result.Length >= 4)
          return result.Insert(result.Length - 2, "-").Insert(result.Length - 4, "-");
        else
          return result.Insert(result.Length - 2, "-");
      }
      else
        return result.Insert(result.Length - 1, "00-00-");
    }

    #region Events

    /// <summary>
    /// Event which takes place on selection change of the list items.
    /// This also triggers a recalculation of the design of the hanger for this connection.
    /// </summary>
    /// <param name="sender">Object which triggers the event</param>
    /// <param name="e">Event arguments</param>
    void hangerListView_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Losing the selection clears the same state as UnSelectAll and returns before any design
      // lookup.
      if (hangerListView.SelectedItems.Count == 0)
      {
        okButton.Enabled = false;
        pictureBox.Image = pictureBox.ErrorImage;
        textBoxDetails.Text = string.Empty;
        if (_hangerBitmap != null)
          _hangerBitmap.Dispose();
        return;
      }
      // Items carry their HangerDesignRecord in Tag; an item without one is ignored.
      HangerDesignRecord selectedValue = hangerListView.SelectedItems[0].Tag as HangerDesignRecord;
      if (selectedValue == null)
        return;

      FixingDesignRecord fixingDesignRecord = ConnectionDesignHelper.GetSelectedFixingDesignRecord(selectedValue, true);
      if (fixingDesignRecord != null)
      {
        // Advanced users may apply any design; other users only one whose fixing failure log does
        // not fail loading. Without a selected fixing, the button keeps its previous state.
        okButton.Enabled = _userLevel == UserLevel.Advanced || !DesignFailureLogUtilities.FailLoading(fixingDesignRecord.FailureLog);
      }
      // In the country-based constructors, the data manager is found from the first selected
      // record's material and then kept for later selections.
      if (_dataManager == null && selectedValue != null)
        _dataManager = ConnectionDesignHelper.GetHangerDataManager(selectedValue.MappedMaterial, _country);

      string filename = selectedValue.ImageFileName;
      if (filename.Length > 0 && _dataManager != null)
      {
        if (_hangerBitmap != null)
          _hangerBitmap.Dispose();
        // For the NA region the image is in a folder named after the manufacturer, so h.bmp is
        // looked up as manufacturer\h.bmp under the bitmap folder.
        if (_dataManager.GetDataAccess().GetRegion() == LormeNixRegion.NA)
          filename = Path.Combine(_dataManager.GetManufacturer(), filename);

        string imagePath = Path.Combine(_hangerEditorOptions.HangerBitmapFolder, filename);
        // A missing file shows the error image; the previous bitmap was already disposed above.
        if (File.Exists(imagePath))
        {
          _hangerBitmap = new Bitmap(imagePath);
          pictureBox.Image = _hangerBitmap;
        }
        else
        {
          pictureBox.Image = pictureBox.ErrorImage;
        }
      }
      else
      {
        if (_hangerBitmap != null)
          _hangerBitmap.Dispose();
        pictureBox.Image = pictureBox.ErrorImage;
      }

      // A new engine built from the current one and the data manager supplies the options and
      // connection attributes for the summaries. The summary data manager is looked up by that
      // country and the record's manufacturer, with an unknown region.
      HangerDesignEngine hangerDesignEngine = new HangerDesignEngine(_designEngine, _dataManager);
      HangerDataManager hangerDatamanager = HangerDataCache.GetHangerDataManager(LormeNixRegion.Unknown, hangerDesignEngine.Options.Country, selectedValue.ManufacturerName);
      textBoxDetails.Text = DesignSummaryHelper.GetHangerSummary(selectedValue, hangerDatamanager,
                                                                 hangerDesignEngine.Options, hangerDesignEngine.ConnectionAttributes,
                                                                 _currentConnection, _country, true);

      textBoxConnection.Text = DesignSummaryHelper.GetStandardConnectionSummary(selectedValue, hangerDesignEngine, _currentConnection);
      hangerListView.Focus();
    }

    private void okButton_Click(object sender, EventArgs e)
    {
      ApplySelected();
    }

    /// <summary>
    /// Selects the listview item under mouse pointer click point and closes the dialog.
    /// </summary>
    /// <param name="sender">Sender of event</param>
    /// <param name="e">Arguments for event</param>
    private void hangerListView_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      // Double-click applies only the item under the pointer, and only if its fixing does not fail
      // loading. Unlike the OK button, the user level is not considered here.
      ListViewItem clickedValue = hangerListView.GetItemAt(e.X, e.Y);
      if (clickedValue != null)
      {
        HangerDesignRecord designRecord = clickedValue.Tag as HangerDesignRecord;
        if (designRecord != null)
        {
          FixingDesignRecord fixingDesignRecord = ConnectionDesignHelper.GetSelectedFixingDesignRecord(designRecord, true);
          if (fixingDesignRecord != null && !DesignFailureLogUtilities.FailLoading(fixingDesignRecord.FailureLog))
            ApplySelected();
        }
      }
    }

    /// <summary>
    /// Expects the list view to have a selected item, since the record is read from
    /// SelectedItems[0].
    /// </summary>
    private void ApplySelected()
    {
      if (_multipleMode == false)
      {
        HangerDesignRecord record = hangerListView.SelectedItems[0].Tag as HangerDesignRecord;
        if (record != null)
        {
          // The stored result is the design record with the same HangerId from _designRecords, not
          // the list item's own object. The fixing title comes from the first fixing of the item's
          // record.
          foreach (HangerDesignRecord hangerDesignRecord in _designRecords)
          {
            if (hangerDesignRecord.HangerId == record.HangerId)
            {
              _hangerEditorData.Results[_connectionIndex] = hangerDesignRecord;
              // The loop stops at the first match that has fixings. A record without fixings keeps
              // the search going, so a later match can replace it.
              if (record.FixingList.Count > 0)
              {
                _hangerEditorData.Results[_connectionIndex].SelectedFixingTitle = record.FixingList[0].FixingTitle;
                break;
              }
            }
          }
        }
        // Single mode ends the dialog with OK, and the caller reads the choice from Results.
        this.DialogResult = DialogResult.OK;
        Close();
      }
      else
      {
        HangerDesignRecord record = hangerListView.SelectedItems[0].Tag as HangerDesignRecord;
        if (record != null)
        {
          foreach (HangerDesignRecord hangerDesignRecord in _designRecords)
          {
            if (hangerDesignRecord.HangerId == record.HangerId)
            {
              _hangerEditorData.Results[_connectionIndex] = hangerDesignRecord;
              if (record.FixingList.Count > 0)
              {
                _hangerEditorData.Results[_connectionIndex].SelectedFixingTitle = record.FixingList[0].FixingTitle;
                // Multiple mode also stores the mount of that first fixing.
                _hangerEditorData.Results[_connectionIndex].SelectedFixingMount = record.FixingList[0].Mount;
                break;
              }
            }
          }
        }
        // Apply lets handlers, including multiModeEvent_Apply when it is subscribed, pass the new
        // result on. The dialog stays open and the reset buttons become usable.
        if (this.Apply != null)
          this.Apply(this, EventArgs.Empty);
        buttonReset.Enabled = true;
        buttonResetAll.Enabled = true;
      }
    }

    private void cancelButton_Click(object sender, EventArgs e)
    {
      // Cancel closes and disposes the form; results applied earlier in multiple mode stay in
      // Results.
      DialogResult = DialogResult.Cancel;
      this.Close();
      Dispose();
    }

    private void orderByDesignSatusCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      // Each option checkbox updates the shared editor options, which OnClosing saves, and
      // rebuilds the list under the new filter.
      _hangerEditorOptions.OrderByDesignStatus = orderByDesignSatusCheckBox.Checked;
      PopulateHangerListView();
    }

    private void showFailedCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      _hangerEditorOptions.ShowFailedHangers = showFailedCheckBox.Checked;
      PopulateHangerListView();
    }

    private void showMultipleFixingsCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      _hangerEditorOptions.ShowMultipleFixings = showMultipleFixingsCheckBox.Checked;
      PopulateHangerListView();
    }

    private void showUnstockedCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      _hangerEditorOptions.ShowUnstockedHangers = showUnstockedCheckBox.Checked;
      PopulateHangerListView();
    }

    private void showStockStatusCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      // Stock status only changes how rows are drawn, so the list is repainted rather than
      // rebuilt.
      _hangerEditorOptions.ShowStockStatus = showStockStatusCheckBox.Checked;
      hangerListView.ShowStockStatus = showStockStatusCheckBox.Checked;
      hangerListView.Invalidate();
    }

    private void hangerGroupComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      PopulateHangerListView();
    }

    private void buttonRightConnection_Click(object sender, EventArgs e)
    {
      if (_multipleMode)
      {
        // Stepping right past the last connection wraps to the first; with three connections,
        // index 2 goes to 0.
        if (_connectionIndex == _connections.Count - 1)
          _connectionIndex = 0;
        else
          _connectionIndex++;

        this.SelectConnection(_connectionIndex);
      }
    }
    private void buttonLeftConnection_Click(object sender, EventArgs e)
    {
      if (_multipleMode)
      {
        // Stepping left from the first connection wraps to the last; with three connections, index
        // 0 goes to 2.
        if (_connectionIndex == 0)
          _connectionIndex = _connections.Count - 1;
        else
          _connectionIndex--;

        this.SelectConnection(_connectionIndex);
      }
    }
    private void buttonReset_Click(object sender, EventArgs e)
    {
      // With an inventory, the current connection is redesigned for a single hanger without
      // failure logging, and the stored result is left unchanged. Each passing fixing of the one
      // returned record is selected in the list in turn. A passing fixing missing from the list
      // triggers UnSelectAll.
      if (_inventory != null)
      {
        // A clone is changed so the shared option set keeps its quantity and reporting flags.
        HangerDesignOptions setting = _designOptionsCollection[0].Clone() as HangerDesignOptions;
        setting.DesignQuantityRequired = 1;
        setting.ReportFailures = false;
        setting.LogAllFailureReasons = false;
        HangerRecordCollection designRecords = null;
        _designEngine.DesignHanger(_dataManager, _inventory, _currentConnection, setting, out designRecords);
        if ((designRecords != null) && (designRecords.Count == 1))
        {
          foreach (FixingDesignRecord fixingDesignRecord in designRecords[0].FixingList)
          {
            if (fixingDesignRecord.PassedDesign)
            {
              if (hangerListView.SelectRecord(designRecords[0].HangerName, fixingDesignRecord.FixingTitle) == false)
              {
                UnSelectAll();
              }
            }
          }
        }
      }
      else
      {
        // Without an inventory, HangerEditorData restores the connection's result, and Apply tells
        // handlers about it.
        ResetConnection(_connectionIndex);
        if (Apply != null)
          Apply(this, EventArgs.Empty);
      }
    }

    private void buttonResetAll_Click(object sender, EventArgs e)
    {
      if (_inventory != null)
      {
        // _connectionIndex itself is the loop counter, so ConnectionIndex and the Apply handlers
        // see the connection being reset. The saved value is restored after the loop.
        int connectionIndexCopy = _connectionIndex;
        HangerDesignOptions setting = _designOptionsCollection[0].Clone() as HangerDesignOptions;
        setting.DesignQuantityRequired = 1;
        setting.ReportFailures = false;
        setting.LogAllFailureReasons = false;
        _connectionIndex = 0;
        while (_connectionIndex < _connections.Count)
        {
          HangerRecordCollection designRecords = null;
          _designEngine.DesignHanger(_dataManager, _inventory, _connections[_connectionIndex], setting, out designRecords);
          // Only a single returned record is used. Its first passing fixing becomes the only
          // fixing of a cloned record, and a record with no passing fixing leaves that
          // connection's result unchanged.
          if ((designRecords != null) && (designRecords.Count == 1))
          {
            HangerDesignRecord designRecord = null;
            // Find first passed record.
            foreach (FixingDesignRecord fixingDesignRecord in designRecords[0].FixingList)
            {
              if (fixingDesignRecord.PassedDesign)
              {
                designRecord = designRecords[0].Clone() as HangerDesignRecord;
                designRecord.FixingList.Clear();
                designRecord.FixingList.Add(fixingDesignRecord.Clone() as FixingDesignRecord);
                break;
              }
            }
            if (designRecord != null)
            {
              _hangerEditorData.Results[_connectionIndex] = designRecord;
              // Only the connection open in the editor has its list selection updated.
              if (_connectionIndex == connectionIndexCopy)
              {
                bool trussSelected = false;
                FixingDesignRecord fixingDesignRecord = ConnectionDesignHelper.GetSelectedFixingDesignRecord(designRecord, true);
                if(fixingDesignRecord != null)
                  trussSelected = hangerListView.SelectRecord(designRecord.HangerName, fixingDesignRecord.FixingTitle);
                if (trussSelected == false)
                  UnSelectAll();
              }
              // Apply is raised once for each connection whose result changed.
              if (Apply != null)
                Apply(this, EventArgs.Empty);
            }
          }
          _connectionIndex++;
        }
        _connectionIndex = connectionIndexCopy;
      }
      else
      {
        // Without an inventory, HangerEditorData resets each connection and Apply is raised once
        // afterwards.
        for (int i = 0; i < _connections.Count; i++)
        {
          ResetConnection(i);
        }
        if (Apply != null)
          Apply(this, EventArgs.Empty);
      }
      // Both reset buttons stay disabled until the next apply in multiple mode.
      buttonReset.Enabled = false;
      buttonResetAll.Enabled = false;
    }

    /// <summary>
    /// Restores the stored result for one connection through HangerEditorData. For the connection
    /// open in the editor, it also re-selects the restored hanger and fixing in the list and
    /// refreshes the summary.
    /// </summary>
    private void ResetConnection(int index)
    {
      if (index >= 0 && index < _connections.Count && index < _hangerEditorData.Results.Count)
      {
        _hangerEditorData.ResetConnection(index);

        if (index == _connectionIndex)
        {
          bool designSelected = false;

          if (_hangerEditorData.Results[index] != null)
          {
            // An empty hanger name, or a record without a selected fixing, searches with an empty
            // fixing title.
            string fixingTitle = string.Empty;
            string hangerName =  _hangerEditorData.Results[index].HangerName;
            if (!string.IsNullOrEmpty(hangerName))
            {
              FixingDesignRecord fixingDesign = ConnectionDesignHelper.GetSelectedFixingDesignRecord(_hangerEditorData.Results[index], true);
              if (fixingDesign != null)
              {
                fixingTitle = fixingDesign.FixingTitle;
              }
            }
            designSelected = hangerListView.SelectRecord(hangerName, fixingTitle);
            if (designSelected)
            {
              // Update the summary tabs because designSelected only change selection.
              PopulateConnectionSummary(hangerName, _connections[index].SupportingConstructs[0].IsWall);
            }
          }

          // When nothing could be selected, the details, hanger name and list selection are all
          // cleared.
          if (!designSelected)
          {
            UnSelectAll();
            hangerNameTextBox.Text = string.Empty;
            hangerListView.UnSelectAll();
          }
        }
      }
    }

    /// <summary>
    /// Subscribed only by the multiple-mode country constructor. ApplySelected stores the new
    /// result first, so the summary shows the just-applied hanger name before HangerEditorData
    /// updates that connection.
    /// </summary>
    void multiModeEvent_Apply(object sender, EventArgs e)
    {
      if (_multipleMode)
      {
        PopulateConnectionSummary(_hangerEditorData.Results[_connectionIndex].HangerName, _currentConnection.SupportingConstructs[0].IsWall);
        _hangerEditorData.UpdateConnection(_connectionIndex);
      }
    }

    private void buttonDelete_Click(object sender, EventArgs e)
    {
      // Removes a connection and the design results from the edited models' list.
      if (_connections.Count > 0)
      {
        // Delete is raised before removal, so handlers still see the connection at
        // ConnectionIndex.
        if (Delete != null)
          Delete(this, EventArgs.Empty);

        // Removing from _connections also removes the item from the list the caller passed in. The
        // data is told to drop the same index so both stay parallel.
        _connections.RemoveAt(_connectionIndex);
        _hangerEditorData.UpdateConnectionAfterDelete(_connectionIndex);
      }

      // Close the editor if the last connection was deleted.
      if (_connections.Count == 0)
      {
        this.DialogResult = DialogResult.Cancel;
        this.Close();
        Dispose();
        return;
      }

      // After a delete, the editor moves to the first remaining connection.
      SelectConnection(0);
    }

    /// <summary>
    /// Raises the Apply event.
    /// </summary>
    public event EventHandler Apply;

    /// <summary>
    /// Raises the Delete event.
    /// </summary>
    public event EventHandler Delete;

    /// <summary>
    /// Raises the ShiftConnection event
    /// </summary>
    public event EventHandler ShiftConnection;

    #endregion Events

    /// <summary>
    /// Gets the result connections and hanger design from the edited models.
    /// </summary>
    public List<HangerDesignRecord> Results
    {
      get
      {
        // Results holds one record per connection, in the order of the connection list. Entries
        // are replaced by apply, reset and external records.
        return this._hangerEditorData.Results;
      }
    }

    /// <summary>
    /// Gets hanger editors information for currently selected connection.
    /// </summary>
    public EditedConnectionInfo EditedConnectionInfo
    {
      get
      {
        // Looks up the info for the current _connectionIndex each time it is read.
        return this._hangerEditorData.GetConnectionInfo(this._connectionIndex);
      }
    }

    /// <summary>
    /// Gets the design record of the selected fixing of the current connection.
    /// </summary>
    public HangerDesignRecord SelectedHangerDesignRecord
    {
      // Reads Results at the current index, so it expects that index to be valid.
      get { return this._hangerEditorData.Results[this._connectionIndex]; }
    }

    /// <summary>
    /// Index of the currently being edited connection in the list of edited connections.
    /// </summary>
    public int ConnectionIndex
    {
      get { return _connectionIndex; }
    }

    /// <summary>
    /// The EngineeredConnection being designed
    /// </summary>
    public EngineeredConnection Connection
    {
      get
      {
        // Set only by SelectConnection, so it is null until a connection has been selected.
        return _currentConnection;
      }
    }


    #region Fields

    /// <summary>
    /// Kept parallel with _hangerEditorData.Results; both are indexed by _connectionIndex.
    /// </summary>
    private List<EngineeredConnection> _connections = new List<EngineeredConnection>();
    /// <summary>
    /// The country-based constructors replace this instance; the inventory constructors use it.
    /// </summary>
    private HangerDesignEngine _designEngine = new HangerDesignEngine();
    /// <summary>
    /// List of design hanger records from a given inventory
    /// </summary>
    private HangerRecordCollection _designRecords = new HangerRecordCollection();
    /// <summary>
    /// List of known design hanger records used to initialize the hanger editor.
    /// </summary>
    private HangerRecordCollection _externalDesignRecords = new HangerRecordCollection();
    /// <summary>
    /// Image shown on the picture tab; disposed before being replaced or cleared.
    /// </summary>
    private Bitmap _hangerBitmap;
    /// <summary>
    /// Every public constructor overwrites this default.
    /// </summary>
    private bool _multipleMode = true;
    /// <summary>
    /// Starts at 0 and is changed by SelectConnection, the arrow buttons and the reset-all loop.
    /// </summary>
    private int _connectionIndex;
    private EngineeredConnection _currentConnection;
    private HangerDataManager _dataManager;
    private List<string> _inventory;
    /// <summary>
    /// Stays unknown in the inventory constructors.
    /// </summary>
    private MANAGED_CTRY_CODE _country = MANAGED_CTRY_CODE.CTRY_UNKNOWN;
    private UserLevel _userLevel;
    private HangerDesignOptionsCollection _designOptionsCollection;
    /// <summary>
    /// Loaded from HangerDataCache when the form is created. It is changed by the option
    /// checkboxes, SetDialogPosition and Initialize, and written back in OnClosing.
    /// </summary>
    private HangerEditorOptions _hangerEditorOptions = HangerDataCache.HangerEditorOptions;
    private HangerEditorData _hangerEditorData;
    /// <summary>
    /// Stays null in the inventory constructors.
    /// </summary>
    private ConnectionDesignOptions _connectionDesignOptions;

    #endregion Fields

    #region Designer-Generated Code

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Controls created and laid out by InitializeComponent; AddMemberSummaryTabs treats the five
    /// fixed tab pages separately from the truss tabs it creates.
    /// </summary>
    private GroupBox summaryBox;
    private TextBox hangerPosTextBox;
    private TextBox hangerNameTextBox;
    private Label label1;
    private Button okButton;
    private Button cancelButton;
    private TabPage tabOptions;
    private TabPage tabPicture;
    private System.Windows.Forms.PictureBox pictureBox;
    private TabPage tabDetails;
    private TextBox textBoxDetails;
    private TabControl tabControl;
    private CheckBox showStockStatusCheckBox;
    private CheckBox showUnstockedCheckBox;
    private CheckBox showMultipleFixingsCheckBox;
    private CheckBox showFailedCheckBox;
    private HangerListView hangerListView;
    private Label label2;
    private ComboBox hangerGroupComboBox;
    private Button buttonRightConnection;
    private Button buttonLeftConnection;
    private Button buttonResetAll;
    private Button buttonReset;
    private CheckBox orderByDesignSatusCheckBox;
    private TabPage tabConnection;
    private TextBox textBoxConnection;
    private TabPage tabTruss;
    private TextBox textBoxTruss;
    private Button buttonDelete;
    private SplitContainer splitContainer1;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // Only the designer components container is disposed here, before the base form disposes its
      // child controls.
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HangerEditor));
      this.summaryBox = new System.Windows.Forms.GroupBox();
      this.buttonRightConnection = new System.Windows.Forms.Button();
      this.buttonLeftConnection = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.hangerPosTextBox = new System.Windows.Forms.TextBox();
      this.hangerNameTextBox = new System.Windows.Forms.TextBox();
      this.okButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.tabOptions = new System.Windows.Forms.TabPage();
      this.orderByDesignSatusCheckBox = new System.Windows.Forms.CheckBox();
      this.label2 = new System.Windows.Forms.Label();
      this.hangerGroupComboBox = new System.Windows.Forms.ComboBox();
      this.showStockStatusCheckBox = new System.Windows.Forms.CheckBox();
      this.showUnstockedCheckBox = new System.Windows.Forms.CheckBox();
      this.showMultipleFixingsCheckBox = new System.Windows.Forms.CheckBox();
      this.showFailedCheckBox = new System.Windows.Forms.CheckBox();
      this.tabPicture = new System.Windows.Forms.TabPage();
      this.pictureBox = new System.Windows.Forms.PictureBox();
      this.tabDetails = new System.Windows.Forms.TabPage();
      this.textBoxDetails = new System.Windows.Forms.TextBox();
      this.tabControl = new System.Windows.Forms.TabControl();
      this.tabTruss = new System.Windows.Forms.TabPage();
      this.textBoxTruss = new System.Windows.Forms.TextBox();
      this.tabConnection = new System.Windows.Forms.TabPage();
      this.textBoxConnection = new System.Windows.Forms.TextBox();
      this.buttonResetAll = new System.Windows.Forms.Button();
      this.buttonReset = new System.Windows.Forms.Button();
      this.buttonDelete = new System.Windows.Forms.Button();
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.hangerListView = new LormeNix.ConnectionDesign.Engine.HangerListView();
      this.summaryBox.SuspendLayout();
      this.tabOptions.SuspendLayout();
      this.tabPicture.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
      this.tabDetails.SuspendLayout();
      this.tabControl.SuspendLayout();
      this.tabTruss.SuspendLayout();
      this.tabConnection.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.SuspendLayout();
      // 
      // summaryBox
      // 
      resources.ApplyResources(this.summaryBox, "summaryBox");
      this.summaryBox.Controls.Add(this.buttonRightConnection);
      this.summaryBox.Controls.Add(this.buttonLeftConnection);
      this.summaryBox.Controls.Add(this.label1);
      this.summaryBox.Controls.Add(this.hangerPosTextBox);
      this.summaryBox.Controls.Add(this.hangerNameTextBox);
      this.summaryBox.Name = "summaryBox";
      this.summaryBox.TabStop = false;
      // 
      // buttonRightConnection
      // 
      resources.ApplyResources(this.buttonRightConnection, "buttonRightConnection");
      this.buttonRightConnection.Name = "buttonRightConnection";
      this.buttonRightConnection.UseVisualStyleBackColor = true;
      this.buttonRightConnection.Click += new System.EventHandler(this.buttonRightConnection_Click);
      // 
      // buttonLeftConnection
      // 
      resources.ApplyResources(this.buttonLeftConnection, "buttonLeftConnection");
      this.buttonLeftConnection.Name = "buttonLeftConnection";
      this.buttonLeftConnection.UseVisualStyleBackColor = true;
      this.buttonLeftConnection.Click += new System.EventHandler(this.buttonLeftConnection_Click);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // hangerPosTextBox
      // 
      resources.ApplyResources(this.hangerPosTextBox, "hangerPosTextBox");
      this.hangerPosTextBox.Name = "hangerPosTextBox";
      this.hangerPosTextBox.ReadOnly = true;
      // 
      // hangerNameTextBox
      // 
      resources.ApplyResources(this.hangerNameTextBox, "hangerNameTextBox");
      this.hangerNameTextBox.Name = "hangerNameTextBox";
      this.hangerNameTextBox.ReadOnly = true;
      // 
      // okButton
      // 
      resources.ApplyResources(this.okButton, "okButton");
      this.okButton.Name = "okButton";
      this.okButton.UseVisualStyleBackColor = true;
      this.okButton.Click += new System.EventHandler(this.okButton_Click);
      // 
      // cancelButton
      // 
      resources.ApplyResources(this.cancelButton, "cancelButton");
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.UseVisualStyleBackColor = true;
      this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
      // 
      // tabOptions
      // 
      this.tabOptions.Controls.Add(this.orderByDesignSatusCheckBox);
      this.tabOptions.Controls.Add(this.label2);
      this.tabOptions.Controls.Add(this.hangerGroupComboBox);
      this.tabOptions.Controls.Add(this.showStockStatusCheckBox);
      this.tabOptions.Controls.Add(this.showUnstockedCheckBox);
      this.tabOptions.Controls.Add(this.showMultipleFixingsCheckBox);
      this.tabOptions.Controls.Add(this.showFailedCheckBox);
      resources.ApplyResources(this.tabOptions, "tabOptions");
      this.tabOptions.Name = "tabOptions";
      this.tabOptions.Tag = "";
      this.tabOptions.UseVisualStyleBackColor = true;
      // 
      // orderByDesignSatusCheckBox
      // 
      resources.ApplyResources(this.orderByDesignSatusCheckBox, "orderByDesignSatusCheckBox");
      this.orderByDesignSatusCheckBox.Name = "orderByDesignSatusCheckBox";
      this.orderByDesignSatusCheckBox.UseVisualStyleBackColor = true;
      this.orderByDesignSatusCheckBox.CheckedChanged += new System.EventHandler(this.orderByDesignSatusCheckBox_CheckedChanged);
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // hangerGroupComboBox
      // 
      this.hangerGroupComboBox.DropDownHeight = 200;
      this.hangerGroupComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.hangerGroupComboBox.FormattingEnabled = true;
      resources.ApplyResources(this.hangerGroupComboBox, "hangerGroupComboBox");
      this.hangerGroupComboBox.Name = "hangerGroupComboBox";
      this.hangerGroupComboBox.SelectedIndexChanged += new System.EventHandler(this.hangerGroupComboBox_SelectedIndexChanged);
      // 
      // showStockStatusCheckBox
      // 
      resources.ApplyResources(this.showStockStatusCheckBox, "showStockStatusCheckBox");
      this.showStockStatusCheckBox.Name = "showStockStatusCheckBox";
      this.showStockStatusCheckBox.UseVisualStyleBackColor = true;
      this.showStockStatusCheckBox.CheckedChanged += new System.EventHandler(this.showStockStatusCheckBox_CheckedChanged);
      // 
      // showUnstockedCheckBox
      // 
      resources.ApplyResources(this.showUnstockedCheckBox, "showUnstockedCheckBox");
      this.showUnstockedCheckBox.Name = "showUnstockedCheckBox";
      this.showUnstockedCheckBox.UseVisualStyleBackColor = true;
      this.showUnstockedCheckBox.CheckedChanged += new System.EventHandler(this.showUnstockedCheckBox_CheckedChanged);
      // 
      // showMultipleFixingsCheckBox
      // 
      resources.ApplyResources(this.showMultipleFixingsCheckBox, "showMultipleFixingsCheckBox");
      this.showMultipleFixingsCheckBox.Name = "showMultipleFixingsCheckBox";
      this.showMultipleFixingsCheckBox.UseVisualStyleBackColor = true;
      this.showMultipleFixingsCheckBox.CheckedChanged += new System.EventHandler(this.showMultipleFixingsCheckBox_CheckedChanged);
      // 
      // showFailedCheckBox
      // 
      resources.ApplyResources(this.showFailedCheckBox, "showFailedCheckBox");
      this.showFailedCheckBox.Name = "showFailedCheckBox";
      this.showFailedCheckBox.UseVisualStyleBackColor = true;
      this.showFailedCheckBox.CheckedChanged += new System.EventHandler(this.showFailedCheckBox_CheckedChanged);
      // 
      // tabPicture
      // 
      this.tabPicture.Controls.Add(this.pictureBox);
      resources.ApplyResources(this.tabPicture, "tabPicture");
      this.tabPicture.Name = "tabPicture";
      this.tabPicture.Tag = "";
      this.tabPicture.UseVisualStyleBackColor = true;
      // 
      // pictureBox
      // 
      this.pictureBox.BackColor = System.Drawing.Color.White;
      resources.ApplyResources(this.pictureBox, "pictureBox");
      this.pictureBox.ErrorImage = global::LormeNix.ConnectionDesign.Engine.Properties.Resources.unknown;
      this.pictureBox.Name = "pictureBox";
      this.pictureBox.TabStop = false;
      // 
      // tabDetails
      // 
      this.tabDetails.Controls.Add(this.textBoxDetails);
      resources.ApplyResources(this.tabDetails, "tabDetails");
      this.tabDetails.Name = "tabDetails";
      this.tabDetails.Tag = "";
      this.tabDetails.UseVisualStyleBackColor = true;
      // 
      // textBoxDetails
      // 
      this.textBoxDetails.BackColor = System.Drawing.Color.White;
      this.textBoxDetails.BorderStyle = System.Windows.Forms.BorderStyle.None;
      resources.ApplyResources(this.textBoxDetails, "textBoxDetails");
      this.textBoxDetails.Name = "textBoxDetails";
      this.textBoxDetails.ReadOnly = true;
      // 
      // tabControl
      // 
      this.tabControl.Controls.Add(this.tabTruss);
      this.tabControl.Controls.Add(this.tabDetails);
      this.tabControl.Controls.Add(this.tabPicture);
      this.tabControl.Controls.Add(this.tabOptions);
      this.tabControl.Controls.Add(this.tabConnection);
      resources.ApplyResources(this.tabControl, "tabControl");
      this.tabControl.Name = "tabControl";
      this.tabControl.SelectedIndex = 0;
      // 
      // tabTruss
      // 
      this.tabTruss.Controls.Add(this.textBoxTruss);
      resources.ApplyResources(this.tabTruss, "tabTruss");
      this.tabTruss.Name = "tabTruss";
      this.tabTruss.UseVisualStyleBackColor = true;
      // 
      // textBoxTruss
      // 
      this.textBoxTruss.BackColor = System.Drawing.Color.White;
      this.textBoxTruss.BorderStyle = System.Windows.Forms.BorderStyle.None;
      resources.ApplyResources(this.textBoxTruss, "textBoxTruss");
      this.textBoxTruss.Name = "textBoxTruss";
      this.textBoxTruss.ReadOnly = true;
      // 
      // tabConnection
      // 
      this.tabConnection.Controls.Add(this.textBoxConnection);
      resources.ApplyResources(this.tabConnection, "tabConnection");
      this.tabConnection.Name = "tabConnection";
      this.tabConnection.Tag = "";
      this.tabConnection.UseVisualStyleBackColor = true;
      // 
      // textBoxConnection
      // 
      this.textBoxConnection.BackColor = System.Drawing.Color.White;
      this.textBoxConnection.BorderStyle = System.Windows.Forms.BorderStyle.None;
      resources.ApplyResources(this.textBoxConnection, "textBoxConnection");
      this.textBoxConnection.Name = "textBoxConnection";
      this.textBoxConnection.ReadOnly = true;
      // 
      // buttonResetAll
      // 
      resources.ApplyResources(this.buttonResetAll, "buttonResetAll");
      this.buttonResetAll.Name = "buttonResetAll";
      this.buttonResetAll.UseVisualStyleBackColor = true;
      this.buttonResetAll.Click += new System.EventHandler(this.buttonResetAll_Click);
      // 
      // buttonReset
      // 
      resources.ApplyResources(this.buttonReset, "buttonReset");
      this.buttonReset.Name = "buttonReset";
      this.buttonReset.UseVisualStyleBackColor = true;
      this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
      // 
      // buttonDelete
      // 
      resources.ApplyResources(this.buttonDelete, "buttonDelete");
      this.buttonDelete.Name = "buttonDelete";
      this.buttonDelete.UseVisualStyleBackColor = true;
      this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
      // 
      // splitContainer1
      // 
      resources.ApplyResources(this.splitContainer1, "splitContainer1");
      this.splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.summaryBox);
      this.splitContainer1.Panel1.Controls.Add(this.hangerListView);
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.tabControl);
      // 
      // hangerListView
      // 
      resources.ApplyResources(this.hangerListView, "hangerListView");
      this.hangerListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.hangerListView.FullRowSelect = true;
      this.hangerListView.HideSelection = false;
      this.hangerListView.MultiSelect = false;
      this.hangerListView.Name = "hangerListView";
      this.hangerListView.OwnerDraw = true;
      this.hangerListView.ShowStockStatus = true;
      this.hangerListView.UseCompatibleStateImageBehavior = false;
      this.hangerListView.View = System.Windows.Forms.View.Details;
      this.hangerListView.SelectedIndexChanged += new System.EventHandler(this.hangerListView_SelectedIndexChanged);
      this.hangerListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.hangerListView_MouseDoubleClick);
      // 
      // HangerEditor
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ControlBox = false;
      this.Controls.Add(this.splitContainer1);
      this.Controls.Add(this.buttonDelete);
      this.Controls.Add(this.buttonResetAll);
      this.Controls.Add(this.buttonReset);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.okButton);
      this.DoubleBuffered = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "HangerEditor";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.summaryBox.ResumeLayout(false);
      this.summaryBox.PerformLayout();
      this.tabOptions.ResumeLayout(false);
      this.tabOptions.PerformLayout();
      this.tabPicture.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
      this.tabDetails.ResumeLayout(false);
      this.tabDetails.PerformLayout();
      this.tabControl.ResumeLayout(false);
      this.tabTruss.ResumeLayout(false);
      this.tabTruss.PerformLayout();
      this.tabConnection.ResumeLayout(false);
      this.tabConnection.PerformLayout();
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
      this.splitContainer1.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    #endregion Designer-Generated Code
  }
}
