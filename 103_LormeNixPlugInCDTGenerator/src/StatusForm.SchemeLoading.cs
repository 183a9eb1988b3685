/*
 * Copies a saved scheme, given as an XML node, into both the shared currentScheme object and the
 * form's controls, and supports creating a new scheme and prompting to save unsaved edits.
 * loadScheme reads each setting by tag name, anywhere below the scheme node, falling back to a
 * fixed default when the tag is missing. It hands the delimited size lists to
 * ProcessSizeLookupList, which fills a lookup dictionary and its grid. currentScheme.ValueChanged
 * is the shared dirty flag: loadScheme clears it, the cell-change handler and btnNew_Click set it,
 * and checkToSave clears it after asking the user. btnNew_Click builds a fresh scheme's XML and
 * then runs it through the same loadScheme path as a stored scheme.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using LormeNix.PlugIn.PanelExportShared.Forms;

namespace LormeNix.PlugIn.CDTGenerator
{
    public partial class StatusForm : System.Windows.Forms.Form
    {
        #region Private Methods

        /// <summary>
        /// Returns at once on a null node, leaving everything untouched. Each setting is found with
        /// a descendant:: XPath query, so a tag nested at any depth below the scheme node counts,
        /// and the first match in document order wins. The int.Parse and float.Parse calls are not
        /// wrapped in a try block, so non-numeric text throws out of this method and stops loading
        /// partway, with the earlier settings already applied.
        /// </summary>
        private void loadScheme(System.Xml.XmlNode scheme)
        {
            if (scheme == null) return;
            // The excluded types are cleared first because the loop further down only adds to this
            // list.
            currentScheme.ExcludedMemberTypes.Clear();
            currentScheme.ValueChanged = false;
            XmlNode schemeNameNode = scheme.SelectSingleNode("descendant::SchemeName");
            if (schemeNameNode != null)
            {
                currentScheme.SchemeName = schemeNameNode.InnerText;
            }
            else
            {
                currentScheme.SchemeName = "No Name Found";
            }

            schemeNameNode = scheme.SelectSingleNode("descendant::FileVersion");
            if (schemeNameNode != null)
            {
                currentScheme.FileVersion = schemeNameNode.InnerText;
            }
            else
            {
                currentScheme.FileVersion = "3.0";
            }

            // Selects the combo item whose text equals the version string exactly. If no item
            // matches, for example a stored "2.5" when only "3.0" is listed, the loop finds
            // nothing and the previous selection stays.
            for (int i = 0; i < cboFileVersion.Items.Count; i++)
            {
                if (cboFileVersion.Items[i].ToString().Equals(currentScheme.FileVersion))
                {
                    cboFileVersion.SelectedIndex = i;
                    break;
                }
            }

            schemeNameNode = scheme.SelectSingleNode("descendant::FileDestination");
            if (schemeNameNode != null)
            {
                currentScheme.FileDestination = schemeNameNode.InnerText;
                txtFileDest.Text = currentScheme.FileDestination;
            }
            else
            {
                currentScheme.FileDestination = string.Empty;
                txtFileDest.Text = currentScheme.FileDestination;
            }

            schemeNameNode = scheme.SelectSingleNode("descendant::FilePostfix");
            if (schemeNameNode != null)
            {
                currentScheme.FilePostfix = schemeNameNode.InnerText;
                txtPostfix.Text = currentScheme.FilePostfix;
            }
            else
            {
                currentScheme.FilePostfix = string.Empty;
                txtPostfix.Text = currentScheme.FilePostfix;
            }

            schemeNameNode = scheme.SelectSingleNode("descendant::CreateJobFolder");
            // The comparison is case-insensitive through ToUpper, so "true", "True" and "TRUE" all
            // give true. Any other text, and a missing tag, give false.
            if (schemeNameNode != null && schemeNameNode.InnerText.ToUpper() == "TRUE")
            {
                currentScheme.CreateJobFolder = true;
                chkSubfolder.Checked = currentScheme.CreateJobFolder;
            }
            else
            {
                currentScheme.CreateJobFolder = false;
                chkSubfolder.Checked = currentScheme.CreateJobFolder;
            }

            schemeNameNode = scheme.SelectSingleNode("descendant::AddStackingData");
            if (schemeNameNode != null && schemeNameNode.InnerText.ToUpper() == "TRUE")
            {
                currentScheme.AddStackingData = true;
                chkAddStackingData.Checked = currentScheme.AddStackingData;
            }
            else
            {
                currentScheme.AddStackingData = false;
                chkAddStackingData.Checked = currentScheme.AddStackingData;
            }

            // The UseSheathingSizes tag is read first, and SheathingOptions only when it is
            // absent. Both tags hold the same integer option.
            schemeNameNode = scheme.SelectSingleNode("descendant::UseSheathingSizes");
            if (schemeNameNode == null)
            {
                schemeNameNode = scheme.SelectSingleNode("descendant::SheathingOptions");
            }
            currentScheme.SheathingOptions = 0;
            if (schemeNameNode != null)
            {
                currentScheme.SheathingOptions = int.Parse(schemeNameNode.InnerText.ToString());
            }
            // The option maps 0 to none, 1 to design and 2 to predefined. Any other number, such
            // as 5, checks the no-sheathing radio button, while currentScheme.SheathingOptions
            // keeps the raw 5.
            switch (currentScheme.SheathingOptions)
            {
                case 0:
                    rbtNoSheathing.Checked = true;
                    break;
                case 1:
                    rbtDesignSheathing.Checked = true;
                    break;
                case 2:
                    rbtPredefinedSheathing.Checked = true;
                    break;
                default:
                    rbtNoSheathing.Checked = true;
                    break;
            }
            // Runs only after the radio button for the loaded option has been checked.
            EnableSheathingOptionsRuleSelection();

            schemeNameNode = scheme.SelectSingleNode("descendant::PanelHeightList");

            // When the tag is missing or blank, neither _panelHeightDict nor dgvPanelHeight is
            // touched, so the grid keeps whatever rows it already had.
            if (schemeNameNode != null && schemeNameNode.InnerText.Trim().ToString().Length > 0)
            {
                // Rehydrate the dict
                _panelHeightDict = new Dictionary<string, Tuple<float, int>>();

                // A '[' anywhere marks the newer format with '|' between entries, and the brackets
                // are then stripped. For example, "[1.5:1|3:0" becomes "1.5:1|3:0" with '|' as the
                // delimiter. Text without a '[' is split on ',', and ProcessSizeLookupList marks
                // every entry in that form as selected.
                char delimiter = schemeNameNode.InnerText.Trim().ToString().Contains("[") ? '|' : ',';
                string concatenatedString = schemeNameNode.InnerText.Trim().ToString().Replace("[", "");
                ProcessSizeLookupList(concatenatedString, delimiter, dgvPanelHeight, DecimalHeight, DisplayHeight, SelectedHeight, _panelHeightDict);
            }
            // Enables the remove button only when the freshly filled grid has a current row.
            EnableButtonFromGridContext(btnRemove, dgvPanelHeight);


            schemeNameNode = scheme.SelectSingleNode("descendant::FramingNailValue");
            // The default is set before parsing so that a missing tag leaves 3.5. Stored nail
            // values are read as inches and converted to internal units, then to the display
            // string shown in the text box.
            currentScheme.FramingNailValue = (float)3.5;
            if (schemeNameNode != null)
            {
                currentScheme.FramingNailValue = float.Parse(schemeNameNode.InnerText.ToString());
            }
            currentScheme.FramingNailLength = _units.InternalToDisplayString(
                                            _units.DistanceToInternal(currentScheme.FramingNailValue, Daldaren.Shared.Units.LengthUnits.Inches),
                                            Daldaren.Shared.Units.Type.Distance, true);
            txtFramingNailLength.Text = currentScheme.FramingNailLength;

            schemeNameNode = scheme.SelectSingleNode("descendant::FramingNailOffsetFromEdge");
            currentScheme.FramingNailOffsetFromEdge = 0.75f;
            if (schemeNameNode != null)
            {
                currentScheme.FramingNailOffsetFromEdge = float.Parse(schemeNameNode.InnerText.ToString());
            }
            currentScheme.FramingNailOffsetFromEdgeDisplay = _units.InternalToDisplayString(
                                _units.DistanceToInternal(currentScheme.FramingNailOffsetFromEdge, Daldaren.Shared.Units.LengthUnits.Inches),
                                Daldaren.Shared.Units.Type.Distance, true);
            txtFramingNailOffsetFromEdge.Text = currentScheme.FramingNailOffsetFromEdgeDisplay;

            schemeNameNode = scheme.SelectSingleNode("descendant::MinimumMemberLengthToNailValue");
            currentScheme.MinimumMemberLengthToNailValue = 0;
            if (schemeNameNode != null)
            {
                currentScheme.MinimumMemberLengthToNailValue = float.Parse(schemeNameNode.InnerText.ToString());
            }
            currentScheme.MinimumMemberLengthToNail = _units.InternalToDisplayString(
                _units.DistanceToInternal(currentScheme.MinimumMemberLengthToNailValue, Daldaren.Shared.Units.LengthUnits.Inches),
                Daldaren.Shared.Units.Type.Distance, true);
            txtMinimumMemberLengthToNail.Text = currentScheme.MinimumMemberLengthToNail;

            schemeNameNode = scheme.SelectSingleNode("descendant::MinimumMemberThicknessToNailValue");
            currentScheme.MinimumMemberThicknessToNailValue = 0;
            if (schemeNameNode != null)
            {
                currentScheme.MinimumMemberThicknessToNailValue = float.Parse(schemeNameNode.InnerText.ToString());
            }
            currentScheme.MinimumMemberThicknessToNail = _units.InternalToDisplayString(
                _units.DistanceToInternal(currentScheme.MinimumMemberThicknessToNailValue, Daldaren.Shared.Units.LengthUnits.Inches),
                Daldaren.Shared.Units.Type.Distance, true);
            txtMinimumMemberThicknessToNail.Text = currentScheme.MinimumMemberThicknessToNail;

            // Each setting guarded by Enabled is read only when its checkbox is enabled. Otherwise
            // both the checkbox and the matching currentScheme field keep their values from before
            // this load, rather than being reset.
            if (cbxExcludeHeaderNails.Enabled)
            {
                schemeNameNode = scheme.SelectSingleNode("descendant::ExcludeHeaderNails");
                cbxExcludeHeaderNails.Checked = false;
                if (schemeNameNode != null)
                {
                    cbxExcludeHeaderNails.Checked = (schemeNameNode.InnerText.ToUpper() == "TRUE") ? true : false;
                }
                currentScheme.ExcludeHeaderNails = cbxExcludeHeaderNails.Checked;
            }

            schemeNameNode = scheme.SelectSingleNode("descendant::Framing2X4NumberOfNails");
            currentScheme.Framing2X4NumberOfNails = 2;
            if (schemeNameNode != null)
            {
                currentScheme.Framing2X4NumberOfNails = int.Parse(schemeNameNode.InnerText.ToString());
            }
            // FindStringExact returns -1 when no item has the stored count's text, and assigning
            // -1 clears the combo selection.
            cbo2X4NailCount.SelectedIndex = cbo2X4NailCount.FindStringExact(currentScheme.Framing2X4NumberOfNails.ToString());

            schemeNameNode = scheme.SelectSingleNode("descendant::Framing2X6NumberOfNails");
            currentScheme.Framing2X6NumberOfNails = 3;
            if (schemeNameNode != null)
            {
                currentScheme.Framing2X6NumberOfNails = int.Parse(schemeNameNode.InnerText.ToString());
            }
            cbo2X6NailCount.SelectedIndex = cbo2X6NailCount.FindStringExact(currentScheme.Framing2X6NumberOfNails.ToString());

            if (cbxUseStructureFastenerLines.Enabled)
            {
                schemeNameNode = scheme.SelectSingleNode("descendant::UseStructureFastenerLines");
                cbxUseStructureFastenerLines.Checked = false;
                if (schemeNameNode != null)
                {
                    cbxUseStructureFastenerLines.Checked = (schemeNameNode.InnerText.ToUpper() == "TRUE") ? true : false;
                }
                currentScheme.UseStructureFastenerLines = cbxUseStructureFastenerLines.Checked;
            }

            if (cbxReplaceFullHeightSheathing.Enabled)
            {
                schemeNameNode = scheme.SelectSingleNode("descendant::ReplaceFullHeightSheetOption");
                cbxReplaceFullHeightSheathing.Checked = false;
                if (schemeNameNode != null)
                {
                    cbxReplaceFullHeightSheathing.Checked = (schemeNameNode.InnerText.ToUpper() == "TRUE") ? true : false;
                }
                currentScheme.ReplaceFullHeightSheetOption = cbxReplaceFullHeightSheathing.Checked;
            }

            if (cbxRemoveBPHoldBackLines.Enabled)
            {
                schemeNameNode = scheme.SelectSingleNode("descendant::RemoveSheetNailLineOnHoldBacksOption");
                cbxRemoveBPHoldBackLines.Checked = false;
                if (schemeNameNode != null)
                {
                    cbxRemoveBPHoldBackLines.Checked = (schemeNameNode.InnerText.ToUpper() == "TRUE") ? true : false;
                }
                currentScheme.RemoveSheetNailLineOnHoldBacksOption = cbxRemoveBPHoldBackLines.Checked;
            }

            if (cbxTrimSheathingWidthBy.Enabled)
            {
                schemeNameNode = scheme.SelectSingleNode("descendant::TrimSheathingWidthOption");
                cbxTrimSheathingWidthBy.Checked = false;
                if (schemeNameNode != null)
                {
                    cbxTrimSheathingWidthBy.Checked = (schemeNameNode.InnerText.ToUpper() == "TRUE") ? true : false;
                }
                currentScheme.TrimSheathingWidthOption = cbxTrimSheathingWidthBy.Checked;
            }
            if (cbxDoNotFastenVerticalBlocks.Enabled)
            {
                schemeNameNode = scheme.SelectSingleNode("descendant::DoNotFastenVerticalBlocks");
                cbxDoNotFastenVerticalBlocks.Checked = false;
                if (schemeNameNode != null)
                {
                    cbxDoNotFastenVerticalBlocks.Checked = (schemeNameNode.InnerText.ToUpper() == "TRUE") ? true : false;
                }
                currentScheme.DoNotFastenVerticalBlocks = cbxDoNotFastenVerticalBlocks.Checked;
            }
            if (chkJunctionsAsSubcomponent.Enabled)
            {
                schemeNameNode = scheme.SelectSingleNode("descendant::BuildJunctionsAsSubcomponent");
                chkJunctionsAsSubcomponent.Checked = false;
                if (schemeNameNode != null)
                {
                    chkJunctionsAsSubcomponent.Checked = (schemeNameNode.InnerText.ToUpper() == "TRUE") ? true : false;
                }
                currentScheme.BuildJunctionsAsSubcomponent = chkJunctionsAsSubcomponent.Checked;
            }
            if (chkBeampocketsAsSubcomponent.Enabled)
            {
                schemeNameNode = scheme.SelectSingleNode("descendant::BuildBeampocketsAsSubcomponent");
                chkBeampocketsAsSubcomponent.Checked = false;
                if (schemeNameNode != null)
                {
                    chkBeampocketsAsSubcomponent.Checked = (schemeNameNode.InnerText.ToUpper() == "TRUE") ? true : false;
                }
                currentScheme.BuildBeampocketsAsSubcomponent = chkBeampocketsAsSubcomponent.Checked;
            }
            if (chkFlatStudJunctionsAsSubcomponent.Enabled)
            {
                schemeNameNode = scheme.SelectSingleNode("descendant::BuildFlatStudJunctionsAsSubcomponent");
                chkFlatStudJunctionsAsSubcomponent.Checked = false;
                if (schemeNameNode != null)
                {
                    chkFlatStudJunctionsAsSubcomponent.Checked = (schemeNameNode.InnerText.ToUpper() == "TRUE") ? true : false;
                }
                currentScheme.BuildFlatStudJunctionsAsSubcomponent = chkFlatStudJunctionsAsSubcomponent.Checked;
            }

            schemeNameNode = scheme.SelectSingleNode("descendant::TrimSheathingWidthValue");
            currentScheme.TrimSheathingWidthValue = .125f;
            // The stored trim width is applied only while txtTrimSheathing is enabled. With the
            // box disabled, the default of 0.125 inches is displayed even if the scheme holds
            // another value.
            if (schemeNameNode != null && txtTrimSheathing.Enabled)
            {
                var value = float.Parse(schemeNameNode.InnerText.ToString());
                currentScheme.TrimSheathingWidthValue = value;
            }
            currentScheme.TrimSheathingWidthDisplay = _units.InternalToDisplayString(
                                            _units.DistanceToInternal(currentScheme.TrimSheathingWidthValue, Daldaren.Shared.Units.LengthUnits.Inches),
                                            Daldaren.Shared.Units.Type.Distance, true);
            txtTrimSheathing.Text = currentScheme.TrimSheathingWidthDisplay;

            if (cbxTrimFullSheet.Enabled)
            {
                schemeNameNode = scheme.SelectSingleNode("descendant::TrimFullHeightSheet");
                if (schemeNameNode != null)
                {
                    cbxTrimFullSheet.Checked = schemeNameNode.InnerText.ToUpper() == "TRUE" ? true : false;
                }
                else
                {
                    cbxTrimFullSheet.Checked = false;
                }
                currentScheme.TrimFullHeightSheet = cbxTrimFullSheet.Checked;
            }
            txtTrimSheathing.Text = currentScheme.TrimSheathingWidthDisplay;

            if (cbxSkipAdjacentNonSeamNailingVerticalMember.Enabled)
            {
                schemeNameNode = scheme.SelectSingleNode("descendant::SkipAdjacentNonSeamNailingVerticalMember");
                if (schemeNameNode != null)
                {
                    cbxSkipAdjacentNonSeamNailingVerticalMember.Checked = schemeNameNode.InnerText.ToUpper() == "TRUE" ? true : false;
                }
                else
                {
                    cbxSkipAdjacentNonSeamNailingVerticalMember.Checked = false;
                }
                currentScheme.SkipAdjacentNonSeamNailingVerticalMember = cbxSkipAdjacentNonSeamNailingVerticalMember.Checked;
            }

            // The min and max thickness, width and length limits are kept as the raw tag text,
            // with no parsing or unit conversion. The defaults are "1.5", "1.5", "1.5", "5.5" and
            // "16".
            schemeNameNode = scheme.SelectSingleNode("descendant::MinThickness");
            if (schemeNameNode != null)
            {
                currentScheme.MinThickness = schemeNameNode.InnerText;
                txtMinThick.Text = currentScheme.MinThickness;
            }
            else
            {
                currentScheme.MinThickness = "1.5";
                txtMinThick.Text = currentScheme.MinThickness;
            }
            schemeNameNode = scheme.SelectSingleNode("descendant::MaxThickness");
            if (schemeNameNode != null)
            {
                currentScheme.MaxThickness = schemeNameNode.InnerText;
                txtMaxThick.Text = currentScheme.MaxThickness;
            }
            else
            {
                currentScheme.MaxThickness = "1.5";
                txtMaxThick.Text = currentScheme.MaxThickness;
            }
            schemeNameNode = scheme.SelectSingleNode("descendant::MinWidth");
            if (schemeNameNode != null)
            {
                currentScheme.MinWidth = schemeNameNode.InnerText;
                txtMinWidth.Text = currentScheme.MinWidth;
            }
            else
            {
                currentScheme.MinWidth = "1.5";
                txtMinWidth.Text = currentScheme.MinWidth;
            }
            schemeNameNode = scheme.SelectSingleNode("descendant::MaxWidth");
            if (schemeNameNode != null)
            {
                currentScheme.MaxWidth = schemeNameNode.InnerText;
                txtMaxWidth.Text = currentScheme.MaxWidth;
            }
            else
            {
                currentScheme.MaxWidth = "5.5";
                txtMaxWidth.Text = currentScheme.MaxWidth;
            }
            schemeNameNode = scheme.SelectSingleNode("descendant::MaxLength");
            if (schemeNameNode != null)
            {
                currentScheme.MaxLength = schemeNameNode.InnerText;
                txtMaxLength.Text = currentScheme.MaxLength;
            }
            else
            {
                currentScheme.MaxLength = "16";
                txtMaxLength.Text = currentScheme.MaxLength;
            }

            schemeNameNode = scheme.SelectSingleNode("descendant::SheathingHeightList");
            char delimiterHeights = '|';
            // A missing or whitespace-only list falls back to the default lengths, joined with '|'
            // so that they parse like a stored list.
            string concatenatedStringHeights = schemeNameNode != null ? schemeNameNode.InnerText.Trim() : string.Empty;
            if (string.IsNullOrEmpty(concatenatedStringHeights))
            {
                concatenatedStringHeights = string.Join("|", _sheathingDefaultSettings.Lengths);
                currentScheme.ValueChanged = true;
            }
            // Unlike the panel-height path, which builds a new dictionary, this path clears the
            // existing dictionary. ProcessSizeLookupList would otherwise merge the new entries
            // into the old ones.
            _sheathingHeightDict.Clear();
            ProcessSizeLookupList(concatenatedStringHeights, delimiterHeights, dgvSheathingHeights, DecimalSheathingHeight, DisplaySheathingHeight, SelectedSheathingHeight, _sheathingHeightDict);
            EnableButtonFromGridContext(btnRemoveSheathingHeight, dgvSheathingHeights);

            schemeNameNode = scheme.SelectSingleNode("descendant::SheathingWidthList");
            char delimiterWidths = '|';
            string concatenatedStringWidths = schemeNameNode != null ? schemeNameNode.InnerText.Trim() : string.Empty;
            if (string.IsNullOrEmpty(concatenatedStringWidths))
            {
                concatenatedStringWidths = string.Join("|", _sheathingDefaultSettings.Widths);
                currentScheme.ValueChanged = true;
            }
            _sheathingWidthDict.Clear();
            ProcessSizeLookupList(concatenatedStringWidths, delimiterWidths, dgvSheathingWidths, DecimalSheathingWidth, DisplaySheathingWidth, SelectedSheathingWidth, _sheathingWidthDict);
            EnableButtonFromGridContext(btnRemoveSheathingWidth, dgvSheathingWidths);
            if (cbxUseRoutLinesInsteadOfSawLines.Enabled)
            {
                schemeNameNode = scheme.SelectSingleNode("descendant::UseRoutLinesInsteadOfSawLines");
                cbxUseRoutLinesInsteadOfSawLines.Checked = false;
                if (schemeNameNode != null)
                {
                    cbxUseRoutLinesInsteadOfSawLines.Checked = (schemeNameNode.InnerText.ToUpper() == "TRUE") ? true : false;
                }
                currentScheme.UseRoutLinesInsteadOfSawLines = cbxUseRoutLinesInsteadOfSawLines.Checked;
            }

            // Each child's text is stored as-is, and no enum check happens here.
            var excludedMembers = scheme.SelectSingleNode("descendant::ExcludedMemberList");
            if (excludedMembers != null && excludedMembers.HasChildNodes)
            {
                foreach (XmlNode node in excludedMembers.ChildNodes)
                {
                    currentScheme.ExcludedMemberTypes.Add(node.InnerText);
                }
            }

            // Create list of members that can be defined as excluded member types
            listBoxMemberTypeList.DataSource = Enum.GetValues(typeof(Daldaren.Member.MemberType))
                .Cast<Daldaren.Member.MemberType>()
                .Where(m => Daldaren.Commonwall.Utilities.CommonWallUtilities.IsWoodWallMemberType(m))
                .Select(m => new KeyValuePair<Daldaren.Member.MemberType, string>(m, Daldaren.Commonwall.Utilities.CommonWallUtilities.MemberTypeDisplayName(m)))
                .OrderBy(m => m.Value).ToList();
            listBoxMemberTypeList.DisplayMember = "Value";

            // Create list of members loaded from scheme
            List<KeyValuePair<Daldaren.Member.MemberType, string>> keyValues = new List<KeyValuePair<Daldaren.Member.MemberType, string>>();
            // Entries that do not parse as a MemberType, for example a misspelled name, stay in
            // currentScheme.ExcludedMemberTypes but get no row in the excluded list box.
            if (currentScheme.ExcludedMemberTypes != null && currentScheme.ExcludedMemberTypes.Any())
            {
                foreach (string memberType in currentScheme.ExcludedMemberTypes)
                {
                    Daldaren.Member.MemberType temp;

                    if (Enum.TryParse(memberType, out temp))
                    {
                        keyValues.Add(new KeyValuePair<Daldaren.Member.MemberType, string>(temp, Daldaren.Commonwall.Utilities.CommonWallUtilities.MemberTypeDisplayName(temp)));
                    }
                }
            }
            // The excluded list box is bound through bindingSource, and it shows the Value half of
            // each pair, which is the display name.
            bindingSource.DataSource = keyValues;
            listBoxExcludedMembers.DataSource = bindingSource;
            listBoxExcludedMembers.DisplayMember = "Value";


            // Runs after the excluded list has been rebound, so it sees the loaded entries.
            EnableDisablebtnRemoveMembers();
            #region load preferences data
            schemeNameNode = scheme.SelectSingleNode("descendant::DefaultFastenerId");
            if (schemeNameNode != null)
            {
                currentScheme.DefaultFastenerId = schemeNameNode.InnerText;
                txbDefaultFastenerId.Text = currentScheme.DefaultFastenerId;
            }
            else
            {
                // The default fastener id is the string "1" when the tag is missing.
                currentScheme.DefaultFastenerId = "1";
                txbDefaultFastenerId.Text = currentScheme.DefaultFastenerId;
            }
            XmlNode fastenerList = scheme.SelectSingleNode("descendant::FastenerList");
            // The fastener list is rebuilt from scratch on every load. Each child node becomes one
            // FastenerInfo, marked Selected, whose Name and Id come from child elements with those
            // exact names. When a child element is missing, that property keeps whatever value the
            // FastenerInfo constructor gave it.
            currentScheme.FastenerList = new List<LormeNix.Production.Output.ProductionItemObjects.FastenerInfo>();
            if (fastenerList != null && fastenerList.HasChildNodes)
            {
                foreach (XmlNode node in fastenerList.ChildNodes)
                {
                    LormeNix.Production.Output.ProductionItemObjects.FastenerInfo fastenerToAdd = new LormeNix.Production.Output.ProductionItemObjects.FastenerInfo();
                    fastenerToAdd.Selected = true;
                    foreach (XmlNode nodeChild in node.ChildNodes)
                    {
                        if (nodeChild.Name == "Name")
                        {
                            fastenerToAdd.Name = nodeChild.InnerText;
                        }
                        if (nodeChild.Name == "Id")
                        {
                            fastenerToAdd.Id = nodeChild.InnerText;
                        }
                    }
                    // Fasteners are matched by Name, so only the first entry with a given name is
                    // kept.
                    if (!currentScheme.FastenerList.Any(f => f.Name == fastenerToAdd.Name))
                    {
                        currentScheme.FastenerList.Add(fastenerToAdd);
                        int nameColumnIndex = FastenerName.Index;
                        // A grid row is added only when no row already shows this name. Existing
                        // rows are not cleared in this branch, so rows from a previously loaded
                        // scheme remain beside the new ones.
                        if (!CheckThatValueExistInDataGridValueColumn(dataGridFasteners, nameColumnIndex, fastenerToAdd.Name))
                        {
                            int newIndex = dataGridFasteners.Rows.Add();
                            var dgrvRow = dataGridFasteners.Rows[newIndex];
                            dgrvRow.Cells[FastenerName.Index].Value = fastenerToAdd.Name;
                            dgrvRow.Cells[FastenerId.Index].Value = fastenerToAdd.Id;
                        }
                    }
                }
            }
            else
            {
                // The fastener grid is emptied only when the scheme has no fastener entries at
                // all.
                dataGridFasteners.Rows.Clear();
            }
            // The scheme finishes loading marked as unchanged, whatever the flag was set to during
            // the load.
            currentScheme.ValueChanged = false;
            #endregion
        }
        /// <summary>
        /// Enables the given button only when the grid has a current row. A grid with no current
        /// row, including an empty one, disables it.
        /// </summary>
        private void EnableButtonFromGridContext(Button btnRemoveFromList, DataGridView dgv)
        {
            btnRemoveFromList.Enabled = (dgv.CurrentRow != null && dgv.CurrentRow.Index >= 0) ? true : false;
        }

        /// <summary>
        /// Parses entries of the form value:flag, where the value is a decimal number of inches and
        /// a flag of 1 marks the entry as selected. Each entry is keyed in dict by its display
        /// string, and dict is then written out as rows of dgv. The grid rows are always cleared
        /// first, but dict is not, so the caller decides whether old entries survive.
        /// </summary>
        private void ProcessSizeLookupList(string concatenatedString, char delimiter, DataGridView dgv, DataGridViewTextBoxColumn decimalColumn, DataGridViewTextBoxColumn displayColumn, DataGridViewCheckBoxColumn selectedColumn, Dictionary<string, Tuple<float, int>> dict)
        {
            dgv.Rows.Clear();

            if (!string.IsNullOrEmpty(concatenatedString))
            {
                try
                {
                    string[] splitStrings = concatenatedString.Split(delimiter);
                    if (splitStrings.Length != 0)
                    {
                        for (int i = 0; i < splitStrings.Length; i++)
                        {
                            // An entry with no colon gets a flag of 0 in the '|' format. For
                            // example, "1.5:1|3.5" yields 1.5 selected and 3.5 unselected.
                            string[] splitThickness = splitStrings[i].Split(':');
                            float fVal = float.Parse(splitThickness[0]);
                            float intVal = _units.DistanceToInternal(fVal, Daldaren.Shared.Units.LengthUnits.Inches);
                            string displayVal = _units.InternalToDisplayString(intVal, Daldaren.Shared.Units.Type.Distance, true);
                            int isSelected = splitThickness.Length == 2 ? int.Parse(splitThickness[1]) : 0;
                            if (delimiter.Equals(','))  // values saved in the older pre-ML scheme format are always selected
                                isSelected = 1;
                            // Two entries with the same display string collapse into one. The
                            // later entry replaces the earlier one, so its number and flag are the
                            // ones kept.
                            if (dict.ContainsKey(displayVal))
                            {
                                dict.Remove(displayVal);
                            }
                            dict.Add(displayVal, new System.Tuple<float, int>(fVal, isSelected));
                        }
                    }
                }
                catch (Exception)
                {
                    // invalid concatenated string, abandon DataSource assignment; this was loaded from config file and has malformed data, do nothing
                }
            }

            // Each row stores the number in inches, the display string and a checkbox that is true
            // only for a flag of 1.
            if(dict.Count > 0)
            {
                foreach (var k in dict)
                {
                    int newIndex = dgv.Rows.Add();
                    var dgrvRow = dgv.Rows[newIndex];
                    dgrvRow.Cells[decimalColumn.DataPropertyName].Value = k.Value.Item1;
                    dgrvRow.Cells[displayColumn.DataPropertyName].Value = k.Key;
                    dgrvRow.Cells[selectedColumn.DataPropertyName].Value = k.Value.Item2 == 1 ? true : false;
                }
                if(dgv.Rows.Count > 0)
                {
                    // Makes the first row current, using its second cell, so that
                    // EnableButtonFromGridContext afterwards sees a current row.
                    dgv.CurrentCell = dgv.Rows[0].Cells[1];
                }
            }

            DataGridViewColumn newColumn = dgv.Columns[0];
            ListSortDirection direction = ListSortDirection.Ascending;
            // Rows are always sorted ascending on the grid's first column, including when the grid
            // is empty.
            dgv.Sort(newColumn, direction);
        }

        /// <summary>
        /// Offers to save any pending edits before the name prompt, so the user is asked even if
        /// they then cancel the name dialog. On cancel, nothing else changes.
        /// </summary>
        private void btnNew_Click(object sender, EventArgs e)
        {
            if (currentScheme.ValueChanged)
            {
                checkToSave();
            }

            InputForm form = new InputForm();

            if (form.ShowDialog(this) == DialogResult.OK)
            {
                currentScheme.SchemeName = form.Value;
                // The excluded types and fasteners are reset before loading, because loadScheme
                // rebuilds the fastener list but only appends excluded types.
                currentScheme.ExcludedMemberTypes.Clear();
                currentScheme.FastenerList = new List<LormeNix.Production.Output.ProductionItemObjects.FastenerInfo>();
                // The new scheme is built as an XML string and parsed, so it runs through the same
                // loadScheme path as a stored scheme.
                string schemeXml = createScheme(form.Value);

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(schemeXml);
                loadScheme(doc.DocumentElement);

                cmbSchemeList.Text = form.Value;

                // This has to come after loadScheme, which clears the flag. Setting it here marks
                // the unsaved new scheme as dirty.
                currentScheme.ValueChanged = true;
            }
        }


        private void schemePropertiesView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Any cell edit in the grid marks the scheme as needing a save.
            currentScheme.ValueChanged = true;
        }

        private void checkToSave()
        {
            DialogResult result = MessageBox.Show("Save current _scheme?", "Save Scheme", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            // The combo text is captured before saving, because loadSchemeList repopulates the
            // combo. The name is put back afterward so the same scheme stays shown.
            string oldName = cmbSchemeList.Text;
            if (result == DialogResult.Yes)
            {
                SaveScheme();
                loadSchemeList();
                currentScheme.ValueChanged = false;
                cmbSchemeList.Text = oldName;
            }
            else
            {
                // Answering No also clears the flag, so the pending edits no longer trigger this
                // prompt.
                currentScheme.ValueChanged = false;
            }
        }
        #endregion
    }
}
