/*
 * Keeps the form's current scheme in step with its controls and writes it into the scheme XML
 * document held in dom, which is saved to frmFileLocation. Control handlers copy edited values
 * onto currentScheme and set ValueChanged; changing the selected scheme or closing the form runs
 * checkToSave first whenever that flag is set. SaveScheme rebuilds one Scheme element from
 * currentScheme and turns the panel-height and sheathing grids into delimited "value:flag"
 * strings. Lengths are edited through a calculator dropdown that works in internal units, while
 * the scheme and grids store inches. Export starts only once a job height matches a checked grid
 * row.
 */
using Microsoft.Win32;
using LormeNix.PlugIn.CDTCommon;

using PanelSelector;

using System;
using System.Collections.Generic;

using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml;





using Daldaren.Shared;
using Daldaren.Utilities;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Production.Output.ProductionItemObjects;
using LormeNix.PlugIn.PanelExportShared.Forms;
using LormeNix.PlugIn.Settings;

using Daldaren.CMDCore.PlugIn.Session;
using LormeNix.Infrastructure.Core;
using LormeNix.WoodWall;
// using LormeNix.CommonWall: taken out; no type of it is used, and a namespace of that name would hide Daldaren.Entity.CommonWall here.
using LormeNix.SessionObjects.Properties;



