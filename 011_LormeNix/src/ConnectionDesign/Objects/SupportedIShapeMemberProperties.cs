/*
 * Stores I-beam detail for a supported member: flange depth, web thickness and whether web
 * stiffeners are fitted. The values stay zero and false until set. SupportedMember creates one for
 * I-shaped members and keeps it in place while the shape stays IShape.
 */
using LormeNix.ConnectorSelectionEngine.Interfaces;
using System;

namespace LormeNix.ConnectionDesign.Objects
{
    internal sealed class SupportedIShapeMemberProperties : ISupportedIShapeMemberProperties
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
        public Boolean HasWebStiffeners
        {
            get
            {
                return this._hasWebStiffeners;
            }
            set
            {
                this._hasWebStiffeners = value;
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
        private bool _hasWebStiffeners;
        private Single _webThickness;
    }
}
