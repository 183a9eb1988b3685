namespace Daldaren.Shared
{
    public partial class CommandTree
    {
        /// <summary>
        /// How a ribbon command is shown (part 020's ribbon builds a button, menu, gallery or
        /// setting of each kind; the ribbon customisation dialog offers them).
        /// </summary>
        public enum ItemStyle
        {
            Large,
            Small,
            ImageOnly,
            ImageAndText,
            Text,
            TextOnly,
            TextIcon,
            ExtraLargeButton,
            DropDown,
            ImageAndPullDown,
            ImageAndSplitButton,
            ImageOnlyAndPullDown,
            SmallAndPullDown,
            Gallery,
            Selection,
            Setting,
            Modifier,
            Dynamic
        }

        /// <summary>
        /// The kind of a ribbon tab.
        /// </summary>
        public enum TabStyle
        {
            Standard
        }

        /// <summary>
        /// The kind of a ribbon group: a standard group, the program's system group or its help
        /// group.
        /// </summary>
        public enum GroupStyle
        {
            Standard,
            System,
            HelpGroup
        }
    }
}
