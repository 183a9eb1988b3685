/*
 * Holds a hanger's name and design details as two strings, both starting empty and marked for XML
 * serialization. Clone builds a new instance with the same two strings, while Copy overwrites this
 * instance's strings from another one.
 */
using System;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.Foundation.Utilities.Xml.Attributes;

namespace LormeNix.ConnectionDesign.Objects
{
    [Serializable]
    [XmlRepresentable]
    public class HangerDesignDisplayInfo : IHangerDesignDisplayInfo, ICloneable
    {
        #region Constructors, Clone, Copy, ToString

        public HangerDesignDisplayInfo()
        {
        }

        public object Clone()
        {
            HangerDesignDisplayInfo clone = new HangerDesignDisplayInfo();
            // Strings are immutable, so sharing the references keeps the clone independent when
            // either instance's properties are later reassigned.
            clone.Name = Name;
            clone.Details = Details;

            return clone;
        }

        public void Copy(HangerDesignDisplayInfo from)
        {
            // A null source, or copying an instance onto itself, leaves this instance unchanged.
            if (from == null || this == from)
            {
                return;
            }

            this.Name = from.Name;
            this.Details = from.Details;
        }

        public override string ToString()
        {
            // Returns the name alone, not the details; it is empty unless Name has been set.
            return Name;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Name of the hanger.
        /// </summary>
        [XmlElement]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Hanger's design details.
        /// </summary>
        [XmlElement]
        public string Details
        {
            get { return _details; }
            set { _details = value; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Name of this hanger.
        /// </summary>
        private string _name = string.Empty;

        /// <summary>
        /// Details of a design using this hanger.
        /// </summary>
        private string _details = string.Empty;

        #endregion
    }
}
