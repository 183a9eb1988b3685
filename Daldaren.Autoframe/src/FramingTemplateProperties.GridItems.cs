using System;
using System.Collections;

namespace Daldaren.Autoframe
{
    public partial class FramingTemplateProperties : IEnumerable
    {
        /// <summary>
        /// The template's variables as the property grid shows them for a dynamic scheme (part 084's
        /// DisplayCommonVariableProperties): part 088 overwrites the template's variables with the
        /// values entered in them. Empty until the grid's items are put here.
        /// </summary>
        public ArrayList GridItems { get; } = new ArrayList();

        /// <summary>
        /// The grid's variable items, in order.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return GridItems.GetEnumerator();
        }
    }
}
