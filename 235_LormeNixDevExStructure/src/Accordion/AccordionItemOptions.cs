/*
 * Adds a CommandTag to group options; it becomes the item element's Tag and the CommandStart
 * argument.
 */
namespace LormeNix.DevEx.Structure.Accordion
{
    public class AccordionItemOptions : AccordionGroupOptions
    {
        private object _commandTag;

        public object CommandTag
        {
            get => _commandTag;
            set => _commandTag = value;
        }

        public AccordionItemOptions(string name)
            : base(name)
        {
        }
    }
}
