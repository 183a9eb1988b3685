// A command made with its group but no place in it (part 020's help menu navigation): it comes
// first in the group.
namespace Daldaren.Shared
{
    public partial class Command
    {
        public Command(CommandDefinition definition, ViewType validViews, MenuCategories menuCategory, BarCategories barCategory, int group)
            : this(definition, validViews, menuCategory, barCategory, group, 0)
        {
        }
    }
}
