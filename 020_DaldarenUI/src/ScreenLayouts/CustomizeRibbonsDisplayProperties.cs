/*
 * Adapts one node of the ribbon-customization tree for a property grid, reading and writing fields
 * on the tag object stored in that node. The node is held in SelectedNode, and every public
 * property casts its Tag to one of the FormCustomizeRibbon tag types. Each getter builds a fresh
 * editor wrapper (EnumCheckedListBoxControl, EnumPicker, YesNo, IconPicker,
 * DisplayLicenseSelection), and each setter unpacks the edited wrapper back into the tag. The
 * DynamicBrowsable and DynamicReadOnly attributes name the private bool properties by string, and
 * those properties test the tag type, the node's parent and the system-trace flag. The nested
 * IconPicker types supply a modal icon chooser and a thumbnail painter for the tab image.
 */
using Daldaren.Shared;
using static Daldaren.Shared.CommandTree;
using Daldaren.Shared.DisplayProperties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DevComponents.DotNetBar.SuperGrid;
using DevComponents.DotNetBar.SuperGrid.Style;
using LormeNix.DisplayProperties;
using Daldaren.Chull;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.Controls;
using Daldaren.Shared.Controls.Matrix;
using Daldaren.Shared.Gadget;
using Daldaren.UI.CommonUI;
using Daldaren.UI.LegacyApplicationCore;

namespace Daldaren.UI.ScreenLayouts
{
    [Serializable()]
    public class CustomizeRibbonsDisplayProperties : DisplayPropertiesBase
    {
        #region Private Members

        /// <summary>
        /// The node whose Tag is edited; it is shared by every property, so a null node makes each
        /// of them throw a NullReferenceException.
        /// </summary>
        TreeNode SelectedNode;
        /// <summary>
        /// Sort keys passed as the second argument of CategorySortHint, ordering the tab, group and
        /// item categories; QATOnBottom reuses CATEGORY_GROUP, so it falls into the group category.
        /// </summary>
        private const UInt16 CATEGORY_NODE = 0;
        private const UInt16 CATEGORY_TAB = 1;
        private const UInt16 CATEGORY_GROUP = 2;
        private const UInt16 CATEGORY_ITEM = 3;
        #endregion
        #region Constructors
        /// <summary>
        /// Leaves SelectedNode null, so the properties can only be read after the node-taking
        /// constructor has been used instead.
        /// </summary>
        public CustomizeRibbonsDisplayProperties()
        {
        }

        /// <summary>
        /// Binds the adapter to one tree node; later edits go straight into that node's Tag object,
        /// not into a copy.
        /// </summary>
        public CustomizeRibbonsDisplayProperties(TreeNode node)
        {
            SelectedNode = node;
        }
        #endregion
        #region Member Properties
        /// <summary>
        /// The IsTag* checks are plain type tests on the Tag; the typed casts in the public
        /// properties expect the predicate named in their attribute to hold.
        /// </summary>
        private bool IsTagMenuItem
        {
            get
            {
                return SelectedNode.Tag is FormCustomizeRibbon.TagMenuItem;
            }
        }

        private bool IsTagTabSet
        {
            get
            {
                return SelectedNode.Tag is FormCustomizeRibbon.TagTabSet;
            }
        }

        private bool IsTagTab
        {
            get
            {
                return SelectedNode.Tag is FormCustomizeRibbon.TagTabPage; 
            }
        }

        /// <summary>
        /// Combines the tab test with the trace flag; DisplayLicenseCheck names it so the license
        /// selection only applies to tabs in system trace.
        /// </summary>
        private bool IsTagTabAndTrace
        {
            get
            {
                return IsTagTab && IsSystemTrace;
            }
        }

        private bool IsTagGroup
        {
            get
            {
                return SelectedNode.Tag is FormCustomizeRibbon.TagGroup;
            }
        }

        private bool IsTagItem
        {
            get
            {
                return SelectedNode.Tag is FormCustomizeRibbon.TagItem;
            }
        }

        private bool IsTagItemAndTrace
        {
            get
            {
                return IsTagItem && IsSystemTrace;
            }
        }

        private bool IsTagQAT
        {
            get
            {
                return SelectedNode.Tag is FormCustomizeRibbon.TagQAT;
            }
        }

        /// <summary>
        /// Reads the static SecurityChecker flag on every access, so a change in trace mode shows
        /// up the next time any predicate is evaluated.
        /// </summary>
        private bool IsSystemTrace
        {
            get
            {
                return Daldaren.Security.SecurityChecker.IsSystemTrace;
            }
        }

