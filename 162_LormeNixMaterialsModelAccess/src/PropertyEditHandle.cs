/*
 * Edit-list row for one material property wrapped around a PropertySetter. Value reads and writes
 * the setter's Text, and IsModifiable can be toggled, each raising change notification only on a
 * real change. Apply hands the current IsModifiable flag to the setter. The typed constructors
 * produce non-modifiable rows except the UserDefinedSetter one, which takes the flag and uses
 * MatchFieldName. Equality and hashing use only PropertyTypeID.
 */
using LormeNix.Materials.Common;
using System;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>Wraps property setter with information specific to use in an edit list.</summary>
	public sealed class PropertyEditHandle : HandleBase
	{
		private readonly Guid _idPropertyType;
		private readonly string _fieldName;
		private readonly PropertySetter _propertySetter;

		private bool _isModifiable;

		public Guid PropertyTypeID
		{
			get
			{
				return _idPropertyType;
			}
		}

		public string FieldName
		{
			get
			{
				return _fieldName;
			}
		}

		public PropertySetter PropertySetter
		{
			get
			{
				return _propertySetter;
			}
		}

		public string Value
		{
			get
			{
				return _propertySetter.Text; 
			}
			// Equal text returns without notification; otherwise the text goes straight into the
			// setter before Value is announced.
			set
			{
				if (value == _propertySetter.Text)
				{
					return;
				}

				_propertySetter.Text = value; 
				OnPropertyChanged("Value");
			}
		}

		public bool IsModifiable
		{
			get
			{ 
				return _isModifiable;
			}
			set
			{
				if (value == _isModifiable)
				{
					return;
				}

				_isModifiable = value;
				OnPropertyChanged("IsModifiable");
			}
		}

		public PropertyEditHandle(MaterialPropertyType type, PropertySetter propertySetter, bool isModifiable)
		{
			_idPropertyType = type.PropertyTypeID;
			_fieldName = type.FieldName;
			_propertySetter = propertySetter;
			_isModifiable = isModifiable;
		}

		/// <summary>
		/// Each typed overload forwards to the general constructor with isModifiable false and the
		/// type's FieldName.
		/// </summary>
		public PropertyEditHandle(MaterialPropertyType type, PropertySetter.ConditionSetter propertySetter)
			: this(type, propertySetter, false)
		{ }

		public PropertyEditHandle(MaterialPropertyType type, PropertySetter.EnumSetter propertySetter)
			: this(type, propertySetter, false)
		{ }

		public PropertyEditHandle(MaterialPropertyType type, PropertySetter.StringSetter propertySetter)
			: this(type, propertySetter, false)
		{ }

		public PropertyEditHandle(MaterialPropertyType type, PropertySetter.FloatSetter propertySetter)
			: this(type, propertySetter, false)
		{ }

		public PropertyEditHandle(MaterialPropertyType type, PropertySetter.SpeciesSetter propertySetter)
			: this(type, propertySetter, false)
		{ }

		public PropertyEditHandle(MaterialPropertyType type, PropertySetter.TreatmentSetter propertySetter)
			: this(type, propertySetter, false)
		{ }

		public PropertyEditHandle(MaterialPropertyType type, PropertySetter.BooleanSetter propertySetter)
			: this(type, propertySetter, false)
		{ }

		/// <summary>
		/// User-defined setters keep the caller's modifiable flag and take MatchFieldName instead
		/// of FieldName.
		/// </summary>
		public PropertyEditHandle(MaterialPropertyType type, PropertySetter.UserDefinedSetter propertySetter, bool isModifiable)
		{
			_idPropertyType = type.PropertyTypeID;
			_fieldName = type.MatchFieldName;
			_propertySetter = propertySetter;
			_isModifiable = isModifiable;
		}

		/// <summary>
		/// A user-defined setter is rebuilt through its copy constructor, but every other setter is
		/// the same object as the source's, so a Value change on either handle goes through that
		/// shared setter.
		/// </summary>
		internal PropertyEditHandle(PropertyEditHandle propertyEdit)
		{
			_idPropertyType = propertyEdit._idPropertyType;
			_fieldName = propertyEdit._fieldName;
			var userDefinedSettingsPropertySetter = propertyEdit._propertySetter as PropertySetter.UserDefinedSetter;
			if (userDefinedSettingsPropertySetter != null)
			{
				_propertySetter = new PropertySetter.UserDefinedSetter(userDefinedSettingsPropertySetter);
			}
			else
			{
				_propertySetter = propertyEdit._propertySetter;
			}

			_isModifiable = propertyEdit._isModifiable;
		}

		/// <summary>
		/// Passes the current IsModifiable flag to the setter, so toggle the flag before calling
		/// this.
		/// </summary>
		public void Apply()
		{
			_propertySetter.Apply(_isModifiable);
		}

		#region Base Type Overrides

		public override bool Equals(object obj)
		{
			var o = obj as PropertyEditHandle;
			if (o == null)
			{
				return false;
			}

			// Only the property type id is compared; the setter and flag are ignored.
			return _idPropertyType.Equals(o._idPropertyType);
		}

		public override int GetHashCode()
		{
			return _idPropertyType.GetHashCode();
		}

		public override string ToString()
		{
			return _idPropertyType.ToString();
		}

		#endregion
	}
}
