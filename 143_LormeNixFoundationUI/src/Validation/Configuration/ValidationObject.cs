/*
 * XML-serializable named object that holds the Properties to validate, with lookup of a property
 * by its name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace LormeNix.Foundation.UI.Validation.Configuration
{
    [Serializable]
    public class ValidationObject : ICloneable
    {
        #region Private Data

        private string _name;

        #endregion Private Data

        #region Public Properties

        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlArrayItem(typeof(Property))]
        public List<Property> Properties
        {
            // Getter-only list that XmlSerializer fills in place.
            get { return _properties; }
        }

        public Property this[string propertyName]
        {
            // Ordinal, case-sensitive match on Name; the first match wins among duplicates, and
            // null is returned when none matches.
            get { return _properties.FirstOrDefault((property) => { return property.Name.Equals(propertyName); }); }
        }

        #endregion Public Properties

        #region Public Methods

        public object Clone()
        {
            // Shallow copy that shares the Properties list.
            return MemberwiseClone();
        }

        #endregion Public Methods

        #region Private Data

        private List<Property> _properties = new List<Property>();

        #endregion Private Data
    }
}
