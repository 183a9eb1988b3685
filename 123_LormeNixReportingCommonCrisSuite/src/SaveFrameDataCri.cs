/*
 * Appends one frame-dimension record to an XML file when the report runs, and draws a placeholder
 * picture of a drum, a stack of finks and an arrow for design time and render time. DoProcess
 * reads its path, append flag and frame object from RuntimeProperties through ResolveParamters,
 * loads or creates a FrameInfoCollection, adds the frame and writes the whole collection back.
 * Draw and DrawDesignTimeImage both pass through CreateStaticDrawing, which records
 * DrawStaticImage into a frozen drawing. The static brushes and pens are built once by the static
 * constructor and shared by every drawing. The nested properties class moves the three values to
 * and from a dictionary under the same tags that ResolveParamters reads.
 */
using System;
using System.Windows;
using System.Windows.Media;
using LormeNix.Reporting.CommonCris;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.CommonCris.Suite
{
    public class SaveFrameDataCri : BaseCri, IProcessOnlyCri
    {
		#region Resource Names

		public override string GalleryNameResourceKey => "SaveFrameData_GalleryDisplayName";
		public override string GalleryDescriptionResourceKey => "SaveFrameData_GalleryDescription";
		public override string PropertyResourceKeyPrefix => _resourcePrefix;
		#endregion

		#region Private Fields
		/// <summary>
		/// These tags are the dictionary keys used both by ResolveParamters and by the nested
		/// properties class, so renaming one breaks the link between design-time values and runtime
		/// values.
		/// </summary>
		private const string _filePathTag = "FilePath";
		private const string _isAppendingTag = "IsAppending";
		private const string _frameDataTag = "FrameData";
		private const string _resourcePrefix = "SaveFrameData";
		/// <summary>
		/// Builds the shared brushes and pens once per type. Freezing makes them immutable, so
		/// static drawing code can reuse them without copying.
		/// </summary>
		static SaveFrameDataCri()
		{
			Color goldenrodColor = Colors.Goldenrod;
			Color lightGoldenrodYellowColor = Colors.LightGoldenrodYellow;

			// With the default StartPoint of (0,0), the EndPoint of (1,0) makes the gradient run
			// horizontally. It goes dark, then light at 0.3, then dark again, which gives the drum
			// body a highlight to the left of centre.
			LinearGradientBrush drumBodyBrush = new LinearGradientBrush()
			{
				GradientStops =
				{
					new GradientStop(goldenrodColor, 0.0),
					new GradientStop(lightGoldenrodYellowColor, 0.3),
					new GradientStop(goldenrodColor, 1.0)
				},

				EndPoint = new Point(1.0, 0.0)
			};
			drumBodyBrush.Freeze();
			_drumBodyBrush = drumBodyBrush;

			RadialGradientBrush drumTopBrush = new RadialGradientBrush(lightGoldenrodYellowColor, goldenrodColor)
			{
				Center = new Point(0.3, 0.6)
			};
			drumTopBrush.Freeze();
			_drumTopBrush = drumTopBrush;
			_arrowBrush = Brushes.Green;
			// The 3.0 outline is for the normal image and the thinner 1.5 outline is for the small
			// gallery image.
			_arrowOutline = new Pen(Brushes.DarkGreen, 3.0);
			_arrowGalleryOutline = new Pen(Brushes.DarkGreen, 1.5);

			_arrowBrush.Freeze();
			_arrowOutline.Freeze();
			_arrowGalleryOutline.Freeze();
		}

		private static System.Windows.Media.Brush _drumTopBrush;
        private static System.Windows.Media.Brush _drumBodyBrush;
        private static System.Windows.Media.Brush _arrowBrush;
        private static System.Windows.Media.Pen _arrowOutline;
        private static System.Windows.Media.Pen _arrowGalleryOutline;
		#endregion

		#region Public Methods
		public SaveFrameDataCri()
        {
		}

        /// <summary>
        /// Fills all three outputs from RuntimeProperties. A missing or null IsAppending leaves the
        /// default of true, so appending is the default. Returns true only when the path is not
        /// blank and FrameData holds an IFrameDimensionInfo; any other object type becomes null
        /// through the as-cast.
        /// </summary>
        private bool ResolveParamters(out string filePath, out bool isAppending, out IFrameDimensionInfo frameData)
        {
            filePath = null;
            isAppending = true;
            frameData = null;

            object oValue;
            if (RuntimeProperties.TryGetValue(_filePathTag, out oValue) && null != oValue)
            {
                filePath = oValue.ToString();
            }

            if (RuntimeProperties.TryGetValue(_isAppendingTag, out oValue) && null != oValue)
            {
                // Convert.ToBoolean accepts a bool or the strings "True"/"False" in any case; any
                // other string throws a FormatException.
                isAppending = Convert.ToBoolean(oValue);
            }

            if (RuntimeProperties.TryGetValue(_frameDataTag, out oValue))
            {
                frameData = oValue as IFrameDimensionInfo;
            }

            return (!string.IsNullOrWhiteSpace(filePath) && null != frameData);
        }
		#endregion

		#region Drawing Methods

		/// <summary>
		/// Disposing the DrawingContext at the end of the using block finalises the visual's
		/// content, so visual.Drawing must be read only after that block.
		/// </summary>
		private static Drawing CreateStaticDrawing(double width, double height, bool isGalleryImage)
        {
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen())
            {
                DrawStaticImage(context, width, height, isGalleryImage);
            }

            DrawingGroup drawing = visual.Drawing;
            drawing.Freeze();

            return drawing;
        }

        private static void DrawStaticImage(DrawingContext context, double width, double height, bool isGallery)
        {
            // Set up the clip region.
            Rect clipRegion = new Rect(0.0, 0.0, width, height);


            // Fill the background.
            if (isGallery)
            {
                // The gallery image gets a transparent background and no border; the normal image
                // gets a MintCream fill with a Beige border.
                context.DrawRectangle(System.Windows.Media.Brushes.Transparent, null, clipRegion);
            }
            else
            {
                Pen pen = new Pen(System.Windows.Media.Brushes.Beige, 3.0);
                pen.Freeze();
                context.DrawRectangle(System.Windows.Media.Brushes.MintCream, pen, clipRegion);
            }

            // The placeholder image is designed to fit into a region which is 4 units wide by 3
            // units deep.
            double imageScale = PlaceHolderImageHelper.CalculateBestFitScale(width, height, new Rectangle(0.0, 0.0, 4.0, 3.0));
            // The 4-by-3 design box is scaled and then centred. For example, with a scale of 50 in
            // a 400-by-200 area, the bounds are 200 by 150 and the offset is (100, 25).
            Rectangle placeholderBounds = new Rectangle(0.0, 0.0, 4.0, 3.0) * imageScale;
            // The clip and the translation are pushed here and removed by the two Pop calls at the
            // end, in reverse order; the pushes and pops must stay balanced.
            context.PushClip(new RectangleGeometry(clipRegion));
            context.PushTransform(new TranslateTransform((width - placeholderBounds.Width) / 2.0, (height - placeholderBounds.Height) / 2.0));

            // Draw the drum.
            PlaceHolderImageHelper.DrawDrum(context, new Rectangle(2.1, 0.25, 1.8, 2.25) * imageScale, 0.25,
                _drumTopBrush, _drumBodyBrush, isGallery ? null : PlaceHolderImageHelper.DimensionLine);

            // Prepare the fink origins.
            Rectangle[] finkBounds = new Rectangle[5];
            // Each fink is shifted up and left by 0.15 times the scale while keeping the same
            // size. With a scale of 100, the origins run (10,10), (-5,-5), (-20,-20), (-35,-35)
            // and (-50,-50); the clip hides whatever falls outside the area.
            double scaleDelta = 0.75 * imageScale / 5.0;
            Vector2 scaleVector = new Vector2(-scaleDelta, -scaleDelta);
            finkBounds[0] = new Rectangle(0.1, 0.1, 2.8, 2.8) * imageScale;
            for (int i = 1; i < 5; i++)
            {
                finkBounds[i] = new Rectangle(finkBounds[i - 1].Origin + scaleVector, finkBounds[i - 1].Size);
            }

            // Draw the finks.
            for (int i = 4; i >= 0; i--)
            {
                double delta = 0.15D;
                double op = 1.0D - delta * (double)(i);
                context.PushOpacity(op);
                PlaceHolderImageHelper.DrawFink(context, finkBounds[i], PlaceHolderImageHelper.DarkWoodBrush, null, null, null);
                context.Pop();
            }

            // Draw the arrow.
            PlaceHolderImageHelper.DrawArrow(context,
                new Rectangle(1.75, 1.0, 1.0, 1.0) * imageScale, Vector2.XAxis, 0.5, 0.5, _arrowBrush, isGallery ? _arrowGalleryOutline : _arrowOutline);

            context.Pop();
            context.Pop();
        }

        protected override BaseCriProperties CreateDesignProperties()
        {
            return new SaveFrameDataProperties();
        }

        /// <summary>
        /// Ignores the properties and units and returns the same image as the non-gallery
        /// design-time drawing.
        /// </summary>
        protected override Drawing Draw(double width, double height, IDictionary<string, object> properties, ICriUnitsService units)
        {
            return CreateStaticDrawing(width, height, false);
        }

        protected override Drawing DrawDesignTimeImage(double width, double height, bool isGalleryImage)
        {
            return CreateStaticDrawing(width, height, isGalleryImage);
        }
        #endregion
        #region IProcessOnlyCri Implementation
        public void DoProcess()
        {
            string fileName;
            bool isAppending;
            IFrameDimensionInfo frameData;
            if (ResolveParamters(out fileName, out isAppending, out frameData))
            {
                FrameInfoCollection loadedData;
                // The existing file is read only when appending is on and the file exists.
                // Otherwise a new collection in the input units replaces whatever the file held.
                if (isAppending && File.Exists(fileName))
                {
                    try
                    {
                        // The reader is disposed before the XmlWriter below opens the same path
                        // for writing.
                        using (XmlReader xmlReader = XmlReader.Create(fileName))
                        {
                            loadedData = new FrameInfoCollection(xmlReader);
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
                else
                {
                    loadedData = new FrameInfoCollection(UnitsService.InputUnitsSet);
                }

                // The frame is tagged with the Id of the input units set, which is the same set
                // used for a new collection.
                loadedData.Add(frameData, UnitsService.InputUnitsSet.Id);

                // XmlWriter.Create truncates the file, so the whole collection, old entries
                // included, is written out again.
                using (XmlWriter xmlWriter = XmlWriter.Create(fileName))
                {
                    loadedData.ToXml(xmlWriter);
                }
            }
        }
        #endregion
        #region Private Class
        /// <summary>
        /// Helper class for setting and retrieving properties from
        /// the runtime collection.
        /// </summary>
        private class SaveFrameDataProperties : BaseCriProperties
        {
            /// <summary>
            /// The three values are stored as strings; GetValues writes all three keys, even when a
            /// value is null.
            /// </summary>
            private string _filePath;
            private string _isAppending;
            private string _frameData;

            public string FilePath
            {
                get
                {
                    return _filePath;
                }

                set
                {
                    _filePath = value;
                }
            }

            public string IsAppending
            {
                get
                {
                    return _isAppending;
                }

                set
                {
                    _isAppending = value;
                }
            }

            public string FrameData
            {
                get
                {
                    return _frameData;
                }

                set
                {
                    _frameData = value;
                }
            }

			public SaveFrameDataProperties()
			{
			}

            public override void GetValues(IDictionary<string, object> valuesToUpdate)
            {
                valuesToUpdate[_filePathTag] = _filePath;
                valuesToUpdate[_isAppendingTag] = _isAppending;
                valuesToUpdate[_frameDataTag] = _frameData;
            }

            public override void SetValues(IDictionary<string, object> updatedValues)
            {
                UpdatePropertyValue(updatedValues, _filePathTag, ref _filePath);
                UpdatePropertyValue(updatedValues, _isAppendingTag, ref _isAppending);
                UpdatePropertyValue(updatedValues, _frameDataTag, ref _frameData);
            }
        }

		#endregion
	}
}
