/*
 * Pairs a description with two LayoutCutPlane values, written as Description, PlaneA and PlaneB
 * elements for XML output.
 */
using System;
using System.Xml.Serialization;

namespace LormeNix.Production.Output.XML
{
    [Serializable]
    public class LayoutCutVNotch
    {
        private string _description;
        private LayoutCutPlane _planeA;
        private LayoutCutPlane _planeB;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor. It creates both planes with no
        /// values set, so their elements are still written, while Description starts null and is
        /// left out.
        /// </summary>
        public LayoutCutVNotch()
        {
            _planeA = new LayoutCutPlane();
            _planeB = new LayoutCutPlane();
        }

        /// <summary>
        /// Regular constructor
        /// </summary>
        /// <param name="description"></param>
        /// <param name="planeA"></param>
        /// <param name="planeB"></param>
        public LayoutCutVNotch(string description, LayoutCutPlane planeA, LayoutCutPlane planeB)
        {
            // The given planes are stored as passed in, not copied, so a null argument leaves that
            // plane's element out of the XML.
            _planeA = planeA;
            _planeB = planeB;
            _description = description;
        }

        [XmlElement("Description")]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        [XmlElement("PlaneA")]
        public LayoutCutPlane PlaneA
        {
            get { return _planeA; }
            set { _planeA = value; }
        }

        [XmlElement("PlaneB")]
        public LayoutCutPlane PlaneB
        {
            get { return _planeB; }
            set { _planeB = value; }
        }
    }
}
