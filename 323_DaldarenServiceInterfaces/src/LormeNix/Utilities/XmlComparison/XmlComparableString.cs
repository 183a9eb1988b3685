using System.Text;

namespace LormeNix.Utilities.XmlComparison
{
    /// <summary>
    /// A named text value (a member's material, a truss's entity type, a setting shown as text):
    /// it compares equal to another text value of the same name and the same text.
    /// </summary>
    public class XmlComparableString : XmlComparableBase
    {
        public XmlComparableString(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Value { get; set; }

        public override bool ContentEquals(XmlComparableBase comparable)
        {
            XmlComparableString other = comparable as XmlComparableString;
            return other != null && other.Name == this.Name && string.Equals(other.Value, this.Value);
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(this.Name);
            stringBuilder.Append(": ");
            stringBuilder.Append(this.Value);
            return stringBuilder.ToString();
        }

        public override int GetHashCode()
        {
            int hash = this.Name == null ? 0 : this.Name.GetHashCode();
            return hash * 47 + (this.Value == null ? 0 : this.Value.GetHashCode());
        }
    }
}
