using System.Collections.Generic;

namespace LormeNix.Persistence.Utilities.TLFile
{
    /// <summary>A class defining a grouping of item objects.</summary>
    public class TLGroup
    {
        private string name;
        private List<TLItem> items;

        /// <summary>Gets the name of the group.</summary>
        public string Name {  get { return name; } internal set { name = value; } }
        /// <summary>Gets the collection of items in the group.</summary>
        public List<TLItem> Items {  get { return items; } }

        /// <summary>Instantiates a new object of <see cref="TLGroup"/>.</summary>
        /// <param name="groupName">The name of the group.</param>
        public TLGroup(string groupName)
        {
            name = groupName;
            // Items always starts as an empty list and is never null.
            items = new List<TLItem>();
        }

        /// <summary>Overrides the ToString method.</summary>
        public override string ToString()
        {
            return string.Format("Group: \"{0}\" - Count: {1}", name, items.Count);
        }
    }
}
