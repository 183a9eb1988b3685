using System;
using System.Linq;
using System.Xml;

namespace LormeNix.EntityTypes
{
    /// <summary>
    /// Wrapper class containing user setting values for a given property type.
    /// </summary>
    internal class EntityTypePropertyUsage
    {
        /// <summary>
        /// Defines the section of the design this property type usage is based on.
        /// </summary>
        private readonly EntityTypeProperty _propertyType;
        /// <summary>
        /// Defines the user desired setting for properties of this type.
        /// </summary>
        private readonly PropertySetting _propertySetting;

        /// <summary>
        /// Both values are fixed by the constructor, which makes instances immutable.
        /// </summary>
        internal EntityTypeProperty PropertyType
        {
            get { return _propertyType; }
        }

        internal PropertySetting PropertySetting
        {
            get { return _propertySetting; }
        }

        #region constructors
        internal EntityTypePropertyUsage(EntityTypeProperty propType, PropertySetting propSetting)
        {
            this._propertyType = propType;
            this._propertySetting = propSetting;
        }
        #endregion

        #region equality overrides
        /// <summary>
        /// Overloaded operator for the Equality operator (==) to verify that two PropertyUsage objects are equivalent.
        /// </summary>
        /// <param name="a">First object to verify - left side of the equivalence.</param>
        /// <param name="b">Second object to verify  - right side of the equivalence.</param>
        /// <returns>True if the two objects are equivalent, false otherwise.</returns>
        public static bool operator ==(EntityTypePropertyUsage a, EntityTypePropertyUsage b)
        {
            /* trap any reference object is null */
            if (ReferenceEquals(a, b))
            {
                // Also covers both sides being null, so null == null is true.
                return true;
            }
            // The casts to object keep these null tests from calling this operator again and
            // recursing.
            if ((object)a == null || (object)b == null)
            {
                return false;
            }
            // Equality uses both fields, while GetHashCode uses only PropertyType; equal objects
            // still share a hash code.
            if (a.PropertyType.Equals(b.PropertyType))
            {
                return a.PropertySetting.Equals(b.PropertySetting);
            }
            return false;
        }

