using System;
using System.Linq;

using System.Xml;

namespace Daldaren.ServiceInterfaces
{
    public abstract class BaseComparableData
    {
        public string Name { get; }
        /// <summary>
        /// Drops every whitespace character from Name, so "My Item" becomes "MyItem".
        /// </summary>
        internal string SanitizedName => new string(Name.Where(c => !Char.IsWhiteSpace(c)).ToArray());

        public BaseComparableData(string name)
        {
            this.Name = name;
        }

        /// <summary>
        /// Does nothing unless a subclass overrides it.
        /// </summary>
        public virtual void Sort()
        {

        }

        public override string ToString()
        {
            // A null Name gives an empty string.
            return Name ?? "";
        }

        /// <summary>
        /// Each subclass writes its own data to the given XmlWriter.
        /// </summary>
        public abstract void WriteLegacyXML(XmlWriter writer);
    }
}
