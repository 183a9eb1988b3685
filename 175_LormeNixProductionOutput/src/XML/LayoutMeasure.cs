/*
 * Represents one measurement for XML output: the number becomes the element text and the measure
 * kind becomes a Measure attribute on that same element.
 */
using System.Xml.Serialization;

namespace LormeNix.Production.Output.XML
{
    public class LayoutMeasure
    {
        private string _value;
        private string _measureType;

        public LayoutMeasure()
        {
        }

        public LayoutMeasure(double value, string measureType)
        {
            // Uses the current culture's n4 pattern, so 12.5 becomes "12.5000" and 1234.5 becomes
            // "1,234.5000" under an en-US culture.
            _value = $"{value:n4}";
            _measureType = measureType;
        }

        [XmlText]
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
            }
        }

        [XmlAttribute(AttributeName = "Measure")]
        public string MeasureType
        {
            get
            {
                return _measureType;
            }
            set
            {
            }
        }
    }
}
