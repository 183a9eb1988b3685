/*
 * Turns a QuickCommand hierarchy into an accordion command navigator hosted in a
 * QuickInputControl, and runs the command the user picks. The constructor builds the accordion
 * from the lazily created Options, whose CommandStart callback is StartCommand, which forwards the
 * clicked tag to the main frame's command UI. InitializeAccordion fills the control once, and
 * UpdateAccordion rebuilds the whole tree and passes it to the helper's update path. Tree building
 * recurses: top-level entries with children become groups, nested entries with children become
 * subgroups one level deeper, leaves become items, and groups left empty are dropped.
 */
using DevComponents.DotNetBar;
using LormeNix.DevEx.Structure;
using LormeNix.DevEx.Structure.Accordion;
using LormeNix.DevEx.Structure.Accordion.Enums;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using Daldaren.UI;
using static Daldaren.UI.CommandInterface;
using Daldaren.UI.Controls.Ribbon;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Daldaren.UI.Controls.Ribbon
{
	public class QuickCommandHelper
	{
		private readonly Control _containedAccordion;

		private QuickInputControl _quickInputControl;

		/// <summary>
		/// Found lazily by ContainingBar on first use and cached; while FindBar returns null, each
		/// access searches again.
		/// </summary>
		private Bar containingBar;

		private AccordionControlOptions _options;

		private readonly MainFrame mainframe;

		internal QuickInputControl QuickInputControl => _quickInputControl;

		private Bar ContainingBar
		{
			get
			{
				if (containingBar == null)
				{
					containingBar = mainframe.CommandUI.FindBar(_quickInputControl);
				}
				return containingBar;
			}
		}

		/// <summary>
		/// Built once on first read, and the constructor's read creates it. KeepInAlphaOrder is
		/// false here, so both sort branches are skipped and source order is kept unless a caller
		/// changes the returned object.
		/// </summary>
		public AccordionControlOptions Options
		{
			get
			{
				if (_options == null)
				{
					_options = new AccordionControlOptions(Strings.Text(Strings.ID.CmdNavigator));
					_options.AccordionSkinName = LormeNixAccordionHelper.StructureAccordiponSkin;
					_options.ChildElementsDoubleIndent = true;
					_options.ColorDarkensAtLevelChange = true;
					_options.OnlyAllowOneGroupExpand = true;
					_options.KeepInAlphaOrder = false;
					_options.CommandStart = StartCommand;
				}
				return _options;
			}
		}

		public QuickCommandHelper(MainFrame mainFrame)
		{
			mainframe = mainFrame;
			_containedAccordion = LormeNixAccordionHelper.CreateAccordionControl(Options);
			_quickInputControl = new QuickInputControl(_containedAccordion, mainFrame);
		}

		internal void HideAll()
		{
			LormeNixAccordionHelper.HideAllGroups(_containedAccordion);
		}

		private void StartCommand(object commandTag)
		{
			// When the hosting bar auto-hides, the quick input control's parent is hidden before
			// the command runs, which requires that parent to be non-null.
			if (ContainingBar.AutoHide)
			{
				_quickInputControl.Parent.Hide();
			}
			mainframe.CommandUI.TagClicked(commandTag);
		}

		internal void InitializeAccordion(QuickCommand commandGroups)
		{
			AccordionCommandTree commandTree = CreateCommandTree(commandGroups);
			LormeNixAccordionHelper.PopulateAccordionControl(_containedAccordion, commandTree);
		}

		internal void UpdateAccordion(QuickCommand commandGroups)
		{
			AccordionCommandTree commandTree = CreateCommandTree(commandGroups);
			LormeNixAccordionHelper.UpdateAccordionControl(_containedAccordion, commandTree, Options.KeepInAlphaOrder);
		}

		private AccordionCommandTree CreateCommandTree(QuickCommand commandGroups)
		{
			AccordionCommandTree accordionCommandTree = new AccordionCommandTree();
			PopulateGroups(accordionCommandTree.Groups, commandGroups);
			return accordionCommandTree;
		}

		/// <summary>
		/// An empty source returns at once and leaves groupList as it was. Otherwise existing
		/// entries are copied out first and put back ahead of the new groups, so any sort covers
		/// both. CreateCommandTree passes a fresh tree, so that copy is empty there.
		/// </summary>
		private void PopulateGroups(List<AccordionCommandTreeGroup> groupList, IEnumerable<CommandItem> groups)
		{
			if (!groups.Any())
			{
				return;
			}
			List<AccordionCommandTreeGroup> list = new List<AccordionCommandTreeGroup>();
			foreach (AccordionCommandTreeGroup group in groupList)
			{
				list.Add(group);
			}
			groupList.Clear();
			int level = 0;
			foreach (CommandItem group2 in groups)
			{
				// Top-level entries without children are skipped, so a leaf command at the root
				// never appears.
				if (!mainframe.CommandUI.IsUICommandHidden(group2) && group2.HasItems)
				{
					AccordionGroupOptions accordionGroupOptions = new AccordionGroupOptions(group2.DisplayName);
					accordionGroupOptions.Level = level;
					if (group2.Command.EmbeddedImage != null)
					{
						accordionGroupOptions.DisplayImage = group2.Command.EmbeddedImage.ToBitmap();
					}
					else
					{
						accordionGroupOptions.DisplayImage = ImageArchiveCustom.GetCommonImage(group2.Command.CommandIconName);
					}
					AccordionCommandTreeGroup accordionCommandTreeGroup = new AccordionCommandTreeGroup(accordionGroupOptions);
					// Children start one level below their group, so a top-level group (level 0)
					// holds items at level 1, and its subgroups' items sit at level 2.
					PopulateItems(accordionCommandTreeGroup, group2, level + 1);
					// A group whose children were all hidden or dropped is left out, and the same
					// holds for nested groups.
					if (accordionCommandTreeGroup.Items.Count > 0)
					{
						list.Add(accordionCommandTreeGroup);
					}
				}
			}
			if (Options.KeepInAlphaOrder)
			{
				list.Sort((AccordionCommandTreeGroup a, AccordionCommandTreeGroup b) => a.Options.Name.CompareTo(b.Options.Name));
			}
			groupList.AddRange(list.ToArray());
		}

		private void PopulateItems(AccordionCommandTreeGroup groupAddingTo, IEnumerable<CommandItem> items, int level)
		{
			foreach (CommandItem item in items)
			{
				// Unlike PopulateGroups, this also skips entries flagged IsChild.
				if (mainframe.CommandUI.IsUICommandHidden(item) || item.IsChild)
				{
					continue;
				}
				if (item.HasItems)
				{
					AccordionGroupOptions accordionGroupOptions = new AccordionGroupOptions(item.DisplayName);
					accordionGroupOptions.Level = level;
					if (item.Command.EmbeddedImage != null)
					{
						accordionGroupOptions.DisplayImage = item.Command.EmbeddedImage.ToBitmap();
					}
					else
					{
						accordionGroupOptions.DisplayImage = ImageArchiveCustom.GetCommonImage(item.Command.CommandIconName);
					}
					AccordionCommandTreeGroup accordionCommandTreeGroup = new AccordionCommandTreeGroup(accordionGroupOptions);
					PopulateItems(accordionCommandTreeGroup, item, level + 1);
					if (accordionCommandTreeGroup.Items.Count > 0)
					{
						groupAddingTo.Items.Add(accordionCommandTreeGroup);
					}
					continue;
				}
				AccordionItemOptions accordionItemOptions = new AccordionItemOptions(item.DisplayName);
				accordionItemOptions.Level = level;
				accordionItemOptions.CommandTag = new CmdTag(item);
				if (item.Command.EmbeddedImage != null)
				{
					accordionItemOptions.DisplayImage = item.Command.EmbeddedImage.ToBitmap();
				}
				else
				{
					accordionItemOptions.DisplayImage = ImageArchiveCustom.GetCommonImage(item.Command.CommandIconName);
				}
				AccordionCommandTreeItem accordionCommandTreeItem = new AccordionCommandTreeItem(accordionItemOptions);
				// Visible and Enabled are read only when the tree is built, so later state changes
				// appear only after UpdateAccordion rebuilds the tree.
				accordionCommandTreeItem.Visible = item.Command.Visible;
				accordionCommandTreeItem.Enabled = item.Command.Enabled;
				groupAddingTo.Items.Add(accordionCommandTreeItem);
			}
			if (Options.KeepInAlphaOrder)
			{
				groupAddingTo.Items.Sort((AccordionCommandTreeItemBase a, AccordionCommandTreeItemBase b) => a.Options.Name.CompareTo(b.Options.Name));
			}
		}
	}
}
