using System.Linq;

namespace Daldaren.Shared.DisplayProperties.Grouping
{
    public partial class DisplayOptionGroupCollection
    {
        /// <summary>
        /// The option groups of the option grouping's model (its backing) as the dialog shows them:
        /// each option group with its delivery and production truss groups, filed by the type of
        /// the grouping that holds them.
        /// </summary>
        public DisplayOptionGroupCollection(OptionGroupCollectionDisplayBacking backing)
            : base(backing)
        {
            foreach (OptionGroupDisplayBacking option in backing.OfType<OptionGroupDisplayBacking>())
            {
                DisplayOptionGroup optionGroup = new DisplayOptionGroup(option.Name, _dialogParent);
                foreach (OptionTrussGroupCollectionDisplayBacking trussGroups in option.OfType<OptionTrussGroupCollectionDisplayBacking>())
                {
                    DisplayOptionTrussGroupCollection collection = optionGroup.OfType<DisplayOptionTrussGroupCollection>().First(c => c.GroupType == trussGroups.GroupType);
                    foreach (OptionTrussGroupDisplayBacking trussGroup in trussGroups.OfType<OptionTrussGroupDisplayBacking>())
                        collection.Add(trussGroup.CreateDisplayProps());
                }
                Add(optionGroup);
            }
        }
    }
}
