/*
 * Defines a loggable base for image objects that carries a reference id and a set of points, and a
 * text object that stores its string and text settings. The text object reports its alignment
 * flag, angle, location and size straight from those settings and draws nothing.
 */
using System;
using System.Globalization;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal abstract class ImageObject : ILoggable
    {
        private int _refId;

        private Vector2Collection _points;

        public int RefId
        {
            get { return _refId; }
            set { _refId = value; }
        }

        public ImageObject()
        {
            // A reference id of -1 marks one not yet assigned; LogId then shows "#-01".
            _refId = -1;
            _points = new Vector2Collection();
        }

        public abstract bool Draw(OutputContext output);

        #region ILoggable Implementation

        /// <summary>
        /// Pads the reference id to two digits with invariant formatting, so 5 logs as "#05" and
        /// 123 as "#123".
        /// </summary>
        public string LogId => string.Format(CultureInfo.InvariantCulture, "#{0:D2}", _refId);

        public virtual string ObjectType => "Image Object";

        public virtual void DumpState(Log output)
        {
            output.WriteVerticies("Bounds", _points);
        }
        #endregion

    }

    internal class ImageText : ImageObject
    {
        protected string _text;
        protected ImageTextSettings _textSettings;

        public uint TextAlignment => _textSettings.Flag;
        public double Angle => _textSettings.Angle;
        public Vector2 Location => _textSettings.Location;
        public double TextSize => _textSettings.TextSize;

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
        
        public void InitialiseImageSettings(ImageTextSettings settings)
        {
            _textSettings = settings;
        }

        /// <summary>
        /// Returns false and draws nothing.
        /// </summary>
        public override bool Draw(OutputContext output)
        {
            return false;
        }
        #region ILoggable Implementation

        public override string ObjectType => "Image Text";

        public override void DumpState(Log output)
        {
            // Logs the base bounds first, then the text and each setting.
            base.DumpState(output);

            output.WriteStringField("Text", _text);
            output.WritePositionField("Location", _textSettings.Location);
            output.WritePaperSizeField("Text Size", _textSettings.TextSize);
            output.WriteFlagsField("Text Flags", _textSettings.Flag);
            output.WriteAngleField("Angle", _textSettings.Angle);
        }
        #endregion
    }
}
