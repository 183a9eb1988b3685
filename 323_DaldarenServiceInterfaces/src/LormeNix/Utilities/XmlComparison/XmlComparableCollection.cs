using System.Collections.Generic;
using System.Text;

namespace LormeNix.Utilities.XmlComparison
{
	/// <summary>
	/// A named node of compared values (a wall, its members, a truss's profile): it compares equal
	/// to another collection of the same name whose children compare equal in the same order.
	/// </summary>
	public class XmlComparableCollection : XmlComparableBase
	{
		public XmlComparableCollection(string name)
		{
			this.Name = name;
			this.Children = new List<XmlComparableBase>();
		}

		public List<XmlComparableBase> Children { get; }

		public override bool ContentEquals(XmlComparableBase comparable)
		{
			XmlComparableCollection other = comparable as XmlComparableCollection;
			if (other == null || other.Name != this.Name || other.Children.Count != this.Children.Count)
				return false;
			for (int i = 0; i < this.Children.Count; i++)
			{
				XmlComparableBase mine = this.Children[i];
				XmlComparableBase theirs = other.Children[i];
				if (mine == null || theirs == null ? mine != theirs : !mine.ContentEquals(theirs))
					return false;
			}
			return true;
		}

		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(this.Name);
			foreach (XmlComparableBase child in this.Children)
			{
				stringBuilder.AppendLine();
				stringBuilder.Append('\t');
				stringBuilder.Append(child);
			}
			return stringBuilder.ToString();
		}

		public override int GetHashCode()
		{
			int hash = this.Name == null ? 0 : this.Name.GetHashCode();
			foreach (XmlComparableBase child in this.Children)
				hash = hash * 47 + (child == null ? 0 : child.GetHashCode());
			return hash;
		}
	}
}
