using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.FrameImage;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Helper.ReportEngine;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ViewModel.FrameImage;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace LormeNix.Reporting.CommonCris.Suite
{
	/// <summary>
	/// Custom report item that shows a frame image.
	/// </summary>
	public class FrameViewCri : BaseCri, IConfigurableCri, IActiproInteractiveCri, IInteractiveCri
	{
		#region Fields

		private const string _viewportTag = "ViewportDefinition";

		private const string _frameDataTag = "FrameData";

		private const string _resourcePrefix = "FrameViewCri";

		private const string _categoryKey = "Parameters";

		protected const string _frameImageCategoryKey = "FrameImage";

		private ICriStateSource _stateSource;

		#endregion


		#region Constructors/Destructor

		/// <summary>
		/// Initializes <see cref="FrameViewCri"/>.
		/// </summary>
		public FrameViewCri()
		{
		}

		#endregion


		/// <summary>
		/// Retrieves the selection that describes the inputs to the drawing.
		/// </summary>
		/// <returns>the instance of DiagramSelection.</returns>
		private DiagramSelection GetSelection()
		{
			IFrameDimensionInfo frame = null;

			object obj;

			// A missing FrameData entry throws, but an entry that is not an IFrameDimensionInfo,
			// or is null, leaves frame null and the selection is still built.
			if (this.RuntimeProperties.TryGetValue(_frameDataTag, out obj))
			{
				frame = obj as IFrameDimensionInfo;
			}
			else
			{
				throw this.CreateBadParameterException(_frameDataTag);
			}

			var diagramSelection = new DiagramSelection(DiagramFocus.None, frame);
			return diagramSelection;
		}


		/// <summary>
		/// Gets the viewport identifier.
		/// </summary>
		/// <returns>the requested identifier</returns>
		private Guid GetViewportId()
		{
			Guid entityId;
			if (BaseCri.TryGetParameter(this.RuntimeProperties, _viewportTag, out entityId))
			{
				return entityId;
			}

			// Thrown both when the entry is absent and when TryGetParameter cannot read it as a
			// Guid; callers in Draw and CreateUI let this propagate.
			throw this.CreateBadParameterException(_viewportTag);
		}


		/// <summary>
		/// Attempts to retrieve the configured viewport.
		/// </summary>
		/// <returns>the requested instance</returns>
		private ViewportDefinition GetViewport()
		{
			SettingEntity viewport;
			// GetViewportId runs first, so a missing viewport parameter fails with the
			// bad-parameter exception before the settings lookup is tried.
			if (FrameImageSettingsManager.FrameImageSettings.TryGetEntity(typeof(ViewportDefinition), GetViewportId(), out viewport))
			{
				return (ViewportDefinition)viewport;
			}

			// Reached when the Guid is present but names no viewport in the current frame image
			// settings, for example after that viewport was removed.
			throw new ArgumentException(ReportingResourceHelper.GetResourceString(_resourcePrefix + "_InvalidViewport"));
		}

		/// <summary>
		/// Returns null when no state source is attached or nothing is stored for this frame file
		/// and viewport, so the drawing falls back to its default layout.
		/// </summary>
		private string GetSavedState(DiagramSelection selection, Guid viewportId)
		{
			string state, stateKey;
			if (_stateSource != null)
			{
				// The key must match the one SaveDrawingState builds, or edits saved in the editor
				// are never found again here.
				stateKey = InteractionHelper.CreateInteractiveDrawingKey(selection, viewportId);
				// Only state from the current execution session is looked up, so in-place edits do
				// not carry over into a later session.
				if (this._stateSource.TryQueryState(stateKey, CriStateScope.ExecutionSessionOnly, out state))
				{
					return state;
				}
			}

			return null;
		}


		/// <summary>
		/// Converts a size in WPF units to points the way an RDL would round it.
		/// </summary>
		/// <param name="sizeInWpfUnits">the size in WPF units</param>
		/// <returns>the size in points</returns>
		private static double ConvertRdlCompatabilitySizeToPoints(double sizeInWpfUnits)
		{
			//the RDL keeps sizes in hundredths of a millimeter
			var hundredthsOfMillimeter = (int)(sizeInWpfUnits * 25.4 * 100.0 / 96.0 + 0.5);
			// The result is rounded to the nearest point, so a frame of 96 WPF units
			// gives 2540 hundredths of a millimetre and 72.27 rounds to 72 points.
			return Math.Round(hundredthsOfMillimeter * 72.27 / 2540.0, MidpointRounding.ToEven);
		}

		#region BaseCri

		/// <summary>
		/// Gets the resource key for the gallery name.
		/// </summary>
		/// <value>the requested key</value>
		public override string GalleryNameResourceKey
		{
			get { return _resourcePrefix + "_GalleryName"; }
		}


		/// <summary>
		/// Gets the resource key for the gallery description.
		/// </summary>
		/// <value>the requested key</value>
		public override string GalleryDescriptionResourceKey
		{
			get { return _resourcePrefix + "_GalleryDescription"; }
		}


		/// <summary>
		/// Gets the prefix for the property resource keys.
		/// </summary>
		/// <value>the required value</value>
		public override string PropertyResourceKeyPrefix
		{
			get { return _resourcePrefix; }
		}


		/// <summary>
		/// Creates the properties with design time values.
		/// </summary>
		/// <returns>the requested instance</returns>
		protected override BaseCriProperties CreateDesignProperties()
		{
			var properties = new FrameViewProperties();

			var imageSettings = FrameImageSettingsManager.FrameImageSettings;
			if (imageSettings != null)
			{
				// Only the first configured viewport is taken as the design default; with no
				// viewports the Guid stays empty and GetViewport later throws.
				foreach (ViewportDefinition definition in imageSettings.Viewports)
				{
					properties.ViewportDefinition = definition.Id;
					break;
				}
			}

			return properties;
		}


		/// <summary>
		/// Draws the properties generated according to the report parameters into the provided visual component.
		/// </summary>
		/// <param name="width">the width for the drawing</param>
		/// <param name="height">the height for the drawing</param>
		/// <param name="properties">properties of this component according to report parameters</param>
		/// <param name="units">the service to use for conversions</param>
		/// <returns>the requested drawing</returns>
		protected override Drawing Draw(double width, double height, IDictionary<string, object> properties, ICriUnitsService units)
		{
			var selection = GetSelection();
			var viewportId = GetViewportId();
			var state = GetSavedState(selection, viewportId);

			// The selection, viewport Id and state must be the same ones CreateUI uses, so the
			// printed image matches what was edited in place.
			var result = FrameImageDrawing.DrawInteractiveDrawing(selection, viewportId, base.UnitsService, state, FrameImageSettingsManager.FrameImageSettings);

			var viewport = GetViewport();
			var viewW = viewport.WidthInWpfUnits;
			var viewH = viewport.HeightInWpfUnits;

			//center the existing drawing in a new drawing with the new size
			if (viewW < width || viewH < height)
			{
				var finalResult = new DrawingGroup();
				using (var dc = finalResult.Append())
				{
					// The transparent rectangle makes the group's bounds cover the full item, so
					// the offset below is kept when the drawing is placed.
					dc.DrawRectangle(Brushes.Transparent, null, new Rect(0, 0, width, height));
					dc.PushTransform(new TranslateTransform((width - viewW) / 2.0, (height - viewH) / 2.0));
					dc.DrawDrawing(result);
					dc.Pop();
				}
				// Frozen so the drawing can be shared across threads and is not changed after it
				// is returned.
				finalResult.Freeze();
				result = finalResult;
			}
			
			return result;
		}


		/// <summary>
		/// Draws the component with dummy content as a design time image.
		/// </summary>
		/// <param name="width">the required width</param>
		/// <param name="height">the required height</param>
		/// <param name="isGalleryImage">Indicates whether the requested image is for the gallery.</param>
		/// <returns>the requested drawing</returns>
		protected override Drawing DrawDesignTimeImage(double width, double height, bool isGalleryImage)
		{
			var result = new DrawingGroup();
			using (var dc = result.Append())
			{
				//default sizes used for the gallery image and when no viewport is configured
				var frameW = width * 0.925;
				var frameH = height * 0.925;
				var textW = width * 0.9;
				var textH = height * 0.9;
				var borderThickness = 0.7;
				var lineThick = 0.2;

				var textBrush = Brushes.Black;
				string sizeText = null;
				//if not gallery image then there may be a lot more information available
				if (!isGalleryImage)
				{
					borderThickness = 1.5;
					lineThick = 0.7;

					Guid entityId;

					SettingEntity viewport;
					// If the parameter or the viewport entity is missing, the gallery-size
					// defaults stay in place and no size text is shown, instead of throwing as
					// Draw does.
					if (BaseCri.TryGetParameter(this.RuntimeProperties, _viewportTag, out entityId) &&
						FrameImageSettingsManager.FrameImageSettings.TryGetEntity(typeof(ViewportDefinition), entityId, out viewport))
					{
						var config = (ViewportDefinition)viewport;

						//adjust sizes to the configured viewport
						frameW = config.WidthInWpfUnits;
						frameH = config.HeightInWpfUnits;
						textW = frameW * 0.9;
						textH = frameH * 0.9;

						var sizeTextFormat = ReportingResourceHelper.GetResourceString(_resourcePrefix + "_DesignTimeSize_TextFormat");

						//the design time image uses points which are get by confirming to what would happen in an RDL
						var textWidth = ConvertRdlCompatabilitySizeToPoints(frameW);
						var textHeight = ConvertRdlCompatabilitySizeToPoints(frameH);
						sizeText = string.Format(CultureInfo.CurrentUICulture, sizeTextFormat, textWidth, textHeight);
						// A red border warns the designer that the viewport will not fit in the
						// item's current size.
						if(frameW > width || frameH > height)
						{
							//the frame requested exceeds the space available
							textBrush = Brushes.Red;
						}
					}
				}

				//bounds for the placeholder frame
				var frameBounds = new LormeNix.Reporting.Utilities.MathHelper.Rectangle(
					Math.Max(0, (width - textW) / 2.0),
					Math.Max(0, (height - textH) / 2.0),
					textW,
					textH);
				// Clipping to the item keeps a viewport larger than the item from drawing outside
				// it; the matching Pop is at the end of the block.
				dc.PushClip(new RectangleGeometry(new Rect(0, 0, width, height)));


				var bounds = new Rect(
					Math.Max(0, (width - frameW) / 2.0),
					Math.Max(0, (height - frameH) / 2.0),
					frameW,
					frameH);

				var textPen = new Pen(Brushes.Black, lineThick);
				var borderPen = new Pen(textBrush, borderThickness);
				textPen.Freeze();
				borderPen.Freeze();

				//watch for when the width/height are not actually usable (like if just for the gallery)
				dc.DrawRectangle(Brushes.Transparent, null, new Rect(0, 0, width, height));

				//frame
				PlaceHolderImageHelper.DrawFink(dc, frameBounds,
					PlaceHolderImageHelper.WoodBrush, textPen, PlaceHolderImageHelper.PlateFill, PlaceHolderImageHelper.PlateLine);

				//draw corners
				var sizeForLines = Math.Min(bounds.Width, bounds.Height) * 0.2;
				var vPoints = new Vector(0, sizeForLines);
				var hPoints = new Vector(sizeForLines, 0);

				// The corner lines are inset by the border thickness only when size text is shown,
				// so the thicker design border stays inside the frame.
				if (sizeText != null)
				{
					bounds.X += borderThickness;
					bounds.Y += borderThickness;
					bounds.Width -= borderThickness * 2;
					bounds.Height -= borderThickness * 2;
				}

				//top left
				dc.DrawLine(borderPen, bounds.TopLeft, bounds.TopLeft + hPoints);
				dc.DrawLine(borderPen, bounds.TopLeft, bounds.TopLeft + vPoints);
				//top right
				dc.DrawLine(borderPen, bounds.TopRight, bounds.TopRight - hPoints);
				dc.DrawLine(borderPen, bounds.TopRight, bounds.TopRight + vPoints);
				//bottom left
				dc.DrawLine(borderPen, bounds.BottomLeft, bounds.BottomLeft + hPoints);
				dc.DrawLine(borderPen, bounds.BottomLeft, bounds.BottomLeft - vPoints);
				//bottom right
				dc.DrawLine(borderPen, bounds.BottomRight, bounds.BottomRight - hPoints);
				dc.DrawLine(borderPen, bounds.BottomRight, bounds.BottomRight - vPoints);

				//sizeText if known
				if (!string.IsNullOrWhiteSpace(sizeText))
				{
					// 16 multiplied by 4/3 turns 16 points into WPF units, about 21.3 units at 96
					// per inch.
					var formattedSizeText = new FormattedText(sizeText, CultureInfo.CurrentUICulture, System.Windows.FlowDirection.LeftToRight, new Typeface("Arial"), 16 * (4.0 / 3.0), textBrush, WpfHelper.ScreenPixelsPerDip);
					formattedSizeText.MaxTextWidth = bounds.Width;
					dc.DrawText(formattedSizeText, bounds.TopLeft);
				}

				dc.Pop();
			}
			result.Freeze();

			return result;
		}


		#endregion


		#region IConfigurableCri

		/// <summary>
		/// Invoked when the configuration UX for the instance is requested.
		/// </summary>
		/// <param name="owner">the window that should be considered the owner</param>
		public void ShowConfiguration(Window owner)
		{
			InteractionHelper.DisplayFrameConfiguration(owner);
		}


		#endregion


		#region IActiproInteractiveCri

		public ICriStateSource StateSource
		{
			get { return this._stateSource; }
			set { this._stateSource = value; }
		}


		public FrameworkElement CreateUI(Size extents, IEnumerable<ActiproSoftware.Windows.Controls.Ribbon.Controls.Group> reportingControls, out IEnumerable<ActiproSoftware.Windows.Controls.Ribbon.Controls.Tab> contextRibbonTabs)
		{
			var selection = GetSelection();
			var viewportId = GetViewportId();
			var state = GetSavedState(selection, viewportId);

			var drawing = FrameImageDrawing.CreateInteractiveDrawing(selection, viewportId, base.UnitsService, state, FrameImageSettingsManager.FrameImageSettings);
			return InteractionHelper.CreateDrawingEditor(GetViewport(), drawing, reportingControls, out contextRibbonTabs);
		}


		public void SaveState(FrameworkElement ui)
		{
			if (this._stateSource != null)
			{
				InteractionHelper.SaveDrawingState(ui, this._stateSource);
			}
		}

		#endregion


		/// <summary>
		/// Contains the properties for the report item.
		/// </summary>
		private class FrameViewProperties : BaseCriProperties
		{
			#region Fields

			private Guid _viewportDefinitionId;

			private IFrameDimensionInfo _frameData;

			#endregion


			#region Properties

			/// <summary>
			/// Gets the viewport definition.
			/// </summary>
			[TypeConverter(typeof(ViewportDefinitionConverter))]
			public Guid ViewportDefinition
			{
				get { return _viewportDefinitionId; }
				set { _viewportDefinitionId = value; }
			}


			/// <summary>
			/// Gets the frame.
			/// </summary>
			public IFrameDimensionInfo FrameData
			{
				get { return _frameData; }
				set { _frameData = value; }
			}

			#endregion



			#region BaseCriProperties

			/// <summary>
			/// Gets property values.
			/// </summary>
			/// <param name="valuesToUpdate">dictionary to receive the updated properties</param>
			public override void GetValues(IDictionary<string, object> valuesToUpdate)
			{
				valuesToUpdate[_viewportTag] = _viewportDefinitionId;

				valuesToUpdate[_frameDataTag] = _frameData;
			}


			/// <summary>
			/// Sets property values.
			/// </summary>
			/// <param name="updatedValues">properties to update</param>
			public override void SetValues(IDictionary<string, object> updatedValues)
			{
				object value;
				if (updatedValues.TryGetValue(_viewportTag, out value))
				{
					if (value == null)
					{
						_viewportDefinitionId = Guid.Empty;
					}
					else
					{
						// Convert.ChangeType throws when the value cannot be turned into a Guid; a
						// null value clears the viewport to Guid.Empty.
						_viewportDefinitionId = (Guid)Convert.ChangeType(value, typeof(Guid));
					}
				}

				if (updatedValues.TryGetValue(_frameDataTag, out value))
				{
					// A value that is not an IFrameDimensionInfo is stored as null, not rejected.
					_frameData = value as IFrameDimensionInfo;
				}
			}

			#endregion
		}
	}
}
