/*
 * Describes one piece of printed text for XML under the PrintFeature type name: the face it goes
 * on, its X and Y position, height, text, modifier and print type. The four-argument constructor
 * fills height and modifier with defaults and derives Y from the face. The parameterless
 * constructor lets XmlSerializer create the object and leaves every field at its default.
 * PositionX is rounded each time it is read, so the written value can differ from the stored one.
 */
using LormeNix.Production.Output.Enums;
using System;
using System.Xml.Serialization;

namespace LormeNix.Production.Output
{
    [Serializable]
    [XmlType("PrintFeature")]
    public class LayoutPrintFeature
    {
        private FaceDirection _faceDirection;
        private double _positionX;
        private double _positionY;
        private int _height;
        private string _printText;
        private string _modifier;
        private PrintType _printType;

        /// <summary>
        /// Y positions the four-argument constructor assigns for the Front face and the Edge face
        /// respectively.
        /// </summary>
        private const double FRONT_FACE_POSITION_Y = 0.42;
        private const double EDGE_FACE_POSITION_Y = 0.279;
        /// <summary>
        /// Height and modifier given to every feature built through the four-argument constructor
        /// until they are set otherwise.
        /// </summary>
        private const int DEFAULT_HEIGHT = 7;
        private const string DEFAULT_MODIFIER = "None";

        /// <summary>
        /// Constructs the default object
        /// </summary>
        public LayoutPrintFeature()
        { }

        /// <summary>
        /// Constructs class with supplied arguments
        /// </summary>
        /// <param name="faceDirection"></param>
        /// <param name="positionX"></param>
        /// <param name="text"></param>
        /// <param name="printType"></param>
        public LayoutPrintFeature(FaceDirection faceDirection, double positionX, string text, PrintType printType)
        {
            _faceDirection = faceDirection;
            _positionX = positionX;
            _printText = text;
            _printType = printType;
            _modifier = DEFAULT_MODIFIER;
            _height = DEFAULT_HEIGHT;

            // Any face other than Front or Edge leaves PositionY at 0 unless it is set afterwards.
            if (faceDirection == FaceDirection.Front)
            {
                _positionY = FRONT_FACE_POSITION_Y;
            }
            else if (faceDirection == FaceDirection.Edge)
            {
                _positionY = EDGE_FACE_POSITION_Y;
            }
        }

        [XmlElement("Face")]
        public FaceDirection FaceDirection
        {
            get { return _faceDirection; }
            set { _faceDirection = value; }
        }

        [XmlElement("PositionX")]
        public double PositionX
        {
            get
            {
                // Rounding happens on read, not on write, so the field keeps full precision; for
                // example 12.3456 is stored as given and reads back as 12.35.
                var roundPosition = Math.Round(_positionX, 2);

                // A small negative value such as -0.004 rounds to negative zero, which compares
                // equal to 0.0. Returning the literal 0.0 then gives positive zero, so the output
                // never shows a signed zero.
                if (roundPosition == 0.0)
                {
                    return 0.0;
                }

                return roundPosition;
            }
            set { _positionX = value; }
        }

        [XmlElement("PositionY")]
        public double PositionY
        {
            get { return _positionY; }
            set { _positionY = value; }
        }

        [XmlElement("Height")]
        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }

        [XmlElement("PrintType")]
        public PrintType PrintType
        {
            get { return _printType; }
            set { _printType = value; }
        }

        [XmlElement("Print")]
        public string PrintText
        {
            get { return _printText; }
            set { _printText = value; }
        }

        [XmlElement("Modifier")]
        public string Modifier
        {
            get { return _modifier; }
            set { _modifier = value; }
        }
    }
}