namespace LormeNix.PlugIn.CDTGenerator
{
    public partial class StatusForm : Form
    {
        /// <summary>
        /// Rewrites the Scheme element named by currentScheme.SchemeName, or appends a new one,
        /// then saves the whole document. Child elements land in the file in the order they are
        /// appended here, not the order their text is set further down. Three list values on
        /// currentScheme are rebuilt from the grids during the save, so the object itself changes
        /// as well.
        /// </summary>
        private void SaveScheme()
        {
            // Create a new scheme node.
            XmlNode scheme = null;
            // The name goes through SchemeDef.ToXPathLiteral before it is put into the predicate.
            // The query matches the first Scheme in document order whose SchemeName text equals
            // it.
            scheme = dom.DocumentElement.SelectSingleNode(string.Format("descendant::Scheme[SchemeName={0}]", SchemeDef.ToXPathLiteral(currentScheme.SchemeName)));
            if (scheme != null)
            {
                // RemoveAll drops every child and attribute but keeps the element where it is, so
                // an updated scheme keeps its place among the others.
                scheme.RemoveAll();
            }
            else
            {
                // A scheme not yet in the file is added as the last child of the root element.
                scheme = dom.DocumentElement.AppendChild(dom.CreateElement("Scheme"));
            }

            // Create the required nodes.
            XmlNode schemeName = scheme.AppendChild(dom.CreateElement("SchemeName"));
            XmlNode fileVersion = scheme.AppendChild(dom.CreateElement("FileVersion"));
            XmlNode fileDestination = scheme.AppendChild(dom.CreateElement("FileDestination"));
            XmlNode filePostfix = scheme.AppendChild(dom.CreateElement("FilePostfix"));
            XmlNode groupByBundle = scheme.AppendChild(dom.CreateElement("GroupByBundle"));
            XmlNode createJobFolder = scheme.AppendChild(dom.CreateElement("CreateJobFolder"));
            XmlNode addStackingData = scheme.AppendChild(dom.CreateElement("AddStackingData"));

            
            XmlNode sheathingOptions = scheme.AppendChild(dom.CreateElement("SheathingOptions"));
            XmlNode useStructureFastenerLines = scheme.AppendChild(dom.CreateElement("UseStructureFastenerLines"));
            XmlNode replaceFullHeightSheetOption = scheme.AppendChild(dom.CreateElement("ReplaceFullHeightSheetOption"));
            XmlNode removeSheetNailLineOnHoldBacksOption = scheme.AppendChild(dom.CreateElement("RemoveSheetNailLineOnHoldBacksOption"));
            XmlNode trimSheathingWidthOption = scheme.AppendChild(dom.CreateElement("TrimSheathingWidthOption"));
            XmlNode doNotFastenVerticalBlocks = scheme.AppendChild(dom.CreateElement("DoNotFastenVerticalBlocks"));
            XmlNode buildJunctionsAsSubcomponent = scheme.AppendChild(dom.CreateElement("BuildJunctionsAsSubcomponent"));
            XmlNode buildFlatStudJunctionsAsSubcomponent = scheme.AppendChild(dom.CreateElement("BuildFlatStudJunctionsAsSubcomponent"));
            XmlNode buildBeampocketsAsSubcomponent = scheme.AppendChild(dom.CreateElement("BuildBeampocketsAsSubcomponent"));
            XmlNode trimSheathingWidthValue = scheme.AppendChild(dom.CreateElement("TrimSheathingWidthValue"));
            XmlNode trimSheathingWidthDisplay = scheme.AppendChild(dom.CreateElement("TrimSheathingWidthDisplay"));
            XmlNode trimFullHeightSheet = scheme.AppendChild(dom.CreateElement("TrimFullHeightSheet"));
            XmlNode skipAdjacentNonSeamNailingVerticalMember = scheme.AppendChild(dom.CreateElement("SkipAdjacentNonSeamNailingVerticalMember"));
            // Left empty for now; its text is set only after PanelHeightList has been rebuilt from
            // dgvPanelHeight below.
            XmlNode panelHeightList = scheme.AppendChild(dom.CreateElement("PanelHeightList"));

            XmlNode framingNailValue = scheme.AppendChild(dom.CreateElement("FramingNailValue"));
            XmlNode framingNailOffsetFromEdge = scheme.AppendChild(dom.CreateElement("FramingNailOffsetFromEdge"));
            XmlNode minimumMemberLengthToNailValue = scheme.AppendChild(dom.CreateElement("MinimumMemberLengthToNailValue"));
            XmlNode minimumMemberThicknessToNailValue = scheme.AppendChild(dom.CreateElement("MinimumMemberThicknessToNailValue"));
            XmlNode framing2X4NumberOfNails = scheme.AppendChild(dom.CreateElement("Framing2X4NumberOfNails"));
            XmlNode framing2X6NumberOfNails = scheme.AppendChild(dom.CreateElement("Framing2X6NumberOfNails"));
            XmlNode excludeHeaderNails = scheme.AppendChild(dom.CreateElement("ExcludeHeaderNails"));

            XmlNode minThickness = scheme.AppendChild(dom.CreateElement("MinThickness"));
            XmlNode maxThickness = scheme.AppendChild(dom.CreateElement("MaxThickness"));
            XmlNode minWidth = scheme.AppendChild(dom.CreateElement("MinWidth"));
            XmlNode maxWidth = scheme.AppendChild(dom.CreateElement("MaxWidth"));
            XmlNode maxLength = scheme.AppendChild(dom.CreateElement("MaxLength"));
            XmlNode sheethingHeightList = scheme.AppendChild(dom.CreateElement("SheathingHeightList"));
            XmlNode sheethingWidthList = scheme.AppendChild(dom.CreateElement("SheathingWidthList"));

            XmlNode routSheathingForWallAccessory = scheme.AppendChild(dom.CreateElement("RoutSheathingForWallAccessory"));

            XmlNode excludeAllWallAccessoryBlocks = scheme.AppendChild(dom.CreateElement("ExcludeAllWallAccessoryBlocks"));
            XmlNode useRoutLinesInsteadOfSawLines = scheme.AppendChild(dom.CreateElement("UseRoutLinesInsteadOfSawLines"));

            // Writes one MemberType element per entry, duplicates included and in list order; an
            // empty list leaves an empty ExcludedMemberList element.
            XmlNode excludedMemberList = scheme.AppendChild(dom.CreateElement("ExcludedMemberList"));
            foreach (string memberType in currentScheme.ExcludedMemberTypes)
            {
                XmlNode memberTypeNode = excludedMemberList.AppendChild(dom.CreateElement("MemberType"));
                memberTypeNode.InnerText = memberType;
            }

            // Unlike most elements, this one and the fastener list get their text as soon as they
            // are created.
            XmlNode defaultFastenerId = scheme.AppendChild(dom.CreateElement("DefaultFastenerId"));
            defaultFastenerId.InnerText = currentScheme.DefaultFastenerId.ToString();

            XmlNode fastenerList = scheme.AppendChild(dom.CreateElement("FastenerList"));
            // Each fastener becomes a Fastener element holding Name then Id, in FastenerList
            // order.
            foreach (FastenerInfo fastener in currentScheme.FastenerList)
            {
                XmlNode fastenerNode = fastenerList.AppendChild(dom.CreateElement("Fastener"));
                XmlNode fastenerName = fastenerNode.AppendChild(dom.CreateElement("Name"));
                XmlNode fastenerId = fastenerNode.AppendChild(dom.CreateElement("Id"));

                fastenerName.InnerText = fastener.Name;
                fastenerId.InnerText = fastener.Id;
            }

            
            // Load the node with the recent values.
            schemeName.InnerText = currentScheme.SchemeName;
            fileVersion.InnerText = currentScheme.FileVersion;
            fileDestination.InnerText = currentScheme.FileDestination;
            filePostfix.InnerText = currentScheme.FilePostfix;
            // bool.ToString writes "True" or "False", the same spelling createScheme uses for its
            // defaults.
            groupByBundle.InnerText = currentScheme.GroupByBundle.ToString();
            createJobFolder.InnerText = currentScheme.CreateJobFolder.ToString();
            addStackingData.InnerText = currentScheme.AddStackingData.ToString();

            // SheathingOptions holds the enum's int value, so a number is written here rather than
            // an enum name.
            sheathingOptions.InnerText = currentScheme.SheathingOptions.ToString();
            useStructureFastenerLines.InnerText = currentScheme.UseStructureFastenerLines.ToString();
            replaceFullHeightSheetOption.InnerText = currentScheme.ReplaceFullHeightSheetOption.ToString();
            removeSheetNailLineOnHoldBacksOption.InnerText = currentScheme.RemoveSheetNailLineOnHoldBacksOption.ToString();
            trimSheathingWidthOption.InnerText = currentScheme.TrimSheathingWidthOption.ToString();
            doNotFastenVerticalBlocks.InnerText = currentScheme.DoNotFastenVerticalBlocks.ToString();
            
            buildJunctionsAsSubcomponent.InnerText = currentScheme.BuildJunctionsAsSubcomponent.ToString();
            buildFlatStudJunctionsAsSubcomponent.InnerText = currentScheme.BuildFlatStudJunctionsAsSubcomponent.ToString();
            buildBeampocketsAsSubcomponent.InnerText = currentScheme.BuildBeampocketsAsSubcomponent.ToString();
            trimSheathingWidthValue.InnerText = currentScheme.TrimSheathingWidthValue.ToString();
            trimSheathingWidthDisplay.InnerText = currentScheme.TrimSheathingWidthDisplay;
            trimFullHeightSheet.InnerText = currentScheme.TrimFullHeightSheet.ToString();
            skipAdjacentNonSeamNailingVerticalMember.InnerText = currentScheme.SkipAdjacentNonSeamNailingVerticalMember.ToString(); ;

            // Example: rows 95.625 checked and 107.625 unchecked give "[95.625:1|107.625:0".
            // Decimals are written through string.Format, so they follow the current culture.
            currentScheme.PanelHeightList = string.Format("[{0}", 
                ConcatenateSizeLookupDelimitedList(dgvPanelHeight, DecimalHeight, SelectedHeight)); // Adding an open bracket to get around the issue of opening up the scheme and decimal value changing.
            panelHeightList.InnerText = currentScheme.PanelHeightList.ToString();

            framingNailValue.InnerText = currentScheme.FramingNailValue.ToString();
            framingNailOffsetFromEdge.InnerText = currentScheme.FramingNailOffsetFromEdge.ToString();
            minimumMemberLengthToNailValue.InnerText = currentScheme.MinimumMemberLengthToNailValue.ToString();
            minimumMemberThicknessToNailValue.InnerText = currentScheme.MinimumMemberThicknessToNailValue.ToString();
            framing2X4NumberOfNails.InnerText = currentScheme.Framing2X4NumberOfNails.ToString();
            framing2X6NumberOfNails.InnerText = currentScheme.Framing2X6NumberOfNails.ToString();
            excludeHeaderNails.InnerText = currentScheme.ExcludeHeaderNails.ToString();

            minThickness.InnerText = currentScheme.MinThickness.ToString();
            maxThickness.InnerText = currentScheme.MaxThickness.ToString();
            minWidth.InnerText = currentScheme.MinWidth.ToString();
            maxWidth.InnerText = currentScheme.MaxWidth.ToString();
            maxLength.InnerText = currentScheme.MaxLength.ToString();

            // The sheathing lists use the same "value:flag|" form with no leading bracket, for
            // example "48:1|96:0".
            currentScheme.SheathingHeightList = ConcatenateSizeLookupDelimitedList(dgvSheathingHeights, DecimalSheathingHeight, SelectedSheathingHeight, false);
            sheethingHeightList.InnerText = currentScheme.SheathingHeightList;

            currentScheme.SheathingWidthList = ConcatenateSizeLookupDelimitedList(dgvSheathingWidths, DecimalSheathingWidth, SelectedSheathingWidth, false);
            sheethingWidthList.InnerText = currentScheme.SheathingWidthList;

            routSheathingForWallAccessory.InnerText = currentScheme.RoutSheathingForWallAccessory.ToString();

            excludeAllWallAccessoryBlocks.InnerText = currentScheme.ExcludeAllWallAccessoryBlocks.ToString();
            useRoutLinesInsteadOfSawLines.InnerText = currentScheme.UseRoutLinesInsteadOfSawLines.ToString();


            // Only this Save writes to disk; until then, edits to dom, including the removal
            // above, exist in memory only.
            dom.Save(frmFileLocation);
        }

