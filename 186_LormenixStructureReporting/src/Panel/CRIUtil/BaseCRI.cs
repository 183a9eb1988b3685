using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Xml;
using LormeNix.Reporting.ReportEngine.CustomReportItems;

namespace LormeNix.Structure.Reporting.Panel.CRIUtil
{
    using Bitmap = System.Drawing.Bitmap;
    using Graphics = System.Drawing.Graphics;

    /// <summary>
    /// The base of the panel and truss report items that draw themselves through a DrawingVisual.
    /// Each item adds its named properties in its constructor, each with the expression the
    /// designer shows (e.g. "=Fields!ThisRow.Value"); at run time the engine hands in the value of
    /// each (SetProperties), read back as ActualValue.
    /// </summary>
    public abstract class BaseCRI : ICustomReportItem, ICreateWPFDrawing, IDesignTimeWPFDrawing
    {
        /// <summary>
        /// One property of the item: its design value (the text in the definition) and the value
        /// the engine evaluated for this run.
        /// </summary>
        public class Property
        {
            public Property(string designValue)
            {
                CurrentDesignValue = designValue;
            }

            public string CurrentDesignValue { get; set; }

            public object ActualValue { get; set; }
        }

        private readonly Dictionary<string, Property> properties = new Dictionary<string, Property>();

        protected IDictionary<string, Property> Properties
        {
            get { return properties; }
        }

        /// <summary>
        /// Draws the item; the sizes are those of the item's area in device pixels at the given
        /// resolutions.
        /// </summary>
        protected abstract DrawingVisual CreateDrawingVisual(int width, int height, double horizontalResolution, double verticalResolution, bool isDesignTime);

        /// <summary>
        /// The object the designer's property grid edits; it reads and writes the design values.
        /// </summary>
        protected abstract object CreateDesignerProperties(IDictionary<string, Property> properties);

        #region ICustomReportItem

        public bool IsDataRegion()
        {
            return false;
        }

        public void DrawImage(Bitmap image)
        {
            DrawIntoBitmap(image, false);
        }

        public void DrawDesignerImage(Bitmap image)
        {
            DrawIntoBitmap(image, true);
        }

        /// <summary>
        /// Takes the run-time value of each property of the item; others are ignored.
        /// </summary>
        public void SetProperties(IDictionary<string, object> parameters)
        {
            foreach (KeyValuePair<string, object> parameter in parameters)
            {
                Property property;
                if (properties.TryGetValue(parameter.Key, out property))
                {
                    property.ActualValue = parameter.Value;
                }
            }
        }

        /// <summary>
        /// Reads the design values from the definition's custom properties and gives the
        /// designer's object over them.
        /// </summary>
        public object GetPropertiesInstance(XmlNode node)
        {
            if (node != null)
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    Property property;
                    if (child.Name == "CustomProperty"
                        && properties.TryGetValue(CustomReportItemHelper.GetCustomPropertyName(child), out property))
                    {
                        property.CurrentDesignValue = CustomReportItemHelper.GetCustomPropertyValue(child, property.CurrentDesignValue);
                    }
                }
            }

            return CreateDesignerProperties(properties);
        }

        /// <summary>
        /// Writes the design values back into the definition's custom properties.
        /// </summary>
        public void SetPropertiesInstance(XmlNode node, object inst)
        {
            if (node == null)
            {
                return;
            }

            foreach (KeyValuePair<string, Property> property in properties)
            {
                CustomReportItemHelper.UpdateOrCreateCustomPropertyNode(node, property.Key, property.Value.CurrentDesignValue);
            }
        }

        public string GetCustomReportItemXml()
        {
            List<string> propertiesXml = new List<string>();
            foreach (KeyValuePair<string, Property> property in properties)
            {
                propertiesXml.Add(CustomReportItemHelper.CreateCustomPropertyXml(property.Key, property.Value.CurrentDesignValue));
            }

            return CustomReportItemHelper.CreateCustomReportItemXml(propertiesXml.ToArray());
        }

        #endregion

        #region Drawing

        public System.Windows.Media.Drawing CreateWPFDrawing(int width, int height, int resolution)
        {
            DrawingVisual visual = CreateDrawingVisual(width, height, resolution, resolution, false);
            return visual == null ? null : visual.Drawing;
        }

        public System.Windows.Media.Drawing CreateDesignTimeWPFDrawing(double width, double height)
        {
            DrawingVisual visual = CreateDrawingVisual((int)width, (int)height, 96.0, 96.0, true);
            return visual == null ? null : visual.Drawing;
        }

        public System.Windows.Media.Drawing CreateGalleryImage(double width, double height)
        {
            return CreateDesignTimeWPFDrawing(width, height);
        }

        private void DrawIntoBitmap(Bitmap image, bool isDesignTime)
        {
            DrawingVisual visual = CreateDrawingVisual(image.Width, image.Height, image.HorizontalResolution, image.VerticalResolution, isDesignTime)
                ?? new DrawingVisual();
            using (Graphics g = Graphics.FromImage(image))
            using (Bitmap drawn = CustomReportItemHelper.ConvertVisualToGdiBitmap(visual, image.Width, image.Height,
                image.HorizontalResolution, image.VerticalResolution))
            {
                g.Clear(System.Drawing.Color.White);
                g.DrawImage(drawn, 0, 0, image.Width, image.Height);
            }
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
    }
}
