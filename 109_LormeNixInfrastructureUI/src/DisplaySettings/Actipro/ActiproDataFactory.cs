using System.Collections.Generic;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;

namespace LormeNix.Infrastructure.UI.DisplaySettings.Actipro
{
	using System;
	using System.ComponentModel;
	using System.Linq;
	using System.Runtime.CompilerServices;

	/// <summary>
	/// This class provides the data for the grid control
	/// </summary>
	public class ActiproDataFactory<T> : IDataFactory where T : ActiproPropertyModel
	{
		private IDisplaySettings _displaySettings;

		private readonly ConditionalWeakTable<INotifyPropertyChanged, List<PropertyChangedEventHandler>> _refreshHandlers = new ConditionalWeakTable<INotifyPropertyChanged, List<PropertyChangedEventHandler>>();

		public IDisplaySettings DisplaySettings 
		{	get { return _displaySettings; }
			set { _displaySettings = value; }
		}

		/// <summary>
		/// This method returns the data based on the filter
		/// </summary>
		/// <param name="request"></param>
		/// <returns>Data grid</returns>
		public IList<IDataModel> GetDataModels(IDataFactoryRequest request)
		{
			List<IDataModel> list = new List<IDataModel>();

			if (request!= null)
			{
				foreach (object dataObject in request.DataObjects) // for every object in the dataobject collection
				{
					var targetNotifyChange = dataObject as INotifyPropertyChanged;
					var handlers = new List<PropertyChangedEventHandler>();
					if (targetNotifyChange != null)
					{
						List<PropertyChangedEventHandler> oldHandlers;
						if (_refreshHandlers.TryGetValue(targetNotifyChange, out oldHandlers))
						{
							foreach (var oldHandler in oldHandlers)
							{
								targetNotifyChange.PropertyChanged -= oldHandler;
							}
							_refreshHandlers.Remove(targetNotifyChange);
						}
						_refreshHandlers.Add(targetNotifyChange, handlers);
					}
					var properties = GetProperties(dataObject); // Get a list of all the properties of the object.
					var categories = new Dictionary<string, int>();
					int sortOrder;

					foreach (var p in properties) // collect the categories and add each property model
					{
						// The first property seen in a category fixes that category's sort order;
						// later hints for the same category are ignored.
						if(!categories.TryGetValue(p.Category, out sortOrder))
						{
							categories.Add(p.Category, p.CategorySortOrder);
						}

						if (targetNotifyChange != null)
						{
							// The lambda captures p, so each handler refreshes only its own model
							// when the matching property name changes.
							PropertyChangedEventHandler handler = (sender, arg) => // refresh the property model when its property changes to allow correct update of property grid.
							{
								if (arg.PropertyName == p.Name)
								{
									p.Refresh(PropertyRefreshReason.Value);
								}
							};
							targetNotifyChange.PropertyChanged += handler;
							handlers.Add(handler);
						}

						list.Add(p);
					}
					// Category models follow the property models of the same object. With several
					// data objects, a shared category is added once per object.
					foreach (var category in categories)
					{
						list.Add(new ActiproCategoryModel(category.Key, category.Value));
					}
				}
			}

			return list;
		}


		public event EventHandler<PropertyChangedEventArgs> ValueChanged;

		/// <summary>
		/// Creates ActiproPropertyModel
		/// </summary>
		/// <param name="target"></param>
		/// <param name="propertyDisplaySetting"></param>
		/// <returns></returns>
		protected virtual T CreatePropertyDataAccessor(object target, IPropertyDisplaySetting propertyDisplaySetting)
		{
			// T must have a public constructor taking (object, IPropertyDisplaySetting), or
			// Activator throws.
			return (T)Activator.CreateInstance(typeof(T), target, propertyDisplaySetting);
		}

		/// <summary>
		/// Get the browsable properties of an object
		/// </summary>
		/// <param name="value">the object</param>
		/// <returns></returns>
		private List<ActiproPropertyModel> GetProperties(object value)
		{
			List<ActiproPropertyModel> list = new List<ActiproPropertyModel>();

			// No settings, a null value, or a value whose type is not assignable to the settings'
			// component type all yield an empty list.
			if (_displaySettings != null && value != null && _displaySettings.ComponentType.IsAssignableFrom(value.GetType()))
			{
				var properties = _displaySettings.GetProperties(value);
				// A snapshot of the current subscribers. Handlers added to ValueChanged later are
				// not attached to models that were already created.
				var invocationList = ValueChanged?.GetInvocationList();

				foreach (var p in properties.Where(_ => _.IsBrowsable))
				{
					//Allow portal subscribers to be notified when a display setting changes
					if (invocationList != null)
					{
						foreach (var invoke in invocationList)
						{

							p.ValueChanged += (EventHandler<PropertyChangedEventArgs>)invoke;
						}
					}

					var prop = CreatePropertyDataAccessor(value, p);
					list.Add(prop);
				}

			}
			return list;
		}
	}
}
