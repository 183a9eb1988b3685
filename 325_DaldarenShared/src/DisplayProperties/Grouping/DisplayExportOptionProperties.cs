using System;
using System.Collections.Generic;
using System.ComponentModel;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;

// The options a dialog offers to choose (part 324's option review grid command shows them in its
// select options dialog and reads back the chosen ones): no part held it; written from that call.
namespace Daldaren.Shared.DisplayProperties.Options
{
    /// <summary>
    /// A job's options as a tree to choose from: the option container at the root, its options
    /// below it, each with whether it is chosen.
    /// </summary>
    [Serializable]
    public class DisplayExportOptionProperties : DisplayPropertiesBase
    {
        /// <summary>
        /// What the dialog is opened for.
        /// </summary>
        public enum DialogDisplayMode
        {
            SelectForReviewGrid
        }

        public DisplayExportOptionProperties(DisplayExportOptionItem optionContainer)
        {
            OptionContainer = optionContainer;
        }

        [Browsable(false)]
        public DialogDisplayMode OptionDialogDisplayMode { get; set; }

        /// <summary>
        /// The root of the tree: the job's option container.
        /// </summary>
        [Browsable(false)]
        public DisplayExportOptionItem OptionContainer { get; }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.DRAWING_PROPERTIES_OPTION); }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Strings.Text(Strings.ID.OPTION); }
        }
    }

    /// <summary>
    /// One option (or the option container) in the tree: the object itself, its name, whether it
    /// is chosen, and the options under it.
    /// </summary>
    [Serializable]
    public class DisplayExportOptionItem
    {
        public DisplayExportOptionItem(object option, string name, bool selected)
        {
            Option = option;
            Name = name;
            Selected = selected;
        }

        public object Option { get; }

        public string Name { get; }

        public bool Selected { get; set; }

        public List<DisplayExportOptionItem> Children { get; } = new List<DisplayExportOptionItem>();
    }
}
