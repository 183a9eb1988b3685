using System;
using System.ComponentModel;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// The program's view settings in the program settings grid (part 020 puts the colour choices
    /// it edits apart back into them).
    /// </summary>
    [Serializable]
    public class DisplayViewProperties : DisplayPropertiesBase
    {
        private readonly ViewProperties _properties;

        public DisplayViewProperties() : this(new ViewProperties())
        {
        }

        public DisplayViewProperties(ViewProperties properties)
        {
            _properties = properties ?? throw new ArgumentNullException("properties");
        }

        /// <summary>
        /// The view settings shown.
        /// </summary>
        [Browsable(false)]
        public ViewProperties ViewProperties
        {
            get { return _properties; }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return _properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return GetType().Name; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().Name; }
        }
    }
}
