/*
 * Renders a QR code report item as a WPF Drawing, at design time and at run time, and as a GDI+
 * bitmap. Settings live as named custom-property XML. GetCustomReportItemXml writes the defaults,
 * SetProperties parses them into instance fields at run time, and the nested designer class reads
 * and writes the same nodes in the designer. Every render path ends in CreateVisual. It builds the
 * symbology through CreateSymbology, measures it, offsets it according to PositionMode and draws
 * it clipped to the item. The run-time paths first marshal onto the application's dispatcher.
 * CreateSymbology also refreshes _designerValue, which CreateVisual reads only afterwards for the
 * designer preview.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.CommonCris.Resources;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using ActiproSoftware.Windows.Controls.BarCode;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace LormeNix.Reporting.CommonCris.Suite
{
	/// <summary>
	/// One object implements the engine's item, drawing and designer-resource interfaces, and its
	/// instance fields hold the parsed settings that every render path reads.
	/// </summary>
	public class QrCodeCri : ICustomReportItem, IDisposable, ICreateWPFDrawing, IDesignTimeWPFDrawing, ICriDesignerUiData
	{
		#region ICustomReportItem members

		public QrCodeCri()
			: base()
		{
		}

		/// <summary>
		/// Draws the code into the caller's bitmap in place; the work runs on the WPF dispatcher
		/// thread, see CreateRuntimeBitmap.
		/// </summary>
		public void DrawImage(System.Drawing.Bitmap bm)
		{
			CreateRuntimeBitmap(bm);
		}

		public void DrawDesignerImage(System.Drawing.Bitmap bm)
		{
			// For designer preview just make the bitmap solid AliceBlue
			using (Graphics g = Graphics.FromImage(bm))
				g.Clear(System.Drawing.Color.AliceBlue);
		}

		// Build initial Xml for CRI
		public string GetCustomReportItemXml()
		{
			// New items start as a 2.5cm square carrying all eight custom properties at their
			// default strings; these names must match the ones SetProperties and the designer
			// class look up.
			return CustomReportItemHelper.CreateCustomReportItemXmlWithSize(
				"2.5cm",
				"2.5cm",
				CustomReportItemHelper.CreateCustomPropertyXml(_valuePropertyName, _valueDefault),
				CustomReportItemHelper.CreateCustomPropertyXml(_symbologyVersionPropertyName, _symbologyVersionDefault),
				CustomReportItemHelper.CreateCustomPropertyXml(_encodingModePropertyName, _encodingModeDefault),
				CustomReportItemHelper.CreateCustomPropertyXml(_errorCorrectionLevelPropertyName, _errorCorrectionLevelDefault),
				CustomReportItemHelper.CreateCustomPropertyXml(_maskIndexPropertyName, _maskIndexDefault),
				CustomReportItemHelper.CreateCustomPropertyXml(_cellSizePropertyName, _cellSizeDefault),
				CustomReportItemHelper.CreateCustomPropertyXml(_allowLowercasePropertyName, _allowLowercaseDefault),
				CustomReportItemHelper.CreateCustomPropertyXml(_positionModePropertyName, _positionModeDefault)
				);
		}

		public bool IsDataRegion()
		{
			return false;
		}

		// Called at runtime after GetCustomReportItemXml to pass custom properies in
		public void SetProperties(IDictionary<string, object> parameters)
		{
			// Value and SymbologyVersion use the required lookup and the other six fall back to
			// their default strings. Enum.Parse throws for a name that is not a member, e.g.
			// "Version41", and Convert.ToInt32 throws for non-numeric text, so a bad setting fails
			// here rather than at render time.
			_value = CustomReportItemHelper.GetRequiredProperty(parameters, _valuePropertyName);
			_symbologyVersion = (SymbologyVersion)Enum.Parse(typeof(SymbologyVersion), CustomReportItemHelper.GetRequiredProperty(parameters, _symbologyVersionPropertyName));
			_encodingMode = (EncodingMode)Enum.Parse(typeof(EncodingMode), CustomReportItemHelper.GetOptionalProperty(parameters, _encodingModePropertyName, _encodingModeDefault));
			_errorCorrectionLevel = (ErrorCorrectionLevel)Enum.Parse(typeof(ErrorCorrectionLevel), CustomReportItemHelper.GetOptionalProperty(parameters, _errorCorrectionLevelPropertyName, _errorCorrectionLevelDefault));
			_maskIndex = (MaskIndex)Enum.Parse(typeof(MaskIndex), CustomReportItemHelper.GetOptionalProperty(parameters, _maskIndexPropertyName, _maskIndexDefault));
			_cellSize = Convert.ToInt32(CustomReportItemHelper.GetOptionalProperty(parameters, _cellSizePropertyName, _cellSizeDefault));
			_allowLowercase = Convert.ToBoolean(CustomReportItemHelper.GetOptionalProperty(parameters, _allowLowercasePropertyName, _allowLowercaseDefault));
			_positionMode = (PositionMode)Enum.Parse(typeof(PositionMode), CustomReportItemHelper.GetOptionalProperty(parameters, _positionModePropertyName, _positionModeDefault));
		}

		// Called at designer time to save user changes to Xml
		// If the Xml is any different from what was returned from GetCustomReportItemXml, the report will be modified 
		public void SetPropertiesInstance(XmlNode node, object inst)
		{
			// A null node is left untouched. Otherwise RemoveAll clears every existing child
			// first, and the eight properties are written back in a fixed order, so an inst of any
			// other type leaves the node empty.
			if (node != null)
			{
				node.RemoveAll();
				if (inst is QrCodeCriDesignerProperties d)
				{
					CustomReportItemHelper.CreateCustomPropertyNode(node, _valuePropertyName, d.Value);
					CustomReportItemHelper.CreateCustomPropertyNode(node, _symbologyVersionPropertyName, d.SymbologyVersion.ToString());
					CustomReportItemHelper.CreateCustomPropertyNode(node, _encodingModePropertyName, d.EncodingMode.ToString());
					CustomReportItemHelper.CreateCustomPropertyNode(node, _errorCorrectionLevelPropertyName, d.ErrorCorrectionLevel.ToString());
					CustomReportItemHelper.CreateCustomPropertyNode(node, _maskIndexPropertyName, d.MaskIndex.ToString());
					CustomReportItemHelper.CreateCustomPropertyNode(node, _cellSizePropertyName, d.CellSize.ToString());
					CustomReportItemHelper.CreateCustomPropertyNode(node, _allowLowercasePropertyName, d.AllowLowercase.ToString());
					CustomReportItemHelper.CreateCustomPropertyNode(node, _positionModePropertyName, d.PositionMode.ToString());
				}
			}
		}

		// Called at designer time to get the editable custom properties in a designer CRI PropertyBag
		public object GetPropertiesInstance(XmlNode node)
		{
			// The returned object reads its values from node now and writes each later edit
			// straight back into that same node.
			return new QrCodeCriDesignerProperties(node);
		}

		// Called at runtime to render CRI to WPF visual
		public Drawing CreateWPFDrawing(int width, int height, int resolution)
		{
			return CreateRuntimeDrawing(width, height, resolution);
		}

		#endregion ICustomReportItem members

		#region ICreateWPFDrawing members

		// Design time
		public Drawing CreateDesignTimeWPFDrawing(double width, double height)
		{
			// Passing true makes the symbol show the sample _designerValue instead of the bound
			// _value.
			var v = CreateVisual(width, height, true);
			return v.Drawing;
		}

		// Designer gallery
		public Drawing CreateGalleryImage(double width, double height)
		{
			// Builds a fixed sample symbol that ignores this instance's settings. The square is
			// height - 1 on each side, so width is unused, and the two-unit quiet zone sits on the
			// left and top only.
			var v = new DrawingVisual();
			var g = v.RenderOpen();
			var galleryImageSymbology = new QrCodeSymbology();
			galleryImageSymbology.Value = "VL+NA+RC";
			galleryImageSymbology.CellSize = 2;
			galleryImageSymbology.QuietZoneThickness = new Thickness(2, 2, 0, 0);
			galleryImageSymbology.Render(g, new Point(0, 0), new Size(height - 1, height - 1));
			g.Close();
			// Freezing makes the Drawing read-only, which lets WPF use it from threads other than
			// the one that built it.
			v.Drawing.Freeze();
			return v.Drawing;
		}

		#endregion ICreateWPFDrawing members

		#region IDisposable members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
		}

		#endregion IDisposable members

		#region Private implementation

		private Drawing CreateRuntimeDrawing(int width, int height, double resolution)
		{
			// Convert the rendering size (in dots) to DIPs, because that's the unit of WPF measurements.
			double wpfWidth = width * 96 / resolution;
			double wpfHeight = height * 96 / resolution;

			// Invoke blocks the caller until DoCreateDrawing has run on the application's
			// dispatcher thread at Send, the highest priority, because the WPF objects built in
			// CreateVisual belong to the thread that creates them. If Application.Current is null,
			// this line throws.
			return Application.Current.Dispatcher.Invoke(new CreateDrawingDelegate(DoCreateDrawing), System.Windows.Threading.DispatcherPriority.Send, wpfWidth, wpfHeight) as Drawing;
		}

		private Drawing DoCreateDrawing(double wpfWidth, double wpfHeight)
		{
			// Create a DrawingVisual from the custom drawing helper class and return the Drawing object associated with it
			var v = (DrawingVisual)CreateVisual(wpfWidth, wpfHeight, false);

			var d = v.Drawing;
			// Freeze is applied once, and the IsFrozen check skips it when the Drawing is already
			// frozen; a frozen result can be used by the thread that called Invoke.
			if (d != null && !d.IsFrozen)
			{
				d.Freeze();
			}

			return d;
		}

		private delegate Drawing CreateDrawingDelegate(double width, double height);

		// Create the CRI's bitmap, needed to produce images for Excel and XHtml formats
		private void CreateRuntimeBitmap(Bitmap bm)
		{
			// Uses the same dispatcher hand-off as CreateRuntimeDrawing; bm is drawn into on the
			// dispatcher thread while the caller waits.
			Application.Current.Dispatcher.Invoke(new CreateBitmapDelegate(DoCreateBitmap), System.Windows.Threading.DispatcherPriority.Send, bm);
		}

		private void DoCreateBitmap(Bitmap bm)
		{
			try
			{
				// The bitmap is cleared to white, then the visual is rasterised at the bitmap's
				// own pixel size and DPI and copied over it. An exception ends the drawing and is
				// not passed on, so bm keeps whatever had been drawn by then.
				using (Graphics g = Graphics.FromImage(bm))
				{
					g.Clear(System.Drawing.Color.White);
					// Example: a 200 px wide bitmap at 96 dpi gives 200 DIPs; the same bitmap at
					// 192 dpi gives 100.
					double wpfWidth = bm.Width * 96 / bm.HorizontalResolution;
					double wpfHeight = bm.Height * 96 / bm.VerticalResolution;
					var v = CreateVisual(wpfWidth, wpfHeight, false);
					using (var bmp = CustomReportItemHelper.ConvertVisualToGdiBitmap(v, bm.Width, bm.Height, bm.HorizontalResolution, bm.VerticalResolution))
						g.DrawImage(bmp, 0, 0, bm.Width, bm.Height);
				}
			}
			catch (Exception)
			{
			}
		}
		private delegate void CreateBitmapDelegate(Bitmap bm);

		// render the visual as same for runtime and design time
		private DrawingVisual CreateVisual(double wpfWidth, double wpfHeight, bool designerPreview)
		{
			// Everything drawn into g between RenderOpen and Close becomes v.Drawing. The finally
			// block closes g after both success and error, so the caller always gets a finished
			// visual.
			var v = new DrawingVisual();
			var g = v.RenderOpen();

			try
			{
				var wpfRectangle = new Rect(new Size(wpfWidth, wpfHeight));
				var clipGeometry = new RectangleGeometry(wpfRectangle);
				// The clip keeps a symbol that is larger than the item, or placed at a negative
				// offset, inside the wpfWidth by wpfHeight area; it is popped in finally.
				g.PushClip(clipGeometry);

				// CreateSymbology must run before the Value choice below, because it refreshes
				// _designerValue from the current encoding mode and lowercase setting.
				var symbology = CreateSymbology();
				if (designerPreview)
				{
					symbology.Value = _designerValue;
				}
				else
				{
					symbology.Value = _value;
				}
				// With no quiet zone the measured size covers just the cells, so the offsets below
				// set the code flush against the item's edges.
				symbology.QuietZoneThickness = new Thickness(0, 0, 0, 0);
				// Measuring against infinite space gives the natural size set by cell size,
				// version and data, so the symbol is never scaled to fit. If either dimension
				// exceeds the item, the code is drawn in red and the clip cuts off the overflow.
				var size = symbology.MeasureDesiredSize(new Size(double.PositiveInfinity, double.PositiveInfinity));
				if (size.Width > wpfWidth || size.Height > wpfHeight)
				{
					symbology.Foreground = System.Windows.Media.Brushes.Red;
				}
				symbology.Background = System.Windows.Media.Brushes.Transparent;

				// Work out horizontal
				double horizontal = 0.0;
				// Left-hand modes keep 0. Example: width 100 and symbol width 57 give (100 - 57) /
				// 2 = 21.5, which rounds to even as 22, and right-hand modes give 43. A symbol
				// wider than the item gets a negative offset.
				if (_positionMode == PositionMode.Centre ||
						_positionMode == PositionMode.TopCentre ||
						_positionMode == PositionMode.MiddleCentre ||
						_positionMode == PositionMode.BottomCentre)
				{
					horizontal = Math.Round((wpfWidth - size.Width) / 2, MidpointRounding.ToEven);
				}
				else if (_positionMode == PositionMode.TopRight ||
						_positionMode == PositionMode.MiddleRight ||
						_positionMode == PositionMode.BottomRight)
				{
					horizontal = Math.Round(wpfWidth - size.Width, MidpointRounding.ToEven);
				}

				// Work out vertical
				double vertical = 0.0;
				// Centre and MiddleCentre both centre on both axes. Top modes keep 0, and Bottom
				// modes line the symbol's bottom up with the item's, rounded the same way as
				// above.
				if (_positionMode == PositionMode.Centre ||
						_positionMode == PositionMode.MiddleLeft ||
						_positionMode == PositionMode.MiddleCentre ||
						_positionMode == PositionMode.MiddleRight)
				{
					vertical = Math.Round((wpfHeight - size.Height) / 2, MidpointRounding.ToEven);
				}
				else if (_positionMode == PositionMode.BottomLeft ||
						_positionMode == PositionMode.BottomCentre ||
						_positionMode == PositionMode.BottomRight)
				{
					vertical = Math.Round(wpfHeight - size.Height, MidpointRounding.ToEven);
				}

				// Renders at the measured size rather than the item size, so only the cell size
				// and the data decide how large the code appears.
				symbology.Render(g, new Point(horizontal, vertical), size);
			}
			catch (Exception exc)
			{
				// In case of error (like LKD0001392)
				FormattedText text = new FormattedText(
					exc.Message,
					System.Globalization.CultureInfo.CurrentCulture,
					System.Windows.FlowDirection.LeftToRight,
					new Typeface(
						new System.Windows.Media.FontFamily("Arial"),
						System.Windows.FontStyles.Normal,
						System.Windows.FontWeights.Normal,
						System.Windows.FontStretches.Normal),
					12,
					System.Windows.Media.Brushes.Black,
					WpfHelper.PagePixelsPerDip
				);
				// On any render error, the exception message is drawn in black Arial at size 12
				// from the top-left corner in place of the code, wrapped to the item width and
				// still clipped.
				text.TextAlignment = System.Windows.TextAlignment.Left;
				text.MaxTextWidth = wpfWidth;
				g.DrawText(text, new Point(0, 0));
			}
			finally
			{
				// Pop undoes the PushClip above, and Close then finishes v.Drawing.
				g.Pop();
				g.Close();
			}
			return v;
		}

		/// <summary>
		/// Defaults are kept as strings because they serve both new items' XML and
		/// optional-property fallbacks. The enum defaults are member names, so Enum.Parse reads
		/// them back.
		/// </summary>
		private static readonly string _valueDefault = "Abc-123";
		private static readonly string _cellSizeDefault = "3";
		private static readonly string _symbologyVersionDefault = QrCodeCri.SymbologyVersion.Auto.ToString();
		private static readonly string _maskIndexDefault = QrCodeCri.MaskIndex.Auto.ToString();
		private static readonly string _encodingModeDefault = QrCodeCri.EncodingMode.Auto.ToString();
		private static readonly string _errorCorrectionLevelDefault = QrCodeCri.ErrorCorrectionLevel.L.ToString();
		private static readonly string _allowLowercaseDefault = false.ToString();
		private static readonly string _positionModeDefault = QrCodeCri.PositionMode.Centre.ToString();

		/// <summary>
		/// Copies this instance's fields into a fresh library symbology. Settings left at Auto are
		/// not assigned, so the library's own choice applies. The other settings are cast by
		/// numeric value, e.g. Version40 passes 39. Error correction has no Auto member and is
		/// always set.
		/// </summary>
		private ActiproSoftware.Windows.Controls.BarCode.QrCodeSymbology CreateSymbology()
		{
			var symbology = new ActiproSoftware.Windows.Controls.BarCode.QrCodeSymbology();

			// If encoding mode is numeric only numerics can be used
			if (_encodingMode == EncodingMode.Numeric)
			{
				// As a side effect, picks a designer sample that suits the mode: digits only for
				// Numeric, mixed case only when lowercase is allowed or the mode is Binary, and
				// upper case otherwise.
				_designerValue = "1234567890";
			}
			else
			{
				if (_allowLowercase || _encodingMode == EncodingMode.Binary)
				{
					_designerValue = "Abc-123";
				}
				else
				{
					_designerValue = "ABC-123";
				}
			}

			symbology.CellSize = _cellSize;
			symbology.AllowLowercase = _allowLowercase;
			if (_encodingMode != EncodingMode.Auto)
			{
				symbology.EncodingMode = (QrEncodingMode)_encodingMode;
			}
			if (_symbologyVersion != SymbologyVersion.Auto)
			{
				symbology.Version = (QrVersion)_symbologyVersion;
			}
			if (_maskIndex != MaskIndex.Auto)
			{
				// Turns the enum into a nullable int, e.g. Mask101 becomes 5.
				symbology.MaskIndex = (int?)(int)_maskIndex;
			}
			symbology.ErrorCorrectionLevel = (QrErrorCorrectionLevel)_errorCorrectionLevel;

			return symbology;
		}

		#endregion Private members

		#region Private members

		/// <summary>
		/// Only SetProperties assigns _value, so it stays null until then.
		/// </summary>
		private string _value;

		private string _designerValue;
		/// <summary>
		/// Fields without an initializer start at their enum's zero member. Before SetProperties
		/// runs, _encodingMode is therefore Numeric, _symbologyVersion is Version1, _maskIndex is
		/// Mask000 and _cellSize is 0, not the Auto and 3 defaults.
		/// </summary>
		private EncodingMode _encodingMode;
		private ErrorCorrectionLevel _errorCorrectionLevel = ErrorCorrectionLevel.L;
		private SymbologyVersion _symbologyVersion;
		private MaskIndex _maskIndex;
		private int _cellSize;
		private bool _allowLowercase = false;
		private QrCodeCri.PositionMode _positionMode = QrCodeCri.PositionMode.Centre;

		#endregion Private members

		#region ICriDesignerProperties

		// Data structure with Cri properties in the format the CRI dialog wants to consume them
		private class QrCodeCriDesignerProperties
		{
			private string _value;
			private SymbologyVersion _symbologyVersion;
			private EncodingMode _encodingMode;
			private ErrorCorrectionLevel _errorCorrectionLevel;
			private MaskIndex _maskIndex;
			private int _cellSize;
			private bool _allowLowercase;
			private QrCodeCri.PositionMode _positionMode;

			/// <summary>
			/// The node this object was read from; each setter writes through to it, so the XML and
			/// the fields stay in step.
			/// </summary>
			private readonly XmlNode _customPropertiesNode;

			internal QrCodeCriDesignerProperties(XmlNode customPropertiesNode)
			{
				this._customPropertiesNode = customPropertiesNode;
				// Only CustomProperty children are read, and unknown property names are skipped. A
				// property missing from the XML keeps its field's zero value, e.g. CellSize 0 or
				// PositionMode Centre, rather than its default string.
				foreach (XmlNode typePropertyNode in customPropertiesNode.ChildNodes)
				{
					if (typePropertyNode.Name == "CustomProperty")
					{
						var propertyName = CustomReportItemHelper.GetCustomPropertyName(typePropertyNode);
						if (propertyName == _valuePropertyName)
						{
							_value = CustomReportItemHelper.GetCustomPropertyValue(typePropertyNode, _valueDefault);
						}
						else if (propertyName == _symbologyVersionPropertyName)
						{
							_symbologyVersion = (SymbologyVersion)Enum.Parse(typeof(SymbologyVersion), CustomReportItemHelper.GetCustomPropertyValue(typePropertyNode, _symbologyVersionDefault));
						}
						else if (propertyName == _encodingModePropertyName)
						{
							_encodingMode = (EncodingMode)Enum.Parse(typeof(EncodingMode), CustomReportItemHelper.GetCustomPropertyValue(typePropertyNode, _encodingModeDefault));
						}
						else if (propertyName == _errorCorrectionLevelPropertyName)
						{
							_errorCorrectionLevel = (ErrorCorrectionLevel)Enum.Parse(typeof(ErrorCorrectionLevel), CustomReportItemHelper.GetCustomPropertyValue(typePropertyNode, _errorCorrectionLevelDefault));
						}
						else if (propertyName == _maskIndexPropertyName)
						{
							_maskIndex = (MaskIndex)Enum.Parse(typeof(MaskIndex), CustomReportItemHelper.GetCustomPropertyValue(typePropertyNode, _maskIndexDefault));
						}
						else if (propertyName == _cellSizePropertyName)
						{
							_cellSize = Convert.ToInt32(CustomReportItemHelper.GetCustomPropertyValue(typePropertyNode, _cellSizeDefault));
						}
						else if (propertyName == _allowLowercasePropertyName)
						{
							_allowLowercase = Convert.ToBoolean(CustomReportItemHelper.GetCustomPropertyValue(typePropertyNode, _allowLowercaseDefault));
						}
						else if (propertyName == _positionModePropertyName)
						{
							_positionMode = (PositionMode)Enum.Parse(typeof(PositionMode), CustomReportItemHelper.GetCustomPropertyValue(typePropertyNode, _positionModeDefault));
						}
					}
				}
			}

			public string Value
			{
				get
				{
					return _value;
				}
				set
				{
					_value = value;
					// Each setter stores the new value and then updates the matching property
					// node, creating that node if it is not there.
					CustomReportItemHelper.UpdateOrCreateCustomPropertyNode(_customPropertiesNode, _valuePropertyName, _value);
				}
			}

			public SymbologyVersion SymbologyVersion
			{
				get
				{
					return _symbologyVersion;
				}
				set
				{
					_symbologyVersion = value;
					CustomReportItemHelper.UpdateOrCreateCustomPropertyNode(_customPropertiesNode, _symbologyVersionPropertyName, _symbologyVersion.ToString());
				}
			}

			public EncodingMode EncodingMode
			{
				get
				{
					return _encodingMode;
				}
				set
				{
					_encodingMode = value;
					CustomReportItemHelper.UpdateOrCreateCustomPropertyNode(_customPropertiesNode, _encodingModePropertyName, _encodingMode.ToString());
				}
			}

			public ErrorCorrectionLevel ErrorCorrectionLevel
			{
				get
				{
					return _errorCorrectionLevel;
				}
				set
				{
					_errorCorrectionLevel = value;
					CustomReportItemHelper.UpdateOrCreateCustomPropertyNode(_customPropertiesNode, _errorCorrectionLevelPropertyName, _errorCorrectionLevel.ToString());
				}
			}

			public MaskIndex MaskIndex
			{
				get
				{
					return _maskIndex;
				}
				set
				{
					_maskIndex = value;
					CustomReportItemHelper.UpdateOrCreateCustomPropertyNode(_customPropertiesNode, _maskIndexPropertyName, _maskIndex.ToString());
				}
			}

			public int CellSize
			{
				get
				{
					return _cellSize;
				}
				set
				{
					_cellSize = value;
					CustomReportItemHelper.UpdateOrCreateCustomPropertyNode(_customPropertiesNode, _cellSizePropertyName, _cellSize.ToString());
				}
			}

			public bool AllowLowercase
			{
				get
				{
					return _allowLowercase;
				}
				set
				{
					_allowLowercase = value;
					CustomReportItemHelper.UpdateOrCreateCustomPropertyNode(_customPropertiesNode, _allowLowercasePropertyName, _allowLowercase.ToString());
				}
			}

			public QrCodeCri.PositionMode PositionMode
			{
				get
				{
					return _positionMode;
				}
				set
				{
					_positionMode = value;
					CustomReportItemHelper.UpdateOrCreateCustomPropertyNode(_customPropertiesNode, _positionModePropertyName, _positionMode.ToString());
				}
			}
		}

		#endregion ICriDesignerProperties

		#region ICriDesignerResources

		/// <summary>
		/// These names are the keys stored in report XML and used to build resource keys. Renaming
		/// one means existing XML no longer matches what SetProperties and the designer class look
		/// up.
		/// </summary>
		private const string _criTypeName = "QRCodeCri";
		private const string _propertyCategoryName = "QRCode";
		private const string _valuePropertyName = "Value";
		private const string _cellSizePropertyName = "CellSize";
		private const string _symbologyVersionPropertyName = "SymbologyVersion";
		private const string _encodingModePropertyName = "EncodingMode";
		private const string _errorCorrectionLevelPropertyName = "ErrorCorrectionLevel";
		private const string _allowLowercasePropertyName = "AllowLowercase";
		private const string _positionModePropertyName = "PositionMode";
		private const string _maskIndexPropertyName = "MaskIndex";

		/// <summary>
		/// Auto = -1 is never handed to the library. The other members count up from 0, and the
		/// cast in CreateSymbology passes that number on unchanged.
		/// </summary>
		private enum SymbologyVersion
		{
			Auto = -1,
			Version1 = 0,
			Version2 = 1,
			Version3 = 2,
			Version4 = 3,
			Version5 = 4,
			Version6 = 5,
			Version7 = 6,
			Version8 = 7,
			Version9 = 8,
			Version10 = 9,
			Version11 = 10,
			Version12 = 11,
			Version13 = 12,
			Version14 = 13,
			Version15 = 14,
			Version16 = 15,
			Version17 = 16,
			Version18 = 17,
			Version19 = 18,
			Version20 = 19,
			Version21 = 20,
			Version22 = 21,
			Version23 = 22,
			Version24 = 23,
			Version25 = 24,
			Version26 = 25,
			Version27 = 26,
			Version28 = 27,
			Version29 = 28,
			Version30 = 29,
			Version31 = 30,
			Version32 = 31,
			Version33 = 32,
			Version34 = 33,
			Version35 = 34,
			Version36 = 35,
			Version37 = 36,
			Version38 = 37,
			Version39 = 38,
			Version40 = 39,
		};
		/// <summary>
		/// Auto = -1 is skipped in CreateSymbology; the mask members run from 0 to 7, and the cast
		/// to int? hands that number to the library.
		/// </summary>
		private enum MaskIndex
		{
			Auto = -1,
			Mask000 = 0,
			Mask001 = 1,
			Mask010 = 2,
			Mask011 = 3,
			Mask100 = 4,
			Mask101 = 5,
			Mask110 = 6,
			Mask111 = 7,

		};

		/// <summary>
		/// CreateSymbology tests Numeric and Binary to pick the designer sample, and Auto leaves
		/// the mode to the library.
		/// </summary>
		private enum EncodingMode
		{
			Auto = -1,
			Numeric = 0,
			Alphanumeric = 1,
			Binary = 2,
			Kanji = 3,
		}

		/// <summary>
		/// There is no Auto member, so some level is always set; L is both the field initializer
		/// and the default string.
		/// </summary>
		private enum ErrorCorrectionLevel
		{
			L = 0,
			M = 1,
			Q = 2,
			H = 3,
		}

		/// <summary>
		/// The members have no explicit values, so Centre is 0, which is also what an unset field
		/// or a missing XML property yields.
		/// </summary>
		private enum PositionMode
		{
			Centre,
			TopLeft,
			TopCentre,
			TopRight,
			MiddleLeft,
			MiddleCentre,
			MiddleRight,
			BottomLeft,
			BottomCentre,
			BottomRight
		};


		#region ICriDesiignerResources members

		public string GalleryName()
		{
			return CommonCriResourceHelper.GetResourceString(CustomReportItemHelper.MakeGalleryNameResourceKey(_criTypeName));
		}
		public string GalleryDescription()
		{
			return CommonCriResourceHelper.GetResourceString(CustomReportItemHelper.MakePropertyDescriptionResourceKey(_criTypeName));
		}

		public System.Windows.Media.Drawing GalleryImage(double width, double height)
		{
			return CreateGalleryImage(width, height);
		}

		public string PropertyCategory(string propertyName)
		{
			// Every property gets the same category text, built from the type name and the single
			// QRCode category; propertyName is not part of the key.
			return CommonCriResourceHelper.GetResourceString(CustomReportItemHelper.MakePropertyCategoryResourceKey(_criTypeName, _propertyCategoryName));

		}
		public string PropertyDisplayName(string propertyName)
		{
			return CommonCriResourceHelper.GetResourceString(CustomReportItemHelper.MakePropertyNameResourceKey(_criTypeName, propertyName));
		}
		public string PropertyDescription(string propertyName)
		{
			return CommonCriResourceHelper.GetResourceString(CustomReportItemHelper.MakePropertyDescriptionResourceKey(_criTypeName, propertyName));
		}

		public IDictionary<string, string> PropertyEnumNames(Type enumType)
		{
			// Non-enum types return null. Keys are the member names as Enum.GetNames gives them,
			// each once, so Add cannot meet a duplicate. PositionMode text comes from a key
			// without the QRCodeCri type name, while the other enums use keys qualified with it.
			if (enumType.IsEnum == false)
			{
				return null;
			}
			string enumName = enumType.Name;
			bool isPosition = enumName == typeof(PositionMode).Name;
			Dictionary<string, string> h = new Dictionary<string, string>();
			foreach (string enumValue in Enum.GetNames(enumType))
			{
				if (isPosition)
				{
					h.Add(enumValue, CommonCriResourceHelper.GetResourceString(CustomReportItemHelper.MakeEnumNameResourceKey(enumName, enumValue)));
				}
				else
				{
					h.Add(enumValue, CommonCriResourceHelper.GetResourceString(CustomReportItemHelper.MakeEnumNameResourceKey(_criTypeName, enumName, enumValue)));
				}
			}
			return h;
		}
		#endregion IDesignerResources members

		#endregion ICriDesignerResources
	}
}