        /// <summary>
        /// Overloaded operator for the Inequality operator (!=) to verify that one PropertyUsage object are NOT equivalent.
        /// </summary>
        /// <param name="a">First object to verify - left side of the inequivalence.</param>
        /// <param name="b">Second object to verify  - right side of the inequivalence.</param>
        /// <returns>True if the two objects are NOT equivalent, false otherwise.</returns>
        public static bool operator !=(EntityTypePropertyUsage a, EntityTypePropertyUsage b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Overloaded Equals method comparision.
        /// </summary>
        /// <param name="obj">Object to compare against this for equivalence.</param>
        /// <returns>True if the two objects are equivalent, False otherwise.</returns>
        public override bool Equals(object obj)
        {
            // A null obj fails the type test and reaches the throw below, where obj.GetType()
            // raises NullReferenceException.
            if (obj is EntityTypePropertyUsage)
            {
                EntityTypePropertyUsage usage = (EntityTypePropertyUsage)obj;
                return this == usage;
            }
            else
            {
                // Comparing with any other type throws rather than returning false.
                throw new ArgumentException("Cannot compare EntityTypePropertyUsage objects with objects of type " + obj.GetType().ToString());
            }
        }

        /// <summary>
        /// Overload of the GetHashCode method to return the hashcode based on the PropertyType value.
        /// </summary>
        /// <returns>The hash code created from the PropertyType value.</returns>
        public override int GetHashCode()
        {
            // Usages that differ only in setting share a hash code, which is allowed because they
            // are not equal.
            return PropertyType.GetHashCode();
        }
        #endregion

        /// <summary>
        /// Constructs a new EntityTypePropertyUsage object based on the provided XML string.
        /// </summary>
        /// <param name="usageXML">String containing XML data.</param>
        /// <returns>A new EntityTypePropertyUsage object.</returns>
        internal static EntityTypePropertyUsage FromXML(string usageXML)
        {
            if (string.IsNullOrWhiteSpace(usageXML))
            {
                throw new System.Xml.XmlException("Empty XML string.");
            }

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(usageXML);

            /* this is the start of the XML element ("<PropertyUsage>")  */
            XmlElement currentElement = doc.DocumentElement;

            /* check that this is the correct element */
            XmlConversionHelper.ExtractXmlElementText(currentElement, XmlTags.XmlTypePropertyUsageHeader);

            // Set when a stored "IsOutlooker" is mapped to IsUnderpurlin, so that its stored
            // setting is ignored.
            bool bTestOutlookerSettings = false;

            EntityTypeProperty propertyType;
            // Ignore is the fallback for a mapped outlooker value, and the starting value when the
            // setting is read.
            PropertySetting setting = PropertySetting.Ignore;


            currentElement = (XmlElement)currentElement.FirstChild;
            string propTypeStr = XmlConversionHelper.ExtractXmlElementText(currentElement, XmlTags.XmlTypePropertyUsagePropType);
            // If parsing fails and neither legacy name matches, propertyType stays at the enum's
            // default value from the failed TryParse.
            if (!Enum.TryParse<EntityTypeProperty>(propTypeStr, out propertyType))
            {
                /* check deprecated values in case this is an old project */
                if (propTypeStr.Equals("IsJoist", System.StringComparison.InvariantCultureIgnoreCase))
                {
                    // A stored "IsJoist" is read as IsSingleMember, and its stored setting is
                    // still parsed below.
                    propertyType = EntityTypeProperty.IsSingleMember;
                }
                else if (propTypeStr.Equals("IsOutlooker", System.StringComparison.InvariantCultureIgnoreCase))
                {
                    propertyType = EntityTypeProperty.IsUnderpurlin;
                    setting = PropertySetting.Ignore;
                    bTestOutlookerSettings = true;
                }
            }

            // The setting element must be present even for an outlooker value, because the
            // following NextSibling reads from it.
            currentElement = (XmlElement)currentElement.NextSibling;

            /* get the desired optimization setting for this section */
            if (!bTestOutlookerSettings)
            {
                // A failed parse leaves setting at the enum's default value, not Ignore, because
                // TryParse overwrites its out argument.
                Enum.TryParse<PropertySetting>(XmlConversionHelper.ExtractXmlElementText(currentElement, XmlTags.XmlTypePropertyUsagePropSetting), out setting);
            }

            currentElement = (XmlElement)currentElement.NextSibling;
            // Only the type and setting elements are allowed, so any further child is rejected.
            if (currentElement != null)
            {
                string errMsg = string.Format("Unexpected additional XML element ('{0}').", currentElement.Name);
                throw new System.Xml.XmlException(errMsg);
            }

            return new EntityTypePropertyUsage(propertyType, setting);
        }

        /// <summary>
        /// Converts the EntityTypePropertyUsage to an XML formatted string.
        /// </summary>
        /// <param name="propUsage">EntityTypePropertyUsage object to convert to an XML formatted string.</param>
        /// <returns>A XML formatted string that represents the object.</returns>
        internal static string ToXML(EntityTypePropertyUsage propUsage)
        {
            if (propUsage == null)
            {
                return string.Empty;
            }
            XmlDocument doc = new XmlDocument();

            /* create element ("<PropertyUsage>") and assign attributes */
            XmlElement parentElement = doc.CreateElement(XmlTags.XmlTypePropertyUsageHeader);

            XmlElement childElement = doc.CreateElement(XmlTags.XmlTypePropertyUsagePropType);
            // Writes the current enum name, so a legacy name read in is saved back under its new
            // value.
            XmlText textValue = doc.CreateTextNode(Enum.Format(typeof(EntityTypeProperty), propUsage.PropertyType, "g"));
            childElement.AppendChild(textValue);
            parentElement.AppendChild(childElement);

            childElement = doc.CreateElement(XmlTags.XmlTypePropertyUsagePropSetting);
            textValue = doc.CreateTextNode(Enum.Format(typeof(PropertySetting), propUsage.PropertySetting, "g"));
            childElement.AppendChild(textValue);
            parentElement.AppendChild(childElement);

            doc.AppendChild(parentElement);

            return doc.OuterXml;
        }

        /// <summary>
        /// Instances are immutable, so the same reference serves as the copy.
        /// </summary>
        public EntityTypePropertyUsage Copy()
        {
            return this;
        }
    }
}
