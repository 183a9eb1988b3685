/*
 * Read-only display row for one material property, holding its type id, field name and
 * presentation object. Value reads the presentation's Text on every call rather than caching it.
 * The typed constructors all produce non-modifiable rows except the user-defined one, which uses
 * MatchFieldName and is modifiable. Equality and hashing use only PropertyTypeID, so two rows for
 * the same property type compare equal whatever their presentation.
 */
using LormeNix.Materials.Common;
using System;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>Wraps PropertyPresentation with information specific to use in a display list.</summary>
	public sealed class PropertyDisplayHandle : HandleBase
	{
		private readonly Guid _idPropertyType;
		private readonly string _fieldName;
		private readonly PropertyPresentation _propertyPresentation;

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

		public PropertyPresentation PropertyPresentation
		{
			get
			{
				return _propertyPresentation;
			}
		}

		public string Value
		{
			get
			{
				return _propertyPresentation.Text;
			}
		}

		public bool IsModifiable
		{
			get { return _isModifiable; }
		}

		/// <summary>
		/// The general constructor uses the type's FieldName; the typed overloads below forward
		/// here with isModifiable false.
		/// </summary>
		public PropertyDisplayHandle(MaterialPropertyType type, PropertyPresentation propertyPresentation, bool isModifiable)
		{
			_idPropertyType = type.PropertyTypeID;
			_fieldName = type.FieldName;
			_propertyPresentation = propertyPresentation;
			_isModifiable = isModifiable;
		}

		public PropertyDisplayHandle(MaterialPropertyType type, PropertyPresentation.ConditionPresentation propertyPresentation)
			: this(type, propertyPresentation, false)
		{ }

		public PropertyDisplayHandle(MaterialPropertyType type, PropertyPresentation.EnumPresentation propertyPresentation)
			: this(type, propertyPresentation, false)
		{ }

		public PropertyDisplayHandle(MaterialPropertyType type, PropertyPresentation.StringPresentation propertyPresentation)
			: this(type, propertyPresentation, false)
		{ }

		public PropertyDisplayHandle(MaterialPropertyType type, PropertyPresentation.FloatPresentation propertyPresentation)
			: this(type, propertyPresentation, false)
		{ }

		public PropertyDisplayHandle(MaterialPropertyType type, PropertyPresentation.SpeciesPresentation propertyPresentation)
			: this(type, propertyPresentation, false)
		{ }

		public PropertyDisplayHandle(MaterialPropertyType type, PropertyPresentation.TreatmentPresentation propertyPresentation)
			: this(type, propertyPresentation, false)
		{ }

		/// <summary>
		/// Unlike the other overloads, this one takes MatchFieldName and always marks the row
		/// modifiable.
		/// </summary>
		public PropertyDisplayHandle(MaterialPropertyType type, PropertyPresentation.UserDefinedPresentation propertyPresentation)
		{
			_idPropertyType = type.PropertyTypeID;
			_fieldName = type.MatchFieldName;
			_propertyPresentation = propertyPresentation;
			_isModifiable = true;
		}

		#region Base Type Overrides

		public override bool Equals(object obj)
		{
			var o = obj as PropertyDisplayHandle;
			if (o == null)
			{
				return false;
			}

			// Rows are equal when their property type ids match; field name, presentation and
			// modifiability are ignored.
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
