/*
 * Stores flange depth and web thickness for an I-shaped supporting member. Both stay zero until
 * set. SupportingMember creates one only when it is built as an I-shaped GirderOrBeam.
 */
using LormeNix.ConnectorSelectionEngine.Interfaces;
using System;

namespace LormeNix.ConnectionDesign.Objects
{
    internal sealed class SupportingIShapeMemberProperties : ISupportingIShapeMemberProperties
    {
        public Single FlangeDepth
        {
            get
            {
                return this._flangeDepth;
            }
            set
            {
                this._flangeDepth = value;
            }
        }
        public Single WebThickness
        {
            get
            {
                return this._webThickness;
            }
            set
            {
                this._webThickness = value;
            }
        }

        private Single _flangeDepth;
        private Single _webThickness;
    }
}
