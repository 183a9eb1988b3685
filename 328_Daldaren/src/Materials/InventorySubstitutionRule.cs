/*
 * Holds one substitution rule: a Guid, a name, a checked flag, a description, a numeric rule ID
 * and a category, all freely settable. A rule is built either from values or by reading from a
 * PrimitiveTypeReader. Write emits the six fields in the same order that the reading constructor
 * consumes them, so the two must change together. IsSame gives field-by-field equality.
 */
using System;
using System.Data.SqlClient;
using ISavable = Daldaren.Serialization.ISavable;
using ILoadable = Daldaren.Serialization.ILoadable;

namespace Daldaren.Materials
{
	[Serializable]
	public class InventorySubstitutionRule
	{
		private Guid _id;
		private string _name;
		private bool _isChecked;
		private string _description;
		private int _ruleID;
		private string _category;
		public Guid ID
		{
			get
			{
				return this._id;
			}
			set
			{
				this._id = value;
			}
		}
		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				this._name = value;
			}
		}
		public bool IsChecked
		{
			get
			{
				return this._isChecked;
			}
			set
			{
				this._isChecked = value;
			}
		}
		public string Description
		{
			get
			{
				return this._description;
			}
			set
			{
				this._description = value;
			}
		}
		public int RuleID
		{
			get
			{
				return this._ruleID;
			}
			set
			{
				this._ruleID = value;
			}
		}
		public string Category
		{
			get
			{
				return this._category;
			}
			set
			{
				this._category = value;
			}
		}
		public InventorySubstitutionRule(Guid id, string name, bool isChecked, string description, int ruleID, string category)
		{
			this._id = id;
			this._name = name;
			this._isChecked = isChecked;
			this._description = description;
			this._ruleID = ruleID;
			this._category = category;
		}
		/// <summary>
		/// Reads the fields in exactly the order Write produces them: Guid, name, flag,
		/// description, rule ID, category. Reordering either side would misalign every later value.
		/// </summary>
		public InventorySubstitutionRule(Daldaren.Serialization.PrimitiveTypeReader reader)
		{
			this._id = reader.ReadGuid();
			this._name = reader.ReadString();
			this._isChecked = reader.ReadBoolean();
			this._description = reader.ReadString();
			this._ruleID = reader.ReadInt32();
			this._category = reader.ReadString();
		}
		public void Write(Daldaren.Serialization.PrimitiveTypeWriter writer)
		{
			writer.Write(this._id);
			writer.Write(this._name);
			writer.Write(this._isChecked);
			writer.Write(this._description);
			writer.Write(this._ruleID);
			writer.Write(this._category);
		}
		/// <summary>
		/// Compares all six fields, using string value equality for the text fields. Passing null
		/// throws, because the other rule's fields are read directly.
		/// </summary>
		public bool IsSame(InventorySubstitutionRule rule)
		{
			return this._id == rule._id && this._name == rule._name && this._isChecked == rule._isChecked && this._description == rule._description && this._ruleID == rule._ruleID && this._category == rule._category;
		}
	}
}
