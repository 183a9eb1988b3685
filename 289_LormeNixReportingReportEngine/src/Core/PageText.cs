/*
 * Holds a laid-out piece of text along with its layout flags, rotation angle, optional HTML parent
 * and active-preview editing data. Editing is allowed only while an active-preview source is set.
 * The WriteTestData overload builds the text element shared with rich text. It writes position,
 * size, z-index, the edit flag, scale, bookmark and column data, then the text itself with an
 * optional image file, rotation details for root items, style, and the value source of a Textbox.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Markup;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The PageItem to display Text.
    /// </summary>
    public class PageText : PageItem, ICloneable
    {
        private string _text;
        private float _descent;
		private bool _canGrow;
        private bool _noClip;
        private PageTextHtml _htmlParent;
		/// <summary>
		/// Angle is stored here, but the test output reads the inherited ContentAngle instead.
		/// </summary>
		private double? _angle;
        private ActivePreviewSource _activePreviewSource;
        private IEnumerable<NamedSelectFromValue> _activePreviewValues;
        private bool _canEditParameter;

        #region Constructor

        public PageText(string text, ReportItem sourceItem)
            : base(sourceItem)
        {
            _text = text;
            // Parameter editing starts enabled for every new text item; it can be switched off
            // through CanEditParameter.
            _canEditParameter = true;
        }

        #endregion

        #region Properties

        public PageTextHtml HtmlParent
        {
            get { return _htmlParent; }
            set { _htmlParent = value; }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public float Descent
        {
            get { return _descent; }
            set { _descent = value; }
        }
		
		public bool NoClip
        {
            get { return _noClip; }
            set { _noClip = value; }
        }
    	
        public bool CanGrow
        {
            get { return _canGrow; }
            set { _canGrow = value; }
        }
		
        public double? Angle
        {
            get { return _angle; }
            set { _angle = value; }
        }

        public ActivePreviewSource ActivePreviewSource
        {
            get { return _activePreviewSource; }
            set { _activePreviewSource = value; }
        }

        public IEnumerable<NamedSelectFromValue> ActivePreviewValues
        {
            get { return _activePreviewValues; }
            set { _activePreviewValues = value; }
        }

        public bool AllowEdit
        {
            // Derived rather than stored: this is true exactly when ActivePreviewSource is
            // non-null, whatever ActivePreviewValues holds.
            get { return _activePreviewSource != null; }
        }

        public bool CanEditParameter
        {
            get { return _canEditParameter; }
            set { _canEditParameter = value; }
        }

        #endregion

        public override void WriteTestData(ITestOutputSummaryWriter resultWriter, bool isRootItem)
        {
            this.WriteTestData(resultWriter, isRootItem, "TextItem", null);
        }

        protected void WriteTestData(ITestOutputSummaryWriter resultWriter, bool isRootItem, string elementName, string imageFileName)
        {
            using (resultWriter.CreateContainerElement(elementName))
            {
                // A root item names its source item, falling back to "Page" when there is no
                // source item or no name.
                if (isRootItem)
                    resultWriter.AddAttribute("From", this.SourceItem?.Name?.Nm ?? "Page");
                WriteTestDataPositionAttributes(resultWriter);
                WriteTestDataSizeAttributes(resultWriter);
                WriteTestDataZIndexAttribute(resultWriter);
                resultWriter.WriteTrueAttributeOrElement("AllowEdit", this.AllowEdit);
                WriteTestDataScaleAttribute(resultWriter);
                WriteTestDataBookmarkAttribute(resultWriter);
                this.WriteTestDataColumnAttributes(resultWriter);
                using (resultWriter.CreateContainerElement("Text"))
                {
                    // In attribute mode, the image file name goes on the Text element. In element
                    // mode, it is written as a sibling element after Text, so the Text element
                    // holds only the text value.
                    if (imageFileName != null && !resultWriter.InElementMode)
                        resultWriter.AddAttribute("ImageFile", imageFileName);
                    resultWriter.AddValue(this.Text);
                }
                if (imageFileName != null && resultWriter.InElementMode)
                    resultWriter.WriteStringElement("ImageFile", imageFileName);
				// Rotation details are written only for root items that have a content angle. The
				// angle keeps one decimal, so 30 is written as 30 and 12.34 as 12.3.
				if (this.ContentAngle.HasValue && isRootItem)
				{
					using (resultWriter.CreateContainerElement("Rotation"))
					{
                        resultWriter.WriteAttributeOrElement("Angle", this.ContentAngle.GetValueOrDefault().ToString("0.#"));
						resultWriter.WriteAttributeOrElement("OriginX", resultWriter.PointsToString(this.ContentOrigin.X));
						resultWriter.WriteAttributeOrElement("OriginY", resultWriter.PointsToString(this.ContentOrigin.Y));
						resultWriter.WriteAttributeOrElement("ExtentW", resultWriter.PointsToString(this.ContentExtent.Width));
						resultWriter.WriteAttributeOrElement("ExtentH", resultWriter.PointsToString(this.ContentExtent.Height));
						resultWriter.WriteAttributeOrElement("ContentOnly", this.IsOnlyContentRotated);
					}
				}
				// Rectangles pass false as the last style argument, while text passes true.
				this.SI.WriteTestData(resultWriter, isRootItem, true);
                Textbox tb = this.SourceItem as Textbox;
                // Only a Textbox source contributes its Value.Source; any other source, or a
                // missing value, passes null.
                this.WriteTestDataSource(resultWriter, isRootItem, tb?.Value?.Source, true);
            }
        }

        #region ICloneable Members

        public Object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion
    }
}
