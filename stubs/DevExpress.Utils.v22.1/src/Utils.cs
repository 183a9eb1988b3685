// Stand-in for DevExpress.Utils (DevExpress's Windows Forms utilities): the image collection an
// editor takes its images from, the tool tip controller that editors show their tips through, the
// appearance (colours, font, text alignment) of a control part, and the small enums the suite's
// setup dialogs set. Only the members the suite calls; no skins are drawn.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }

    public enum HorzAlignment { Default, Near, Center, Far }

    public enum WordWrap { Default, Wrap, NoWrap }

    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }

    /// <summary>The images of an image collection stored in a form's resources: a strip of images of one size.</summary>
    public class ImageCollectionStreamer
    {
        public ImageCollectionStreamer(Stream stream)
        {
            Strip = Image.FromStream(stream);
        }

        public Image Strip { get; }
    }

    public class ImageCollection : Component, ISupportInitialize
    {
        private readonly List<Image> _images = new List<Image>();

        public ImageCollection()
        {
        }

        public ImageCollection(IContainer container)
        {
            container?.Add(this);
        }

        public IList<Image> Images => _images;

        public Size ImageSize { get; set; } = new Size(16, 16);

        public Color TransparentColor { get; set; }

        /// <summary>Setting a streamer cuts its strip into images of ImageSize; null leaves the collection empty.</summary>
        public ImageCollectionStreamer ImageStream
        {
            get => null;
            set
            {
                _images.Clear();
                if (value?.Strip == null)
                    return;
                for (int x = 0; x + ImageSize.Width <= value.Strip.Width; x += ImageSize.Width)
                {
                    var image = new Bitmap(ImageSize.Width, ImageSize.Height);
                    using (var g = Graphics.FromImage(image))
                        g.DrawImage(value.Strip, new Rectangle(Point.Empty, ImageSize), new Rectangle(x, 0, ImageSize.Width, ImageSize.Height), GraphicsUnit.Pixel);
                    _images.Add(image);
                }
            }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    /// <summary>Shows the tool tips of the controls that name it, through a Windows Forms tool tip.</summary>
    public class ToolTipController : Component
    {
        private readonly ToolTip _toolTip = new ToolTip();

        public ToolTipController()
        {
        }

        public ToolTipController(IContainer container)
        {
            container?.Add(this);
        }

        public bool Active
        {
            get => _toolTip.Active;
            set => _toolTip.Active = value;
        }

        public int AutoPopDelay
        {
            get => _toolTip.AutoPopDelay;
            set => _toolTip.AutoPopDelay = value;
        }

        public DefaultBoolean CloseOnClick { get; set; }

        /// <summary>Shows text (under its title) as the tip of control.</summary>
        public void SetToolTip(Control control, string title, string text)
        {
            _toolTip.ToolTipTitle = title ?? string.Empty;
            _toolTip.SetToolTip(control, text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _toolTip.Dispose();
            base.Dispose(disposing);
        }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
    }

    /// <summary>The look of a part of a control; setting a colour or font marks it as used, as the editors read it.</summary>
    public class AppearanceObject
    {
        private Color _backColor;
        private Color _foreColor;
        private Color _borderColor;
        private Font _font;

        public AppearanceOptions Options { get; } = new AppearanceOptions();

        public TextOptions TextOptions { get; } = new TextOptions();

        public Color BackColor
        {
            get => _backColor;
            set { _backColor = value; Options.UseBackColor = true; }
        }

        public Color ForeColor
        {
            get => _foreColor;
            set { _foreColor = value; Options.UseForeColor = true; }
        }

        public Color BorderColor
        {
            get => _borderColor;
            set { _borderColor = value; Options.UseBorderColor = true; }
        }

        public Font Font
        {
            get => _font ?? Control.DefaultFont;
            set { _font = value; Options.UseFont = true; }
        }

        public HorzAlignment HAlignment
        {
            get => TextOptions.HAlignment;
            set => TextOptions.HAlignment = value;
        }

        /// <summary>The size of text drawn in this appearance's font, wrapped at width.</summary>
        public SizeF CalcTextSize(Drawing.GraphicsCache cache, string text, int width)
        {
            return cache.Graphics.MeasureString(text ?? string.Empty, Font, width);
        }
    }
}

namespace DevExpress.Utils.Drawing
{
    /// <summary>A graphics surface to measure on; with no graphics given it measures on the screen.</summary>
    public class GraphicsCache
    {
        public GraphicsCache(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; }
    }

    public class GraphicsInfo
    {
        private Bitmap _surface;

        public GraphicsCache Cache { get; private set; }

        public void AddGraphics(Graphics graphics)
        {
            if (graphics == null)
            {
                _surface = new Bitmap(1, 1);
                graphics = Graphics.FromImage(_surface);
            }
            Cache = new GraphicsCache(graphics);
        }
    }

    /// <summary>A painter of one part of a drawn element.</summary>
    public class ObjectPainter
    {
    }

    /// <summary>The painter of a column header's sort glyph.</summary>
    public class SortedShapeObjectPainter : ObjectPainter
    {
    }

    /// <summary>Where a drawn part lies.</summary>
    public class ObjectInfoArgs
    {
        public Rectangle Bounds { get; set; }
    }

    /// <summary>A part drawn inside an element (such as a header's sort glyph), its place and the gap before it.</summary>
    public class DrawElementInfo
    {
        public DrawElementInfo(ObjectPainter elementPainter, ObjectInfoArgs elementInfo)
        {
            ElementPainter = elementPainter;
            ElementInfo = elementInfo;
        }

        public ObjectPainter ElementPainter { get; }
        public ObjectInfoArgs ElementInfo { get; }
        public int ElementInterval { get; set; }
    }
}