        private bool IsSystemTab
        {
            get
            {
                return SelectedNode.Tag is FormCustomizeRibbon.TagTabPage && ((FormCustomizeRibbon.TagTabPage)SelectedNode.Tag).System;
            }
        }

        /// <summary>
        /// True only for a tab page whose Command is null while system trace is on; for example, a
        /// tab bound to a command yields false even in trace mode.
        /// </summary>
        private bool ShowDisplayMode
        {
            get
            {
                if (this.IsTagTab && ((FormCustomizeRibbon.TagTabPage)SelectedNode.Tag).Command == null && this.IsSystemTrace)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Same test as IsTagItemAndTrace; it gates the read-only IsContext and CommandId
        /// properties.
        /// </summary>
        private bool ShowTraceCommandProperties
        {
            get
            {
                return IsTagItem && IsSystemTrace;
            }
        }

        /// <summary>
        /// For a root node the node itself stands in for the parent, so the "Standard" text test
        /// never hits a null Parent. Example: a tab under a node titled "Standard" yields false,
        /// and one under any other title yields true unless system trace is on. DisplayTabName
        /// names this in DynamicReadOnly.
        /// </summary>
        private bool EditTabLabel
        {
            get
            {
                TreeNode parentNode = SelectedNode.Parent != null ? SelectedNode.Parent : SelectedNode;
                return IsTagTab && parentNode.Text != "Standard" && !this.IsSystemTrace;
            }
        }

        /// <summary>
        /// Uses the same parent-or-self choice as EditTabLabel; true only for tabs whose parent
        /// text is exactly "Standard", which gates the views and entity-type properties.
        /// </summary>
        private bool ShowAvailableViews
        {
            get
            {
                TreeNode parentNode = SelectedNode.Parent != null ? SelectedNode.Parent : SelectedNode;
                return IsTagTab && parentNode.Text == "Standard";
            }
        }

        /// <summary>
        /// The as-cast cannot yield null here, because &amp;&amp; evaluates Command only after
        /// IsTagTab has confirmed the Tag is a TagTabPage. True for a tab bound to a command, and
        /// DisplayTabImage names it in DynamicReadOnly.
        /// </summary>
        private bool ReadonlyTabImage
        {
            get
            {
                return (IsTagTab && ( SelectedNode.Tag as FormCustomizeRibbon.TagTabPage).Command != null );
            }
        }

        /// <summary>
        /// True only for groups whose Style is GroupStyle.System; GroupName names it in
        /// DynamicReadOnly.
        /// </summary>
        private bool IsSystemGroup
        {
            get
            {
                if (IsTagGroup && ((FormCustomizeRibbon.TagGroup)SelectedNode.Tag).Style == GroupStyle.System)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// True for items whose own style is one of the four menu-like styles (DropDown, Selection,
        /// Setting, Modifier), the only ones that get the collapse-on-click setting.
        /// </summary>
        private bool ShowAutoCollapse
        {
            get
            {
                if(IsTagItem)
                {
                    FormCustomizeRibbon.TagItem tag = (FormCustomizeRibbon.TagItem)SelectedNode.Tag;
                    if(tag.Style == ItemStyle.DropDown ||
                       tag.Style == ItemStyle.Selection ||
                       tag.Style == ItemStyle.Setting ||
                       tag.Style == ItemStyle.Modifier)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Dereferences SelectedNode.Parent without a null check, so an item node must sit under a
        /// parent. Example: a Text item under a DropDown item yields true, a DropDown under a
        /// DropDown yields false, an item directly under the QAT node yields true, and an item
        /// under a group node yields false.
        /// </summary>
        private bool ShowBeginGroup
        {
            get
            {
                if (IsTagItem)
                {
                    // The as-cast gives null when the parent is not an item, and that case falls
                    // through to the QAT check.
                    FormCustomizeRibbon.TagItem parentTag = SelectedNode.Parent.Tag as FormCustomizeRibbon.TagItem;
                    if (parentTag != null)
                    {
                        if (parentTag.Style == ItemStyle.DropDown ||
                            parentTag.Style == ItemStyle.Selection ||
                            parentTag.Style == ItemStyle.Setting ||
                            parentTag.Style == ItemStyle.Modifier)
                        {
                            FormCustomizeRibbon.TagItem tag = (FormCustomizeRibbon.TagItem)SelectedNode.Tag;
                            if (tag.Style != ItemStyle.DropDown &&
                                tag.Style != ItemStyle.Selection &&
                                tag.Style != ItemStyle.Setting &&
                                tag.Style != ItemStyle.Modifier)
                            {
                                return true;
                            }
                        }
                    }
                    else if (SelectedNode.Parent.Tag is FormCustomizeRibbon.TagQAT)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion

        #region Display Properties

        #region Tab Properties

        /// <summary>
        /// Casts the Tag to TagTabPage without a check; IsTagTab, named in DynamicBrowsable, tests
        /// the same type.
        /// </summary>
        [DynamicReadOnly("EditTabLabel")]
        [DynamicBrowsable("IsTagTab")]
        [CategorySortHint((UInt16)Strings.ID.DISPLAYPROPERTY_CATEGORY_TAB, CATEGORY_TAB)]
        [SortHint(10)]
        [LocDisplayName((UInt16)Strings.ID.DISPLAYPROPERTY_DISPLAYTABNAME_DISPLAYNAME)]
        [LocDescription((UInt16)Strings.ID.DISPLAYPROPERTY_DISPLAYTABNAME_DISPLAYNAME_TOOLTIP)]
        public string DisplayTabName
        {
            get
            {
                return ((FormCustomizeRibbon.TagTabPage)SelectedNode.Tag).Label;
            }
            set
            {
                ((FormCustomizeRibbon.TagTabPage)SelectedNode.Tag).Label = value;
            }
        }

        /// <summary>
        /// Offered only for tabs under the "Standard" node, per ShowAvailableViews.
        /// </summary>
        [DynamicBrowsable("ShowAvailableViews")]
        [CategorySortHint((UInt16)Strings.ID.DISPLAYPROPERTY_CATEGORY_TAB, CATEGORY_TAB)]
        [SortHint(20)]
        [LocDisplayName((UInt16)Strings.ID.DISPLAYPROPERTY_VIEWSAVAILABILITY_DISPLAYNAME)]
        [LocDescription((UInt16)Strings.ID.DISPLAYPROPERTY_VIEWSAVAILABILITY_DISPLAYNAME_TOOLTIP)]
        public EnumCheckedListBoxControl DisplayTabViews
        {
            get
            {
                // ViewType.AllViews is passed as the full set of choices, and the tab's current
                // Views value marks which ones are checked.
                ViewType allNames = ViewType.AllViews;
                return new EnumCheckedListBoxControl(((FormCustomizeRibbon.TagTabPage)SelectedNode.Tag).Views, allNames);
            }
            set
            {
                // Collects the checked entries back into one ViewType flag value, which replaces
                // the tab's Views outright.
                ViewType selectedTabViews = value.GetSelectedValueFlags<ViewType>();
                ((FormCustomizeRibbon.TagTabPage)SelectedNode.Tag).Views = selectedTabViews;
            }
        }

        [DynamicBrowsable("ShowDisplayMode")]
        [CategorySortHint((UInt16)Strings.ID.DISPLAYPROPERTY_CATEGORY_TAB, CATEGORY_TAB)]
        [SortHint(21)]
        [LocDisplayName((UInt16)Strings.ID.DISPLAYPROPERTY_DISPLAYMODE_DISPLAYNAME)]
        [LocDescription((UInt16)Strings.ID.DISPLAYPROPERTY_DISPLAYMODE_DISPLAYNAME_TOOLTIP)]
        public SimpleCheckedBoxControlBase DisplayModes
        {
            get
            {
                // The offered choices are fixed to these three modes, whatever other TabMode
                // members exist.
                ArrayList allNames = new ArrayList();
                allNames.Add(TabMode.View2D);
                allNames.Add(TabMode.View3D);
                allNames.Add(TabMode.Settings);
                ArrayList selectedTabModes = new ArrayList();
                // Marks every defined TabMode that Mode contains; Enum.HasFlag is true for a
                // zero-valued member, so such a member, if defined, is always marked.
                foreach (TabMode mode in Enum.GetValues(typeof(TabMode)))
                {
                    if (((FormCustomizeRibbon.TagTabPage)SelectedNode.Tag).Mode.HasFlag(mode))
                    {
                        selectedTabModes.Add(mode);
                    }
                }
                return new SimpleCheckedBoxControlBase(selectedTabModes, allNames);
            }
            set
            {
                // Starts from an empty mask, so clearing every box stores 0. Example: View2D and
                // Settings checked gives Mode = View2D | Settings.
                TabMode selectedTabModes = (TabMode) 0;
                // The typed foreach casts each selected entry to TabMode, and the inner loop keeps
                // only values equal to a defined member before OR-ing them in.
                foreach (TabMode selectedMode in value.SelectedStrings)
                {
                    foreach (TabMode mode in Enum.GetValues(typeof(TabMode)))
                    {
                        if (mode == selectedMode)
                        {
                            selectedTabModes = selectedTabModes | mode;
                        }
                    }
                }
                ((FormCustomizeRibbon.TagTabPage)SelectedNode.Tag).Mode = selectedTabModes;
            }
        }

        /// <summary>
        /// Shown under the same ShowAvailableViews condition as DisplayTabViews; the setter expects
        /// the edited picker to be a StringPicker and its CurrentData to hold a ViewTypeEntity.
        /// </summary>
        [DynamicBrowsable("ShowAvailableViews")]
        [CategorySortHint((UInt16)Strings.ID.DISPLAYPROPERTY_CATEGORY_TAB, CATEGORY_TAB)]
        [SortHint(22)]
        [LocDisplayName((UInt16)Strings.ID.DISPLAYPROPERTY_ENTITYTYPE_DISPLAYNAME)]
        [LocDescription((UInt16)Strings.ID.DISPLAYPROPERTY_ENTITYTYPE_DISPLAYNAME_TOOLTIP)]
        public EnumPicker EntityType
        {
            get
            {
                return new EnumPicker(((FormCustomizeRibbon.TagTabPage)SelectedNode.Tag).ViewEntity);
            }
            set
            {
                ((FormCustomizeRibbon.TagTabPage)SelectedNode.Tag).ViewEntity = (ViewTypeEntity)((StringPicker)value).CurrentData;
            }
        }

        /// <summary>
        /// Stores only the icon's name string; an empty name written back from "Clear Icon" removes
        /// the image.
        /// </summary>
        [DynamicReadOnly("ReadonlyTabImage")]
        [DynamicBrowsable("IsTagTab")]
        [CategorySortHint((UInt16)Strings.ID.DISPLAYPROPERTY_CATEGORY_TAB, CATEGORY_TAB)]
        [SortHint(25)]
        [LocDisplayName((UInt16)Strings.ID.DISPLAYPROPERTY_TABIMAGE_DISPLAYNAME)]
        [LocDescription((UInt16)Strings.ID.DISPLAYPROPERTY_TABIMAGE_DISPLAYNAME_TOOLTIP)]
        public IconPicker DisplayTabImage
        {
            get
            {
                // A fresh wrapper is built on every read, so editing it changes nothing until the
                // setter copies IconName back into the tag.
                IconPicker result = new IconPicker() { IconName = ((FormCustomizeRibbon.TagTabPage)SelectedNode.Tag).Image };
                return result;
            }
            set
            {
                ((FormCustomizeRibbon.TagTabPage)SelectedNode.Tag).Image = value.IconName;
            }
        }

        /// <summary>
        /// Round-trips the tab's RequiredLicense through DisplayLicenseSelection; the setter takes
        /// ContainedSelection.Categories from the edited value.
        /// </summary>
        [DynamicBrowsable("IsTagTabAndTrace")]
        [CategorySortHint((UInt16)Strings.ID.DISPLAYPROPERTY_CATEGORY_TAB, CATEGORY_TAB)]
        [LocDisplayName((UInt16)Strings.ID.DISPLAYPROPERTY_TABLICENSECHECK_DISPLAYNAME)]
        [LocDescription((UInt16)Strings.ID.DISPLAYPROPERTY_TABLICENSECHECK_DISPLAYNAME_TOOLTIP)]
        [SortHint(30)]
        public DisplayLicenseSelection DisplayLicenseCheck
        {
            get
            {
                return new DisplayLicenseSelection(((FormCustomizeRibbon.TagTabPage)SelectedNode.Tag).RequiredLicense);
            }
            set
            {
                ((FormCustomizeRibbon.TagTabPage)SelectedNode.Tag).RequiredLicense = value.ContainedSelection.Categories;
            }
        }

        /// <summary>
        /// The checked list is built from the current Visibility flags, and the setter packs the
        /// checked boxes back into JobModeFlags.
        /// </summary>
        [DynamicBrowsable("IsTagTab")]
        [CategorySortHint((UInt16)Strings.ID.DISPLAYPROPERTY_CATEGORY_TAB, CATEGORY_TAB)]
        [SortHint(40)]
        [LocDisplayName((UInt16)Strings.ID.DISPLAYPROPERTY_TABVISIBILITY_DISPLAYNAME)]
        [LocDescription((UInt16)Strings.ID.DISPLAYPROPERTY_TABVISIBILITY_DISPLAYNAME_TOOLTIP)]
        public EnumCheckedListBoxControl TabVisibility
        {
            get
            {
                return new EnumCheckedListBoxControl(((FormCustomizeRibbon.TagTabPage)SelectedNode.Tag).Visibility);
            }
            set
            {
                ((FormCustomizeRibbon.TagTabPage)SelectedNode.Tag).Visibility = value.GetSelectedValueFlags<JobModeFlags>();
            }
        }
        #endregion

        #region Group Properties

        /// <summary>
        /// IsSystemGroup makes the label read-only for groups of style System; the Tag is cast to
        /// TagGroup on the strength of IsTagGroup.
        /// </summary>
        [DynamicBrowsable("IsTagGroup")]
        [DynamicReadOnly("IsSystemGroup")]
        [CategorySortHint((UInt16)Strings.ID.DISPLAYPROPERTY_CATEGORY_GROUP, CATEGORY_GROUP)]
        [SortHint(30)]
        [LocDisplayName((UInt16)Strings.ID.DISPLAYPROPERTY_GROUPNAME_DISPLAYNAME)]
        [LocDescription((UInt16)Strings.ID.DISPLAYPROPERTY_GROUPNAME_DISPLAYNAME_TOOLTIP)]
        public string GroupName
        {
            get
            {
                return ((FormCustomizeRibbon.TagGroup)SelectedNode.Tag).Label;
            }
            set
            {
                ((FormCustomizeRibbon.TagGroup)SelectedNode.Tag).Label = value;
            }
        }

        /// <summary>
        /// Same flag round-trip as TabVisibility, applied to the group's Visibility.
        /// </summary>
        [DynamicBrowsable("IsTagGroup")]
        [CategorySortHint((UInt16)Strings.ID.DISPLAYPROPERTY_CATEGORY_GROUP, CATEGORY_GROUP)]
        [SortHint(40)]
        [LocDisplayName((UInt16)Strings.ID.DISPLAYPROPERTY_GROUPVISIBILITY_DISPLAYNAME)]
        [LocDescription((UInt16)Strings.ID.DISPLAYPROPERTY_GROUPVISIBILITY_DISPLAYNAME_TOOLTIP)]
        public EnumCheckedListBoxControl GroupVisibility
        {
            get
            {
                return new EnumCheckedListBoxControl(((FormCustomizeRibbon.TagGroup)SelectedNode.Tag).Visibility);
            }
            set
            {
                ((FormCustomizeRibbon.TagGroup)SelectedNode.Tag).Visibility = value.GetSelectedValueFlags<JobModeFlags>();
            }
        }

        #endregion

        #region QAT System Properties

        /// <summary>
        /// YesNo wraps the QAT's bool; the setter relies on YesNo's explicit conversion back to
        /// bool.
        /// </summary>
        [DynamicBrowsable("IsTagQAT")]
        [CategorySortHint((UInt16)Strings.ID.DISPLAYPROPERTY_CATEGORY_GROUP, CATEGORY_GROUP)]
        [SortHint(50)]
        [LocDisplayName((UInt16)Strings.ID.DISPLAYPROPERTY_QATONBOTTOM_DISPLAYNAME)]
        [LocDescription((UInt16)Strings.ID.DISPLAYPROPERTY_QATONBOTTOM_DISPLAYNAME_TOOLTIP)]
        public YesNo QATOnBottom
        {
            get
            {
                return new YesNo(((FormCustomizeRibbon.TagQAT)SelectedNode.Tag).QATOnBottom);
            }
            set
            {
                ((FormCustomizeRibbon.TagQAT)SelectedNode.Tag).QATOnBottom = (bool)value;
            }
        }

        #endregion

        #region Item Properties

        /// <summary>
        /// Marked ReadOnly(true), so the grid shows the item's DisplayName without offering an
        /// edit.
        /// </summary>
        [ReadOnly(true)]
        [DynamicBrowsable("IsTagItem")]
        [CategorySortHint((UInt16)Strings.ID.DISPLAYPROPERTY_CATEGORY_BUTTON, CATEGORY_ITEM)]
        [SortHint(60)]
        [LocDisplayName((UInt16)Strings.ID.DISPLAYPROPERTY_BUTTONNAME_DISPLAYNAME)]
        [LocDescription((UInt16)Strings.ID.DISPLAYPROPERTY_BUTTONNAME_DISPLAYNAME_TOOLTIP)]
        public string ItemName
        {
            get
            {
                return ((FormCustomizeRibbon.TagItem)SelectedNode.Tag).DisplayName;
            }
            set
            {
                ((FormCustomizeRibbon.TagItem)SelectedNode.Tag).DisplayName = value;
            }
        }

        /// <summary>
        /// The picker may be opened on the item's current Style.
        /// </summary>
        [DynamicBrowsable("IsTagItem")]
        [CategorySortHint((UInt16)Strings.ID.DISPLAYPROPERTY_CATEGORY_BUTTON, CATEGORY_ITEM)]
        [SortHint(70)]
        [LocDisplayName((UInt16)Strings.ID.DISPLAYPROPERTY_BUTTONSTYLE_DISPLAYNAME)]
        [LocDescription((UInt16)Strings.ID.DISPLAYPROPERTY_BUTTONSTYLE_DISPLAYNAME_TOOLTIP)]
        public EnumPicker ButtonStyle
        {
            get
            {

                // The styles offered in the picker; Modifier, which ShowAutoCollapse and
                // ShowBeginGroup test for, is not among them.
                IEnumerable<Enum> allStyles = new Enum[] { 
                    ItemStyle.Dynamic,
                    ItemStyle.Text,
                    ItemStyle.TextIcon,
                    ItemStyle.DropDown,
                    ItemStyle.Selection,
                    ItemStyle.Setting };
                return new EnumPicker(((FormCustomizeRibbon.TagItem)SelectedNode.Tag).Style, allStyles.ToArray());
            }
            set
            {
                ((FormCustomizeRibbon.TagItem)SelectedNode.Tag).Style = (ItemStyle)((StringPicker)value).CurrentData;
            }
        }

        /// <summary>
        /// RefreshProperties.All makes the grid re-read every property after a change here, which
        /// rebuilds ItemEnabledModes, whose choices come from this Visibility.
        /// </summary>
        [DynamicBrowsable("IsTagItem")]
        [CategorySortHint((UInt16)Strings.ID.DISPLAYPROPERTY_CATEGORY_BUTTON, CATEGORY_ITEM)]
        [SortHint(75)]
        [RefreshProperties(RefreshProperties.All)]
        [LocDisplayName((UInt16)Strings.ID.DISPLAYPROPERTY_GROUPVISIBILITY_DISPLAYNAME)]
        [LocDescription((UInt16)Strings.ID.DISPLAYPROPERTY_GROUPVISIBILITY_DISPLAYNAME_TOOLTIP)]
        public EnumCheckedListBoxControl ItemVisibility
        {
            get
            {
                return new EnumCheckedListBoxControl(((FormCustomizeRibbon.TagItem)SelectedNode.Tag).Visibility);
            }
            set
            {
                ((FormCustomizeRibbon.TagItem)SelectedNode.Tag).Visibility = value.GetSelectedValueFlags<JobModeFlags>();
            }
        }

        /// <summary>
        /// Read-only and shown only in system trace; it has no setter, so it only reports the
        /// item's state.
        /// </summary>
        [DynamicBrowsable("IsTagItemAndTrace")]
        [CategorySortHint((UInt16)Strings.ID.DISPLAYPROPERTY_CATEGORY_BUTTON, CATEGORY_ITEM)]
        [SortHint(78)]
        [LocDisplayName((UInt16)Strings.ID.DISPLAYPROPERTY_ENABLEDMODES_DISPLAYNAME)]
        [LocDescription((UInt16)Strings.ID.DISPLAYPROPERTY_ENABLEDMODES_DISPLAYNAME_TOOLTIP)]
        [ReadOnly(true)]
        public EnumCheckedListBoxControl ItemEnabledModes
        {
            get
            {
                FormCustomizeRibbon.TagItem tag = (FormCustomizeRibbon.TagItem)SelectedNode.Tag;
                // The enable modes are shown against the item's Visibility as the set of choices,
                // so modes outside Visibility are not listed.
                return new EnumCheckedListBoxControl(tag.EnableModes, tag.Visibility);
            }
        }

        /// <summary>
        /// Only shown for items of the four menu-like styles, per ShowAutoCollapse.
        /// </summary>
        [DynamicBrowsable("ShowAutoCollapse")]
        [CategorySortHint((UInt16)Strings.ID.DISPLAYPROPERTY_CATEGORY_BUTTON, CATEGORY_ITEM)]
        [SortHint(80)]
        [LocDisplayName((UInt16)Strings.ID.DISPLAYPROPERTY_COLLAPSEMENU_DISPLAYNAME)]
        [LocDescription((UInt16)Strings.ID.DISPLAYPROPERTY_COLLAPSEMENU_DISPLAYNAME_TOOLTIP)]
        public YesNo CollapseMenuOnClick
        {
            get
            {
                return new YesNo(((FormCustomizeRibbon.TagItem)SelectedNode.Tag).AutoCollapse);
            }
            set
            {
                ((FormCustomizeRibbon.TagItem)SelectedNode.Tag).AutoCollapse = (bool)value;
            }
        }

        /// <summary>
        /// Visibility follows ShowBeginGroup: plain items inside a menu-like item, or items
        /// directly on the QAT.
        /// </summary>
        [DynamicBrowsable("ShowBeginGroup")]
        [CategorySortHint((UInt16)Strings.ID.DISPLAYPROPERTY_CATEGORY_BUTTON, CATEGORY_ITEM)]
        [SortHint(90)]
        [LocDisplayName((UInt16)Strings.ID.DISPLAYPROPERTY_BEGINGROUP_DISPLAYNAME)]
        [LocDescription((UInt16)Strings.ID.DISPLAYPROPERTY_BEGINGROUP_DISPLAYNAME_TOOLTIP)]
        public YesNo BeginGroup
        {
            get
            {
                return new YesNo(((FormCustomizeRibbon.TagItem)SelectedNode.Tag).BeginGroup);
            }
            set
            {
                ((FormCustomizeRibbon.TagItem)SelectedNode.Tag).BeginGroup = (bool)value;
            }
        }

        /// <summary>
        /// Getter-only YesNo, so the context flag can be viewed in system trace but not changed.
        /// </summary>
        [DynamicBrowsable("ShowTraceCommandProperties")]
        [CategorySortHint((UInt16)Strings.ID.DISPLAYPROPERTY_CATEGORY_BUTTON, CATEGORY_ITEM)]
        [SortHint(100)]
        [LocDisplayName((UInt16)Strings.ID.DISPLAYPROPERTY_CONTEXT_DISPLAYNAME)]
        [LocDescription((UInt16)Strings.ID.DISPLAYPROPERTY_CONTEXT_DISPLAYNAME_TOOLTIP)]
        public YesNo IsContext
        {
            get
            {
                return new YesNo(((FormCustomizeRibbon.TagItem)SelectedNode.Tag).IsContextItem);
            }
        }

        /// <summary>
        /// Exposes the item's CommandID as text, with no localized display name or description
        /// attribute.
        /// </summary>
        [DynamicBrowsable("ShowTraceCommandProperties")]
        [CategorySortHint((UInt16)Strings.ID.DISPLAYPROPERTY_CATEGORY_BUTTON, CATEGORY_ITEM)]
        [SortHint(110)]
        public string CommandId
        {
            get
            {
                return ((FormCustomizeRibbon.TagItem)SelectedNode.Tag).CommandID.ToString();
            }
        }

        #endregion

        #region Hooks for UI elements

        /// <summary>
        /// Both hooks return the same localized ribbon-properties title and are hidden from the
        /// grid by Browsable(false).
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.DISPLAYPROPERTY_RIBBONPROPERTIES); }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Strings.Text(Strings.ID.DISPLAYPROPERTY_RIBBONPROPERTIES); }
        }

        #endregion
        #endregion
        #region Custom Controls

        #region Custom Tab Image
        /// <summary>
        /// Wraps the tab image's name so the property grid can attach the modal editor, the
        /// thumbnail painter and the blank-text converter declared on it.
        /// </summary>
        [Serializable()]
        [Editor(typeof(IconPickerEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [UIAutoTypeEditor(true)]
        [TypeConverter(typeof(IconPickerConverter))]
        public class IconPicker : ICloneable
        {
            public string IconName
            {
                get;
                set;
            }

            /// <summary>
            /// Makes a new wrapper that shares only the name string.
            /// </summary>
            public Object Clone()
            {
                return new IconPicker() { IconName = this.IconName };
            }
        }

        private class IconPickerEditor : System.Drawing.Design.UITypeEditor
        {
            /// <summary>
            /// Runs when the grid's ellipsis button is pressed, because GetEditStyle returns Modal.
            /// It returns a new IconPicker for a pick or a clear, or the incoming value unchanged.
            /// </summary>
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                var editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                // Without the Windows Forms editor service no dialog can be shown, so the value
                // goes back untouched.
                if (editorService == null)
                {
                    return value;
                }

                // Set by the Clear button and checked only when the list has no selection after
                // the dialog closes.
                bool clearIcons = false;

                // create some controls
                Form iconPicker = new Form();
                ListView thumbnails = new ListView();

                // setup ui
                iconPicker.Text = "Tab Icon";
                Button ok = new Button();
                ok.Text = "OK";

                // wire up default button event handling
                ok.Click += delegate(object sender, EventArgs args) { iconPicker.Close(); };

                // add a clear button
                Button clear = new Button();
                clear.Text = "Clear Icon";
                // Clear empties the selection and raises the flag but leaves the dialog open, so
                // choosing an icon afterwards still takes precedence.
                clear.Click += delegate(object sender, EventArgs args) { thumbnails.SelectedItems.Clear(); clearIcons = true; };

                // add a double click even handler to the list view
                thumbnails.DoubleClick += delegate(object sender, EventArgs args) { iconPicker.Close(); };

                // resize the form to make room for the buttons
                iconPicker.ClientSize = new Size(iconPicker.ClientSize.Width, iconPicker.ClientSize.Height + ok.ClientSize.Height);

                // build an image list
                ImageList icons = new ImageList();
                icons.ColorDepth = ColorDepth.Depth32Bit;
                icons.ImageSize = new Size(32, 32);
                // Each item's ImageIndex is the image count taken before its image is added, so
                // item N points at image N. Example: the third icon gets index 2, then becomes
                // image 2. The archive key goes into Tag.
                foreach (var keyValue in ImageArchive.GetAllIcons())
                {
                    thumbnails.Items.Add(new ListViewItem() { Tag = keyValue.Key, ImageIndex = icons.Images.Count });
                    icons.Images.Add(keyValue.Value);
                }

                thumbnails.LargeImageList = icons;
                thumbnails.MultiSelect = false;
                thumbnails.View = View.LargeIcon;
                // The list leaves a button height plus 5 pixels at the bottom, and both buttons
                // are placed 5 pixels below its bottom edge.
                thumbnails.ClientSize = new System.Drawing.Size(iconPicker.ClientSize.Width, iconPicker.ClientSize.Height - ok.ClientSize.Height - 5);
                thumbnails.Location = new Point(0, 0);

                thumbnails.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                ok.Location = new System.Drawing.Point(iconPicker.ClientSize.Width - ok.ClientSize.Width, thumbnails.ClientRectangle.Bottom + 5);
                ok.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
                clear.Location = new System.Drawing.Point(0, thumbnails.ClientRectangle.Bottom + 5);
                clear.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);

                // add controls to form
                iconPicker.Controls.Add(thumbnails);
                iconPicker.Controls.Add(ok);
                iconPicker.Controls.Add(clear);

                // Blocks until OK, a double-click or the window close ends the dialog; none of
                // these set a DialogResult, so only the list selection and clearIcons decide the
                // result.
                editorService.ShowDialog(iconPicker);

                // The selection is read before Dispose, since the form and image list are torn
                // down right after.
                bool hasSelection = thumbnails.SelectedItems.Count > 0;
                // The key is read through an as-cast, so a non-string key would give a null
                // IconName.
                string selectedIcon = hasSelection ? thumbnails.SelectedItems[0].Tag as string : null;
                iconPicker.Dispose();
                icons.Dispose();

                // Order of outcomes: a selected icon wins, then an explicit clear (empty name),
                // otherwise the original value is returned, so closing without choosing changes
                // nothing.
                if (hasSelection)
                {
                    return new IconPicker() { IconName = selectedIcon };
                }
                else if (clearIcons)
                {
                    return new IconPicker() { IconName = string.Empty };
                }

                return value;

            }

            /// <summary>
            /// Returning true makes the grid call PaintValue to draw a thumbnail in the value cell.
            /// </summary>
            public override bool GetPaintValueSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            public override void PaintValue(System.Drawing.Design.PaintValueEventArgs e)
            {

                IconPicker icon = (IconPicker)e.Value;

                // An empty or null name, such as the one stored by "Clear Icon", draws nothing.
                if (!string.IsNullOrEmpty(icon.IconName))
                {
                    System.Drawing.Icon drawIcon = ImageArchive.GetIcon(icon.IconName);
                    e.Graphics.DrawIcon(drawIcon, e.Bounds);
                }
            }

            /// <summary>
            /// Modal makes the grid show an ellipsis button that opens EditValue's dialog.
            /// </summary>
            public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                return System.Drawing.Design.UITypeEditorEditStyle.Modal;
            }
        }

        [Serializable()]
        private class IconPickerConverter : TypeConverter
        {
            /// <summary>
            /// Returns an empty string for every value and target type, so the cell shows only the
            /// painted icon and no text.
            /// </summary>
            public override Object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, Object value, Type destType)
            {
                return string.Empty;
            }
        }
        #endregion

        #endregion
    }
}
