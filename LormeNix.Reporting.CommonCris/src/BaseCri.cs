using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using System.Windows.Media;
using LormeNix.Reporting.CommonCris.Resources;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.Units;

namespace LormeNix.Reporting.CommonCris
{
	using Bitmap = System.Drawing.Bitmap;
	using Graphics = System.Drawing.Graphics;

	/// <summary>
	/// The base of the report items that draw themselves. It keeps the run-time parameters and the
	/// units service that the engine hands in, writes the design properties into the item's
	/// definition and reads them back, and draws through Draw (run time) and DrawDesignTimeImage
	/// (designer and gallery). Resource keys are read through CommonCriResourceHelper.
	/// </summary>
	public abstract class BaseCri : ICustomReportItem, ICreateWPFDrawing, IDesignTimeWPFDrawing, ICriDesignerUiData, IUsesUnitsConversion
	{
		private const string _categoryName = "Parameters";

		private IDictionary<string, object> _runtimeProperties = new Dictionary<string, object>();

		private ICriUnitsService _unitsService;

		#region Members for the report items

		public abstract string GalleryNameResourceKey { get; }

		public abstract string GalleryDescriptionResourceKey { get; }

		/// <summary>
		/// The item's name in the keys of its property resources.
		/// </summary>
		public abstract string PropertyResourceKeyPrefix { get; }

		/// <summary>
		/// The parameters that the engine set for this run.
		/// </summary>
		protected IDictionary<string, object> RuntimeProperties
		{
			get { return _runtimeProperties; }
		}

		protected ICriUnitsService UnitsService
		{
			get { return _unitsService; }
		}

		/// <summary>
		/// The properties of a new item, with their design time values.
		/// </summary>
		protected abstract BaseCriProperties CreateDesignProperties();

		/// <summary>
		/// Draws the item at run time; the sizes are in WPF units.
		/// </summary>
		protected abstract Drawing Draw(double width, double height, IDictionary<string, object> properties, ICriUnitsService units);

		protected abstract Drawing DrawDesignTimeImage(double width, double height, bool isGalleryImage);

		/// <summary>
		/// Reads a parameter as T. False when it is missing, null or cannot be converted.
		/// </summary>
		public static bool TryGetParameter<T>(IDictionary<string, object> parameters, string name, out T value)
		{
			object raw;
			value = default(T);
			if (parameters == null || !parameters.TryGetValue(name, out raw) || raw == null)
			{
				return false;
			}

			if (raw is T)
			{
				value = (T)raw;
				return true;
			}

			return CustomReportItemHelper.TryGenericConversion(raw, out value);
		}

		/// <summary>
		/// The exception for a parameter that is missing or that cannot be read.
		/// </summary>
		protected Exception CreateBadParameterException(string parameterName)
		{
			return new ArgumentException(string.Format(CultureInfo.CurrentCulture,
				CommonCriResourceHelper.GetResourceString("BaseCri_BadParameter"), parameterName), parameterName);
		}

		#endregion

		#region ICustomReportItem

		public bool IsDataRegion()
		{
			return false;
		}

		public void DrawImage(Bitmap image)
		{
			DrawIntoBitmap(image, Draw(WpfUnits(image.Width, image.HorizontalResolution), WpfUnits(image.Height, image.VerticalResolution),
				_runtimeProperties, _unitsService));
		}

		public void DrawDesignerImage(Bitmap image)
		{
			DrawIntoBitmap(image, DrawDesignTimeImage(WpfUnits(image.Width, image.HorizontalResolution),
				WpfUnits(image.Height, image.VerticalResolution), false));
		}

		public void SetProperties(IDictionary<string, object> parameters)
		{
			_runtimeProperties = new Dictionary<string, object>(parameters);
		}

		/// <summary>
		/// The design properties, with the values of the definition's custom properties, each
		/// converted from its text to the type of the property of that name where it can be.
		/// </summary>
		public object GetPropertiesInstance(XmlNode node)
		{
			BaseCriProperties properties = CreateDesignProperties();
			PropertyDescriptorCollection descriptors = TypeDescriptor.GetProperties(properties);
			Dictionary<string, object> values = new Dictionary<string, object>();

			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.Name != "CustomProperty")
				{
					continue;
				}

				string name = CustomReportItemHelper.GetCustomPropertyName(child);
				string text = CustomReportItemHelper.GetCustomPropertyValue(child, null);
				PropertyDescriptor descriptor = descriptors[name];
				TypeConverter converter = descriptor == null ? null : TypeDescriptor.GetConverter(descriptor.PropertyType);
				values[name] = !string.IsNullOrEmpty(text) && converter != null && converter.CanConvertFrom(typeof(string))
					? converter.ConvertFromInvariantString(text)
					: text;
			}

