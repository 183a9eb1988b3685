/*
 * Shows a shared image reference as its display name and turns a typed name back into the image
 * id. Two static maps, id to name and name to id ignoring case, are filled from the shared image
 * manager on first use of the type and rebuilt each time the manager raises its change event.
 * Convert reads a design expression and its image source, and replaces it with a name only for a
 * shared source whose expression parses as a known Guid.
 */
namespace LormeNix.Reporting.View.Converters
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Data;
	using LormeNix.Reporting.BusinessEntities.ImageLibrary;
	using LormeNix.Reporting.BusinessManagers.ImageLibrary;
	using LormeNix.Reporting.DesignerModel.Facade;
	using LormeNix.Reporting.ReportEngine.Core;

	public class SharedImageDisplayNameMultiConverter : IMultiValueConverter
	{
		#region IMultiValueConverter Members

		/// <summary>
		/// Cache Dictionary for shared image Id-to-UiName entries.
		/// </summary>
		private static Dictionary<Guid, string> _idToNameMap;

		/// <summary>
		/// Cache Dictionary for shared image UiName-to-Id entries.
		/// </summary>
		private static Dictionary<string, Guid> _nameToIdMap;
		
		static SharedImageDisplayNameMultiConverter()
		{
			_idToNameMap = new Dictionary<Guid, string>();
			// Names compare ignoring case, so a name typed in any casing resolves to the same id.
			_nameToIdMap = new Dictionary<string, Guid>(StringComparer.OrdinalIgnoreCase);
			// The maps are filled before the event is hooked, so they hold data before any
			// conversion runs.
			RefreshIdAndNameCaches();
			// Hook OnSharedImagesChanged event and refresh caches when it fires
			SharedImageManagerBC.OnSharedImagesChanged += RefreshIdAndNameCaches;
		}

		public static void RefreshIdAndNameCaches()
		{
			SharedImageManagerBC imageMgr = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<SharedImageManagerBC, SharedImage>();
			// Both maps are cleared before reloading, so removed images and renamed entries do not
			// linger.
			_idToNameMap.Clear();
			_nameToIdMap.Clear();
			var items = imageMgr.GetAllItems(null, Guid.Empty, null);
			if (items != null)
			{
				foreach (var item in items)
				{
					var shr = item as SharedImage;
					if (shr != null && !string.IsNullOrWhiteSpace(shr.UiName))
					{
						// An id seen twice makes Add throw; a repeated name keeps the first id
						// read, so that name maps back to only one of its images.
						_idToNameMap.Add(shr.Id, shr.UiName);
						if (!_nameToIdMap.ContainsKey(shr.UiName))
							_nameToIdMap.Add(shr.UiName, shr.Id);
					}
				}
			}
		}

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// values[0] is the expression and values[1] its image source; any other count or a
			// non-expression first value yields UnsetValue.
			if (values.Length == 2)
			{
				DesignExpression designExpression = values[0] as DesignExpression;
				if (designExpression != null)
				{
					// Source=SharedImage
					if (AreEqual(values[1], ImageSourceEnum.Shared)
						|| AreEqual(values[1], StyleBackgroundImageSourceEnum.Shared))
					{
						// Value=... (a guid value wrapped in quotes)
						Guid id;
						string name;
						// An unknown id, or an expression that is not a Guid, falls through to the
						// expression text.
						if (Guid.TryParse(designExpression.Expression, out id)
							&& _idToNameMap.TryGetValue(id, out name))
						{
							// Convert to name
							return name;
						}
					}
					// Expressions for non-shared sources are shown unchanged as text.
					return designExpression.ToString();
				}
			}

			return DependencyProperty.UnsetValue;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			var name = value as string;
			Guid id;
			if (name != null && _nameToIdMap.TryGetValue(name, out id))
				value = id.ToString();

			// Only the expression side is written back, as the id string for a known name or the
			// typed value otherwise; the source binding gets DoNothing.
			return new[] {value, Binding.DoNothing};
		}

		private bool AreEqual<T>(object value, T otherValue)
		{
			// A boxed value of another type, such as the other image source enum, returns false
			// instead of throwing on the cast.
			if (value is T)
				return ((T) value).Equals(otherValue);
			return false;
		}
		#endregion
	}
}