        /// <summary>
        /// Pending edits are offered for saving before the new selection is loaded. btnClose_Click
        /// sets _onClosing before calling Close, so a selection change raised during closing does
        /// not load a scheme.
        /// </summary>
        private void cmbSchemeList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (currentScheme.ValueChanged)
                checkToSave();

            // Stops any attempt to refresh form while closing.
            if (!_onClosing) 
                loadSelectedScheme(cmbSchemeList.Text);
        }

        /// <summary>
        /// Writes every row in the grid's current order as "value:flag", joined by "|"; an empty
        /// grid gives an empty string. Convert.ToInt32 turns true into 1, false into 0 and a null
        /// cell into 0. Cells are looked up by each column's DataPropertyName, which the cell
        /// collection matches against column Name, so the two must be equal.
        /// </summary>
        private string ConcatenateSizeLookupDelimitedList(
            DataGridView dgv, 
            DataGridViewTextBoxColumn decimalColumn, 
            DataGridViewCheckBoxColumn selectColumn, bool selectedOnly = true)
        {
            string value = string.Empty;
            foreach (DataGridViewRow dr in dgv.Rows)
            {
                value += string.Format("{0}{1}:{2}",
                    value.Length > 0 ? "|" : "",
                    dr.Cells[decimalColumn.DataPropertyName].Value,
                    Convert.ToInt32(dr.Cells[selectColumn.DataPropertyName].Value));
            }
            return value;
        }

