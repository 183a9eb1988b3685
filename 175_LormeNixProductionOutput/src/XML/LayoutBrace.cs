/*
 * Describes a brace for XML under the Brace type: a description, a thickness, an outline given as
 * a list of LayoutCoords, and an id written as UniqueId.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LormeNix.Production.Output.XML
{
    [Serializable]
    [XmlType("Brace")]
    public class LayoutBrace
    {
        private string _description;
        private float _thickness;
        private List<LayoutCoords> _profile;
        private long _braceId;

        /// <summary>
        /// Only the profile list is created here. Description stays null and is left out of the
        /// XML, while Thickness and BraceId are written as 0 until set.
        /// </summary>
        public LayoutBrace()
        {
            _profile = new List<LayoutCoords>();
        }

        #region " Properties "

        [XmlElement("Description")]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        [XmlElement("Thickness")]
        public float Thickness
        {
            get { return _thickness; }
            set { _thickness = value; }
        }

        [XmlArray("Profile")]
        public List<LayoutCoords> Profile
        {
            get { return _profile; }
            set { _profile = value; }
        }

        /// <summary>
        /// Returns or sets the Id for this Layout's Brace
        /// </summary>
        [XmlElement("UniqueId")]
        public long BraceId
        {
            get { return _braceId; }
            set { _braceId = value; }
        }
        #endregion
    }
}
