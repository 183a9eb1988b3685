using System;
using System.Collections;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Summary description for EnumItemCollection.
	/// </summary>
	public class EnumItemCollection : CollectionBase
	{
		/// <summary>
		/// Typed list of EnumItem. Add, Insert and the indexer setter all pass through OnValidate.
		/// </summary>
		public EnumItemCollection()
		{
			
		}

		/// <summary>
		/// Indexer method for EnumItemCollection
		/// </summary>
		public EnumItem this[int index]
		{
			get {return (EnumItem)List[index];}
			set {List[index] = value;}
		}

		/// <summary>
		/// Add method pointer to List add method
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public int Add(EnumItem value)
		{
			return List.Add(value);
		}

		/// <summary>
		/// Returns the index of value.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public int IndexOf(EnumItem value)
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// Inserts value into the list.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		public void Insert(int index, EnumItem value)
		{
			List.Insert(index, value);
		}

		/// <summary>
		/// Removes value from the list.
		/// </summary>
		/// <param name="value"></param>
		public void Remove(EnumItem value)
		{
			List.Remove(value);
		}

		/// <summary>
		/// Searches the list for value.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public bool Contains(EnumItem value)
		{
			return List.Contains(value);
		}

		// Just in case someone decides to add non-EnumItem objects into the collection we're validating
		// (I'm not paranoid; I'm just defensive)
		/// <summary>
		/// Validates that value is an EnumItem
		/// </summary>
		/// <param name="value"></param>
		protected override void OnValidate(Object value)
		{
			// Exact type comparison, so subclasses of EnumItem are rejected as well.
			if (value.GetType() != typeof(EnumItem))
			{
				throw new ArgumentException(@"value must be of type EnumItem.", "value");
			}
		}
	}

	/// <summary>
	/// Enumeration item for EnumItemCollection
	/// </summary>
	public class EnumItem
	{
		/// <summary>
		/// Pairs an enum value with its display text. ToString returns the text, so string
		/// comparisons in the pickers see the text, not the enum name.
		/// </summary>
		private Enum _enum;
		private string _text;

		/// <summary>
		/// GetEnum method
		/// </summary>
		public Enum RawEnum
		{
			get {return _enum;}
		}
		/// <summary>
		/// GetText method
		/// </summary>
		public string DisplayString
		{
			get {return _text;}
		}
		/// <summary>
		/// Constructor method.
		/// </summary>
		/// <param name="e"></param>
		/// <param name="text"></param>
		public EnumItem(Enum e, string text)
		{
			_enum = e;
			_text = text;
		}

		/// <summary>
		/// To string method
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return _text;
		}
	}
}
