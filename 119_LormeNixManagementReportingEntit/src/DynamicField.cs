/*
 * Describes a named, typed field with an optional description and display name. Two instances
 * built separately with the same four values compare equal and hash alike.
 */
using System;

namespace LormeNix.Management.Reporting.Entities
{
	public class DynamicField
	{
		#region Private Variables
		string _name;
		string _description;
		Type _type;
		string _displayName;
		#endregion Private Variables

		#region Constructors
		/// <summary>
		/// Leaves the description and the display name null.
		/// </summary>
		public DynamicField(String name, Type type)
		{
			_name = name;
			_type = type;
		}
		
		public DynamicField(String name, String description, Type type) : this(name, type)
		{
			_description = description;
		}

		/// <summary>
		/// Chains to the two-argument constructor, not the three-argument one, and then sets the
		/// description and display name itself.
		/// </summary>
		public DynamicField(String name, String description, Type type, string displayName) : this(name, type)
		{
			this._description = description;
			this._displayName = displayName;
		}
		#endregion Constructors

		#region Public Properties
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		public Type Type
		{
			get { return _type; }
			set { _type = value; }
		}

		public string DisplayName
		{
			get { return _displayName; }
			set { _displayName = value; }
		}

		#endregion Public Properites

		#region Public Methods
		/// <summary>
		/// A subclass instance never equals a plain DynamicField because the runtime types must
		/// match exactly. Strings compare by value.
		/// </summary>
		public override bool Equals(object obj)
		{
			if ( obj == null || GetType() != obj.GetType() )
			{
				return false;
			}

			DynamicField fieldObj = (DynamicField) obj;
			return (this._name == fieldObj.Name && this._description == fieldObj.Description && this._type == fieldObj.Type &&
					this._displayName == fieldObj.DisplayName);
		}

		/// <summary>
		/// A null member counts as 0 in the XOR, so a field with only a name set hashes the same as
		/// that name. Every property has a setter, so changing one after the object is added to a
		/// hash-keyed collection changes its hash.
		/// </summary>
		public override int GetHashCode()
		{
			int nameHashcode = _name == null ? 0 : _name.GetHashCode();
			int descriptionHashcode = _description == null ? 0 : _description.GetHashCode();
			int typeHashcode = _type == null ? 0 : _type.GetHashCode();
			int displayNameHashcode = _displayName == null ? 0 : _displayName.GetHashCode();

			return nameHashcode ^ descriptionHashcode ^ typeHashcode ^ displayNameHashcode;
		}


		#endregion Public Methods
	}
}
