/*
 * Adapts a product property for data binding in one of two modes, chosen by the constructor. In
 * wrapped mode each member reads and writes through to a ProductProperty. In standalone mode the
 * same members use local fields instead. When wrapped, any change the inner property reports is
 * re-raised for all six wrapper properties, and Dispose removes that subscription.
 */
using LormeNix.Foundation.Utilities;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System;
using System.ComponentModel;

namespace LormeNix.Projects.UI.Shared
{
	public sealed class ProductPropertyWrapper : ObservableObject, IDisposable
	{
		private ProductProperty _productProperty;

		private ProductPropertyType _name;

		private ProductPropertyCalculationType _selectedCalcType;

		private Common.BusinessEntities.Formulas.Formula _formula;

		private double _value;

		private bool _parentHasItems;

		public ProductProperty ProductProperty
		{
			get
			{
				return _productProperty;
			}
		}

		public ProductPropertyType Name
		{
			get
			{
				if (_productProperty != null)
				{
					return _productProperty.Name;
				}
				return _name;
			}
		}

		public ProductPropertyCalculationType SelectedCalcType
		{
			get
			{
				if (_productProperty != null)
				{
					return _productProperty.SelectedCalcType;
				}
				return _selectedCalcType;
			}
			set
			{
				if (_productProperty != null)
				{
					_productProperty.SelectedCalcType = value;
				}
				else
				{
					_selectedCalcType = value;
				}
				OnPropertyChanged("SelectedCalcType");
			}
		}

		public Common.BusinessEntities.Formulas.Formula Formula
		{
			get
			{
				if (_productProperty != null)
				{
					return _productProperty.Formula;
				}
				return _formula;
			}
			set
			{
				if (_productProperty != null)
				{
					_productProperty.Formula = value;
				}
				else
				{
					_formula = value;
				}
				OnPropertyChanged("Formula");
			}
		}

		public double Value
		{
			get
			{
				// The null-conditional gives null only when nothing is wrapped, so the local field
				// is the fallback; a wrapped value comes back widened from float.
				float? num = _productProperty?.Value;
				if (num.HasValue)
				{
					return num.GetValueOrDefault();
				}
				return _value;
			}
			set
			{
				if (_productProperty != null)
				{
					// The value is stored as float, so precision drops: setting 0.1 on a wrapped
					// property reads back as about 0.100000001490116.
					_productProperty.Value = (float)value;
				}
				else
				{
					_value = value;
				}
				OnPropertyChanged("Value");
			}
		}

		public bool ParentHasItems
		{
			get
			{
				if (_productProperty != null)
				{
					return _productProperty.StructureHasItems;
				}
				return _parentHasItems;
			}
			set
			{
				if (_productProperty != null)
				{
					_productProperty.StructureHasItems = value;
				}
				else
				{
					_parentHasItems = value;
				}
				OnPropertyChanged("ParentHasItems");
			}
		}

		public ProductPropertyWrapper(ProductProperty productProperty)
		{
			_productProperty = productProperty;
			// The argument must be non-null, because this line dereferences it to subscribe.
			_productProperty.PropertyChanged += OnProductPropertyChanged;
		}

		public void Dispose()
		{
			if (_productProperty != null)
			{
				// Removing the handler stops the inner property from keeping this wrapper
				// reachable and raising events on it.
				_productProperty.PropertyChanged -= OnProductPropertyChanged;
			}
			GC.SuppressFinalize(this);
		}

		public ProductPropertyWrapper(ProductPropertyType name, ProductPropertyCalculationType selectedCalcType, double value)
		{
			_name = name;
			_selectedCalcType = selectedCalcType;
			_formula = null;
			_value = value;
			// A standalone wrapper reports the parent as having items until this is set otherwise;
			// Name has no setter, so it stays as given.
			_parentHasItems = true;
		}

		private void OnProductPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The event's property name is ignored, and every wrapper property is announced, so
			// bindings refresh whatever changed underneath.
			OnPropertyChanged(() => ProductProperty);
			OnPropertyChanged(() => Name);
			OnPropertyChanged(() => SelectedCalcType);
			OnPropertyChanged(() => Formula);
			OnPropertyChanged(() => Value);
			OnPropertyChanged(() => ParentHasItems);
		}
	}
}
