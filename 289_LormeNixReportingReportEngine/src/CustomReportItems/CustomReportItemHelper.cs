using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Drawing;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.ComponentModel;
using System.Globalization;
using System.Security;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.CustomReportItems
{
	/// <summary>
	/// Helper functions for the CustomReportItems implementation
	/// </summary>
	public static class CustomReportItemHelper
	{
		#region CRI XML Creation Helpers

		/// <summary>
		/// Creates the skeleton of a custom report item definition.
		/// </summary>
		/// <param name="customProperties">Contains strings that represent the XML for each custom property to appear
		/// in the CustomProperties collection xml element.</param>
		/// <returns>String representing the raw RDL for a CRI with the give type.</returns>
		public static string CreateCustomReportItemXml(params string[] customProperties)
		{
			return CreateCustomReportItemXmlWithSize("1.0in", "1.0in", customProperties);
		}

		/// <summary>
		/// Creates the skeleton of a custom report item definition.
		/// </summary>
		/// <param name="customProperties">Contains strings that represent the XML for each custom property to appear
		/// in the CustomProperties collection xml element.</param>
		/// <returns>String representing the raw RDL for a CRI with the give type.</returns>
		public static string CreateCustomReportItemXmlWithSize(string defaultWidth, string defaultHeight,
			params string[] customProperties)
		{
			StringBuilder xml = new StringBuilder();

			xml.Append("<CustomReportItem>");
			xml.Append("<Type>{0}</Type>");

			xml.Append("<CustomProperties>");
			if (customProperties != null)
			{
				foreach (string property in customProperties)
				{
					xml.Append(property);
				}
			}
			xml.Append("</CustomProperties>");

			xml.Append("<Height>");
			xml.Append(defaultHeight);
			xml.Append("</Height>");

			xml.Append("<Width>");
			xml.Append(defaultWidth);
			xml.Append("</Width>");

			xml.Append("</CustomReportItem>");

			return xml.ToString();
		}

		public static string CreateCustomPropertyXml(string name, string value)
		{
			StringBuilder xml = new StringBuilder();

			xml.Append("<CustomProperty>");

			xml.Append("<Name>");
			xml.Append(SecurityElement.Escape(name));
			xml.Append("</Name>");

			xml.Append("<Value>");
			xml.Append(SecurityElement.Escape(value));
			xml.Append("</Value>");

			xml.Append("</CustomProperty>");

			return xml.ToString();
		}

		#endregion

		#region Internal Helpers Functions
		/// <summary>
		/// This method is used to obtain a required property from the dictionary of properties. If the
		/// specified property is not found, an exception is thrown.
		/// </summary>
		/// <param name="parameters">The dictionary of raw property values.</param>
		/// <param name="propertyName">The name of the required property.</param>
		/// <returns>The raw property value.</returns>
		public static string GetRequiredProperty(IDictionary<string, object> parameters, string propertyName)
		{
			return GetRequiredProperty(parameters, propertyName, propertyName);
		}

		/// <summary>
		/// This method is used to obtain a required property from the dictionary of properties. If the
		/// specified property is not found, an exception is thrown.
		/// </summary>
		/// <param name="parameters">The dictionary of raw property values.</param>
		/// <param name="propertyName">The name of the required property.</param>
		/// <returns>The raw property value.</returns>
		public static string GetRequiredProperty(IDictionary<string, object> parameters, string propertyName,
			ICriDesignerUiData uiDataSupplier)
		{
			return GetRequiredProperty(parameters, propertyName, GetDisplayName(propertyName, uiDataSupplier));
		}

		/// <summary>
		/// This method is used to obtain a required property from the dictionary of properties. If the
		/// specified property is not found, an exception is thrown.
		/// </summary>
		/// <param name="parameters">The dictionary of raw property values.</param>
		/// <param name="propertyName">The name of the required property.</param>
		/// <returns>The raw property value.</returns>
		public static string GetRequiredProperty(IDictionary<string, object> parameters, string propertyName,
			string propertyDisplayName)
		{
			object retval;
			if (parameters.TryGetValue(propertyName, out retval))
			{
				string value = retval == null ? String.Empty : retval.ToString();

				if (String.IsNullOrEmpty(value))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
						EngineResourceHelper.GetResourceString("RDLEngine_CRIHelper_BlankProperty"),
						propertyDisplayName));
				}

				return value;
			}
			else
			{
				throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
					EngineResourceHelper.GetResourceString("RDLEngine_CRIHelper_UnspecifiedProperty"),
					propertyDisplayName));
			}
		}

		/// <summary>
		/// This method is used to obtain a required property from the dictionary of properties and convert
		/// it to the generic type. If the property is not found an exception is thrown. If the conversion
		/// fails an exception is thrown.
		/// </summary>
		/// <typeparam name="T">The type we want to convert to.</typeparam>
		/// <param name="parameters">The dictionary of properties.</param>
		/// <param name="propertyName">The name of the property to retrieve.</param>
		/// <returns>The converted property value.</returns>
		public static T GetRequiredProperty<T>(IDictionary<string, object> parameters, string propertyName)
		{
			return GetRequiredProperty<T>(parameters, propertyName, propertyName);
		}

		/// <summary>
		/// This method is used to obtain a required property from the dictionary of properties and convert
		/// it to the generic type. If the property is not found an exception is thrown. If the conversion
		/// fails an exception is thrown.
		/// </summary>
		/// <typeparam name="T">The type we want to convert to.</typeparam>
		/// <param name="parameters">The dictionary of properties.</param>
		/// <param name="propertyName">The name of the property to retrieve.</param>
		/// <returns>The converted property value.</returns>
		public static T GetRequiredProperty<T>(IDictionary<string, object> parameters, string propertyName,
			ICriDesignerUiData uiDataSupplier)
		{
			return GetRequiredProperty<T>(parameters, propertyName, GetDisplayName(propertyName, uiDataSupplier));
		}

		/// <summary>
		/// This method is used to obtain a required property from the dictionary of properties and convert
		/// it to the generic type. If the property is not found an exception is thrown. If the conversion
		/// fails an exception is thrown.
		/// </summary>
		/// <typeparam name="T">The type we want to convert to.</typeparam>
		/// <param name="parameters">The dictionary of properties.</param>
		/// <param name="propertyName">The name of the property to retrieve.</param>
		/// <returns>The converted property value.</returns>
		public static T GetRequiredProperty<T>(IDictionary<string, object> parameters, string propertyName,
			string propertyDisplayName)
		{
			object value;
			if (parameters.TryGetValue(propertyName, out value))
			{
				if (null == value || (((value as string) != null) && String.IsNullOrEmpty((value as string))))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
						EngineResourceHelper.GetResourceString("RDLEngine_CRIHelper_BlankProperty"),
						propertyDisplayName));
				}

				if (value is T)
				{
					return (T)value;
				}
				else
				{
					TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));

					if (converter.CanConvertFrom(value.GetType()))
					{
						return (T)converter.ConvertFrom(value);
					}

					T typedValue;
					if (TryGenericConversion(value, out typedValue))
					{
						return typedValue;
					}
					else
					{
						throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
							EngineResourceHelper.GetResourceString("RDLEngine_CRIHelper_InvalidValueType"),
							propertyDisplayName));
					}
				}
			}
			else
			{
				throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
					EngineResourceHelper.GetResourceString("RDLEngine_CRIHelper_UnspecifiedProperty"),
					propertyDisplayName));
			}
		}

		/// <summary>
		/// This method is used to obtain an optional property from the dictionary of properties. If the
		/// specified property is not found, the defaultValue paramater is returned instead. 
		/// </summary>
		/// <param name="parameters">The dictionary of raw property values.</param>
		/// <param name="propertyName">The name of the required property.</param>
		/// <returns>The raw property value.</returns>
		public static string GetOptionalProperty(IDictionary<string, object> parameters, string propertyName, string defaultValue)
		{
			object value;
			string retval;

			if (parameters.TryGetValue(propertyName, out value))
			{
				retval = value == null ? null : value.ToString();

				if (String.IsNullOrEmpty(retval))
				{
					retval = defaultValue;
				}
			}
			else
			{
				retval = defaultValue;
			}

			return retval;
		}

		/// <summary>
		/// This method is used to obtain an optional property from the dictionary of properties and convert
		/// it to the generic type. If the property is not found the defaultValue parameter is returned.
		/// If the conversion fails an exception is thrown.
		/// </summary>
		/// <typeparam name="T">The type we want to convert to.</typeparam>
		/// <param name="parameters">The dictionary of properties.</param>
		/// <param name="propertyName">The name of the property to retrieve.</param>
		/// <returns>The converted property value.</returns>
		public static T GetOptionalProperty<T>(IDictionary<string, object> parameters, string propertyName, T defaultValue)
		{
			T retval = defaultValue;
			object value;
			if (parameters.TryGetValue(propertyName, out value))
			{
				if (value is T)
				{
					retval = (T)value;
				}
				else
				{
					if (value == null || ((value as string) != null && String.IsNullOrWhiteSpace(value as string)))
					{
						retval = defaultValue;
					}
					else
					{
						TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));

						if (converter.CanConvertFrom(value.GetType()))
						{
							retval = (T)converter.ConvertFrom(value);
						}
						else
						{
							T result;
							if (TryGenericConversion(value, out result))
							{
								retval = result;
							}
							else
							{
								retval = defaultValue;
							}
						}
					}
				}
			}

			return retval;
		}

		/// <summary>
		/// Tries to perform a generic conversion from the specified value to the specified result type.
		/// </summary>
		public static bool TryGenericConversion<T>(object value, out T result)
		{
			TypeCode typeCode = Type.GetTypeCode(typeof(T));
			try
			{
				switch (typeCode)
				{
					case TypeCode.DateTime: result = (T)(object)Convert.ToDateTime(value, CultureInfo.InvariantCulture); break;
					case TypeCode.Int16: result = (T)(object)Convert.ToInt16(value, CultureInfo.InvariantCulture); break;
					case TypeCode.UInt16: result = (T)(object)Convert.ToUInt16(value, CultureInfo.InvariantCulture); break;
					case TypeCode.Int32: result = (T)(object)Convert.ToInt32(value, CultureInfo.InvariantCulture); break;
					case TypeCode.UInt32: result = (T)(object)Convert.ToUInt32(value, CultureInfo.InvariantCulture); break;
					case TypeCode.Int64: result = (T)(object)Convert.ToInt64(value, CultureInfo.InvariantCulture); break;
					case TypeCode.UInt64: result = (T)(object)Convert.ToUInt64(value, CultureInfo.InvariantCulture); break;
					case TypeCode.String: result = (T)(object)Convert.ToString(value, CultureInfo.InvariantCulture); break;
					case TypeCode.Decimal: result = (T)(object)Convert.ToDecimal(value, NumberFormatInfo.InvariantInfo); break;
					case TypeCode.Single: result = (T)(object)Convert.ToSingle(value, NumberFormatInfo.InvariantInfo); break;
					case TypeCode.Double: result = (T)(object)Convert.ToDouble(value, NumberFormatInfo.InvariantInfo); break;
					case TypeCode.Boolean: result = (T)(object)Convert.ToBoolean(value, CultureInfo.InvariantCulture); break;
					case TypeCode.Char: result = (T)(object)Convert.ToChar(value, CultureInfo.InvariantCulture); break;
					case TypeCode.SByte: result = (T)(object)Convert.ToSByte(value, CultureInfo.InvariantCulture); break;
					case TypeCode.Byte: result = (T)(object)Convert.ToByte(value, CultureInfo.InvariantCulture); break;
					default:
						// Default case for non-primitive types
						TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
						result = (T)converter.ConvertFrom(value.ToString());
						break;
				}

				return true;
			}
			catch
			{
				result = default(T);
				return false;
			}
		}

		public static XmlNode CreateCustomPropertyNode(XmlNode customPropertiesNode, string name, string value)
		{
			if (customPropertiesNode != null)
			{
				XmlDocument myOwnerDocument = customPropertiesNode.OwnerDocument;
				XmlNode newPropertyNode = myOwnerDocument.CreateElement("CustomProperty");
				customPropertiesNode.AppendChild(newPropertyNode);

				XmlNode newPropertyNameNode = myOwnerDocument.CreateElement("Name");
				newPropertyNameNode.InnerText = name;
				newPropertyNode.AppendChild(newPropertyNameNode);

				XmlNode newPropertyValueNode = myOwnerDocument.CreateElement("Value");
				newPropertyValueNode.InnerText = value;
				newPropertyNode.AppendChild(newPropertyValueNode);

				return newPropertyNode;
			}
			return null;
		}

		public static XmlNode UpdateOrCreateCustomPropertyNode(XmlNode customPropertiesNode, string name, string value)
		{
			if (customPropertiesNode != null)
			{
				XmlNode newPropertyNode = GetNamedCustomPropertyNode(customPropertiesNode, name);

				if (newPropertyNode != null)
				{
					UpdateNodeValue(newPropertyNode, value);
				}
				else
				{
					newPropertyNode = CreateCustomPropertyNode(customPropertiesNode, name, value);
				}

				return newPropertyNode;
			}
			return null;
		}

		public static string GetCustomPropertyName(XmlNode customPropertyNode)
		{
			return GetNamedElementValue(customPropertyNode, "Name", string.Empty);
		}

		public static string GetCustomPropertyValue(XmlNode customPropertyNode, string defaultValue)
		{
			return GetNamedElementValue(customPropertyNode, "Value", defaultValue);
		}


		public static void UpdateNodeValue(XmlNode customPropertyNode, string value)
		{
			if (customPropertyNode == null)
			{
				return;
			}

			foreach (XmlNode valueNode in customPropertyNode.ChildNodes)
			{
				if (valueNode.NodeType == XmlNodeType.Element && valueNode.Name == "Value")
				{
					valueNode.InnerText = value;
					return;
				}
			}
		}

		/// <summary>
		/// Converts a visual element to a GDI bitmap
		/// </summary>
		/// <param name="visual">Visual element to convert</param>
		/// <param name="width">Width of the bitmap generated</param>
		/// <param name="height">Height of the bitmap generated</param>
		/// <param name="dpiX">DPI in X to use</param>
		/// <param name="dpiY">DPI in Y to use</param>
		/// <returns>A GDI bitmap representing the visual element</returns>
		public static unsafe Bitmap ConvertVisualToGdiBitmap(Visual visual, int width, int height, double dpiX, double dpiY)
		{
			RenderTargetBitmap visualBitmap = new System.Windows.Media.Imaging.RenderTargetBitmap(width, height, dpiX, dpiY, PixelFormats.Pbgra32);
			visualBitmap.Render(visual);

			unsafe
			{
				int stride = width * ((visualBitmap.Format.BitsPerPixel + 7) / 8);
				byte[] pixels = new byte[height * stride];
				visualBitmap.CopyPixels(pixels, stride, 0);

				// NOTE: PixelFormat.Format32bppPArgb is the same as the pixel format style PixelFormats.Pbgra32
				fixed (byte* ptr = pixels)
				{
					System.IntPtr pptr = new IntPtr(ptr);
					using (Bitmap wrapped = new Bitmap(width, height, stride, System.Drawing.Imaging.PixelFormat.Format32bppPArgb, pptr))
					{
						Bitmap copy = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
						using (Graphics g = Graphics.FromImage(copy))
						{
							g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
							g.DrawImageUnscaled(wrapped, 0, 0);
						}
						return copy;
					}
				}
			}
		}

		public static string GetOptionStringValue(string sectionName, string optionName, string defaultValue, XmlDocument xmlDoc)
		{
			// Find the section
			XmlNodeList sectionList = xmlDoc.GetElementsByTagName(sectionName);
			if (sectionList.Count > 0)
			{
				// Find the option
				foreach (XmlNode node in sectionList)
				{
					foreach (XmlNode optionNode in node.ChildNodes)
					{
						if (optionNode.Name.Equals(optionName))
						{
							return optionNode.InnerXml;
						}
					}
				}
			}

			return defaultValue;
		}

		public static int GetOptionIntValue(string sectionName, string optionName, int defaultValue, XmlDocument xmlDoc)
		{
			// Find the section
			XmlNodeList sectionList = xmlDoc.GetElementsByTagName(sectionName);
			if (sectionList.Count > 0)
			{
				// Find the option
				foreach (XmlNode node in sectionList)
				{
					foreach (XmlNode optionNode in node.ChildNodes)
					{
						if (optionNode.Name.Equals(optionName))
						{
							int intValue;
							if (Int32.TryParse(optionNode.InnerXml, out intValue))
							{
								return intValue;
							}
							else
							{
								return defaultValue;
							}
						}
					}
				}
			}

			return defaultValue;
		}

		public static Boolean GetOptionBoolValue(string sectionName, string optionName, Boolean defaultValue, XmlDocument xmlDoc)
		{
			// Find the section
			XmlNodeList sectionList = xmlDoc.GetElementsByTagName(sectionName);
			if (sectionList.Count > 0)
			{
				// Find the option
				foreach (XmlNode node in sectionList)
				{
					foreach (XmlNode optionNode in node.ChildNodes)
					{
						if (optionNode.Name.Equals(optionName))
						{
							Boolean boolValue;
							if (Boolean.TryParse(optionNode.InnerXml, out boolValue))
							{
								return boolValue;
							}
							else
							{
								return defaultValue;
							}
						}
					}
				}
			}

			return defaultValue;
		}

		public static string MakeGalleryNameResourceKey(string criName)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}_Gallery_DisplayName",
				criName);
		}

		public static string MakePropertyDescriptionResourceKey(string criName)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}_Gallery_Description",
				criName);
		}

		public static string MakePropertyCategoryResourceKey(string criName, string categoryName)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}_Category_{1}_Name",
				criName, categoryName);
		}

		public static string MakePropertyNameResourceKey(string criName, string propertyName)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}_Property_{1}_Name",
				criName, propertyName);
		}

		public static string MakePropertyDescriptionResourceKey(string criName, string propertyName)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}_Property_{1}_Description",
				criName, propertyName);
		}

		public static string MakeEnumNameResourceKey(string enumTypeName, string valueName)
		{
			return string.Format(CultureInfo.InvariantCulture, "Enum_{0}_{1}",
				enumTypeName, valueName);
		}

		public static string MakeEnumNameResourceKey(string criName, string enumTypeName, string valueName)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}_Enum_{1}_{2}",
				criName, enumTypeName, valueName);
		}


		#region private helper methods

		private static string GetDisplayName(string propertyName, ICriDesignerUiData uiDataSupplier)
		{
			string propertyDisplayName;
			if (uiDataSupplier != null)
			{
				propertyDisplayName = uiDataSupplier.PropertyDisplayName(propertyName);
			}
			else
			{
				propertyDisplayName = propertyName;
			}
			return propertyDisplayName;
		}


		private static XmlNode GetNamedCustomPropertyNode(XmlNode customPropertiesNode, string name)
		{
			if (customPropertiesNode == null)
			{
				return null;
			}

			foreach (XmlNode customPropertyNode in customPropertiesNode.ChildNodes)
			{
				if (customPropertyNode.Name != "CustomProperty")
				{
					// skip any non-custom property element.
					continue;
				}
				if (customPropertyNode.NodeType == XmlNodeType.Element)
				{
					string nodeName = GetCustomPropertyName(customPropertyNode);

					if (nodeName == name)
					{
						return customPropertyNode;
					}
				}
			}
			return null;
		}

		private static string GetNamedElementValue(XmlNode customPropertyNode, string name, string defaultValue)
		{
			if (customPropertyNode == null)
			{
				return defaultValue;
			}

			foreach (XmlNode valueNode in customPropertyNode.ChildNodes)
			{
				if (valueNode.NodeType == XmlNodeType.Element && valueNode.Name == name)
				{
					if (String.IsNullOrEmpty(valueNode.InnerText))
					{
						return defaultValue;
					}

					return valueNode.InnerText;
				}
			}
			return defaultValue;
		}

		#endregion
		#endregion
	}

	public static class RenderingHints
	{
		public enum EtpHatchStyle
		{
			NotHatched = -1,
			HORIZONTAL = 0,
			VERTICAL = 1,
			FDIAGONAL = 2,
			BDIAGONAL = 3,
			CROSS = 4,
			DIAGCROSS = 5,
			// Part 186's names: an outline without a hatch (an invalid hatch) is not hatched; a
			// solid fill is a style of its own.
			Solid = 6
		}

		// The EtpSuppressOutput property
		public static readonly DependencyProperty EtpSuppressOutputProperty = DependencyProperty.RegisterAttached("EtpSuppressOutput",
			typeof(Boolean), typeof(RenderingHints),
		new FrameworkPropertyMetadata(false/* default value*/));

		public static Boolean GetEtpSuppressOutput(DependencyObject target)
		{
			return (Boolean)target.GetValue(EtpSuppressOutputProperty);
		}

		public static void SetEtpSuppressOutput(DependencyObject target, Boolean value)
		{
			target.SetValue(EtpSuppressOutputProperty, value);
		}

		// The EtpHatchBrush property
		public static readonly DependencyProperty EtpHatchBrushProperty = DependencyProperty.
			RegisterAttached("EtpHatchBrush", typeof(EtpHatchStyle), typeof(RenderingHints),
			new FrameworkPropertyMetadata(EtpHatchStyle.NotHatched/* Default value */,
			new PropertyChangedCallback(OnEtpHatchBrushChanged)));

		public static EtpHatchStyle GetEtpHatchBrush(DependencyObject target)
		{
			return (EtpHatchStyle)target.GetValue(EtpHatchBrushProperty);
		}

		public static void SetEtpHatchBrush(DependencyObject target, EtpHatchStyle value)
		{
			target.SetValue(EtpHatchBrushProperty, value);
		}

		private static void OnEtpHatchBrushChanged(DependencyObject target,
			DependencyPropertyChangedEventArgs e)
		{
		}
	}
}