			properties.SetValues(values);
			return properties;
		}

		public void SetPropertiesInstance(XmlNode node, object inst)
		{
			BaseCriProperties properties = inst as BaseCriProperties;
			if (node == null || properties == null)
			{
				return;
			}

			node.RemoveAll();
			foreach (KeyValuePair<string, object> value in GetValues(properties))
			{
				CustomReportItemHelper.CreateCustomPropertyNode(node, value.Key, ToText(value.Value));
			}
		}

		/// <summary>
		/// A new item, 1 inch square, with the design time values of its properties.
		/// </summary>
		public string GetCustomReportItemXml()
		{
			List<string> propertiesXml = new List<string>();
			foreach (KeyValuePair<string, object> value in GetValues(CreateDesignProperties()))
			{
				propertiesXml.Add(CustomReportItemHelper.CreateCustomPropertyXml(value.Key, ToText(value.Value)));
			}

			return CustomReportItemHelper.CreateCustomReportItemXml(propertiesXml.ToArray());
		}

		#endregion

		#region Drawing

		public Drawing CreateWPFDrawing(int width, int height, int resolution)
		{
			return Draw(WpfUnits(width, resolution), WpfUnits(height, resolution), _runtimeProperties, _unitsService);
		}

		public Drawing CreateDesignTimeWPFDrawing(double width, double height)
		{
			return DrawDesignTimeImage(width, height, false);
		}

		public Drawing CreateGalleryImage(double width, double height)
		{
			return DrawDesignTimeImage(width, height, true);
		}

		#endregion

		#region ICriDesignerUiData

		public string GalleryName()
		{
			return CommonCriResourceHelper.GetResourceString(GalleryNameResourceKey);
		}

		public string GalleryDescription()
		{
			return CommonCriResourceHelper.GetResourceString(GalleryDescriptionResourceKey);
		}

		public Drawing GalleryImage(double width, double height)
		{
			return CreateGalleryImage(width, height);
		}

		/// <summary>
		/// Every property of the item is in one category.
		/// </summary>
		public string PropertyCategory(string propertyName)
		{
			return CommonCriResourceHelper.GetResourceString(
				CustomReportItemHelper.MakePropertyCategoryResourceKey(PropertyResourceKeyPrefix, _categoryName));
		}

		public string PropertyDisplayName(string propertyName)
		{
			return CommonCriResourceHelper.GetResourceString(
				CustomReportItemHelper.MakePropertyNameResourceKey(PropertyResourceKeyPrefix, propertyName));
		}

		public string PropertyDescription(string propertyName)
		{
			return CommonCriResourceHelper.GetResourceString(
				CustomReportItemHelper.MakePropertyDescriptionResourceKey(PropertyResourceKeyPrefix, propertyName));
		}

		public IDictionary<string, string> PropertyEnumNames(Type enumType)
		{
			if (!enumType.IsEnum)
			{
				return null;
			}

			Dictionary<string, string> names = new Dictionary<string, string>();
			foreach (string name in Enum.GetNames(enumType))
			{
				names.Add(name, CommonCriResourceHelper.GetResourceString(
					CustomReportItemHelper.MakeEnumNameResourceKey(PropertyResourceKeyPrefix, enumType.Name, name)));
			}

			return names;
		}

		#endregion

		#region IUsesUnitsConversion

		public void AcquireCriUnitsService(ICriUnitsService criUnitsService)
		{
			_unitsService = criUnitsService;
		}

		#endregion

		#region IDisposable

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		#endregion

		#region Private Methods

		private static Dictionary<string, object> GetValues(BaseCriProperties properties)
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			properties.GetValues(values);
			return values;
		}

		private static string ToText(object value)
		{
			return value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Device pixels to WPF units (1/96 inch): 600 pixels at 300 dpi are 192 units.
		/// </summary>
		private static double WpfUnits(int pixels, double resolution)
		{
			return pixels * 96.0 / resolution;
		}

		private static void DrawIntoBitmap(Bitmap image, Drawing drawing)
		{
			DrawingVisual visual = new DrawingVisual();
			using (DrawingContext dc = visual.RenderOpen())
			{
				if (drawing != null)
				{
					dc.DrawDrawing(drawing);
				}
			}

			using (Graphics g = Graphics.FromImage(image))
			using (Bitmap drawn = CustomReportItemHelper.ConvertVisualToGdiBitmap(visual, image.Width, image.Height,
				image.HorizontalResolution, image.VerticalResolution))
			{
				g.Clear(System.Drawing.Color.White);
				g.DrawImage(drawn, 0, 0, image.Width, image.Height);
			}
		}

		#endregion
	}
}
