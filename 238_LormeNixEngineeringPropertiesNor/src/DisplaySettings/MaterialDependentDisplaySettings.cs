/*
 * Display settings that follow the material returned by a data callback and pass that material's
 * property changes on to a recalculation callback. Each UpdateProperties call stores the component
 * and reads the material again. The CurrentMaterial setter moves change subscriptions from the old
 * material to the new one. Notifications reach RecalculateValuesFunc only once a component has
 * been set.
 */
namespace LormeNix.EngineeringProperties.NorthAmerica.DisplaySettings
{
	using LormeNix.Foundation.Utilities;
	using LormeNix.Infrastructure.UI.DisplaySettings;
	using LormeNix.MaterialManagement.BusinessInterfaces;
	using System;
	using System.ComponentModel;
	using System.Linq;

	public partial class MaterialDependentDisplaySettings<T> : DefaultDisplaySettings<T>, IDataRequester<IMaterial>
	{
		#region Fields

		private T _currentComponent;

		private Func<IMaterial> _collectDataFunc;

		private Action<object, PropertyChangedEventArgs> _recalculateValuesFunc;

		private IMaterial _currentMaterial;

		#endregion

		#region Constructors

		public MaterialDependentDisplaySettings()
			: this(true)
		{
		}


		#endregion

		#region Properties

		public T CurrentComponent
		{
			get
			{
				return _currentComponent;
			}
		}

		public IMaterial CurrentMaterial
		{
			get
			{
				return _currentMaterial;
			}
			private set
			{
				// Assigning the same material again does nothing, so the handler is not attached
				// twice.
				if (_currentMaterial != value)
				{
					// A new delegate still unsubscribes correctly, because delegates compare equal
					// by target and method.
					var handler = new PropertyChangedEventHandler(OnPropertyChanged);
					
					// For user-defined materials the handler goes on each property value that
					// raises change events, not on the material itself.
					if (_currentMaterial is IUserdefinedMaterial userdefinedMaterial)
					{
						foreach (var property in userdefinedMaterial.MaterialPropertyValues.OfType<INotifyPropertyChanged>())
						{
							property.PropertyChanged -= handler;
                        }
					}
					else if (_currentMaterial is INotifyPropertyChanged)
					{
						((INotifyPropertyChanged)_currentMaterial).PropertyChanged -= handler;
					}

					_currentMaterial = value;

					if (_currentMaterial is IUserdefinedMaterial userdefinedMaterial1)
					{
						foreach (var property in userdefinedMaterial1.MaterialPropertyValues.OfType<INotifyPropertyChanged>())
						{
							property.PropertyChanged += handler;
						}
					}
					else if (_currentMaterial is INotifyPropertyChanged)
					{
						((INotifyPropertyChanged)_currentMaterial).PropertyChanged += handler;
					}
				}
			}
		}

		public Action<object, PropertyChangedEventArgs> RecalculateValuesFunc
		{
			get
			{
				return _recalculateValuesFunc;
            }
			set
			{
				_recalculateValuesFunc = value;
			}
		}

		#endregion

		#region IDataRequester<IMaterial> Members

		Func<IMaterial> IDataRequester<IMaterial>.CollectData
		{
			get
			{
				return this._collectDataFunc;
			}
			set
			{
				// A null callback is replaced by one that returns null, which clears the current
				// material.
				this._collectDataFunc = value ?? (() => null);
				this.CurrentMaterial = this._collectDataFunc();
			}
		}

		#endregion

		#region Callbacks

		protected override void UpdateProperties(T component)
		{
			this._currentComponent = component;
			// The material is read again here so it matches the new component before the base
			// update runs.
			this.CurrentMaterial = this._collectDataFunc();
			base.UpdateProperties(component);
		}

		private void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			// Changes that arrive before any component has been given are ignored.
			if (this._recalculateValuesFunc != null && (this._currentComponent != null))
			{
				this._recalculateValuesFunc(sender, args);
			}
		}

		#endregion
	}
}
