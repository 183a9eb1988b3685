/*
 * Holds a group's name, fixed when the object is built, plus an image and an integer level that
 * callers may change afterwards.
 */
using System.Drawing;

namespace LormeNix.DevEx.Structure.Accordion
{
    public class AccordionGroupOptions
    {
        public string Name { get { return _name; } }
        public Image DisplayImage { get { return _displayImage; } set { this._displayImage = value; } }
        public int Level { get { return _level; } set { _level = value; } }

        /// <summary>
        /// The name is stored as given, with no check for null or empty.
        /// </summary>
        public AccordionGroupOptions(string name)
        {
            _name = name;
        }

        private readonly string _name;
        private Image _displayImage;
        private int _level;
    }
}