        /// <summary>
        /// After a confirmed delete, the element is removed and the file is saved before the combo
        /// box is updated. Selection then falls back to "Default", or to the first item when
        /// "Default" is absent.
        /// </summary>
        private void btnDel_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to delete this _scheme?", "Delete Scheme",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                if (cmbSchemeList.SelectedItem != null)
                {
                    dom.DocumentElement.RemoveChild(
                        dom.SelectSingleNode(string.Format("descendant::Scheme[SchemeName={0}]", SchemeDef.ToXPathLiteral(cmbSchemeList.Text))));
                    dom.Save(frmFileLocation);
                    cmbSchemeList.Items.Remove(cmbSchemeList.SelectedItem);
                    loadSchemeList();
                    if (cmbSchemeList.Items.Count > 0)
                    {
                        // IndexOf returns -1 when no "Default" item exists; setting -1 clears the
                        // selection, and the next line then selects the first item. Setting
                        // SelectedIndex raises SelectedIndexChanged when the index changes, so the
                        // handler above can also run here.
                        cmbSchemeList.SelectedIndex = cmbSchemeList.Items.IndexOf("Default");
                        if (cmbSchemeList.SelectedIndex == -1)
                            cmbSchemeList.SelectedIndex = 0;
                    }
                    // Runs even when the list is now empty, using whatever text the combo box
                    // still holds.
                    loadSelectedScheme(cmbSchemeList.Text);
                }
            }
        }

        /// <summary>
        /// Builds the text of a whole scheme document, with a BelvifenSchemes root holding a single
        /// scheme named "Default".
        /// </summary>
        private string CreateDefaultScheme()
        {
            return @"<?xml version=""1.0""?>
        <BelvifenSchemes>
          " + createScheme("Default") + @"
        </BelvifenSchemes>";
        }

        /// <summary>
        /// Returns the XML text for one scheme with default values.
        /// </summary>
        private string createScheme(string schemeName)
        {
            // The default heights depend on the active configuration and are plain comma-separated
            // inches. This differs from the bracketed "value:flag|" text SaveScheme writes, so the
            // PanelHeightList element can hold either form.
            string panelHeightList = ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Truss)
                ? "95.625,107.625,119.625,115.0625,127.0625"
                : "88.18898,94.68504,97.12598";

            // Only the name is escaped with SecurityElement.Escape, so characters such as & or <
            // in a scheme name cannot break the XML; every other value is a fixed literal.
            return @"<Scheme>
            <SchemeName>" + System.Security.SecurityElement.Escape(schemeName) + @"</SchemeName>
            <FileVersion>3.0</FileVersion>
            <FileDestination></FileDestination>
            <FilePostfix></FilePostfix>
            <GroupByBundle>False</GroupByBundle>
            <CreateJobFolder>False</CreateJobFolder>
            <AddStackingData>False</AddStackingData>
            <UseSheathingSizes>0</UseSheathingSizes>
            <UseStructureFastenerLines>False</UseStructureFastenerLines>
            <ReplaceFullHeightSheetOption>False</ReplaceFullHeightSheetOption>
            <RemoveSheetNailLineOnHoldBacksOption>False</RemoveSheetNailLineOnHoldBacksOption>
            <TrimSheathingWidthOption>False</TrimSheathingWidthOption>            
            <DoNotFastenVerticalBlocks>False</DoNotFastenVerticalBlocks>
            <BuildJunctionsAsSubcomponent>False</BuildJunctionsAsSubcomponent>
            <BuildFlatStudJunctionsAsSubcomponent>False</BuildFlatStudJunctionsAsSubcomponent>
            <BuildBeampocketsAsSubcomponent>False</BuildBeampocketsAsSubcomponent>
            <TrimSheathingWidthValue>0.125</TrimSheathingWidthValue>
            <TrimSheathingWidthDisplay>0</TrimSheathingWidthDisplay>
            <TrimFullHeightSheet>False</TrimFullHeightSheet>
            <PanelHeightList>" + panelHeightList + @"</PanelHeightList>
            <FramingNailValue>3.5</FramingNailValue>
            <FramingNailOffsetFromEdge>.75</FramingNailOffsetFromEdge>
            <Framing2X4NumberOfNails>2</Framing2X4NumberOfNails>
            <Framing2X6NumberOfNails>3</Framing2X6NumberOfNails>
            <MinimumMemberLengthToNail>12</MinimumMemberLengthToNail>
            <MinimumMemberThicknessToNail>3.5</MinimumMemberThicknessToNail>
            <MinThickness>1.5</MinThickness>
            <MaxThickness>1.5</MaxThickness>
            <MinWidth>1.5</MinWidth>
            <MaxWidth>12</MaxWidth>
            <MaxLength>16</MaxLength>
            <UseRoutLinesInsteadOfSawLines>False</UseRoutLinesInsteadOfSawLines>
            <DefaultFastenerId>1</DefaultFastenerId>
            <FastenerList />
          </Scheme>";
    }

    /// <summary>
    /// _onClosing is set before anything else so that selection events raised while closing skip
    /// loadSelectedScheme.
    /// </summary>
    private void btnClose_Click(object sender, EventArgs e)
        {
            _onClosing = true;
            if (currentScheme.ValueChanged)
                checkToSave();
            Close();
        }

        /// <summary>
        /// The Leave handlers below all follow one pattern: compare the control with the stored
        /// value, and set ValueChanged and store the new value only when they differ. Leaving a
        /// field unchanged therefore never marks the scheme as changed.
        /// </summary>
        private void txtFileDest_Leave(object sender, EventArgs e)
        {
            if (currentScheme.FileDestination != txtFileDest.Text)
            {
                currentScheme.ValueChanged = true;
                currentScheme.FileDestination = txtFileDest.Text;
            }
        }

        private void txtPostfix_Leave(object sender, EventArgs e)
        {
            if (currentScheme.FilePostfix != txtPostfix.Text)
            {
                currentScheme.ValueChanged = true;
                currentScheme.FilePostfix = txtPostfix.Text;
            }
        }

        /// <summary>
        /// The checkbox value is copied only when the box loses focus, not on each click.
        /// </summary>
        private void chkSubfolder_Leave(object sender, EventArgs e)
        {
            if (currentScheme.CreateJobFolder != chkSubfolder.Checked)
            {
                currentScheme.ValueChanged = true;
                currentScheme.CreateJobFolder = chkSubfolder.Checked;
            }

        }

        /// <summary>
        /// The stored value and the text are compared as strings, so retyping "1.5" as "1.50"
        /// counts as a change.
        /// </summary>
        private void txtMinThick_Leave(object sender, EventArgs e)
        {
            if (currentScheme.MinThickness != txtMinThick.Text)
            {
                currentScheme.ValueChanged = true;
                currentScheme.MinThickness = txtMinThick.Text;
            }

        }

        private void txtMaxThick_Leave(object sender, EventArgs e)
        {
            if (currentScheme.MaxThickness != txtMaxThick.Text)
            {
                currentScheme.ValueChanged = true;
                currentScheme.MaxThickness = txtMaxThick.Text;
            }

        }

        private void txtMinWidth_Leave(object sender, EventArgs e)
        {
            if (currentScheme.MinWidth != txtMinWidth.Text)
            {
                currentScheme.ValueChanged = true;
                currentScheme.MinWidth = txtMinWidth.Text;
            }

        }

        private void txtMaxWidth_Leave(object sender, EventArgs e)
        {
            if (currentScheme.MaxWidth != txtMaxWidth.Text)
            {
                currentScheme.ValueChanged = true;
                currentScheme.MaxWidth = txtMaxWidth.Text;
            }

        }

        private void txtMaxLength_Leave(object sender, EventArgs e)
        {
            if (currentScheme.MaxLength != txtMaxLength.Text)
            {
                currentScheme.ValueChanged = true;
                currentScheme.MaxLength = txtMaxLength.Text;
            }

        }

        /// <summary>
        /// The text box and the scheme are updated together, so the later Leave of txtFileDest
        /// finds no difference and does nothing more.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    txtFileDest.Text = fbd.SelectedPath;
                    currentScheme.FileDestination = fbd.SelectedPath;
                    currentScheme.ValueChanged = true;

                }
            }
        }

        /// <summary>
        /// With no job heights there is nothing to export, so the method returns without any
        /// message.
        /// </summary>
        private void btnSaveToFile_Click(object sender, EventArgs e)
        {
            if (_jobHeightDict.Values.Count == 0) // No panels to export.
                return;

            if (HasAllNecessaryPanels())
                Go();
            else
                MessageBox.Show("Please add and select wall heights for this job in Panel Heights Allowed.",
                    "Missing Panels to Export", MessageBoxButtons.OK);

        }

        /// <summary>
        /// Compares every job height (Item1) with every grid row, within
        /// Daldaren.Shared.Units.ToleranceDistance. It returns true at the first match whose row is
        /// checked, and false only when no job height matches any checked row. Example: job height
        /// 95.625 and a checked row "95.625" give true. A row whose text does not parse is compared
        /// as 0.
        /// </summary>
        private bool HasAllNecessaryPanels()
        {
            foreach (Tuple<float, int> tuple in _jobHeightDict.Values)
            {
                float valueFloat = tuple.Item1;
                float rowFloat = 0f;
                foreach (DataGridViewRow row in dgvPanelHeight.Rows)
                {
                    float.TryParse(row.Cells[DecimalHeight.DataPropertyName].Value.ToString(), out rowFloat);
                    if (valueFloat.IsEqual(rowFloat, Daldaren.Shared.Units.ToleranceDistance))
                    {
                        if ((bool)row.Cells[SelectedHeight.DataPropertyName].Value == true)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// CheckedChanged fires on the button losing its check as well as on the one gaining it, so
        /// the Checked test lets only the newly checked button act. The second test stops a change
        /// from being recorded when the button is set to the option already stored.
        /// </summary>
        private void rbtNoSheathing_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtNoSheathing.Checked && currentScheme.SheathingOptions != (int)Daldaren.Utilities.SheathingOptions.None)
            {
                currentScheme.ValueChanged = true;
                currentScheme.SheathingOptions = (int)Daldaren.Utilities.SheathingOptions.None;
                EnableSheathingOptionsRuleSelection();
            }
        }

        private void rbtDesignSheathing_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtDesignSheathing.Checked && currentScheme.SheathingOptions != (int)Daldaren.Utilities.SheathingOptions.DesignSheathing)
            {
                currentScheme.ValueChanged = true;
                currentScheme.SheathingOptions = (int)Daldaren.Utilities.SheathingOptions.DesignSheathing;
                EnableSheathingOptionsRuleSelection();
            }

        }

        private void rbtPredefinedSheathing_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtPredefinedSheathing.Checked && currentScheme.SheathingOptions != (int)Daldaren.Utilities.SheathingOptions.PrecutSheathing)
            {
                currentScheme.ValueChanged = true;
                currentScheme.SheathingOptions = (int)Daldaren.Utilities.SheathingOptions.PrecutSheathing;
                EnableSheathingOptionsRuleSelection();
            }

        }

        /// <summary>
        /// Version "3.0" hides the framing-nail group and the rout-line checkbox and resets the
        /// nail settings to the same values createScheme uses. Any other version shows both
        /// controls again.
        /// </summary>
        private void cboFileVersion_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboFileVersion.Text.Equals("3.0"))
            {
                gbFramingNailOptions.Visible = false;
                currentScheme.FramingNailValue = 3.5f;
                currentScheme.FramingNailLength = "0";
                currentScheme.FramingNailOffsetFromEdge = .75f;
                currentScheme.Framing2X4NumberOfNails = 2;
                currentScheme.Framing2X6NumberOfNails = 3;
                currentScheme.MinimumMemberLengthToNail = "12";
                currentScheme.MinimumMemberThicknessToNail = "3.5";
                txtFramingNailLength.Text = "0";
                cbxUseRoutLinesInsteadOfSawLines.Visible = false;
            }
            else
            {
                gbFramingNailOptions.Visible = true;
                cbxUseRoutLinesInsteadOfSawLines.Visible = true;
            }

            // These assignments and the changed flag run for every version, whether or not
            // anything else changed.
            currentScheme.FileVersion = cboFileVersion.Text.Trim();
            currentScheme.FramingNailLength = txtFramingNailLength.Text.Trim();
            currentScheme.MinimumMemberLengthToNail = txtMinimumMemberLengthToNail.Text.Trim();
            currentScheme.MinimumMemberThicknessToNail = txtMinimumMemberThicknessToNail.Text.Trim();
            currentScheme.ValueChanged = true;
        }

        #region Panel Height
        /// <summary>
        /// The non-short-circuit | makes AddEntryToSizeLookup run even when the scheme is already
        /// marked changed. Its bool result can only set the flag, never clear it.
        /// </summary>
        private void btnAddPanelHeight_Click(object sender, EventArgs e)
        {
            currentScheme.ValueChanged = 
                currentScheme.ValueChanged | AddEntryToSizeLookup(
                    dgvPanelHeight, DecimalHeight,
                    DisplayHeight, SelectedHeight, "Panel Height");
        }

        /// <summary>
        /// Editing replaces the row instead of changing it in place: the row is removed and
        /// re-added at the end with its checked state kept. The grid is not re-sorted here.
        /// DecimalHeight cells must hold a boxed float, because the (float) cast below unboxes it.
        /// </summary>
        private void dgvPanelHeight_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Do nothing if we select anything but the length column.
            if (e.ColumnIndex != 1)
                return;

            DataGridViewRow row = dgvPanelHeight.Rows[e.RowIndex];
            string displayValue = string.Empty;
            float decimalValue = (float)row.Cells[DecimalHeight.DataPropertyName].Value;
            int isSelected = ((bool)row.Cells[SelectedHeight.DataPropertyName].Value) ? 1 : 0;

            // The stored value is in inches; GetCalculatorDimension converts it to internal units
            // for the calculator.
            float defaultLengthUnitDim = decimalValue;
            // A cancelled calculator or a non-positive result leaves the row untouched and the
            // scheme unchanged.
            if (GetCalculatorDimension(defaultLengthUnitDim, out decimalValue, out displayValue, "Panel Height"))
            {
                dgvPanelHeight.Rows.RemoveAt(e.RowIndex);

                int indexOfNewRow = dgvPanelHeight.Rows.Add();
                DataGridViewRow newRow = dgvPanelHeight.Rows[indexOfNewRow];
                newRow.Cells[DecimalHeight.DataPropertyName].Value = decimalValue;
                newRow.Cells[DisplayHeight.DataPropertyName].Value = displayValue;
                newRow.Cells[SelectedHeight.DataPropertyName].Value = (isSelected == 1) ? true : false;

                currentScheme.ValueChanged = true;
            }
        }

        private void dgvPanelHeight_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Index 2 is expected to be the SelectedHeight column; the checkbox is toggled in code
            // rather than by the grid's own editing.
            if (e.ColumnIndex != 2)
                return;
            ChangeLookupListCheckBox(dgvPanelHeight, SelectedHeight, e.RowIndex);
        }

        private void dgvPanelHeight_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != 2)
                return;
            ChangeLookupListCheckBox(dgvPanelHeight, SelectedHeight, e.RowIndex);
        }

        /// <summary>
        /// With toDefaultState -1 the checkbox flips; 0 clears it and any other value sets it.
        /// Clearing CurrentCell first takes the grid out of edit mode before the value is written
        /// directly. ValueChanged is set even when the forced state equals the current one.
        /// </summary>
        private void ChangeLookupListCheckBox(DataGridView dgv, DataGridViewCheckBoxColumn selectedColumn, int rowIndex, int toDefaultState = -1)
        {
            dgv.CurrentCell = null;
            
            DataGridViewRow row = dgv.Rows[rowIndex];
            if (toDefaultState == -1)
            {
                row.Cells[selectedColumn.DataPropertyName].Value = !(bool)row.Cells[selectedColumn.DataPropertyName].Value;
            }
            else
            {
                row.Cells[selectedColumn.DataPropertyName].Value = (toDefaultState == 0) ? false : true;
            }
            currentScheme.ValueChanged = true;

            dgv.EndEdit();
        }

        /// <summary>
        /// Takes a length in inches, converts it to internal units for the calculator and, on OK
        /// with a value above zero, returns the result in inches plus a display string. Example: if
        /// internal units were millimetres, a default of 3.5 inches opens as 88.9, and accepting
        /// 88.9 returns 3.5. On cancel or zero it returns false, with 0 and an empty string.
        /// </summary>
        private bool GetCalculatorDimension(float defaultUnitDim, out float inchesDim, out string dimString, string title)
        {
            inchesDim = 0f;
            dimString = string.Empty;
            // The title only changes the local copy; the caller's string is not affected.
            title = string.Format("{0} ({1})", title, _units.GetInternalUnitLabel(Daldaren.Shared.Units.Type.Distance));
            using (PropertyEditorForm editor = new PropertyEditorForm())
            {
                editor.Text = title;
                editor.FormBorderStyle = FormBorderStyle.FixedSingle;
                editor.StartPosition = FormStartPosition.CenterParent;

                defaultUnitDim = _units.DistanceToInternal(defaultUnitDim, Daldaren.Shared.Units.LengthUnits.Inches);
                
                var distance = new LormeNix.DisplayProperties.UnitDisplayTypes.Distance(defaultUnitDim);
                using (CalculatorPickerForm form = new CalculatorPickerForm(editor, _units, distance, defaultUnitDim))
                {
                    editor.DropDownControl(form);

                    if (form.DialogResult == DialogResult.OK && (float)form.Value > 0)
                    {
                        inchesDim = _units.InternalToDistance((float)form.Value, Daldaren.Shared.Units.LengthUnits.Inches);
                        dimString = _units.InternalToDisplayString((float)form.Value, Daldaren.Shared.Units.Type.Distance, true);
                        return true;
                    }
                }
            }
            return false;
        }

        private void dgvPanelHeight_MouseUp(object sender, MouseEventArgs e)
        {
            // MouseUp, CellEndEdit and the dirty-state handler all commit pending cell edits
            // straight away, so a clicked checkbox's Value is current before code reads it.
            if (dgvPanelHeight.CurrentCell == null)
                return;
            dgvPanelHeight.EndEdit();
        }

        private void dgvPanelHeight_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            dgvPanelHeight.EndEdit();
        }

        private void dgvPanelHeight_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dgvPanelHeight.IsCurrentCellDirty)
            {
                // A checkbox cell normally commits only on leaving the cell; committing on the
                // dirty state makes a toggle take effect at once.
                dgvPanelHeight.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void dgvPanelHeight_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (dgvPanelHeight.CurrentCell == null)
                return;

            DataGridViewCell cell = dgvPanelHeight.CurrentCell;
            if (cell is DataGridViewCheckBoxCell)
            {
                // RowIndex -1 is the header row, which has no checkbox to toggle.
                if (cell.RowIndex == -1)
                    return;

                if (e.KeyChar.Equals(' '))
                {
                    ChangeLookupListCheckBox(dgvPanelHeight, SelectedHeight, cell.RowIndex);
                }
            }
        }

        /// <summary>
        /// Copies each height checked in the JobPanelHeights dialog into dgvPanelHeight as a
        /// checked row, skipping any whose display text is already present. Rows in the dialog are
        /// read by the same column names as dgvPanelHeight, so both grids must share them. The
        /// scheme is marked changed after OK even if nothing was added.
        /// </summary>
        private void btnJobPanelHeight_Click(object sender, EventArgs e)
        {
            using (JobPanelHeights jph = new JobPanelHeights(_jobHeightDict))
            {
                if (jph.ShowDialog() == DialogResult.OK)
                {
                    foreach (DataGridViewRow row in jph.PanelHeights.Rows) 
                    {
                        if ((bool)row.Cells[SelectedHeight.DataPropertyName].Value == false)
                            continue;

                        string fieldName = DisplayHeight.DataPropertyName;
                        string fieldValue = row.Cells[fieldName].Value.ToString();
                        // Duplicates are found by exact display text, not by numeric value, so two
                        // spellings of one height both get through.
                        if (CheckThatValueExistInDataGridValueColumn(dgvPanelHeight, fieldName, fieldValue))
                            continue;

                        int indexOfNewRow = dgvPanelHeight.Rows.Add();
                        DataGridViewRow newRow = dgvPanelHeight.Rows[indexOfNewRow];
                        newRow.Cells[DecimalHeight.DataPropertyName].Value =
                            row.Cells[DecimalHeight.DataPropertyName].Value;
                        newRow.Cells[DisplayHeight.DataPropertyName].Value = 
                            row.Cells[DisplayHeight.DataPropertyName].Value;
                        newRow.Cells[SelectedHeight.DataPropertyName].Value = true;
                    }
                    currentScheme.ValueChanged = true;

                    EnableButtonFromGridContext(btnRemove, dgvPanelHeight);
                }
            }
            // The grid is re-sorted even when the dialog is cancelled, on its first column while
            // it has never been sorted.
            ListSortDirection direction = ListSortDirection.Ascending;
            dgvPanelHeight.Sort(dgvPanelHeight.SortedColumn ?? dgvPanelHeight.Columns[0], direction);
        }

        /// <summary>
        /// Select All and Clear All pass 1 and 0 as the state for every row's SelectedHeight cell.
        /// </summary>
        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            LoopThroughDataGridViewRows(dgvPanelHeight, SelectedHeight, 1);
            UpdateEnableRemoveButtonSetting(dgvPanelHeight, btnRemove);
        }

        private void btnClearAll_Click(object sender, EventArgs e)
        {
            LoopThroughDataGridViewRows(dgvPanelHeight, SelectedHeight, 0);
            EnableRemoveButton(btnRemove, dgvPanelHeight);
        }

        /// <summary>
        /// Counts the rows whose cell text equals searchValue exactly, with a case-sensitive
        /// ordinal comparison. Any match returns true, so "96" and "96.0" are treated as different
        /// values.
        /// </summary>
        private bool CheckThatValueExistInDataGridValueColumn(DataGridView dgv, string searchField, string searchValue)
        {
            var rows = dgv.Rows.Cast<DataGridViewRow>().
                    Where((r) => { return r.Cells[searchField].Value.ToString().Equals(searchValue); }).Count();
            if (rows > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same test as the overload above, but the column is chosen by index instead of by name.
        /// </summary>
        private bool CheckThatValueExistInDataGridValueColumn(DataGridView dgv, int searchIndex, string searchValue)
        {
            var rows = dgv.Rows.Cast<DataGridViewRow>().
                    Where((r) => { return r.Cells[searchIndex].Value.ToString().Equals(searchValue); }).Count();
            if (rows > 0)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region Framing Nail

        /// <summary>
        /// The stored nail value in inches is the calculator's starting point; decimaValue is
        /// reused as the out value. Cancel leaves both the stored value and the text box unchanged.
        /// </summary>
        private void btnFramingNail_Click(object sender, EventArgs e)
        {
            string displayValue = currentScheme.FramingNailLength;
            float decimaValue = currentScheme.FramingNailValue;
            if (GetCalculatorDimension(decimaValue, out decimaValue, out displayValue, "Nail Length"))
            {
                txtFramingNailLength.Text = displayValue;
                currentScheme.FramingNailValue = decimaValue;
                currentScheme.FramingNailLength = displayValue;
                currentScheme.ValueChanged = true;
            }
        }

        private void cbo2X4NailCount_SelectedIndexChanged(object sender, EventArgs e)
        {
            // int.Parse throws on text that is not a whole number, so the combo items must all be
            // integers.
            currentScheme.Framing2X4NumberOfNails = int.Parse(cbo2X4NailCount.Text);
            currentScheme.ValueChanged = true;
        }

        private void cbo2X6NailCount_SelectedIndexChanged(object sender, EventArgs e)
        {
            currentScheme.Framing2X6NumberOfNails = int.Parse(cbo2X6NailCount.Text);
            currentScheme.ValueChanged = true;
        }

        /// <summary>
        /// Same flow as the nail length: inches in, and on OK both the inch value and its display
        /// text are stored.
        /// </summary>
        private void btnFramingNailEdgeOffset_Click(object sender, EventArgs e)
        {
            string displayValue = currentScheme.FramingNailOffsetFromEdgeDisplay;
            float decimaValue = currentScheme.FramingNailOffsetFromEdge;
            if (GetCalculatorDimension(decimaValue, out decimaValue, out displayValue, "Offset From Edge"))
            {
                txtFramingNailOffsetFromEdge.Text = displayValue;
                currentScheme.FramingNailOffsetFromEdge = decimaValue;
                currentScheme.FramingNailOffsetFromEdgeDisplay = displayValue;
                currentScheme.ValueChanged = true;
            }
        }
        #endregion

        #region Trim Sheething
        private void btnTrimSheathing_Click(object sender, EventArgs e)
        {
            string displayValue = currentScheme.TrimSheathingWidthDisplay;
            float decimaValue = currentScheme.TrimSheathingWidthValue;
            if (GetCalculatorDimension(decimaValue, out decimaValue, out displayValue, "Trim Width")) 
            {
                // decimaValue is in inches here, so the limit is a quarter inch with
                // distanceTolerance allowed. Example: 0.3 is refused while 0.25 passes. A refused
                // value resets only the text box to "0"; the stored trim width stays as it was.
                if (decimaValue.IsGreaterThan(.25f, distanceTolerance))
                {
                    MessageBox.Show("Trim Width cannot be more than a quarter inch", "Trim Width", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    txtTrimSheathing.Text = "0";
                    return;				
                }

                txtTrimSheathing.Text = displayValue;
                currentScheme.TrimSheathingWidthValue = decimaValue;
                currentScheme.TrimSheathingWidthDisplay = displayValue;
                currentScheme.ValueChanged = true;
            }
        }

        #endregion

        private void cbxReplaceFullHeightSheathing_CheckedChanged(object sender, EventArgs e)
        {
            // The comparison keeps a load that sets the checkbox to its stored value from marking
            // the scheme as changed.
            if (cbxReplaceFullHeightSheathing.Checked != currentScheme.ReplaceFullHeightSheetOption)
            {
                currentScheme.ValueChanged = true;
                currentScheme.ReplaceFullHeightSheetOption = cbxReplaceFullHeightSheathing.Checked;
            }
        }
    }
}
