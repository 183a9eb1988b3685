/*
 * Wraps a property type and its definition for display and editing, exposing a localized name, a
 * shared DataType, a measurement type and a choice of display units. Changes are announced through
 * OnPropertyChanged. One constructor makes an item for a property not yet on the material, with a
 * new definition and a default display unit; the other wraps an existing definition. Both fill the
 * unit choices through PopulateDisplayUnits, and the SelectedDisplayUnit setter writes the choice
 * back into the definition. The value -1 stands for no measurement type and no display unit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Foundation.Units;

namespace LormeNix.Materials.View
{
	public sealed class MaterialPropertyItem : HandleBase
	{
		private readonly PropertyDefinitionHandle _definition;
		private readonly bool _isEditable;
		private readonly PropertyTypeHandle _type;
		private string _displayName;

		private bool _isPropertyOfMaterial;
		private DataType _dataType;
		private EnumItem<MeasurementType> _unitType;

		private EnumItem<ExternalUnits>[] _propertyDisplayUnits;
		private EnumItem<ExternalUnits> _selectedDisplayUnit;

		public bool IsPropertyOfMaterial
		{
			get { return _isPropertyOfMaterial; }
			set {
				if (value == _isPropertyOfMaterial)
					return;

				_isPropertyOfMaterial = value;
				OnPropertyChanged("IsPropertyOfMaterial");
				// IsDisplayUnitEnabled depends on this flag, so its change is announced too.
				OnPropertyChanged("IsDisplayUnitEnabled");
			}
		}

		public PropertyDefinitionHandle Definition
		{
			get { return _definition; }
		}

		public bool IsEditable
		{
			get { return _isEditable; }
		}

		public string Name
		{
			get { return _type.Name; }
		}

		public string DisplayName
		{
			get { return _displayName; }
			private set {
				if (_displayName != value) {
					_displayName = value;
					OnPropertyChanged("DisplayName");
				}
			}
		}

		public PropertyTypeHandle Type
		{
			get { return _type; }
		}

		public DataType DataType
		{
			get { return _dataType; }
			private set {
				if (_dataType != value) {
					_dataType = value;
					OnPropertyChanged("DataType");
				}
			}
		}

		public EnumItem<MeasurementType> UnitType
		{
			get { return _unitType; }
			private set {
				if (_unitType != value) {
					_unitType = value;
					OnPropertyChanged("UnitType");
				}
			}
		}

		public bool IsDisplayUnitEnabled
		{
			// True only for properties on the material whose type has a measurement type other
			// than -1.
			get { return _isPropertyOfMaterial && _type.MeasurementType != -1; }
		}

		public EnumItem<ExternalUnits>[] PropertyDisplayUnits
		{
			get { return _propertyDisplayUnits; }
		}

		public EnumItem<ExternalUnits> SelectedDisplayUnit
		{
			get { return _selectedDisplayUnit; }
			set {
				if (value == _selectedDisplayUnit)
					return;

				_selectedDisplayUnit = value;
				// Keeps the definition in step with the selection; clearing the selection stores
				// -1.
				_definition.DisplayUnitType = value != null ? (int)value.Item : -1;
				OnPropertyChanged("SelectedDisplayUnit");
			}
		}

		/// <summary>
		/// Takes its display unit from GetDefaultDisplayUnit, so a new item starts on the
		/// predefined or scheme default unit.
		/// </summary>
		public MaterialPropertyItem(PropertyTypeHandle type)
			: this(type, GetDefaultDisplayUnit(type))
		{
		}

		public MaterialPropertyItem(PropertyTypeHandle type, int displayUnitType)
		{
			if (type == null) throw new ArgumentNullException("type");

			_isEditable = true;
			_isPropertyOfMaterial = false;
			_type = type;
			_dataType = DataType.Create(_type.DataType);
			_unitType = EnumItem<MeasurementType>.Create((MeasurementType)_type.MeasurementType);
			_definition = new PropertyDefinitionHandle(_type.Id, displayUnitType);

			var localizedName = string.Format("{0}_{1}", "LormeNixProperty", _type.Name);
			// Looks up a localized name under "LormeNixProperty_" plus the type name, falling back
			// to the raw name.
			_displayName = Resource.ResourceManager.GetString(localizedName) ?? _type.Name;
			PopulateDisplayUnits((MeasurementType)_type.MeasurementType, displayUnitType);
		}

		public MaterialPropertyItem(
			bool isEditable, PropertyTypeHandle type, PropertyDefinitionHandle definition, string displayName)
		{
			if (type == null) throw new ArgumentNullException("type");
			if (definition == null) throw new ArgumentNullException("definition");

			_isEditable = isEditable;
			_isPropertyOfMaterial = true;
			_type = type;
			_dataType = DataType.Create(_type.DataType);
			_unitType = EnumItem<MeasurementType>.Create((MeasurementType)_type.MeasurementType);
			_definition = definition;

			// Here the passed display name is itself the resource key, and it is shown unchanged
			// when no resource exists.
			_displayName = Resource.ResourceManager.GetString(displayName) ?? displayName;
			PopulateDisplayUnits((MeasurementType)_type.MeasurementType, _definition.DisplayUnitType);
		}

		private void PopulateDisplayUnits(MeasurementType measurementType, int displayUnitType)
		{
			var displayUnitsForType = DisplayUnits.GetUnitList(measurementType);
			var displayUnitsList = new List<EnumItem<ExternalUnits>>();

			// With no measurement type or no display unit nothing is selected; the field is set
			// directly, so unlike the setter this does not rewrite the definition.
			if (_type.MeasurementType == -1 || displayUnitType < 0) {
				_selectedDisplayUnit = null;
			} else {
				var currentDisplayUnit = displayUnitsForType
					.FirstOrDefault(du => (int)du.Item == displayUnitType);
				if (currentDisplayUnit != null) {
					displayUnitsList.Add(currentDisplayUnit);
					_selectedDisplayUnit = displayUnitsList.First();
				} else {
					_selectedDisplayUnit = null;
				}
			}

			foreach (var item in displayUnitsForType) {
				// Units whose display text matches one already listed are skipped, so the selected
				// unit, added first, wins over another entry with the same text.
				if (!displayUnitsList.Any(du => du.ItemDisplayString == item.ItemDisplayString))
					displayUnitsList.Add(item);
			}

			// Sorted by display text ignoring case, so the selected unit ends up wherever its text
			// places it.
			displayUnitsList.Sort(CompareDisplayUnits);
			_propertyDisplayUnits = displayUnitsList.ToArray();
			OnPropertyChanged("PropertyDisplayUnits");
			OnPropertyChanged("SelectedDisplayUnit");
		}

		private static int CompareDisplayUnits(EnumItem<ExternalUnits> x, EnumItem<ExternalUnits> y)
		{
			return string.Compare(x.ItemDisplayString, y.ItemDisplayString, true);
		}

		private static int GetDefaultDisplayUnit(PropertyTypeHandle type)
		{
			int displayUnit = -1;
			RealPropertyType realProperty;
			// A predefined real property's own unit takes precedence; otherwise the scheme default
			// for the measurement type is used, and -1 remains when neither yields one.
			if (PredefinedPropertyType.LookupReal.TryGetValue(type.Id, out realProperty))
				displayUnit = realProperty.ExternalUnits;
			else {
				var defaultUnit = DisplayUnits.GetDefaultUnit((MeasurementType)type.MeasurementType);
				if (defaultUnit != null)
					displayUnit = (int)defaultUnit.Item;
			}

			return displayUnit;
		}

		/// <summary>
		/// Rereads name, data type and measurement type from the property type and resets the
		/// display unit to its default, discarding any earlier selection.
		/// </summary>
		internal void Invalidate()
		{
			DisplayName = Resource.ResourceManager.GetString(string.Format("{0}_{1}", "LormeNixProperty", _type.Name)) ?? _type.Name;
			// Create returns the shared instance, so the setter's inequality check is a reference
			// comparison and fires only when the kind really changes.
			this.DataType = DataType.Create(_type.DataType);

			if (this.DataType.Type == DataTypeEnum.Numeric) {
				UnitType = EnumItem<MeasurementType>.Create((MeasurementType)_type.MeasurementType);
				_definition.DisplayUnitType = GetDefaultDisplayUnit(_type);
			} else {
				// Non-numeric types show measurement type -1 and store -1 as display unit; the
				// unit list is still built from the type's own measurement type, but nothing is
				// selected.
				UnitType = EnumItem<MeasurementType>.Create((MeasurementType)(-1));
				_definition.DisplayUnitType = -1;
			}

			PopulateDisplayUnits((MeasurementType)_type.MeasurementType, _definition.DisplayUnitType);
		}
	}
}
